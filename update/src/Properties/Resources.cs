using System.Drawing;

namespace update.Properties
{
    /// <summary>
    /// Shortcut icons: blank placeholders (the artwork is not in the repository).
    /// </summary>
    internal static class Resources
    {
        private static Icon Blank()
        {
            using (var bitmap = new Bitmap(32, 32))
            {
                return Icon.FromHandle(bitmap.GetHicon());
            }
        }

        internal static Icon xj { get { return Blank(); } }
        internal static Icon XDPPro { get { return Blank(); } }
        internal static Icon Servo { get { return Blank(); } }
    }
}

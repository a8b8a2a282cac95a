using System.Drawing;

namespace FM_Update.Properties
{
    /// <summary>
    /// The tool's button images: blank 32x32 placeholders (the artwork is not in the repository).
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Blank()
        {
            return new Bitmap(32, 32);
        }

        internal static Bitmap downloads32 { get { return Blank(); } }
        internal static Bitmap stop32 { get { return Blank(); } }
        internal static Bitmap selection32 { get { return Blank(); } }
        internal static Bitmap open32 { get { return Blank(); } }
        internal static Bitmap paraconfig32 { get { return Blank(); } }
        internal static Bitmap cpu32 { get { return Blank(); } }
        internal static Bitmap expertConfig { get { return Blank(); } }
    }
}

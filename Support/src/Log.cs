using System.Diagnostics;

namespace Support
{
    /// <summary>
    /// Trace log of the suite's libraries.
    /// </summary>
    public static class Log
    {
        public static void WriteLine(string text)
        {
            Trace.WriteLine(text);
        }
    }
}

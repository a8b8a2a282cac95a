using System;
using System.IO;

namespace Tests
{
    /// <summary>
    /// A fresh folder under the system's temp folder for one test.
    /// </summary>
    public static class TestDir
    {
        public static string Make()
        {
            string dir = Path.Combine(Path.GetTempPath(), "plc-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}

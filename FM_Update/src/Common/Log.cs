using System;
using System.IO;

namespace FM_Update.Common
{
    /// <summary>
    /// 界面日志：每行带时间写入 exe 旁的 Log\UILog.txt
    /// </summary>
    public static class Log
    {
        private static readonly object _lock = new object();

        public static void WriteUILog(string text)
        {
            // I/O errors are swallowed, so a failing log never stops the caller.
            try
            {
                // The lock stops lines from different threads interleaving in the file.
                lock (_lock)
                {
                    string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
                    Directory.CreateDirectory(dir);
                    System.IO.File.AppendAllText(Path.Combine(dir, "UILog.txt"), string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, text, Environment.NewLine));
                }
            }
            catch (IOException)
            {
            }
        }
    }

    /// <summary>
    /// Inside FM_Update.Common, the name Action refers to this delegate rather than System.Action.
    /// </summary>
    public delegate void Action();
}

using System;
using System.Windows.Forms;
using FM_Update.Common;
using FM_Update.WinForms;

namespace FM_Update
{
    internal static class Program
    {
        /// <summary>
        /// 读入设置，运行主窗口
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // Loaded before MainForm is built, so the form starts with the saved settings.
            Appconfig.LoadConfigFromFile();
            // Both calls must come before the first window is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}

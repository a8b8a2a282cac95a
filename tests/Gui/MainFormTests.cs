using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using FM_Update.Common;
using FM_Update.Data;
using FM_Update.UpdateProgress.ServoUpdate;
using FM_Update.WinForms;
using PLCBootLoader;
using Xunit;

namespace Tests.FMUpdate
{
    [Collection("BootLoader")]
    public class MainFormTests
    {
        private readonly string _dir = TestDir.Make();

        /// <summary>
        /// Closes the window as its close box does, after its online check has ended: the check's
        /// last pass aborts its own (pool) thread once the window is disposed, which the program
        /// survives only because it ends, and this test process must go on.
        /// </summary>
        internal static void Close(MainForm form)
        {
            // Clearing the flag ends the online-check loop. The 500 ms of pumping lets its last
            // pass finish before the window is disposed.
            form.GetType().GetField("_checkPLCOnlineThreadFlag", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, false);
            var wait = Stopwatch.StartNew();
            while (wait.ElapsedMilliseconds < 500)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            form.Close();
        }

        /// <summary>
        /// Reads a private instance field by name. Renaming the control makes GetField return null
        /// and throws.
        /// </summary>
        internal static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// Pumps the window's messages until the condition holds (at most 30 s).
        /// </summary>
        internal static void PumpUntil(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            // On timeout the loop just returns, and callers assert afterwards.
            while (!done() && clock.Elapsed.TotalSeconds < 30)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        [Fact]
        public void WindowUpdatesOverTcpReportsFailureAndSavesItsSettings()
        {
            var sections = FirmwareFiles.Sections((0x2000, 1, 3000), (0x4000, 15, 10));
            Appconfig.ConfigFile = Path.Combine(_dir, "FM_Update.config.xml");
            Appconfig.Tool = E_ProgressType.PLC.ToString();
            Appconfig.File = FirmwareFiles.Sys(_dir, sections, 3);
            Appconfig.PLCCOMPort = E_CommMode.Eth.ToString();
            Appconfig.PLCBootIP = "127.0.0.1";
            Appconfig.RemoteIP = "127.0.0.2";
            Appconfig.PLC_DownloadMode = (int)E_DownloadMode.User;
            Appconfig.IsServiceCommand = false;
            Appconfig.ServoCPUCount = 3;
            // Saving, clearing File and reloading proves the settings round-trip through the file
            // before the window reads them.
            Appconfig.SaveConfigToFile();
            Appconfig.File = "";
            Appconfig.LoadConfigFromFile();

            string image = Path.Combine(_dir, "image.bin");
            var device = new BootLoaderDevice(image);
            device.StartTcp("127.0.0.1");
            var form = new MainForm();
            try
            {
                form.Show();
                var start = Field<ToolStripMenuItem>(form, "startUpdateTsBtn");
                var log = Field<RichTextBox>(form, "logTxt");
                Assert.Equal(UpdateNotify.StartUpdate, start.Text);

                start.PerformClick();
                // The button text switches to Stop as soon as it is clicked, before the update
                // ends.
                Assert.Equal(UpdateNotify.Stop, start.Text);
                PumpUntil(() => start.Text == UpdateNotify.StartUpdate && (log.Text.Contains(UpdateNotify.UpdateSuccess) || log.Text.Contains(UpdateNotify.UpdateFail)));
                Assert.Contains(UpdateNotify.UpdateSuccess, log.Text);
                Assert.Equal(UpdateNotify.StartUpdate, start.Text);
                Assert.Equal(sections[0].Data, FirmwareFiles.ReadImage(image)[0x2000]);
                // ServoCPUCount 3 selects all three CPUs.
                Assert.Equal(new[] { true, true, true }, ServoFile.DownLoadCpu);

                // A PLC in another subnet: the local address is set once (netsh's stand-in), the
                // check goes on with a pause, and the PLC back on this machine unlocks the start.
                Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/netsh")) + ":" + Environment.GetEnvironmentVariable("PATH"));
                // An address outside the local subnet starts the set-IP path and disables start.
                Appconfig.RemoteIP = "10.99.99.5";
                PumpUntil(() => !start.Enabled);
                var offline = Stopwatch.StartNew();
                // Pumping for over 2 s shows that the set-IP message is logged only once while the
                // check pauses.
                PumpUntil(() => offline.Elapsed.TotalSeconds > 2);
                Assert.Single(log.Lines, l => l.Contains(UpdateNotify.StartSetIP));
                Appconfig.RemoteIP = "127.0.0.1";
                PumpUntil(() => start.Enabled);
                Assert.Contains(UpdateNotify.EndSetIP, log.Text);
                Appconfig.RemoteIP = "127.0.0.2";

                // With the device gone, the second update must fail and give start back.
                device.Stop();
                start.PerformClick();
                PumpUntil(() => start.Text == UpdateNotify.StartUpdate && log.Text.Contains(UpdateNotify.UpdateFail));
                Assert.Contains(UpdateNotify.UpdateFail, log.Text);
                Assert.Equal(UpdateNotify.StartUpdate, start.Text);
            }
            finally
            {
                device.Stop();
                Close(form);
            }

            // Reloading after close shows the file and remote address were kept in the config
            // file.
            string file = Appconfig.File;
            Appconfig.File = "";
            Appconfig.LoadConfigFromFile();
            Assert.Equal(file, Appconfig.File);
            Assert.Equal("127.0.0.2", Appconfig.RemoteIP);
        }
    }
}

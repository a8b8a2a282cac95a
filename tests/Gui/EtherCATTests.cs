using System;
using System.IO;
using System.Windows.Forms;
using FM_Update.Common;
using FM_Update.Data;
using FM_Update.WinForms;
using Xunit;

namespace Tests.FMUpdate
{
    /// <summary>
    /// Appconfig is static and the window runs its own online check, so this test stays in the
    /// serial collection.
    /// </summary>
    [Collection("BootLoader")]
    public class EtherCATTests
    {
        [Fact]
        public void BatchUpdateWritesEveryStationAndRefusesWithoutStations()
        {
            string dir = TestDir.Make();
            byte[] firmware = FirmwareFiles.Sections((0, 0, 50000))[0].Data;
            Appconfig.ConfigFile = Path.Combine(dir, "FM_Update.config.xml");
            Appconfig.Tool = E_ProgressType.EtherCATSlave.ToString();
            Appconfig.File = Path.Combine(dir, "slave.efw");
            File.WriteAllBytes(Appconfig.File, firmware);
            Appconfig.EtherCATSlaveAdapter = "lo";
            Appconfig.EtherCATSlaveStationId = new ushort[] { 1, 2 };
            Appconfig.IsServiceCommand = false;
            // Each station's firmware is expected under this folder as station_N.bin.
            Environment.SetEnvironmentVariable("SOEM_STANDIN_DIR", Path.Combine(dir, "slaves"));

            var form = new MainForm();
            try
            {
                form.Show();
                var start = MainFormTests.Field<ToolStripMenuItem>(form, "startUpdateTsBtn");
                var log = MainFormTests.Field<RichTextBox>(form, "logTxt");
                start.PerformClick();
                // PumpUntil returns silently after 30 s, so the asserts below report any timeout.
                MainFormTests.PumpUntil(() => start.Enabled && log.Text.Contains("stations updated"));
                Assert.True(log.Text.Contains("adapter lo"), log.Text);
                Assert.Contains("50000 bytes", log.Text);
                Assert.True(start.Enabled);
                foreach (int station in new[] { 1, 2 })
                    Assert.Equal(firmware, File.ReadAllBytes(Path.Combine(dir, "slaves", "station_" + station + ".bin")));

                // An empty station list must be refused with the configure-port message, and start
                // must come back enabled.
                Appconfig.EtherCATSlaveStationId = new ushort[0];
                start.PerformClick();
                MainFormTests.PumpUntil(() => start.Enabled && log.Text.Contains(UpdateNotify.ConfigCommPortName));
                Assert.Contains(UpdateNotify.ConfigCommPortName, log.Text);
                Assert.True(start.Enabled);
            }
            finally
            {
                MainFormTests.Close(form);
            }
        }
    }
}

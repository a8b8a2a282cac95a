using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using FM_Update.Common;
using FM_Update.Data;
using FM_Update.UpdateProgress;
using FM_Update.UpdateProgress.PLCUpdate;
using PLCBootLoader;
using Xunit;

namespace Tests.FMUpdate
{
    /// <summary>
    /// The boot-loader stand-in listens on the protocol's fixed TCP port, so every test that uses
    /// it runs in this one collection.
    /// </summary>
    [CollectionDefinition("BootLoader", DisableParallelization = true)]
    public class BootLoaderCollection { }

    /// <summary>
    /// Shares the boot-loader collection, so these tests never run alongside the window tests that
    /// listen on the same port.
    /// </summary>
    [Collection("BootLoader")]
    public class UpdateEngineTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test calls TestDir.Make once and
        /// starts with an empty log.
        /// </summary>
        private readonly string _dir = TestDir.Make();
        private readonly List<string> _log = new List<string>();

        /// <summary>
        /// The maximum callback is ignored and progress defaults to a no-op. Every log line lands
        /// in _log, so failed asserts can print it.
        /// </summary>
        private MainProgress NewProgress(Action<int> progress = null)
        {
            return new MainProgress(_log.Add, max => { }, progress ?? (v => { }));
        }

        /// <summary>
        /// The device always writes to image.bin in the test directory, so a second call in one
        /// test reuses that path. Stop runs in finally, so the port is freed even when the update
        /// throws. PLC_DownloadMode is a static setting and is set before InitProtocol.
        /// </summary>
        private bool UpdateOverTcp(string file, E_DownloadMode mode, out BootLoaderDevice device, out string image)
        {
            image = Path.Combine(_dir, "image.bin");
            device = new BootLoaderDevice(image);
            device.StartTcp("127.0.0.1");
            try
            {
                Appconfig.PLC_DownloadMode = (int)mode;
                var progress = NewProgress();
                progress.InitProtocol("127.0.0.1", E_ProgressType.PLC);
                return progress.DeviceAutoUpdate(file, E_CommMode.Eth, E_ProgressType.PLC);
            }
            finally
            {
                device.Stop();
            }
        }

        private static List<FirmwareFiles.Section> SysSections()
        {
            // The user-mode asserts below expect only the sections at 0x2000 and 0x4000 to be
            // written.
            return FirmwareFiles.Sections((0x1000, 0, 100), (0x2000, 1, 2000), (0x3000, 3, 50), (0x4000, 15, 301));
        }

        [Fact]
        public void SysFileInFactoryAndUserModeWritesTheChosenSections()
        {
            var sections = SysSections();
            // The last argument is a comm-mode bit mask, as the refusal test's 1 << Com shows. 3
            // sets bits 0 and 1, and this Ethernet update must pass it.
            string sys = FirmwareFiles.Sys(_dir, sections, 3);

            Assert.True(UpdateOverTcp(sys, E_DownloadMode.Factory, out _, out string image), string.Join("\n", _log));
            var runs = FirmwareFiles.ReadImage(image);
            // Factory mode writes all four sections.
            Assert.Equal(4, runs.Count);
            foreach (var s in sections)
                Assert.Equal(s.Data, runs[s.MemAddr]);

            // The assert of exactly two runs relies on the second device's image holding only that
            // run's writes.
            Assert.True(UpdateOverTcp(sys, E_DownloadMode.User, out _, out image));
            runs = FirmwareFiles.ReadImage(image);
            // The keys are sorted so the assert does not depend on dictionary order.
            Assert.Equal(new uint[] { 0x2000, 0x4000 }, runs.Keys.OrderBy(k => k).ToArray());
            Assert.Equal(sections[3].Data, runs[0x4000]);
        }

        [Fact]
        public void ExpertModeSendsOnlyTheSelectedSections()
        {
            var sections = SysSections();
            string sys = FirmwareFiles.Sys(_dir, sections, 3);
            // The selection is a static field. It is cleared in finally so later tests do not
            // inherit it.
            PLCFileAccess.SetExpertSelection(new List<int> { 3 });
            try
            {
                Assert.True(UpdateOverTcp(sys, E_DownloadMode.Expert, out _, out string image));
                // Selection 3 picks the section built with 3 as its second value (0x3000), not
                // list index 3 (0x4000).
                Assert.Equal(new uint[] { 0x3000 }, FirmwareFiles.ReadImage(image).Keys.ToArray());
            }
            finally
            {
                PLCFileAccess.SetExpertSelection(null);
            }
        }

        [Fact]
        public void FwdPackageAndBinFileAreWritten()
        {
            var sections = FirmwareFiles.Sections((0x8000, 1, 1500), (0x9000, 15, 200));
            Assert.True(UpdateOverTcp(FirmwareFiles.Fwd(_dir, sections), E_DownloadMode.User, out _, out string image), string.Join("\n", _log));
            var runs = FirmwareFiles.ReadImage(image);
            Assert.Equal(sections[0].Data, runs[0x8000]);
            Assert.Equal(sections[1].Data, runs[0x9000]);

            // Sections is used here only to get 700 bytes of data. A plain .bin file is expected
            // at address 0.
            byte[] bin = FirmwareFiles.Sections((0, 0, 700))[0].Data;
            string binFile = Path.Combine(_dir, "fw.bin");
            File.WriteAllBytes(binFile, bin);
            Assert.True(UpdateOverTcp(binFile, E_DownloadMode.User, out _, out image));
            Assert.Equal(bin, FirmwareFiles.ReadImage(image)[0]);
        }

        [Fact]
        public void FileWhoseDownModeForbidsTheCommModeIsRefused()
        {
            // A mask with only the Com bit set forbids Ethernet, so the file is refused before
            // anything reaches the device.
            string sys = FirmwareFiles.Sys(_dir, SysSections(), 1 << (int)E_CommMode.Com);
            Assert.False(UpdateOverTcp(sys, E_DownloadMode.User, out BootLoaderDevice device, out _));
            Assert.Equal(0, device.Updates);
            Assert.Contains(MultiLanguage.ErrString(UpdateErr.UnsupportedComm), _log);

            // A .txt extension is refused as an unsupported file type.
            string other = Path.Combine(_dir, "fw.txt");
            File.WriteAllText(other, "x");
            Assert.False(UpdateOverTcp(other, E_DownloadMode.User, out _, out _));
            Assert.Contains(MultiLanguage.ErrString(UpdateErr.UnSupportFileType), _log);
        }

        [Fact]
        public void SysFileOverSerialThroughSocat()
        {
            string a = Path.Combine(_dir, "ttyA"), b = Path.Combine(_dir, "ttyB");
            // socat links two pseudo-terminals under the test directory and must be on PATH. The
            // links appear only after it starts.
            var socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={a} pty,raw,echo=0,link={b}") { UseShellExecute = false });
            try
            {
                // Waits at most 5 s (50 × 100 ms) for both links to exist.
                for (int i = 0; i < 50 && !(File.Exists(a) && File.Exists(b)); i++) Thread.Sleep(100);
                string image = Path.Combine(_dir, "serial.bin");
                var device = new BootLoaderDevice(image);
                device.StartSerial(b);
                var sections = SysSections();
                Appconfig.PLC_DownloadMode = (int)E_DownloadMode.User;
                var progress = NewProgress();
                progress.InitProtocol(a, 115200, E_ProgressType.PLC);
                Assert.True(progress.DeviceAutoUpdate(FirmwareFiles.Sys(_dir, sections, 3), E_CommMode.Com, E_ProgressType.PLC), string.Join("\n", _log));
                device.Stop();
                Assert.Equal(sections[1].Data, FirmwareFiles.ReadImage(image)[0x2000]);
            }
            finally
            {
                // Kill ends socat even when an assert fails.
                socat.Kill();
            }
        }

        [Fact]
        public void OnlineCheckAndSoftReset()
        {
            string local = "127.0.0.1";
            // No device is listening yet, so this check must report offline.
            var offline = new PLCAdditionalProcess();
            offline.InitProtocol(ref local, "127.0.0.1", null);
            Assert.False(offline.CheckPLCOnline());

            var device = new BootLoaderDevice(Path.Combine(_dir, "image.bin"));
            device.StartTcp("127.0.0.1");
            var check = new PLCAdditionalProcess();
            try
            {
                bool setIp = false;
                // The PLC is on the local address, so the set-IP callback must never fire and
                // local stays unchanged.
                check.InitProtocol(ref local, "127.0.0.1", () => setIp = true);
                Assert.True(check.CheckPLCOnline());
                check.InitProtocol(ref local, "127.0.0.1", null);
                Assert.True(check.CheckPLCOnline());
                Assert.True(check.SoftReset());
                Assert.Equal(1, device.SoftResets);
                Assert.False(setIp);
                Assert.Equal("127.0.0.1", local);
            }
            finally
            {
                device.Stop();
            }
            // Once the device has stopped, the same checker reports offline.
            Assert.False(check.CheckPLCOnline());
            check.Stop();
        }

        [Fact]
        public void StopDuringAnUpdateEndsIt()
        {
            // 2 MiB of zeros makes the transfer long enough to be stopped part way.
            byte[] big = new byte[2 * 1024 * 1024];
            string binFile = Path.Combine(_dir, "big.bin");
            File.WriteAllBytes(binFile, big);
            var device = new BootLoaderDevice(Path.Combine(_dir, "image.bin"));
            device.StartTcp("127.0.0.1");
            try
            {
                int sent = 0;
                // It is assigned null first so the lambda can capture the variable.
                MainProgress progress = null;
                // A stop is requested from inside the progress callback once the reported total
                // passes 10000.
                progress = NewProgress(v => { if ((sent += v) > 10000) progress.StopUpdate(E_ProgressType.PLC); });
                progress.InitProtocol("127.0.0.1", E_ProgressType.PLC);
                Assert.False(progress.DeviceAutoUpdate(binFile, E_CommMode.Eth, E_ProgressType.PLC));
                Assert.Contains(MultiLanguage.ErrString(UpdateErr.Stopped), _log);
                // The upper bound shows the transfer ends within a short distance of the stop
                // request.
                Assert.InRange(sent, 10000, 20000);
                Assert.Equal(0, device.Updates);
            }
            finally
            {
                device.Stop();
            }
        }
    }
}

namespace Tests.FMUpdate
{
    /// <summary>
    /// The expert selection as the expert dialog's caller sets it (PLCFile is internal).
    /// </summary>
    public static class PLCFileAccess
    {
        /// <summary>
        /// Passing null clears the selection. If the type or field is renamed, GetType or GetField
        /// returns null and this throws.
        /// </summary>
        public static void SetExpertSelection(List<int> sections)
        {
            typeof(MainProgress).Assembly.GetType("FM_Update.UpdateProgress.PLCUpdate.PLCFile")
                .GetField("ExpertModeDownloadLst", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, sections);
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Peltaro.Util;
using Xunit;

namespace Tests.Updater
{
    public class CheckRunTests
    {
        private static void Write(string file, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
        }

        /// <summary>
        /// Presses the focused button (space) of each new window of the process: the upgrade
        /// prompt's Upgrade, then the result's OK.
        /// </summary>
        private static int RunAnswering(Process process)
        {
            string last = null;
            var clock = Stopwatch.StartNew();
            while (!process.WaitForExit(500) && clock.Elapsed.TotalSeconds < 90)
            {
                var search = Process.Start(new ProcessStartInfo("xdotool", "search --onlyvisible --name \"\"") { UseShellExecute = false, RedirectStandardOutput = true });
                string window = search.StandardOutput.ReadToEnd().Split('\n').LastOrDefault(l => l.Trim() != "");
                search.WaitForExit();
                if (window != null && window != last)
                {
                    Thread.Sleep(1000);
                    Process.Start(new ProcessStartInfo("xdotool", "key --window " + window + " space") { UseShellExecute = false }).WaitForExit();
                    last = window;
                }
            }
            if (!process.HasExited)
                process.Kill();
            return process.ExitCode;
        }

        [Fact]
        public void DifferenceUpgradeThroughTheCheckRun()
        {
            string dir = TestDir.Make(), root = Path.Combine(dir, "root"), server = Path.Combine(dir, "server");
            string updater = Path.Combine(root, "update");
            Directory.CreateDirectory(updater);
            foreach (string file in new[] { "update.exe", "Peltaro.dll", "NLog.dll", "IWshRuntimeLibrary.dll", "libkernel32.so" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(updater, file));
            Directory.CreateDirectory(Path.Combine(server, "client", "0.9.12"));
            File.Copy(Path.Combine(updater, "update.exe"), Path.Combine(server, "client", "0.9.12", "update.exe"));
            int port = Tests.TelleTo.PLCTestServerFixture.FreeUdpPort();
            Write(Path.Combine(updater, "Config.xml"), "<upgrade><Tag></Tag><CallBackProgram>XDPPro</CallBackProgram><ServerAddress>127.0.0.1</ServerAddress>" +
                "<Port>" + port + "</Port><VersionPrefix></VersionPrefix><FormDisplayText>PLC</FormDisplayText><ignoreUpgradeVersion>0</ignoreUpgradeVersion>" +
                "<upgradeDoneDeleteOtherVersion>false</upgradeDoneDeleteOtherVersion></upgrade>");
            foreach (string version in new[] { Path.Combine(root, "3.7.4_20240101"), Path.Combine(server, "versions", "20240101_3.7.4") })
            {
                Write(Path.Combine(version, "XDPPro.exe"), "exe");
                Write(Path.Combine(version, "readme.txt"), "3.7.4");
                Write(Path.Combine(version, "same.txt"), "same");
                Write(Path.Combine(version, "lib", "changed.dll"), "old");
                Write(Path.Combine(version, "gone.txt"), "gone");
            }
            string target = Path.Combine(server, "versions", "20240301_3.8.0");
            Write(Path.Combine(target, "XDPPro.exe"), "exe");
            Write(Path.Combine(target, "readme.txt"), "3.8.0");
            Write(Path.Combine(target, "same.txt"), "same");
            Write(Path.Combine(target, "lib", "changed.dll"), "new");
            Write(Path.Combine(target, "added.txt"), "added");
            Write(Path.Combine(server, "notes.txt"), "20240301_3.8.0\r\n#1 faster download\r\n");

            var stand_in = new UpdateServer.UpdateServer(server, port);
            stand_in.Start();
            try
            {
                var start = new ProcessStartInfo("mono", Path.Combine(updater, "update.exe")) { UseShellExecute = false, WorkingDirectory = updater };
                start.EnvironmentVariables["MONO_IOMAP"] = "all";
                start.EnvironmentVariables["HOME"] = dir;
                Assert.Equal(0, RunAnswering(Process.Start(start)));
            }
            finally
            {
                stand_in.Stop();
            }

            string upgraded = Path.Combine(root, "3.8.0_20240301");
            // The readme is written anew from the version's description after the check.
            Assert.StartsWith("3.8.0", File.ReadAllText(Path.Combine(upgraded, "readme.txt")));
            foreach (string file in Directory.GetFiles(target, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith("readme.txt")))
                Assert.Equal(FileHelper.GetMD5HashFromFile(file), FileHelper.GetMD5HashFromFile(upgraded + file.Substring(target.Length)));
            Assert.False(File.Exists(Path.Combine(upgraded, "gone.txt")));
            Assert.Equal("new", File.ReadAllText(Path.Combine(upgraded, "lib", "changed.dll")));
        }
    }
}

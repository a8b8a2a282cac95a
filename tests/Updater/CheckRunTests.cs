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
        /// prompt's Upgrade, then the result's OK; beforeFirst runs before the first press.
        /// </summary>
        private static int RunAnswering(Process process, Action beforeFirst = null)
        {
            // Holds the last window pressed, so each window gets exactly one key press however
            // many polls see it.
            string last = null;
            var clock = Stopwatch.StartNew();
            // Polls every 500 ms and gives up after 90 s; the process is then killed and its exit
            // code returned.
            while (!process.WaitForExit(500) && clock.Elapsed.TotalSeconds < 90)
            {
                var search = Process.Start(new ProcessStartInfo("xdotool", "search --onlyvisible --name \"\"") { UseShellExecute = false, RedirectStandardOutput = true });
                // Output is read to the end before WaitForExit so a full pipe cannot block the
                // child; the last listed window is taken as the newest.
                string window = search.StandardOutput.ReadToEnd().Split('\n').LastOrDefault(l => l.Trim() != "");
                search.WaitForExit();
                if (window != null && window != last)
                {
                    // Gives the new window time to show and take focus before the key is sent.
                    Thread.Sleep(1000);
                    if (last == null)
                        beforeFirst?.Invoke();
                    Process.Start(new ProcessStartInfo("xdotool", "key --window " + window + " space") { UseShellExecute = false }).WaitForExit();
                    last = window;
                }
            }
            if (!process.HasExited)
                process.Kill();
            return process.ExitCode;
        }

        /// <summary>The updater and its settings in root/update, pointed at the stand-in's port; how to start it.</summary>
        private static ProcessStartInfo Install(string dir, string root, int port, string setting)
        {
            string updater = Path.Combine(root, "update");
            Directory.CreateDirectory(updater);
            // The updater runs from copies in the test folder so that replacing its own files
            // cannot touch the test's output folder.
            foreach (string file in new[] { "update.exe", "Peltaro.dll", "NLog.dll", "IWshRuntimeLibrary.dll", "libkernel32.so" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(updater, file));
            Write(Path.Combine(updater, "Config.xml"), "<upgrade><Tag></Tag><CallBackProgram>XDPPro</CallBackProgram><ServerAddress>127.0.0.1</ServerAddress>" +
                "<Port>" + port + "</Port><VersionPrefix></VersionPrefix><FormDisplayText>PLC</FormDisplayText>" + setting + "</upgrade>");
            var start = new ProcessStartInfo("mono", Path.Combine(updater, "update.exe")) { UseShellExecute = false, WorkingDirectory = updater };
            // Mono ignores path case and backslash differences with this setting, so paths built
            // on Windows still resolve.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            // Files the updater writes under the home folder, such as desktop shortcuts, land in
            // the test folder.
            start.EnvironmentVariables["HOME"] = dir;
            return start;
        }

        [Fact]
        public void DifferenceUpgradeThroughTheCheckRun()
        {
            string dir = TestDir.Make(), root = Path.Combine(dir, "root"), server = Path.Combine(dir, "server");
            int port = Tests.TelleTo.PLCTestServerFixture.FreeUdpPort();
            // With this setting the old version folder is removed after the upgrade, which is
            // asserted further down.
            ProcessStartInfo start = Install(dir, root, port, "<upgradeDoneDeleteOtherVersion>true</upgradeDoneDeleteOtherVersion>");
            string updater = start.WorkingDirectory;
            // The server's updater is newer: one file changed, one new; a local file it lacks goes after Yes.
            string client = Path.Combine(server, "updater", "0.9.13", "client");
            Directory.CreateDirectory(client);
            foreach (string file in Directory.GetFiles(updater))
                File.Copy(file, Path.Combine(client, Path.GetFileName(file)));
            Write(Path.Combine(updater, "changed.txt"), "old");
            Write(Path.Combine(client, "changed.txt"), "new");
            Write(Path.Combine(client, "added.txt"), "added");
            Write(Path.Combine(updater, "extra.txt"), "extra");
            // The local folder is named version_date and the server folder date_version; both
            // forms must name the same version.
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
            // The notes name the new version in server form, followed by its note rows.
            Write(Path.Combine(server, "notes.txt"), "20240301_3.8.0\r\n#1 faster download\r\n");

            var stand_in = new UpdateServer.UpdateServer(server, port);
            stand_in.Start();
            try
            {
                // Exit code 0 is the upgrade run through Upgrade and then OK.
                Assert.Equal(0, RunAnswering(Process.Start(start)));
                // A file deleted on the server while the prompt is open: the download fails and
                // leaves no temporary folder.
                Directory.Delete(Path.Combine(server, "updater"), true);
                Write(Path.Combine(server, "versions", "20240401_3.9.0", "XDPPro.exe"), "exe 3.9.0");
                // The file is deleted before the first press, so its download fails; exit code 3
                // is that failed run.
                Assert.Equal(3, RunAnswering(Process.Start(start), () => File.Delete(Path.Combine(server, "versions", "20240401_3.9.0", "XDPPro.exe"))));
                // Temporary download folders are named by a GUID, so any GUID-named folder left
                // behind means cleanup was skipped.
                Assert.Empty(Directory.GetDirectories(updater).Where(d => Guid.TryParse(Path.GetFileName(d), out _)));
            }
            finally
            {
                stand_in.Stop();
            }

            Assert.Equal("new", File.ReadAllText(Path.Combine(updater, "changed.txt")));
            Assert.Equal("added", File.ReadAllText(Path.Combine(updater, "added.txt")));
            // A file only the local updater had is removed by the updater's own upgrade, while
            // Config.xml is kept.
            Assert.False(File.Exists(Path.Combine(updater, "extra.txt")));
            Assert.True(File.Exists(Path.Combine(updater, "Config.xml")));
            Assert.False(Directory.Exists(Path.Combine(root, "3.7.4_20240101")));

            string upgraded = Path.Combine(root, "3.8.0_20240301");
            // The readme is written anew from the version's description after the check.
            Assert.StartsWith("3.8.0", File.ReadAllText(Path.Combine(upgraded, "readme.txt")));
            // The readme is excluded because it is rewritten from the notes, so its hash differs
            // from the server's copy.
            foreach (string file in Directory.GetFiles(target, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith("readme.txt")))
                Assert.Equal(FileHelper.GetMD5HashFromFile(file), FileHelper.GetMD5HashFromFile(upgraded + file.Substring(target.Length)));
            Assert.False(File.Exists(Path.Combine(upgraded, "gone.txt")));
            Assert.Equal("new", File.ReadAllText(Path.Combine(upgraded, "lib", "changed.dll")));

            // A version that only drops files: the rest is copied from the installed one, which stays.
            root = Path.Combine(dir, "root2");
            server = Path.Combine(dir, "server2");
            port = Tests.TelleTo.PLCTestServerFixture.FreeUdpPort();
            start = Install(dir, root, port, "");
            string installed = Path.Combine(root, "3.7.4_20240101");
            target = Path.Combine(server, "versions", "20240301_3.8.0");
            foreach (string version in new[] { installed, Path.Combine(server, "versions", "20240101_3.7.4"), target })
            {
                // The script leaves "started" beside itself, which shows which version folder was
                // launched.
                Write(Path.Combine(version, "XDPPro.exe"), "#!/bin/sh\ntouch \"$(dirname \"$0\")/started\"\n");
                Process.Start("chmod", "+x " + Path.Combine(version, "XDPPro.exe")).WaitForExit();
                Write(Path.Combine(version, "lib", "kept.dll"), "kept");
                if (version != target)
                {
                    Write(Path.Combine(version, "same.txt"), "same");
                    Write(Path.Combine(version, "docs", "manual.txt"), "manual");
                }
            }
            stand_in = new UpdateServer.UpdateServer(server, port);
            stand_in.Start();
            try
            {
                Assert.Equal(0, RunAnswering(Process.Start(start)));
            }
            finally
            {
                stand_in.Stop();
            }
            upgraded = Path.Combine(root, "3.8.0_20240301");
            // Waits up to 50 × 100 ms = 5 s for the launched program to write its marker.
            for (int wait = 0; wait < 50 && !File.Exists(Path.Combine(upgraded, "started")); wait++)
                Thread.Sleep(100);
            Assert.True(File.Exists(Path.Combine(upgraded, "started")));
            // Ordinal order fixes the expected order of the two paths on any culture.
            Assert.Equal(new[] { "XDPPro.exe", Path.Combine("lib", "kept.dll") }, Directory.GetFiles(upgraded, "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(upgraded.Length + 1)).Where(f => f != "started" && f != "readme.txt").OrderBy(f => f, StringComparer.Ordinal));
            foreach (string file in Directory.GetFiles(target, "*", SearchOption.AllDirectories))
                Assert.Equal(File.ReadAllText(file), File.ReadAllText(upgraded + file.Substring(target.Length)));
            // Without the delete setting the old folder keeps all 4 files: XDPPro.exe,
            // lib/kept.dll, same.txt and docs/manual.txt.
            Assert.Equal(4, Directory.GetFiles(installed, "*", SearchOption.AllDirectories).Length);
            Assert.Equal("manual", File.ReadAllText(Path.Combine(installed, "docs", "manual.txt")));
        }
    }
}

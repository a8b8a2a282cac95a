using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Peltaro.Entity;
using Peltaro.Util;
using update.BLL;
using Xunit;

namespace Tests.Updater
{
    /// <summary>
    /// The updater's state is static, so its tests run one after the other.
    /// </summary>
    [Collection("Updater")]
    public class UpdaterTests
    {
        private readonly string _root;
        private static readonly string Sep = Path.DirectorySeparatorChar.ToString();

        public UpdaterTests()
        {
            // xUnit builds a new instance for each test, so every test gets its own root and the
            // static state is reset here.
            _root = TestDir.Make() + Sep;
            Directory.CreateDirectory(_root + "update");
            // The updater joins file names straight onto these paths, so both must end with a
            // separator.
            GlobalVariable.appPath = _root + "update" + Sep;
            GlobalVariable.appParentPath = _root;
            GlobalVariable.illegalTag = false;
            GlobalVariable.tVersions = null;
            GlobalVariable.sVersions = null;
        }

        private void WriteConfig(string tag, string port = "<Port>9500</Port>")
        {
            // A null tag drops the Tag element; a port of "" drops the Port element, which then
            // loads as 0.
            File.WriteAllText(GlobalVariable.appPath + "Config.xml",
                "<upgrade>" + (tag == null ? "" : "<Tag>" + tag + "</Tag>") + "<CallBackProgram> XDPPro </CallBackProgram>" +
                "<ServerAddress>127.0.0.1</ServerAddress>" + port + "<VersionPrefix>V</VersionPrefix>" +
                "<FormDisplayText>PLC</FormDisplayText><ignoreUpgradeVersion>20240101_3.7.4</ignoreUpgradeVersion></upgrade>");
        }

        /// <summary>
        /// A version folder as the installer lays it out: the program, a readme and a sub folder.
        /// </summary>
        private string MakeVersion(string folder, params (string name, string text)[] files)
        {
            string dir = _root + folder;
            Directory.CreateDirectory(dir + Sep + "lib");
            File.WriteAllText(dir + Sep + "XDPPro.exe", "exe " + folder);
            File.WriteAllText(dir + Sep + Global.readme, "notes of " + folder);
            foreach (var file in files)
                File.WriteAllText(dir + Sep + file.name.Replace('/', Path.DirectorySeparatorChar), file.text);
            return dir;
        }

        private static UpgradeFileInfo ServerFile(string version, string rel, string text)
        {
            byte[] data = System.Text.Encoding.UTF8.GetBytes(text);
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return new UpgradeFileInfo { Path = "/srv/" + version + rel, Size = data.Length, MD5 = string.Concat(md5.ComputeHash(data).Select(b => b.ToString("x2"))) };
        }

        [Fact]
        public void ConfigIsLoadedAndTaggedChannelsAreRefused()
        {
            WriteConfig("");
            GetLocalInfo.MapTagInfo(true);
            var config = GlobalVariable.clientUpgradeConfig;
            // The surrounding spaces in CallBackProgram are trimmed on load.
            Assert.Equal("XDPPro", config.CallBackProgram);
            Assert.Equal(9500, config.Port);
            Assert.Equal("V", GlobalVariable.versionPrefix);
            Assert.False(GlobalVariable.illegalTag);

            WriteConfig("ABC123(内测) XYZ(beta)");
            GetLocalInfo.MapTagInfo(true);
            Assert.True(GlobalVariable.illegalTag);
            // A tag with a parenthesized marker sets illegalTag and clears Tag, while the rest of
            // the config still loads.
            Assert.Equal("", GlobalVariable.clientUpgradeConfig.Tag);
            Assert.Equal("127.0.0.1", GlobalVariable.clientUpgradeConfig.ServerAddress);

            WriteConfig(null, "");
            GetLocalInfo.MapTagInfo(false);
            Assert.Equal("127.0.0.1", GlobalVariable.clientUpgradeConfig.ServerAddress);
            Assert.Equal(0, GlobalVariable.clientUpgradeConfig.Port);

            File.Delete(GlobalVariable.appPath + "Config.xml");
            GetLocalInfo.MapTagInfo(true);
            // Without a Config.xml the server address loads as "".
            Assert.Equal("", GlobalVariable.clientUpgradeConfig.ServerAddress);
        }

        [Fact]
        public void LocalVersionsAreScannedWithTheirNotesAndHashes()
        {
            WriteConfig("");
            GetLocalInfo.MapTagInfo(false);
            MakeVersion("3.7.4_20240101", ("lib/a.dll", "a"));
            Directory.CreateDirectory(_root + "notes");
            GetLocalInfo.scanVersionNames();
            // The "notes" folder is not in version_date form, so only the version folder is
            // listed, with its name turned into date_version.
            LocalVersion local = Assert.Single(GlobalVariable.localVersionNames);
            Assert.Equal("20240101_3.7.4", local.Name);
            Assert.StartsWith("notes of 3.7.4_20240101", local.Desc);

            GetLocalInfo.MapLocalVersions(GetLocalInfo.findLocalVersionFile());
            AppVersionFileInfo version = Assert.Single(GlobalVariable.sVersions);
            UpgradeFileInfo dll = version.UpgradeFileInfos.Single(f => f.Path.EndsWith("a.dll"));
            Assert.Equal(FileHelper.GetMD5HashFromFile(dll.Path), dll.MD5);
            // 3 files: XDPPro.exe, the readme and lib/a.dll.
            Assert.Equal(3, version.UpgradeFileInfos.Count);
            Assert.Equal("20240101_3.7.4", frmVersions.getLocalNewestVersion());
        }

        [Fact]
        public void ReleaseNotesAreSplitIntoVersionsAndRows()
        {
            File.WriteAllText(GlobalVariable.appPath + GlobalVariable.strBufferVersionInfo, string.Join("\r\n",
                "20240101_3.7.4", "#1 first fix", "#2 second fix", "3.8.0 20240301<Tag>BETA", "@1 new feature", "2024-04-01", "dated note"));
            var tags = new Dictionary<string, string>();
            Dictionary<string, string> notes = new GetReadMe().GetReadMeTxt(ref tags);
            // Three header forms give three keys: "20240101_3.7.4" as is, "3.8.0
            // 20240301<Tag>BETA" as "20240301_3.8.0" with tag BETA, and "2024-04-01" as
            // "20240401".
            Assert.Equal(new[] { "20240101_3.7.4", "20240301_3.8.0", "20240401" }, notes.Keys.ToArray());
            Assert.Equal("BETA", tags["20240301_3.8.0"]);
            Assert.Equal("dated note\r\n", notes["20240401"]);

            IDictionary<string, string> rows = frmVersions.getSpiltText(notes["20240101_3.7.4"]);
            // Each "#" line becomes one row, so the two fixes give 2 rows.
            Assert.Equal(2, rows.Count);
            Assert.Contains(rows.Values, v => v.Contains("second fix"));
        }

        [Fact]
        public void NewestServerVersionIsOfferedUnlessIgnored()
        {
            WriteConfig("");
            GlobalVariable.localVersionNames = new List<LocalVersion> { new LocalVersion { Name = "20240101_3.7.4" } };
            GlobalVariable.tVersions = new List<AppVersionFileInfo>
            {
                new AppVersionFileInfo { Name = "20240101_3.7.4" },
                new AppVersionFileInfo { Name = "20240301_3.10.0" },
                new AppVersionFileInfo { Name = "20240301_3.9.0" },
            };
            // 3.10.0 beats 3.9.0, so version parts are compared as numbers, not as text.
            Assert.Equal("20240301_3.10.0", frmVersions.getSvrMaxUpgradeVersion(out string localMax));
            Assert.Equal("20240101_3.7.4", localMax);
            Assert.True(frmVersions.judgeIsUpgradeTip("20240301_3.10.0"));
            // The ignored version is written to Config.xml and read back by ignoreVersion, so a
            // later check sees it.
            frmVersions.ignoreVersionWriteXML("20240301_3.10.0");
            Assert.Equal("20240301_3.10.0", frmVersions.ignoreVersion());
            Assert.False(frmVersions.judgeIsUpgradeTip("20240301_3.10.0"));

            GlobalVariable.tVersions = new List<AppVersionFileInfo> { new AppVersionFileInfo { Name = "20231201_3.6.0" } };
            // When the server's newest version is older than the local one, nothing is offered.
            Assert.Null(frmVersions.getSvrMaxUpgradeVersion(out localMax));
            GlobalVariable.localVersionNames = new List<LocalVersion>();
            // With no local version, any server version is offered.
            Assert.Equal("20231201_3.6.0", frmVersions.getSvrMaxUpgradeVersion(out localMax));
        }

        [Fact]
        public void WholeAndDifferenceDownloadListsAreBuiltAndVerified()
        {
            string target = "20240301_3.8.0";
            GlobalVariable.tVersions = new List<AppVersionFileInfo> { new AppVersionFileInfo { Name = target, UpgradeFileInfos = new List<UpgradeFileInfo>
            {
                ServerFile(target, "/same.txt", "same"), ServerFile(target, "/lib/changed.dll", "new"), ServerFile(target, "/added.txt", "added"),
            } } };
            var whole = new Parametre { operateVersionType = 1, sVersion = target, tVersion = target, sVersionPath = _root + target };
            // A whole download lists every server file as fileAdd, mapped under sVersionPath by
            // the part after "/srv/" and the version.
            new RequestUpgrade().compareAppVersionFileInfo(whole);
            Assert.Equal(3, whole.downloadList.Count);
            Assert.Contains(whole.downloadList, f => f.localPath == _root + target + "/lib/changed.dll" && f.OperateType == FileOperateType.fileAdd);

            MakeVersion("3.7.4_20240101", ("same.txt", "same"), ("lib/changed.dll", "old"), ("gone.txt", "gone"));
            GlobalVariable.localVersionNames = new List<LocalVersion> { new LocalVersion { Name = "20240101_3.7.4" } };
            GetLocalInfo.MapLocalVersions(GetLocalInfo.findLocalVersionFile());
            var diff = new Parametre { operateVersionType = 2, sVersion = "20240101_3.7.4", tVersion = target, sVersionPath = _root + "20240101_3.7.4" };
            new RequestUpgrade().compareAppVersionFileInfo(diff);
            Assert.Equal(new[] { "/added.txt", "/lib/changed.dll" }, diff.downloadList.Select(f => f.remotePath.Substring(("/srv/" + target).Length)).OrderBy(p => p).ToArray());
            Assert.Equal(FileOperateType.fileModify, diff.downloadList.Single(f => f.remotePath.EndsWith("changed.dll")).OperateType);
            Assert.Contains(diff.delList, f => f.remotePath.EndsWith("gone.txt"));
            // The readme is absent from the server list, so it is queued for deletion like any
            // other local-only file.
            Assert.Contains(diff.delList, f => f.remotePath.EndsWith(Global.readme));
            Assert.Equal(FileCompareStatus.fileDownload, diff.fileCompareStatus);

            // Rebuilds the server list from the local one; 14 is the length of "3.7.4_20240101",
            // so the cut starts at the relative path.
            GlobalVariable.tVersions[0].UpgradeFileInfos = GlobalVariable.sVersions[0].UpgradeFileInfos
                .Select(f => new UpgradeFileInfo { Path = "/srv/" + target + f.Path.Substring(f.Path.IndexOf("3.7.4_20240101") + 14), MD5 = f.MD5, Size = f.Size }).ToList();
            new RequestUpgrade().verifyVersionFiles(diff);
            Assert.Equal(FileCompareStatusEnum.FileCompareSucceed, diff.fileCompareStatus);

            // A version that only drops a file is a difference too.
            GlobalVariable.tVersions[0].UpgradeFileInfos.RemoveAll(f => f.Path.EndsWith("gone.txt"));
            var dropOnly = new Parametre { operateVersionType = 2, sVersion = "20240101_3.7.4", tVersion = target, sVersionPath = _root + "20240101_3.7.4" };
            new RequestUpgrade().compareAppVersionFileInfo(dropOnly);
            // With nothing to download the status is fileDelete rather than fileDownload.
            Assert.Equal(FileCompareStatus.fileDelete, dropOnly.fileCompareStatus);
            Assert.Empty(dropOnly.downloadList);
            Assert.Single(dropOnly.delList, f => f.remotePath.EndsWith("gone.txt"));
        }

        [Fact]
        public void OemBrandingShortcutAndDefaultVersionAreWritten()
        {
            WriteConfig("");
            GetLocalInfo.MapTagInfo(false);
            string version = MakeVersion("3.7.4_20240101");
            Directory.CreateDirectory(version + Sep + "Serial");
            File.WriteAllText(version + Sep + "Serial" + Sep + FilePathConfig.OemInfo, "[AboutForm_zh]\nProductName=Maker PLC\nCompanyName=Maker\n");
            GlobalVariable.appCVersion = "20240101_3.7.4";
            var oem = new OEMFileInfo(OEMFileInfo_Language._Chinese_Simplified);
            Assert.True(GetLocalInfo.GetOEMInfor(ref oem));
            Assert.Equal("Maker PLC", oem.ProductName);
            // The file has no description, so the fixed default text is used.
            Assert.Equal("编程工具软件", oem.Description);

            string next = MakeVersion("3.8.0_20240301");
            Directory.CreateDirectory(next + Sep + "Serial");
            File.WriteAllText(next + Sep + "Serial" + Sep + FilePathConfig.OemInfo, "[AboutForm_zh]\nProductName=Plain\n");
            // The next version's OEM file takes the company name and product name, replacing
            // "Plain".
            Assert.True(GetLocalInfo.SetOEMInfor(next, oem));
            Assert.Equal("Maker", INIHelper.Read("AboutForm_zh", "CompanyName", "", next + Sep + "Serial" + Sep + FilePathConfig.OemInfo));
            Assert.Equal("Maker PLC", INIHelper.Read("AboutForm_zh", "ProductName", "", next + Sep + "Serial" + Sep + FilePathConfig.OemInfo));

            string link = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "PLC编程工具软件3.8.0_20240301.lnk");
            // A link left by an earlier run would let the check pass without
            // createAppUpdateShortCut writing it.
            File.Delete(link);
            // The call takes the server form of the version, but the link name ends with the local
            // folder form.
            ShortCutDesktop.createAppUpdateShortCut("20240301_3.8.0");
            Assert.Contains("TargetPath=" + next + "\\XDPPro.exe", File.ReadAllText(link));
            File.Delete(link);

            Assert.True(GetLocalInfo.SetDefaultRunVersion("20240301_3.8.0"));
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"xdp\Shell\Open\Command"))
                Assert.Equal("\"" + next + "\\XDPPro.exe\" \"%1\"", key.GetValue(""));

            // The chosen version's program is started.
            File.WriteAllText(next + Sep + "XDPPro.exe", "#!/bin/sh\ntouch '" + next + Sep + "started'\n");
            System.Diagnostics.Process.Start("chmod", "+x " + next + Sep + "XDPPro.exe").WaitForExit();
            // startProgram takes the local folder form of the version name.
            Assert.True(frmVersions.startProgram("3.8.0_20240301"));
            for (int wait = 0; wait < 50 && !File.Exists(next + Sep + "started"); wait++)
                System.Threading.Thread.Sleep(100);
            Assert.True(File.Exists(next + Sep + "started"));
        }
    }
}

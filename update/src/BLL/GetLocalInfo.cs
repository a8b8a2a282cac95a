/*
 * Loads the updater's local state into GlobalVariable. MapTagInfo reads and checks Config.xml into
 * clientUpgradeConfig, scanVersionNames lists the sibling version folders, and MapLocalVersions
 * turns a LocalVersions list into per-version file trees held in sVersions and sVersionsBackup.
 * The folder filter reads clientUpgradeConfig, so MapTagInfo has to run before scanVersionNames,
 * and findLocalVersionFile reads the list that scanVersionNames sets. watchFile lets a later edit
 * of Config.xml trigger a confirmed reload and fileChangedEvent. The remaining helpers read or
 * write OEM INI values, read a version from a fixed INI file, detect pre-Vista Windows and
 * register a chosen version as the handler of a file type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Peltaro.Entity;
using Peltaro.Util;

namespace update.BLL
{
    /// <summary>
    /// 获取本地基本信息
    /// </summary>
    static class GetLocalInfo
    {
        /// <summary>
        /// Subscribers of fileChangedEvent are invoked by fileChanged only after the user confirms
        /// and MapTagInfo has reloaded the config, so they see the refreshed clientUpgradeConfig.
        /// </summary>
        public delegate void ChangeDelegate();
        //头文件变更事件
        public static event ChangeDelegate fileChangedEvent;
        public delegate void FileMapDelegate();
        //版本文件映射完成事件
        public static event FileMapDelegate fileMapFinishEvent;

        /// <summary>
        /// 获取所有本地版本标识
        /// </summary>
        /// <returns></returns>
        public static LocalVersions findLocalVersionFile()
        {
            // Reading Count throws while localVersionNames is still null, so scanVersionNames must
            // run first; an empty scan yields null rather than an empty wrapper.
            if (GlobalVariable.localVersionNames.Count > 0)
            {
                // The wrapper holds the same list instance as the global, so later changes through
                // either one show in the other.
                return new Peltaro.Entity.LocalVersions { versionList = GlobalVariable.localVersionNames };
            }
            return null;
        }
        /// <summary>
        /// 查询本地版本
        /// </summary>
        public static void scanVersionNames()
        {
            // Only the last segment of appPath is kept, so the updater's own folder can be left
            // out of the version list.
            string appName = new DirectoryInfo(GlobalVariable.appPath).Name;

            var lists = new List<LocalVersion>();
            DirectoryInfo d = new DirectoryInfo(GlobalVariable.appParentPath);
            foreach (DirectoryInfo d2 in d.GetDirectories())
            {
                // The updater folder name is compared against the lowercased child name; a folder
                // is listed only when it is not that folder and isFilter returns false.
                if (!appName.Equals(d2.Name.ToLower()) && !isFilter(d2.Name))
                {
                    // appParentPath is joined by plain concatenation, so it has to end with a
                    // backslash; the readme text becomes the version's description.
                    string pathT = GlobalVariable.appParentPath + d2.Name + "\\" + Global.readme;
                    var desc = FileHelper.ReadText(pathT);
                    // Underscores in the folder name become spaces before
                    // CommCall.GetInnerVersionName produces the listed name.
                    lists.Add(new LocalVersion { Name = CommCall.GetInnerVersionName(d2.Name.Replace("_", " ")), Desc = desc });
                }
            }
            // The global list is replaced wholesale, even with an empty list, in which case
            // findLocalVersionFile returns null.
            GlobalVariable.localVersionNames = lists;
        }
        /// <summary>
        /// 过滤文件夹
        /// </summary>
        /// <param name="dirName"></param>
        /// <returns></returns>
        private static bool isFilter(string dirName)
        {
            // The folder name must be three dot-separated digit runs, an optional single letter,
            // an underscore, then eight digits starting with 20, optionally followed by a dot and
            // more digits.
            Regex r = new Regex("^(\\d{1,}[\\.]){2}\\d{1,}[A-Za-z]?_20[0-9]{6}([\\.]\\d{1,})?$");
            // Reads clientUpgradeConfig.CallBackProgram, so the config must already be loaded; the
            // folder must contain that program's .exe.
            bool isExist = FileHelper.ExistsFile(GlobalVariable.appParentPath + dirName + "\\" + GlobalVariable.clientUpgradeConfig.CallBackProgram + ".exe");
            // True means exclude: a folder is kept only when both the name pattern and the
            // executable check pass.
            if (r.IsMatch(dirName) && isExist)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 本地版本写文件
        /// </summary>
        /// <param name="versionInfos"></param>
        /// <returns></returns>
        private static bool CreateLocalVersion(LocalVersions versionInfos)
        {
            // Only overwrites an existing localVersion.xml in the updater's folder; a missing file
            // returns false without creating one, and a serialization exception also yields false.
            string path = GlobalVariable.appPath + "localVersion.xml";
            bool saved;
            if (File.Exists(path))
            {
                try
                {
                    XmlHelper.SerializeXMLFile(versionInfos, path);
                    saved = true;
                }
                catch
                {
                    saved = false;
                }
            }
            else
            {
                return false;
            }
            return saved;
        }
        /// <summary>
        /// 获取版本文件信息树
        /// </summary>
        /// <param name="localVersions"></param>
        public static void MapLocalVersions(LocalVersions localVersions)
        {
            var appVersionFileInfos = new List<AppVersionFileInfo>();
            UpgradeInfo upgradeInfo = new UpgradeInfo();
            // A null argument or null versionList leaves the list empty, which ends with sVersions
            // set to null.
            if (localVersions != null && localVersions.versionList != null)
            {
                foreach (var item in localVersions.versionList)
                {
                    // The folder is looked up with the trimmed name, while the stored Name keeps
                    // the name exactly as given.
                    var path = GlobalVariable.appParentPath + item.Name.Trim();
                    // Local entries start with UpgradeCompare 0; RequestUpgrade later overwrites
                    // it with compareVersion's result for versions that differ from the target.
                    appVersionFileInfos.Add(new AppVersionFileInfo()
                    {
                        Name = item.Name,
                        Desc = item.Desc,
                        UpgradeFileInfos = upgradeInfo.CatalogueToListInfo(path, true, item.Name),
                        IsLocalVersion = true,
                        UpgradeCompare = 0
                    });
                }
            }
            // An empty result is stored as null, which RequestUpgrade.isNeedUpgrade treats as
            // having no local versions.
            GlobalVariable.sVersions = appVersionFileInfos.Count > 0 ? appVersionFileInfos : null;
            // The backup is the same list instance, not a copy, so edits through either field
            // affect both.
            GlobalVariable.sVersionsBackup = GlobalVariable.sVersions;
        }

        /// <summary>
        /// Rescans the folder at parametre.sVersionPath and stores its file tree under
        /// parametre.sVersion, adding a new entry when sVersions lacks that name and otherwise
        /// replacing only the existing entry's file list.
        /// </summary>
        public static void MapLocalVersions(Parametre parametre)
        {
            if (GlobalVariable.sVersions == null)
            {
                // Creating the list here guarantees the Find below runs and the Add further down
                // has a list to append to.
                GlobalVariable.sVersions = new List<AppVersionFileInfo>();
            }
            UpgradeInfo upgradeInfo = new UpgradeInfo();
            List<UpgradeFileInfo> upgradeFileInfos = upgradeInfo.CatalogueToListInfo(parametre.sVersionPath, true, parametre.sVersion);
            AppVersionFileInfo appVersionFileInfo = GlobalVariable.sVersions?.Find(t => t.Name.Equals(parametre.sVersion));
            if (appVersionFileInfo == null)
            {
                // A new entry borrows its description from the same-named target version, or gets
                // null when tVersions is null or has no such name.
                string desc = GlobalVariable.tVersions?.Find(t => t.Name.Equals(parametre.sVersion))?.Desc;
                GlobalVariable.sVersions.Add(new AppVersionFileInfo
                {
                    Name = parametre.sVersion,
                    Desc = desc,
                    UpgradeFileInfos = upgradeFileInfos,
                    IsLocalVersion = true,
                    UpgradeCompare = 0
                });
                // Keeps sVersionsBackup pointing at the current sVersions list, which matters when
                // that list was created above.
                GlobalVariable.sVersionsBackup = GlobalVariable.sVersions;
            }
            else
            {
                // The existing entry keeps its name, description and UpgradeCompare; only its file
                // list is swapped.
                appVersionFileInfo.UpgradeFileInfos = upgradeFileInfos;
            }
        }

        /// <summary>
        /// 添加自更新文件信息
        /// </summary>
        public static void MapSelfUpgradeFileInfo()
        {
        }

        /// <summary>
        /// 获取本地配置文件信息
        /// </summary>
        /// <returns></returns>
        public static void MapTagInfo(bool isCheck = true)
        {
            // Fallback used when Config.xml is missing, deserializes to null or throws; that path
            // skips formatting and checking, so illegalTag and versionPrefix keep their previous
            // values.
            ClientUpgradeConfig clientConfig = new ClientUpgradeConfig()
            {
                Tag = "",
                CallBackProgram = "",
                IgnoreUpgradeVersion = "",
                ServerAddress = "",
                Port = 0,
                VersionPrefix = "",
                FormDisplayText = ""
            };
            String path = GlobalVariable.appPath + "Config.xml";
            if (File.Exists(path))
            {
                try
                {
                    GlobalVariable.clientUpgradeConfig = XmlHelper.DeserializeXMLFile<ClientUpgradeConfig>(path);
                    if (GlobalVariable.clientUpgradeConfig == null)
                    {
                        GlobalVariable.clientUpgradeConfig = clientConfig;
                        return;
                    }
                    // Each space-separated tag keeps only the text before its first '('; a null
                    // Tag is treated as empty.
                    string[] tArr = (GlobalVariable.clientUpgradeConfig.Tag ?? "").Split(' ');
                    string temp = "";
                    foreach (var tStr in tArr)
                    {
                        // For Tag "abc(1) def" this builds "abc def ", each piece followed by one
                        // space.
                        temp += (tStr.IndexOf('(') < 0 ? tStr : tStr.Substring(0, tStr.IndexOf('('))) + " ";
                    }
                    if (!string.IsNullOrEmpty(temp))
                    {
                        // Drops the trailing space and trims, turning "abc def " into "abc def"
                        // and a null or empty Tag into an empty string.
                        temp = temp.Substring(0, temp.Length - 1).Trim();
                    }
                    GlobalVariable.clientUpgradeConfig.Tag = temp;

                    //格式化部分值，避免空格
                    formatConfigVal();

                    //校验参数
                    if (isCheck) { checkConfigPara(); }
                }
                catch
                {
                    GlobalVariable.clientUpgradeConfig = clientConfig;
                }
            }
            else
            {
                GlobalVariable.clientUpgradeConfig = clientConfig;
            }
        }

        /// <summary>
        /// Trims surrounding whitespace from four string settings and skips null ones; Tag is left
        /// alone because MapTagInfo has just rebuilt it.
        /// </summary>
        private static void formatConfigVal()
        {
            if (GlobalVariable.clientUpgradeConfig.CallBackProgram != null)
            {
                GlobalVariable.clientUpgradeConfig.CallBackProgram = GlobalVariable.clientUpgradeConfig.CallBackProgram.Trim();
            }
            if (GlobalVariable.clientUpgradeConfig.ServerAddress != null)
            {
                GlobalVariable.clientUpgradeConfig.ServerAddress = GlobalVariable.clientUpgradeConfig.ServerAddress.Trim();
            }
            if (GlobalVariable.clientUpgradeConfig.VersionPrefix != null)
            {
                GlobalVariable.clientUpgradeConfig.VersionPrefix = GlobalVariable.clientUpgradeConfig.VersionPrefix.Trim();
            }
            if (GlobalVariable.clientUpgradeConfig.FormDisplayText != null)
            {
                GlobalVariable.clientUpgradeConfig.FormDisplayText = GlobalVariable.clientUpgradeConfig.FormDisplayText.Trim();
            }
        }

        /// <summary>
        /// Checks the loaded config in a fixed order: tag, version prefix, port, server address,
        /// callback program, display text. A bad tag is only cleared and flagged through
        /// illegalTag, while each later check shows a message box and returns false at the first
        /// failure, leaving the remaining settings unchecked.
        /// </summary>
        private static bool checkConfigPara()
        {
            // checkDES runs only when checkIllegalTag passes, because || stops at the first true
            // operand.
            if (String.IsNullOrEmpty(GlobalVariable.clientUpgradeConfig.Tag)) { GlobalVariable.clientUpgradeConfig.Tag = ""; }
            else if (!checkIllegalTag() || !checkDES())
            {
                GlobalVariable.clientUpgradeConfig.Tag = "";
                // Within this file illegalTag is only ever set to true, here; it is not reset on a
                // later successful load.
                GlobalVariable.illegalTag = true;
            }
            // A non-empty prefix is copied as already trimmed by formatConfigVal.
            if (String.IsNullOrEmpty(GlobalVariable.clientUpgradeConfig.VersionPrefix)) { GlobalVariable.versionPrefix = ""; }
            else { GlobalVariable.versionPrefix = GlobalVariable.clientUpgradeConfig.VersionPrefix; }
            // Only 0 is rejected; other port values are not range-checked.
            if (GlobalVariable.clientUpgradeConfig.Port == 0)
            {
                MessageBox.Show("端口设置有误，请重新配置！", "温馨提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            };
            if (String.IsNullOrEmpty(GlobalVariable.clientUpgradeConfig.ServerAddress))
            {
                // Null is normalized to an empty string before the message is shown.
                GlobalVariable.clientUpgradeConfig.ServerAddress = "";
                MessageBox.Show("IP地址不能为空，请重新配置！", "温馨提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            };
            if (String.IsNullOrEmpty(GlobalVariable.clientUpgradeConfig.CallBackProgram))
            {
                GlobalVariable.clientUpgradeConfig.CallBackProgram = "";
                MessageBox.Show("回调应用程序名称不能为空！", "温馨提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            };
            if (String.IsNullOrEmpty(GlobalVariable.clientUpgradeConfig.FormDisplayText))
            {
                GlobalVariable.clientUpgradeConfig.FormDisplayText = "";
                MessageBox.Show("产品显示名称不能为空！", "温馨提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            };
            return true;
        }

        /// <summary>
        /// Every space-separated tag must give a non-null result from DESHelper.DESDecrypt; the
        /// first null rejects the whole tag string.
        /// </summary>
        private static bool checkDES()
        {
            string[] tArr = GlobalVariable.clientUpgradeConfig.Tag.Trim().Split(' ');
            foreach (var item in tArr)
            {
                if (DESHelper.DESDecrypt(item) == null) { return false; };
            }
            return true;
        }
        /// <summary>
        /// Accepts the tag only when every space-separated token is 1 to 96 ASCII letters or
        /// digits; a doubled space yields an empty token, so "ab  cd" is rejected.
        /// </summary>
        private static bool checkIllegalTag()
        {
            string temp = GlobalVariable.clientUpgradeConfig.Tag.Trim();
            if (string.IsNullOrEmpty(temp)) { return false; };
            string[] tagArry = temp.Split(' ');
            foreach (var item in tagArry)
            {
                Regex r = new Regex("^[A-Za-z0-9]{1,96}$");
                if (!r.IsMatch(item)) { return false; };
            }
            return true;
        }

        /// <summary>
        /// 监听文件修改
        /// </summary>
        public static void watchFile()
        {
            // Watches only Config.xml in appPath and calls fileChanged on each Changed
            // notification; EnableRaisingEvents is set last so no event arrives before the handler
            // is attached.
            var watcher = new FileSystemWatcher { Path = GlobalVariable.appPath, Filter = "Config.xml" };
            watcher.Changed += new FileSystemEventHandler(fileChanged);
            watcher.EnableRaisingEvents = true;
        }
        /// <summary>
        /// Asks the user whether to reload after Config.xml changes; on Yes it reloads the config
        /// with checks and then notifies fileChangedEvent subscribers, and on No nothing is
        /// reloaded.
        /// </summary>
        private static void fileChanged(object sender, FileSystemEventArgs e)
        {
            if (DialogResult.Yes == MessageBox.Show("检测到本地配置文件发生改变，是否需要刷新版本信息列表？", "温馨提示",
                 MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                MapTagInfo(true);
                fileChangedEvent?.Invoke();
            }
        }

        /// <summary>
        /// 得到本地XNET配置文件版本
        /// </summary>
        /// <returns></returns>
        public static string GetLocalXNetConfigVersion()
        {
            // Reads the version key of the common section from a fixed INI file path, passing "0"
            // as the default value.
            return INIHelper.Read("common", "version", "0", "C:\\ProgramData\\PELTARO\\XNET\\config.ini");
        }

        /// <summary>
        /// 判断当前系统是否windowsXP
        /// </summary>
        /// <returns></returns>
        public static bool IsWindowsXP()
        {
            // NT versions with a major number below 6 come before Vista, so XP and earlier NT
            // releases return true.
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major < 6;
        }
        /// <summary>
        /// 获取bin目录中的OEM-List.ini文件路径
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentOEMFile()
        {

            string filePath;
            try
            {
                // First tries the Serial folder beside the executable of the process returned by
                // Parent(); any exception on this path falls through to the version-folder path
                // below.
                filePath = FileHelper.getParentDirectory(Process.GetCurrentProcess().Parent().MainModule.FileName) + @"\Serial\" + FilePathConfig.OemInfo;
                NLogHelper.logger.Info("GetCurrentOEMFile catch: " + filePath);
                return filePath;
            }
            catch
            {
                // 还没有当前版本时没有 OEM 文件
                if (GlobalVariable.appCVersion == null)
                {
                    return null;
                }
                // The fallback is appParentPath plus appCVersion's folder name from
                // CommCall.GetVersionName with spaces turned into underscores, then Serial and the
                // OEM file name.
                filePath = GlobalVariable.appParentPath + CommCall.GetVersionName(GlobalVariable.appCVersion).Replace(" ", "_") + @"\Serial\" + FilePathConfig.OemInfo;
                NLogHelper.logger.Debug("GetCurrentOEMFile:" + filePath);
                return filePath;
            }


        }
        /// <summary>
        /// 获取bin目录中的OEM-List.ini文件
        /// </summary>
        /// <returns></returns>
        public static bool GetOEMInfor(ref OEMFileInfo iniFile)
        {
            try
            {
                string openPath = GetCurrentOEMFile();

                // A missing OEM file returns false and leaves iniFile untouched.
                if (!FileHelper.ExistsFile(openPath))
                {
                    return false;
                }
                // Each of the six values is read from the AboutForm_zh section with its own
                // fallback, so keys absent from the file still get a value; ProductName and
                // CompanyName fall back to empty strings.
                iniFile.AppShortcutName = INIHelper.Read("AboutForm_zh", "AppShortcutName", "编程工具软件", openPath);
                iniFile.About = INIHelper.Read("AboutForm_zh", "About", "关于 编程工具软件", openPath);
                iniFile.ProductName = INIHelper.Read("AboutForm_zh", "ProductName", "", openPath);
                iniFile.Copyright = INIHelper.Read("AboutForm_zh", "Copyright", "Copyright(C) 2005-2020", openPath);
                iniFile.CompanyName = INIHelper.Read("AboutForm_zh", "CompanyName", "", openPath);
                iniFile.Description = INIHelper.Read("AboutForm_zh", "Description", "编程工具软件", openPath);
                NLogHelper.logger.Debug("GetOEMInfor_CompanyName:" + iniFile.CompanyName);
                NLogHelper.logger.Debug("GetOEMInfor_ProductName:" + iniFile.ProductName);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is shown to the user and reported as false; fields assigned before
                // the exception stay set.
                MessageBox.Show(ex.Message.ToString(), "温馨提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
        }

        /// <summary>
        /// 保存OEM-list.ini的信息
        /// </summary>
        /// <returns></returns>
        public static bool SetOEMInfor(string Path, OEMFileInfo iniFile)
        {
            // The target is the Serial folder under the given version path; a missing file returns
            // false rather than being created.
            string savePath = Path + @"\Serial\" + FilePathConfig.OemInfo;
            if (!FileHelper.ExistsFile(savePath))
            {
                return false;
            }
            try
            {
                // Only simplified Chinese is written, all into the AboutForm_zh section; any other
                // language falls through and returns false without writing.
                if (iniFile.language == OEMFileInfo_Language._Chinese_Simplified)
                {

                    INIHelper.Write("AboutForm_zh", "AppShortcutName", iniFile.AppShortcutName, savePath);
                    INIHelper.Write("AboutForm_zh", "About", iniFile.About, savePath);
                    INIHelper.Write("AboutForm_zh", "ProductName", iniFile.ProductName, savePath);
                    INIHelper.Write("AboutForm_zh", "Copyright", iniFile.Copyright, savePath);
                    INIHelper.Write("AboutForm_zh", "CompanyName", iniFile.CompanyName, savePath);
                    INIHelper.Write("AboutForm_zh", "Description", iniFile.Description, savePath);
                    return true;
                }
            }
            catch
            {
                // A write that throws returns false, possibly after some keys were already
                // written.
                return false;
            }
            return false;
        }

        /// <summary>
        /// 设置默认打开工具版本号
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public static bool SetDefaultRunVersion(string version)
        {
            // Dispatches on the exact, case-sensitive CallBackProgram value; any other name
            // returns false without touching the registry.
            bool bRet = false;
            if ("XDPPro".Equals(GlobalVariable.clientUpgradeConfig.CallBackProgram))
            {
                bRet = SetDefaultRunVersion_XDPPro(version);
            }
            else if ("Servo".Equals(GlobalVariable.clientUpgradeConfig.CallBackProgram))
            {
                bRet = SetDefaultRunVersion_Servo(version);
            }
            return bRet;
        }

        /// <summary>
        /// Makes the chosen version's executable the open command and icon of its file class in the
        /// ClassesRoot domain. The icon is written only when the command write succeeds, and the
        /// returned value reflects the last write attempted.
        /// </summary>
        public static bool SetDefaultRunVersion_XDPPro(string version)
        {

            try
            {
                // The folder name comes from CommCall.GetVersionName with spaces replaced by
                // underscores, the reverse of the underscore-to-space step in scanVersionNames.
                string appPath = GlobalVariable.appParentPath + CommCall.GetVersionName(version).Replace(" ", "_");

                string command1 = @"xdp\Shell\Open\Command";
                // The executable path and "%1" are each quoted, so paths containing spaces reach
                // the program as single arguments.
                string cAppPath = "\"" + appPath + "\\XDPPro.exe\" " + "\"%1\"";
                string command2 = @"xdp\DefaultIcon";
                // ",0" selects the first icon resource in the executable.
                string iAppPath = appPath + @"\XDPPro.exe,0";
                string changeFileType = @"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.xdp";
                Register register = new Register(command1, RegDomain.ClassesRoot);
                register.CreateSubKey();
                // The empty value name writes the key's default value, which is where
                // Shell\Open\Command and DefaultIcon are read from.
                var bRet = register.WriteRegeditKey("", cAppPath, RegValueKind.String);
                if (bRet)
                {
                    NLogHelper.logger.Info("SetDefaultRunVersion WriteRegeditKey1 OK");
                    // The same Register object is reused by switching SubKey before creating and
                    // writing the icon key.
                    register.SubKey = command2;
                    register.CreateSubKey();
                    bRet = register.WriteRegeditKey("", iAppPath, RegValueKind.String);
                    // Removes the current user's Explorer FileExts entry for the extension, whose
                    // per-user choice would otherwise take precedence over the class association;
                    // its outcome does not change the returned value.
                    register.DeleteSubKeyTree(changeFileType, RegDomain.CurrentUser);
                }
                return bRet;
            }
            catch (Exception ex)
            {
                // Errors are shown, logged and reported as false; keys written before the
                // exception remain.
                MessageBox.Show(ex.Message.ToString(), "温馨提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                NLogHelper.logger.Info("SetDefaultRunVersion catch：" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Same steps as SetDefaultRunVersion_XDPPro for the other callback program, with its own
        /// file class and extension key.
        /// </summary>
        public static bool SetDefaultRunVersion_Servo(string version)
        {

            try
            {
                string appPath = GlobalVariable.appParentPath + CommCall.GetVersionName(version).Replace(" ", "_");

                string command1 = @"SPRO_FileType\Shell\Open\Command";
                string cAppPath = "\"" + appPath + "\\Servo.exe\" " + "\"%1\"";
                string command2 = @"SPRO_FileType\DefaultIcon";
                string iAppPath = appPath + @"\Servo.exe,0";
                string changeFileType = @"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.spro";
                Register register = new Register(command1, RegDomain.ClassesRoot);
                register.CreateSubKey();
                var bRet = register.WriteRegeditKey("", cAppPath, RegValueKind.String);
                if (bRet)
                {
                    NLogHelper.logger.Info("SetDefaultRunVersion WriteRegeditKey1 OK");
                    register.SubKey = command2;
                    register.CreateSubKey();
                    bRet = register.WriteRegeditKey("", iAppPath, RegValueKind.String);
                    register.DeleteSubKeyTree(changeFileType, RegDomain.CurrentUser);
                }
                return bRet;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "温馨提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                NLogHelper.logger.Info("SetDefaultRunVersion catch：" + ex.ToString());
                return false;
            }
        }

    }
}

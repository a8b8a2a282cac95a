/*
 * Static helpers for the updater that work on version lists held in GlobalVariable:
 * localVersionNames for installed versions, tVersions for server versions, and sVersions for the
 * server list checked against a requested version. sortVersions merges the first two into one
 * sorted list, refreshVersionCompare then recomputes upgrade status for the server-only entries,
 * and checkNoLocalUpgrade tells whether nothing is installed. Other helpers launch a chosen
 * version, keep ignored version numbers in Config.xml, split release notes into numbered items and
 * filter configured tags against a version's tags. getLocalNewestVersion and startProgram also
 * write GlobalVariable.appCVersion.
 */
using System;
using System.Collections.Generic;
using Peltaro.Entity;
using Peltaro.Util;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using NLog;

namespace update.BLL
{
    /// <summary>
    /// 更新通用的方法
    /// </summary>
    public static class frmVersions
    {
        /// <summary>
        /// 获取客户端本地最新的versionName
        /// </summary>
        /// <returns></returns>
        public static string getLocalNewestVersion()
        {
            // The first name after sorting with StrComparer is taken as the newest and also stored
            // in GlobalVariable.appCVersion; a null or empty list returns null and leaves
            // appCVersion untouched.
            if (GlobalVariable.localVersionNames?.Count > 0)
            {
                List<string> verNames = new List<string>();
                foreach (LocalVersion versionName in GlobalVariable.localVersionNames)
                {
                    verNames.Add(versionName.Name);
                }
                verNames.Sort(new StrComparer());

                GlobalVariable.appCVersion = verNames[0];
                return verNames[0];
            }
            return null;
        }


        /// <summary>
        /// 获取服务端最大的升级版本，未获取版本信息返回null
        /// </summary>
        public static string getSvrMaxUpgradeVersion(out string localMaxVersion)
        {
            // Both scans keep the name for which VersionNameComparer.Compare(name, current) is
            // negative, so a negative result ranks the first argument ahead; the same ordering
            // picks the local and the server best version.
            string locMaxVer = null;

            if (GlobalVariable.localVersionNames?.Count > 0)
            {
                locMaxVer = GlobalVariable.localVersionNames[0].Name;

                foreach (LocalVersion name in GlobalVariable.localVersionNames)
                {
                    if (VersionNameComparer.Compare(name.Name, locMaxVer) < 0)
                    {
                        locMaxVer = name.Name;
                    }
                }
            }

            string srvMaxVer = null;
            if (GlobalVariable.tVersions != null && GlobalVariable.tVersions.Count > 0)
            {
                srvMaxVer = GlobalVariable.tVersions[0].Name;

                foreach (AppVersionFileInfo name in GlobalVariable.tVersions)
                {
                    if (VersionNameComparer.Compare(name.Name, srvMaxVer) < 0)
                    {
                        srvMaxVer = name.Name;
                    }
                }
            }
            localMaxVersion = locMaxVer;
            // A server version is returned when nothing is installed, or when comparing the local
            // best against it gives a positive result, meaning the server one ranks ahead;
            // otherwise null. localMaxVersion is set in every case, null when nothing is
            // installed.
            if((locMaxVer == null && srvMaxVer != null) || VersionNameComparer.Compare(locMaxVer, srvMaxVer) > 0)
            {
                return srvMaxVer;
            }
            return null;
        }


        /// <summary>
        /// 启动主程序
        /// </summary>
        /// <returns></returns>
        public static bool startProgram(string version)
        {
            try
            {
                // appCVersion is set before launching, so it holds version even when Process.Start
                // fails and false is returned.
                GlobalVariable.appCVersion = version;
                // No separator is added before version, so appParentPath must end with one; e.g.
                // appParentPath root\, version 2.1 and CallBackProgram Main give
                // root\2.1\Main.exe.
                Process.Start(GlobalVariable.appParentPath + version + "\\" + GlobalVariable.clientUpgradeConfig.CallBackProgram + ".exe");

                return true;
            }
            catch
            {
                return false;
            }           
        }


        /// <summary>
        /// 将本地和服务端的版本信息相结合
        /// </summary>
        public static List<AppVersionFileInfo> sortVersions()
        {            
            List<AppVersionFileInfo> allVersions = new List<AppVersionFileInfo>();

            // Example: local {A, B} and server {B, C} give A and B as local entries (B taking Desc
            // and Tags from the server) and C as a server entry with its UpgradeCompare and file
            // list, then all three sorted by NameComparer.
            if (GlobalVariable.localVersionNames?.Count > 0)
            {
                foreach (LocalVersion item in GlobalVariable.localVersionNames)
                {
                    if (GlobalVariable.tVersions != null && GlobalVariable.tVersions.Count > 0)
                    {
                        var lvsvrItem = GlobalVariable.tVersions.Find(t => t.Name.Equals(item.Name));
                        if (lvsvrItem != null)
                        {
                            // A version present on both sides is still marked local with status
                            // none and no file list, which keeps it out of refreshVersionCompare.
                            allVersions.Add(new AppVersionFileInfo { Name = lvsvrItem.Name, Desc = lvsvrItem.Desc, Tags = lvsvrItem.Tags, IsLocalVersion = true, UpgradeCompare = (int)FileCompareStatus.none, UpgradeFileInfos = null });
                            continue;
                        }
                    }
                    allVersions.Add(new AppVersionFileInfo { Name = item.Name, Desc = item.Desc, Tags = item.Tags, IsLocalVersion = true, UpgradeCompare = (int)FileCompareStatus.none, UpgradeFileInfos = null });
                }

                if (GlobalVariable.tVersions != null)
                {
                    foreach (AppVersionFileInfo lvsvrItem in GlobalVariable.tVersions)
                    {
                        var lv = GlobalVariable.localVersionNames.Find(t => t.Name.Equals(lvsvrItem.Name));
                        if (lv == null)
                        {
                            allVersions.Add(new AppVersionFileInfo { Name = lvsvrItem.Name, Desc = lvsvrItem.Desc, Tags = lvsvrItem.Tags, IsLocalVersion = false, UpgradeCompare = lvsvrItem.UpgradeCompare, UpgradeFileInfos = lvsvrItem.UpgradeFileInfos });
                        }
                    }
                }
            }
            else
            {
                if (GlobalVariable.tVersions != null)
                {
                    foreach (AppVersionFileInfo lvsvrItem in GlobalVariable.tVersions)
                    {
                        allVersions.Add(new AppVersionFileInfo { Name = lvsvrItem.Name, Desc = lvsvrItem.Desc, Tags = lvsvrItem.Tags, IsLocalVersion = false, UpgradeCompare = lvsvrItem.UpgradeCompare, UpgradeFileInfos = lvsvrItem.UpgradeFileInfos });
                    }
                }
            }
            
            if (allVersions.Count > 0)
            {
                allVersions.Sort(new NameComparer());
            }

            return allVersions;
        }


        ///<summary>
        ///刷新版本信息
        ///</summary>
        public static void refreshVersionCompare(List<AppVersionFileInfo> allVersions)
        {
            RequestUpgrade compare = new RequestUpgrade();
            // Only entries whose status is not none are recomputed; after sortVersions these are
            // the server-only ones. Each is updated in place with RequestUpgrade.compareVersion.
            var updatecollection = allVersions.FindAll(t => t.UpgradeCompare != (int)FileCompareStatus.none);
            foreach (var versionInfo in updatecollection)
            {
                versionInfo.UpgradeCompare = compare.compareVersion(versionInfo.Name);
            }
        }

        /// <summary>
        /// 判断是否需要从服务端进行升级
        /// </summary>
        /// <returns></returns>
        public static bool checkNoLocalUpgrade(List<AppVersionFileInfo> allVersions)
        {
            // True only when the list is non-empty and no entry is local; an empty list gives
            // false.
            if (allVersions.Count > 0)
            {
                if (allVersions.FindAll(t => t.IsLocalVersion == true).Count == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 杀死进程
        /// </summary>
        /// <param name="processName"></param>
        public static void KillProcess(string processName)
        {
            Process[] process = Process.GetProcesses();
            foreach (Process item in process)
            {
                // ProcessName carries no .exe extension, so the bare name must be passed; every
                // matching process is killed, compared case-insensitively.
                if (item.ProcessName.Equals(processName, StringComparison.OrdinalIgnoreCase))
                {
                    item.Kill();
                }
            }
        }

        /// <summary>
        /// 检查 传入的版本是否属于 服务端列表的版本
        /// </summary>
        /// <param name="parametre"></param>
        /// <returns></returns>
        public static bool checkVersionIsUpdate(Parametre parametre)
        {
            // This checks sVersions, not tVersions; a null sVersions list yields false.
            var version = GlobalVariable.sVersions?.Find(t => t.Name.Equals(parametre.sVersion));
            if (version == null)
                return false;
            else
                return true;
        }


        /// <summary>
        /// 从配置文件的ignoreUpgradeVersion节点读取已忽略的版本号
        /// </summary>
        /// <returns></returns>
        public static string ignoreVersionReadXML()
        {
            // The path is appPath + Config.xml, so appPath must end with a separator; reading and
            // writing here share the node upgrade/ignoreUpgradeVersion.
            return XmlHelper.ReadNodeVal(GlobalVariable.appPath + "Config.xml", @"upgrade/ignoreUpgradeVersion");
        }

        /// <summary>
        /// 向配置文件的ignoreUpgradeVersion节点写入已忽略的版本号
        /// </summary>
        public static void ignoreVersionWriteXML(string srvMaxVersion)
        {
            XmlHelper.ModifyNodeVal(GlobalVariable.appPath + "Config.xml", srvMaxVersion, @"upgrade/ignoreUpgradeVersion");
        }

        /// <summary>
        /// 是否已经提示过版本
        /// </summary>
        /// <returns></returns>
        public static bool judgeIsUpgradeTip(string srvMaxVersion)
        {
            // Uses the same test getSvrMaxUpgradeVersion applies to offer an upgrade: true when
            // comparing the stored ignored version with srvMaxVersion is positive, meaning
            // srvMaxVersion ranks ahead of it.
            if (VersionNameComparer.Compare(ignoreVersionReadXML(), srvMaxVersion) > 0)
            {
                return true;
            }
            return false;
        }

        public static string ignoreVersion()
        {
            return ignoreVersionReadXML();
        }


        /// <summary>
        /// 将文本按照[#@]+数字切割成集合
        /// </summary>
        /// <param name="versionDesc"></param>
        /// <returns></returns>
        public static IDictionary<string, string> getSpiltText(string versionDesc,string spilt= "\r\n")
        {
            // Matches # or @ followed by digits anywhere in a line, not only at its start, so a
            // line such as 'see #12' is read as item #12.
            string pattern = @"[#@]\d+";
            IDictionary<string, string> retVal = new Dictionary<string, string>();
            // Split runs outside the try, so a null versionDesc throws instead of giving an empty
            // result.
            string[] arr = versionDesc.Split(new string[] { spilt }, StringSplitOptions.None);
            
            // value holds the current item's raw text, key its marker, and isEmpty records that
            // continuation lines were appended so retVal[key] must be rewritten. Trace for lines
            // '#1 - fix A', 'more detail', '@2 add B': #1 maps to 'fix A', the second line is
            // appended to value, and on reaching @2 the #1 entry becomes 'fix A\r\nmore detail';
            // @2 maps to 'add B'.
            int loop = 0;
            bool isEmpty = false;
            string val;
            string value="";
            string key="";
            try
            {
                while (loop < arr.Length)
                {
                    if (string.IsNullOrEmpty(arr[loop]))
                    {
                        loop++;
                        continue;
                    }
                    val = System.Text.RegularExpressions.Regex.Match(arr[loop], pattern).Value;

                    if (!string.IsNullOrEmpty(val))
                    {
                        
                        string temp = "";

                        // Before a new item starts, the previous item's accumulated text after its
                        // marker, with one leading - or _ removed, replaces its stored value.
                        if (isEmpty)
                        {
                            if (retVal.ContainsKey(key))
                            {
                                temp = value.Substring(value.IndexOf(key) + key.Length).Trim();
                                if (!string.IsNullOrEmpty(temp) && temp.Length>0)
                                {
                                    if (temp[0]=='-'|| temp[0] == '_')
                                    {
                                        temp = temp.Substring(1).Trim();
                                    }
                                }                                
                                retVal[key] = temp;
                                isEmpty = false;
                            }
                        }
                        value = arr[loop];
                        key = val;
                        
                        // A repeated marker keeps its first text unless continuation lines follow
                        // it, in which case that later block overwrites the entry at the next
                        // marker or at the end.
                        if (!retVal.ContainsKey(key))
                        {
                            temp = value.Substring(arr[loop].IndexOf(val) + val.Length).Trim();
                            if (!string.IsNullOrEmpty(temp) && temp.Length > 0)
                            {
                                if (temp[0] == '-' || temp[0] == '_')
                                {
                                    temp = temp.Substring(1).Trim();
                                }
                            }
                            retVal.Add(val, temp);
                        }
                    }
                    else
                    {
                        var tt = arr[loop];
                        if (!string.IsNullOrEmpty(tt) && tt.Length > 0)
                        {
                            if (tt[0] == '-' || tt[0] == '_')
                            {
                                tt = tt.Substring(1).Trim();
                            }
                        }
                        // Lines before the first marker build up value while key is still empty;
                        // since no entry has an empty key, they are discarded when the first
                        // marker line replaces value.
                        if (string.IsNullOrEmpty(value))
                        {
                            value = value + tt + "\r\n";
                        }
                        else
                        {
                            value = value + "\r\n" + tt;
                        }
                        isEmpty = true;
                    }
                    loop++;
                }
                // Flushes the continuation lines of the last item, which no later marker line
                // would do.
                if (isEmpty)
                {
                    if (retVal.ContainsKey(key))
                    {
                        var temp = value.Substring(value.IndexOf(key) + key.Length).Trim();
                        if (!string.IsNullOrEmpty(temp) && temp.Length > 0)
                        {
                            if (temp[0] == '-' || temp[0] == '_')
                            {
                                temp = temp.Substring(1).Trim();
                            }
                        }
                        retVal[key] = temp;
                        isEmpty = false;
                    }
                }
            }
            catch { }
            // Any exception inside the loop is swallowed and the entries built so far are
            // returned.
            return retVal;
        }

        /// <summary>
        /// 获取本次升级新增的文件名集合
        /// </summary>
        /// <param name="parametre"></param>
        /// <returns></returns>
        public static List<string> getAddFiles(Parametre parametre)
        {
            List<string> addfileNames = new List<string>();
            foreach (var item in parametre.downloadList)
            {
                if (item.OperateType == FileOperateType.add)
                {
                    // Only the file name of localPath is kept and re-rooted under appPath, e.g. a
                    // localPath ending in sub\a.dll gives appPath + a.dll.
                    string str = GlobalVariable.appPath + Path.GetFileName(item.localPath);
                    addfileNames.Add(str);
                }
            }
            return addfileNames;
        }

        public static void saveVersionInfo(string versionInfo)
        {
            StreamWriter sw = null;
            try
            {
                // Overwrites the buffer file named by strBufferVersionInfo under appPath, the same
                // name MapLocalVersions skips. The finally closes the writer also when WriteLine
                // throws, and a second Close is harmless; write errors still reach the caller.
                sw = new StreamWriter(GlobalVariable.appPath + GlobalVariable.strBufferVersionInfo);
                sw.WriteLine(versionInfo);
                //清空缓冲区
                sw.Flush();
                //关闭流
                sw.Close();
            }
            finally
            {
                if (sw != null)
                    sw.Close();
            }
        }


        /// <summary>
        /// 计算ptags中含有tag的字符串
        /// </summary>
        /// <param name="ptags"></param>
        /// <returns></returns>
        public static string calcVersionTag(string ptags)
        {
            string[] tags = null;
            // Each space-separated configured tag is DES-decrypted and kept if ptags contains it
            // as a substring; a null decryption is skipped. An empty configured Tag returns an
            // empty string without reading ptags.
            if (!string.IsNullOrEmpty(GlobalVariable.clientUpgradeConfig.Tag))
            {
                tags = GlobalVariable.clientUpgradeConfig.Tag.Split(' ');
            }

            string retVal = "";
            if (tags != null)
            {
                foreach (string item in tags)
                {
                    string dt = DESHelper.DESDecrypt(item);
                    if (dt != null && ptags.Contains(dt))
                    {
                        retVal = retVal + dt + " ";
                    }
                }

                if (!"".Equals(retVal))
                {
                    retVal = retVal.Substring(0, retVal.Length - 1);
                }
                // Example: kept tags 正式 and 研发 give '正式 研发', which adjustTagsOrder turns into '研发
                // 正式'.
                retVal = adjustTagsOrder(retVal);
            }
            return retVal;
        }

        /// <summary>
        /// 调整tag的顺序
        /// </summary>
        /// <param name="tags"></param>
        /// <returns></returns>
        public static string adjustTagsOrder(string tags)
        {
            // Labels found in the input are placed in this order; padding to four entries lets
            // Insert(i, ...) work for every label index.
            string[] laberInfos = { "研发", "测试", "技术", "正式" };
            IList<string> temptxt = new List<string>(tags.Split(' '));

            if (temptxt.Count < laberInfos.Length)
            {
                var r = laberInfos.Length - temptxt.Count;
                for (int i = 0; i < r; i++)
                {
                    temptxt.Add("");
                }
            }

            // Each label's first match is moved to index i. Trace for '正式 测试': padded to
            // ['正式','测试','',''], 测试 stays at 1, 正式 moves from 0 to 3, giving ['测试','','','正式'] and
            // finally '测试 正式'. Other entries keep their relative order.
            for (int i = 0; i < laberInfos.Length; i++)
            {
                for (int j = 0; j < temptxt.Count; j++)
                {
                    if (laberInfos[i].Equals(temptxt[j]))
                    {
                        string temp = temptxt[j];
                        temptxt.Remove(temptxt[j]);
                        temptxt.Insert(i, temp);
                        break;
                    }
                }
            }

            // Empty strings, from padding or from doubled spaces in the input, are dropped before
            // rejoining with single spaces.
            IList<string> newTemptxt = new List<string>();
            for (int i = 0; i < temptxt.Count; i++)
            {
                if (!"".Equals(temptxt[i]))
                {
                    newTemptxt.Add(temptxt[i]);
                }
            }

            string returnTemp = "";
            foreach (string item in newTemptxt)
            {
                returnTemp = returnTemp + item + " ";
            }
            if (!string.IsNullOrEmpty(returnTemp))
            {
                returnTemp = returnTemp.Substring(0, returnTemp.Length - 1);
            }

            return returnTemp;
        }

        /// <summary>
        /// 从配置文件的xNetConfigToolIgnoreVersion节点读取已忽略的版本号
        /// </summary>
        /// <returns></returns>
        public static string xNetConfigToolIgnoreVersionReadXML()
        {
            // Same Config.xml as ignoreVersionReadXML, but the separate node
            // upgrade/xNetConfigToolIgnoreVersion.
            return XmlHelper.ReadNodeVal(GlobalVariable.appPath + "Config.xml", @"upgrade/xNetConfigToolIgnoreVersion");
        }

        /// <summary>
        /// 向配置文件的xNetConfigToolIgnoreVersion节点写入已忽略的版本号
        /// </summary>
        public static void xNetConfigToolIgnoreVersionWriteXML(string version)
        {
            XmlHelper.ModifyNodeVal(GlobalVariable.appPath + "Config.xml", version, @"upgrade/xNetConfigToolIgnoreVersion");
        }
    }
}

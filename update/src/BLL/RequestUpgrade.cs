/*
 * Works out which files must be downloaded or deleted to turn one version folder into another,
 * using the local file trees in GlobalVariable.sVersions and the target trees in tVersions.
 * compareAppVersionFileInfo and verifyVersionFiles look up both trees by the names in a Parametre
 * and write the resulting lists and a FileCompareStatus back into that same Parametre.
 * isNeedUpgrade and isLocalUpdate run this comparison for each local version against its
 * same-named target and mark differing ones with compareVersion's result. Files are matched by the
 * part of their path after the version name, ignoring case, and MD5 decides whether a matched file
 * changed.
 */
using System;
using System.Collections.Generic;
using Peltaro.Entity;

namespace update.BLL
{
    /// <summary>
    /// 升级请求信息
    /// </summary>
    class RequestUpgrade
    {
        /// <summary>
        /// 比较目标文件与源文件的文件差距
        /// </summary>
        public void compareAppVersionFileInfo(Parametre parametre)
        {
            // operateVersionType 1 queues every file of the target version for download with
            // nothing to compare; any other value diffs the two versions.
            if (parametre.operateVersionType == 1)
            {
                var tAppVersionFileInfo = GlobalVariable.tVersions?.Find(t => t.Name.Equals(parametre.tVersion));
                // An unknown target name gives an empty list, which still ends in fileDownload
                // with empty download lists.
                List<UpgradeFileInfo> tUpgradeFileInfos = tAppVersionFileInfo == null ? new List<UpgradeFileInfo>() : tAppVersionFileInfo.UpgradeFileInfos;
                compareDirectAddVersion(tUpgradeFileInfos, parametre);
            }
            else
            {
                List<UpgradeFileInfo> sUpgradeFileInfos = GlobalVariable.sVersions?.Find(t => t.Name.Equals(parametre.sVersion))?.UpgradeFileInfos;
                List<UpgradeFileInfo> tUpgradeFileInfos = GlobalVariable.tVersions?.Find(t => t.Name.Equals(parametre.tVersion))?.UpgradeFileInfos;
                // If either version name is not found, the Parametre is left as it was, so callers
                // see its previous status.
                if (sUpgradeFileInfos != null && tUpgradeFileInfos != null)
                {
                    compareBetweenVersion(sUpgradeFileInfos, tUpgradeFileInfos, parametre);
                }
            }
        }

        /// <summary>
        /// 比较升级前后两个版本之间是否完整
        /// </summary>
        /// <param name="parametre"></param>
        public void verifyVersionFiles(Parametre parametre)
        {
            // Same diff as the non-1 branch of compareAppVersionFileInfo, whatever
            // operateVersionType holds.
            List<UpgradeFileInfo> sUpgradeFileInfos = GlobalVariable.sVersions?.Find(t => t.Name.Equals(parametre.sVersion))?.UpgradeFileInfos;
            List<UpgradeFileInfo> tUpgradeFileInfos = GlobalVariable.tVersions?.Find(t => t.Name.Equals(parametre.tVersion))?.UpgradeFileInfos;
            if (sUpgradeFileInfos != null && tUpgradeFileInfos != null)
            {
                compareBetweenVersion(sUpgradeFileInfos, tUpgradeFileInfos, parametre);
            }
        }

        /// <summary>
        /// Maps each target file to sVersionPath plus the text after the last occurrence of
        /// tVersion in its remote path, e.g. ".../V2/bin/a.dll" with tVersion "V2" gives
        /// "/bin/a.dll".
        /// </summary>
        private void compareDirectAddVersion(List<UpgradeFileInfo> tUpgradeFileInfos, Parametre parametre)
        {
            List<OperateFileInfo> oFileInfos = new List<OperateFileInfo>();
            string localPath = null;

            foreach (var item in tUpgradeFileInfos)
            {
                //判断是否需要下载
                localPath = item.Path.Substring(item.Path.LastIndexOf(parametre.tVersion) + parametre.tVersion.Length);
                oFileInfos.Add(new OperateFileInfo
                {
                    OperateType = FileOperateType.download,
                    MD5 = item.MD5,
                    Size = item.Size,
                    remotePath = item.Path,
                    localPath = parametre.sVersionPath + localPath
                });
            }
            // compDiffFileInfos and downloadList reference the same list; delList is not set on
            // this path.
            parametre.compDiffFileInfos = oFileInfos;
            parametre.downloadList = oFileInfos;
            parametre.fileCompareStatus = FileCompareStatus.fileDownload;
        }

        /// <summary>
        /// Three passes: files in both trees with differing MD5 become downloadUpdate, target-only
        /// files become download, source-only files become delete. E.g. source {a.dll, b.dll},
        /// target {a.dll with a new MD5, c.dll} gives a.dll downloadUpdate, c.dll download, b.dll
        /// delete, status fileDownload.
        /// </summary>
        private void compareBetweenVersion(List<UpgradeFileInfo> sUpgradeFileInfos, List<UpgradeFileInfo> tUpgradeFileInfos, Parametre parametre)
        {
            List<OperateFileInfo> downloadFileInfos = new List<OperateFileInfo>();
            List<OperateFileInfo> compDiffFileInfos = new List<OperateFileInfo>();
            List<OperateFileInfo> delFileInfos = new List<OperateFileInfo>();

            foreach (var tItem in tUpgradeFileInfos)
            {
                // Target relative path: the text after the last occurrence of tVersion in the
                // remote path.
                string tPath = tItem.Path.Substring(tItem.Path.LastIndexOf(parametre.tVersion) + parametre.tVersion.Length);
                foreach (var sItem in sUpgradeFileInfos)
                {
                    // Source relative path: found after the last occurrence of
                    // GetVersionName(sVersion) with spaces as underscores, skipping
                    // sVersion.Length characters; the match ignores case, so "Bin\A.dll" matches
                    // "bin\a.dll".
                    if (sItem.Path.Substring(sItem.Path.LastIndexOf(CommCall.GetVersionName(parametre.sVersion).Replace(" ", "_")) + parametre.sVersion.Length).ToLower() == tPath.ToLower())
                    {
                        // string.Equals is ordinal and case-sensitive, so MD5 strings differing
                        // only in letter case count as changed.
                        if (!string.Equals(sItem.MD5, tItem.MD5))
                        {
                            // The file is placed under appParentPath plus tVersion, inside the
                            // target version's own folder.
                            var tfileInfo = new OperateFileInfo
                            {
                                OperateType = FileOperateType.downloadUpdate,
                                MD5 = tItem.MD5,
                                Size = tItem.Size,
                                remotePath = tItem.Path,
                                localPath = GlobalVariable.appParentPath + parametre.tVersion + tPath
                            };
                            downloadFileInfos.Add(tfileInfo);
                            // Changed and added files go into both lists, so compDiffFileInfos and
                            // downloadFileInfos always hold the same entries.
                            compDiffFileInfos.Add(tfileInfo);
                        }
                        // Stops at the first source file with the same relative path, so later
                        // duplicates in the source are ignored.
                        break;
                    }
                }
            }

            //目标文件夹中比源文件版本中，多出的文件
            foreach (var tItem in tUpgradeFileInfos)
            {
                string tPath = tItem.Path.Substring(tItem.Path.LastIndexOf(parametre.tVersion) + parametre.tVersion.Length);
                if (!sUpgradeFileInfos.Exists(t => t.Path.Substring(t.Path.LastIndexOf(CommCall.GetVersionName(parametre.sVersion).Replace(" ", "_")) + parametre.sVersion.Length).ToLower() == tPath.ToLower()))
                {
                    var tfileInfo = new OperateFileInfo
                    {
                        OperateType = FileOperateType.download,
                        MD5 = tItem.MD5,
                        Size = tItem.Size,
                        remotePath = tItem.Path,
                        localPath = GlobalVariable.appParentPath + parametre.tVersion + tPath
                    };
                    compDiffFileInfos.Add(tfileInfo);
                    downloadFileInfos.Add(tfileInfo);
                }
            }

            //源文件夹中比目标版本文件中，多出的文件
            foreach (var sItem in sUpgradeFileInfos)
            {
                // Source-only files are listed for deletion under appParentPath plus sVersion as
                // given, with the relative path appended.
                string tPath = sItem.Path.Substring(sItem.Path.LastIndexOf(CommCall.GetVersionName(parametre.sVersion).Replace(" ", "_")) + parametre.sVersion.Length);
                if (!tUpgradeFileInfos.Exists(t => t.Path.Substring(t.Path.LastIndexOf(parametre.tVersion) + parametre.tVersion.Length).ToLower() == tPath.ToLower()))
                {
                    var tfileInfo = new OperateFileInfo
                    {
                        OperateType = FileOperateType.delete,
                        MD5 = sItem.MD5,
                        Size = sItem.Size,
                        remotePath = sItem.Path,
                        localPath = GlobalVariable.appParentPath + parametre.sVersion + tPath
                    };
                    delFileInfos.Add(tfileInfo);
                }
            }

            // Any difference sets all three lists; the status is fileDelete only when nothing
            // needs downloading, otherwise fileDownload even if deletions exist too.
            if (compDiffFileInfos.Count > 0 || delFileInfos.Count > 0)
            {
                parametre.compDiffFileInfos = compDiffFileInfos;
                parametre.downloadList = downloadFileInfos;
                parametre.delList = delFileInfos;
                parametre.fileCompareStatus = downloadFileInfos.Count == 0 ? FileCompareStatus.fileDelete : FileCompareStatus.fileDownload;
                return;
            }
            else
            {
                // With no differences only an empty delList and status none are written;
                // compDiffFileInfos and downloadList keep their earlier values.
                parametre.delList = delFileInfos;
                parametre.fileCompareStatus = FileCompareStatus.none;
            }
        }

        /// <summary>
        /// 判断是否需要更新
        /// </summary>
        /// <returns></returns>
        public bool isNeedUpgrade()
        {
            bool needUpgrade = false;
            // Collects the target entries whose names also exist locally.
            List<AppVersionFileInfo> sTempVersionFileInfos = new List<AppVersionFileInfo>();
            if (GlobalVariable.sVersions != null)
            {
                foreach (var sItem in GlobalVariable.sVersions)
                {
                    var tItem = GlobalVariable.tVersions?.Find(t => t.Name.Equals(sItem.Name));
                    if (tItem != null)
                    {
                        sTempVersionFileInfos.Add(tItem);
                    }
                }

                if (GlobalVariable.tVersions != null)
                {
                    //如果数量不一致，直接进行比较更新
                    if (sTempVersionFileInfos.Count < GlobalVariable.tVersions.Count)
                    {
                        // Fewer name matches than target versions means the target offers a
                        // version not present locally, so an upgrade is needed without comparing
                        // files.
                        return true;
                    }

                    // Every matching pair is compared without stopping early, so each differing
                    // local version gets its UpgradeCompare set.
                    foreach (var item in sTempVersionFileInfos)
                    {
                        // Identical source and target names with operateVersionType 2 select the
                        // diff between the local and target copies of one version.
                        Parametre parametre = new Parametre
                        {
                            operateVersionType = 2,
                            tVersion = item.Name,
                            sVersion = item.Name,
                            sVersionPath = GlobalVariable.appParentPath + item.Name,
                            compDiffFileInfos = null,
                            downloadList = null,
                            fileCompareStatus = FileCompareStatus.none
                        };
                        compareAppVersionFileInfo(parametre);
                        if (parametre.fileCompareStatus != FileCompareStatus.none)
                        {
                            GlobalVariable.sVersions.Find(t => t.Name.Equals(item.Name)).UpgradeCompare = compareVersion(item.Name);
                            needUpgrade = true;
                        }
                    }
                    if (needUpgrade)
                    {
                        return true;
                    }
                }
                else
                {
                    // Local versions exist but no target list: nothing to upgrade.
                    return false;
                }
            }
            else if (GlobalVariable.tVersions?.Count > 0)
            {
                // No local versions: an upgrade is needed only when the target list is non-empty.
                return true;
            }
            return false;
        }

        public bool isLocalUpdate()
        {
            // Same per-version comparison as isNeedUpgrade but without the count check; a local
            // version absent from tVersions keeps status none and is skipped.
            bool needUpgrade = false;
            if (GlobalVariable.sVersions != null)
            {
                foreach (var item in GlobalVariable.sVersions)
                {
                    Parametre parametre = new Parametre
                    {
                        operateVersionType = 2,
                        tVersion = item.Name,
                        sVersion = item.Name,
                        sVersionPath = GlobalVariable.appParentPath + item.Name,
                        compDiffFileInfos = null,
                        downloadList = null,
                        fileCompareStatus = FileCompareStatus.none
                    };
                    compareAppVersionFileInfo(parametre);
                    if (parametre.fileCompareStatus != FileCompareStatus.none)
                    {
                        GlobalVariable.sVersions.Find(t => t.Name.Equals(item.Name)).UpgradeCompare = compareVersion(item.Name);
                        needUpgrade = true;
                    }
                }
                if (needUpgrade)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 比较两个版本的版本号大小
        /// </summary>
        /// <param name="version">版本号 格式(1.0.1.b_20180517.01)</param>
        /// <returns>-1: 当前版本号比参数传过来的版本号大
        ///           0: 当前版本号和参数传过来的版本号相等
        ///          1 : 当前版本号比参数传过来的版本号小</returns>
        public int compareVersion(string version)
        {
            // Without appCVersion every version compares as equal.
            if (string.IsNullOrEmpty(GlobalVariable.appCVersion))
            {
                return 0;
            }

            // Both strings need at least 14 characters; the first 8 characters and the 5 starting
            // at index 9 are compared as strings, not numbers, and the character at index 8 is not
            // compared.
            string oldVersionStr = version.Substring(0, 8);
            string oldSmaillVersion = version.Substring(9, 5);
            string newVersionStr = GlobalVariable.appCVersion.Substring(0, 8);
            string newSmaillVersion = GlobalVariable.appCVersion.Substring(9, 5);

            // A positive result means the argument sorts after appCVersion and returns 1; the
            // five-character part breaks ties.
            int compareResult = oldVersionStr.CompareTo(newVersionStr);
            if (compareResult > 0)
            {
                return 1;
            }
            else if (compareResult < 0)
            {
                return -1;
            }
            else
            {
                int smaillResult = oldSmaillVersion.CompareTo(newSmaillVersion);
                if (smaillResult > 0)
                {
                    return 1;
                }
                else if (smaillResult < 0)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }
    }

}

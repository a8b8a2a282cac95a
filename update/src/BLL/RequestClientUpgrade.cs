/*
 * Builds the file lists an upgrade needs by comparing version manifests in
 * GlobalVariable.sClientVersions and tClientVersions, finding each version by Name. Results are
 * written onto the Parametre passed in: compDiffFileInfos, downloadList, delList and
 * fileCompareStatus. For operateVersionType 1, every file of the target version is queued as new
 * under sVersionPath. Otherwise, source and target lists are matched by name and MD5 to produce
 * overwrite, new and delete entries under GlobalVariable.appPath. Each path built from a remote
 * entry passes isInsideFolder before use, and a single-file overload answers whether one file has
 * the same MD5 in both versions.
 */
using System;

using System.Collections.Generic;



using Peltaro.Entity;

using System.IO;

using Peltaro.Util;



namespace update.BLL

{
    /// <summary>

    /// 软件更新业务：生成需要更新的文件列表

    /// </summary>

    static class RequestClientUpgrade

    {

        /// <summary>

        /// 比较客户端版本列表的差异(直接获取到一个版本里面的所有文件，然后下载)

        /// </summary>

        static public void compareAppVersionFileInfo(Parametre parametre)

        {

            // Value 1 takes the whole target version; any other value compares the two versions.
            if (parametre.operateVersionType == 1)

            {

                //增量升级。直接新增版本

                ClientVersionFileInfo tClientVersionFileInfo = GlobalVariable.tClientVersions?.Find(t => t.Name.Equals(parametre.tVersion));

                // An unknown target version gives an empty list, which still sets empty lists and
                // fileDownload status on parametre.
                List<UpgradeFileInfo> tUpgradeFileInfos = tClientVersionFileInfo == null ? new List<UpgradeFileInfo>() : tClientVersionFileInfo.UpgradeFileInfos;

                //直接全部下载版本

                compareDirectAddVersion(tUpgradeFileInfos, parametre);

            }

            else

            {

                List<UpgradeFileInfo> sUpgradeFileInfos = GlobalVariable.sClientVersions?.Find(t => t.Name.Equals(parametre.sVersion))?.UpgradeFileInfos;

                List<UpgradeFileInfo> tUpgradeFileInfos = GlobalVariable.tClientVersions?.Find(t => t.Name.Equals(parametre.tVersion))?.UpgradeFileInfos;



                //比较两个版本的文件列表

                if (sUpgradeFileInfos != null && tUpgradeFileInfos != null)

                {

                    // When either version is not found, parametre is left unchanged.
                    compareBetweenVersion(sUpgradeFileInfos, tUpgradeFileInfos, parametre);

                }

            }



        }



        /// <summary>

        /// 比较本地版本文件与服务器上版本文件的差异

        /// </summary>

        static public void verifyVersionFiles(Parametre parametre)

        {



            NLogHelper.logger.Debug("verifyVersionFiles staret");

            // Runs the same lookup and comparison as the non-1 branch of
            // compareAppVersionFileInfo, whatever operateVersionType holds.
            List<UpgradeFileInfo> sUpgradeFileInfos = GlobalVariable.sClientVersions?.Find(t => t.Name.Equals(parametre.sVersion))?.UpgradeFileInfos;

            List<UpgradeFileInfo> tUpgradeFileInfos = GlobalVariable.tClientVersions?.Find(t => t.Name.Equals(parametre.tVersion))?.UpgradeFileInfos;



            //比较两个版本的文件列表

            if (sUpgradeFileInfos != null && tUpgradeFileInfos != null)

            {

                compareBetweenVersion(sUpgradeFileInfos, tUpgradeFileInfos, parametre);

            }



            NLogHelper.logger.Debug("verifyVersionFiles End");







        }



        /// <summary>

        /// 比较两个版本文件的差异

        /// </summary>

        static public bool verifyVersionFiles(Parametre parametre, string fileName)

        {

            bool fileIsLegal = false;



            List<UpgradeFileInfo> sUpgradeFileInfos = GlobalVariable.sClientVersions?.Find(t => t.Name.Equals(parametre.sVersion))?.UpgradeFileInfos;

            List<UpgradeFileInfo> tUpgradeFileInfos = GlobalVariable.tClientVersions?.Find(t => t.Name.Equals(parametre.tVersion))?.UpgradeFileInfos;



            //比较两个版本的文件列表

            if (sUpgradeFileInfos != null && tUpgradeFileInfos != null)

            {

                // Stays false when either version is not found.
                fileIsLegal = compareBetweenVersion(sUpgradeFileInfos, tUpgradeFileInfos, fileName);

            }



            return fileIsLegal;





        }



        /// <summary>

        /// 直接新增版本：目标版本的全部文件都加入下载列表

        /// </summary>

        static private void compareDirectAddVersion(List<UpgradeFileInfo> tUpgradeFileInfos, Parametre parametre)

        {

            List<OperateFileInfo> tFileInfo = new List<OperateFileInfo>();

            string tTmpPath = null;



            foreach (UpgradeFileInfo tupgradeFileInfo in tUpgradeFileInfos)

            {

                // Keeps the part after the last occurrence of tVersion; for example, Path
                // "srv/v2/bin/a.dll" with tVersion "v2" gives "/bin/a.dll", so localPath becomes
                // sVersionPath + "/bin/a.dll".
                tTmpPath = tupgradeFileInfo.Path.Substring(tupgradeFileInfo.Path.LastIndexOf(parametre.tVersion)

                                                          + parametre.tVersion.Length);

                // Entries that resolve outside sVersionPath, for instance through "..", are
                // skipped.
                if (!isInsideFolder(parametre.sVersionPath, parametre.sVersionPath + tTmpPath))

                {

                    continue;

                }

                tFileInfo.Add(new OperateFileInfo()

                {

                    OperateType = FileOperateType.newFile,

                    MD5 = tupgradeFileInfo.MD5,

                    Size = tupgradeFileInfo.Size,

                    remotePath = tupgradeFileInfo.Path,

                    localPath = parametre.sVersionPath + tTmpPath

                });



            }

            // One list instance is stored in both properties, so a later change through either is
            // seen through the other.
            parametre.compDiffFileInfos = tFileInfo;

            parametre.downloadList = tFileInfo;

            // Status is fileDownload even when the list is empty.
            parametre.fileCompareStatus = FileCompareStatus.fileDownload;

        }



        /// <summary>
        /// Makes three passes over the manifests: changed files, files only in the target, and
        /// files only in the source. Target entries are keyed by the text after "client" plus one
        /// separator character, while source entries are keyed only by their file name. Both keys
        /// are compared case-insensitively.
        /// </summary>
        static private void compareBetweenVersion(List<UpgradeFileInfo> sUpgradeFileInfos, List<UpgradeFileInfo> tUpgradeFileInfos, Parametre parametre)

        {

            NLogHelper.logger.Debug("compareBetweenVersion start");

            List<OperateFileInfo> diffFileInfo = new List<OperateFileInfo>();

            List<OperateFileInfo> downloadFileInfo = new List<OperateFileInfo>();

            List<OperateFileInfo> delFileInfo = new List<OperateFileInfo>();

            string tPath = null;



            foreach (UpgradeFileInfo tRemoteFile in tUpgradeFileInfos)

            {

                // Example: "x/client/a.dll" has "client" at index 2, so the substring starts at 9
                // and gives "a.dll". A target entry in a subfolder, such as "sub/a.dll", never
                // equals a bare file name, so it is not matched here and is queued as new in the
                // next pass.
                tPath = tRemoteFile.Path.Substring(tRemoteFile.Path.IndexOf("client") + 7);

                if (!isInsideFolder(GlobalVariable.appPath, GlobalVariable.appPath + tPath))

                {

                    continue;

                }



                foreach (UpgradeFileInfo sLocalFile in sUpgradeFileInfos)

                {

                    if (Path.GetFileName(sLocalFile.Path).ToLower().Equals(tPath.ToLower()))

                    {

                        // Only the first source entry with the same name is compared; an equal MD5
                        // means the file needs nothing.
                        if (sLocalFile.MD5.Equals(tRemoteFile.MD5))

                        {

                            break;

                        }

                        else

                        {

                            OperateFileInfo operateFileInfo = new OperateFileInfo()

                            {

                                OperateType = FileOperateType.overWrite,

                                MD5 = tRemoteFile.MD5,

                                Size = tRemoteFile.Size,

                                remotePath = tRemoteFile.Path,

                                localPath = GlobalVariable.appPath + tPath

                            };

                            // The same object goes into both the diff and the download list.
                            diffFileInfo.Add(operateFileInfo);



                            downloadFileInfo.Add(operateFileInfo);

                            NLogHelper.logger.Trace("！！文件不相同A:" + sLocalFile.Path + "   " + sLocalFile.MD5 + "   " + sLocalFile.Size.ToString());

                            NLogHelper.logger.Trace("！！文件不相同B:" + tRemoteFile.Path + "   " + tRemoteFile.MD5 + "   " + tRemoteFile.Size.ToString());

                            break;

                        }

                    }



                }

            }

            foreach (UpgradeFileInfo tRemoteFile in tUpgradeFileInfos)

            {

                NLogHelper.logger.Trace("tUpgradeFileInfos:" + tRemoteFile.Path);

                NLogHelper.logger.Trace("tUpgradeFileInfos:" + tRemoteFile.MD5);

                NLogHelper.logger.Trace("tUpgradeFileInfos:" + tRemoteFile.Size.ToString());

                string path = tRemoteFile.Path.Substring(tRemoteFile.Path.IndexOf("client") + 7);

                if (!isInsideFolder(GlobalVariable.appPath, GlobalVariable.appPath + path))

                {

                    continue;

                }

                // A target entry with no same-named source entry becomes a newFile entry.
                if (!sUpgradeFileInfos.Exists(t => Path.GetFileName(t.Path).ToLower().Equals(path.ToLower())))

                {

                    OperateFileInfo operateFileInfo = new OperateFileInfo()

                    {

                        OperateType = FileOperateType.newFile,

                        MD5 = tRemoteFile.MD5,

                        Size = tRemoteFile.Size,

                        remotePath = tRemoteFile.Path,

                        localPath = GlobalVariable.appPath + path



                    };

                    diffFileInfo.Add(operateFileInfo);

                    downloadFileInfo.Add(operateFileInfo);

                    NLogHelper.logger.Trace("！！文件不存在新增:" + tRemoteFile.Path + "   " + tRemoteFile.MD5 + "   " + tRemoteFile.Size.ToString());

                }

            }

            //删除的：只放第一个版本需要删除的文件

            foreach (UpgradeFileInfo sLocalFile in sUpgradeFileInfos)

            {

                NLogHelper.logger.Trace("sUpgradeFileInfos:" + sLocalFile.Path);

                NLogHelper.logger.Trace("sUpgradeFileInfos:" + sLocalFile.MD5);

                NLogHelper.logger.Trace("sUpgradeFileInfos:" + sLocalFile.Size.ToString());

                // Source paths are reduced to their file name, so each deletion target sits
                // directly under appPath.
                string path = Path.GetFileName(sLocalFile.Path);

                // A source file whose name matches no target relative path is queued for deletion.
                if (!tUpgradeFileInfos.Exists(t => t.Path.Substring(t.Path.IndexOf("client") + 7).ToLower().Equals(path.ToLower())))

                {

                    OperateFileInfo operateFileInfo = new OperateFileInfo()

                    {

                        OperateType = FileOperateType.delFile,

                        MD5 = sLocalFile.MD5,

                        Size = sLocalFile.Size,

                        remotePath = sLocalFile.Path,

                        localPath = GlobalVariable.appPath + path

                    };

                    delFileInfo.Add(operateFileInfo);

                    NLogHelper.logger.Trace("！！文件删除:" + sLocalFile.Path + "   " + sLocalFile.MD5 + "   " + sLocalFile.Size.ToString());

                }

            }



            // Each diff entry was also added to the download list, so inside this branch both
            // counts are equal.
            if (diffFileInfo.Count > 0)

            {

                NLogHelper.logger.Debug("！！文件存在差异:");

                parametre.compDiffFileInfos = diffFileInfo;

                parametre.downloadList = downloadFileInfo;

                parametre.delList = delFileInfo;



                parametre.fileCompareStatus = (downloadFileInfo.Count > 0 ? FileCompareStatus.fileDownload : FileCompareStatus.fileNoDownload);

            }

            else

            {

                // With no changed or new files, only delList is set and the status is none even if
                // deletions were found; compDiffFileInfos and downloadList keep their previous
                // values.
                parametre.delList = delFileInfo;

                parametre.fileCompareStatus = FileCompareStatus.none;

            }



            NLogHelper.logger.Debug("compareBetweenVersion End");







        }



        /// <summary>

        /// 判断本地路径是否位于指定目录之内

        /// </summary>

        static private bool isInsideFolder(string baseFolder, string localPath)

        {

            // Example: base "C:\app" becomes "C:\app\", and "C:\app\..\x.dll" resolves to
            // "C:\x.dll", failing the prefix test. The added separator stops "C:\app2\x.dll" from
            // passing as inside "C:\app". An empty base resolves to the current directory, and a
            // path that GetFullPath rejects yields false.
            try

            {

                string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);

                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))

                {

                    basePath += Path.DirectorySeparatorChar;

                }

                string fullPath = Path.GetFullPath(localPath);

                return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);

            }

            catch

            {

                return false;

            }

        }



        /// <summary>

        /// 比较两个版本文件的差异  

        /// </summary>

        static private bool compareBetweenVersion(List<UpgradeFileInfo> sUpgradeFileInfos, List<UpgradeFileInfo> tUpgradeFileInfos, string fileName)

        {

            UpgradeFileInfo fileInfoLocal = null;

            UpgradeFileInfo remoteFileInfoNew = null;



            if (sUpgradeFileInfos != null && tUpgradeFileInfos != null)

            {

                //tUpgradeFileInfos这里可能有两个相同的文件，

                foreach (var fileInfo in tUpgradeFileInfos)

                {

                    // Uses the same "client"-relative key as the multi-file comparison and takes
                    // only the first match.
                    if (fileInfo.Path.Substring(fileInfo.Path.IndexOf("client") + 7).ToLower().Equals(fileName.ToLower()))

                    {

                        remoteFileInfoNew = fileInfo;



                        break;

                    }





                }



                foreach (var fileInfo in sUpgradeFileInfos)

                {

                    // The source side is matched by file name only, as in the multi-file
                    // comparison.
                    if (Path.GetFileName(fileInfo.Path).ToLower().Equals(fileName.ToLower()))

                    {

                        fileInfoLocal = fileInfo;



                        break;

                    }





                }



                // A file missing from either version counts as not matching.
                if (remoteFileInfoNew == null || fileInfoLocal == null)
                {
                    return false;
                }
                NLogHelper.logger.Trace("compareBetweenVersion remoteFile.Path" + remoteFileInfoNew.Path);

                NLogHelper.logger.Trace("compareBetweenVersion remoteFile.MD5" + remoteFileInfoNew.MD5);

                NLogHelper.logger.Trace("compareBetweenVersion remoteFile.Size" + remoteFileInfoNew.Size.ToString());



                NLogHelper.logger.Trace("compareBetweenVersion localFile.Path" + fileInfoLocal.Path);

                NLogHelper.logger.Trace("compareBetweenVersion localFile.MD5" + fileInfoLocal.MD5);

                NLogHelper.logger.Trace("compareBetweenVersion localFile.Size" + fileInfoLocal.Size.ToString());





                if (remoteFileInfoNew.MD5.Equals(fileInfoLocal.MD5))

                {

                    return true;

                }

                else

                {

                    return false;

                }



            }

            else

            {

                return false;

            }





        }



    }



}

/*
 * Downloads a list of upgrade files from a socket into a temporary directory for this run, applies
 * them to a new version folder, verifies that folder and reports each outcome through events.
 * buckDownloadFiles sums the file sizes, raises the begin event and starts two background threads
 * that poll socketHelper.downloadLength for rate and progress. It then writes each file in turn
 * and, on success, starts fileOperateUpdate on another thread. fileOperateUpdate moves added and
 * modified files into the version folder, deletes the temp directory and hands off to
 * verifyFilesAfterCopy, which accepts the result or rolls back. The flags downloadCancel,
 * downloadError and downloadFinished are shared between the download loop and the polling threads,
 * and every failure path restores GlobalVariable.sVersions from GlobalVariable.sVersionsBackup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Peltaro.Entity;
using Peltaro.Util;
using update.BLL;
using System.Threading;
using System.Net.Sockets;

namespace update.BLL
{
    class DownloadHandler
    {
        /// <summary>
        /// Raised once per buckDownloadFiles, before any file is written, carrying the sum of the
        /// Size values in downloadList.
        /// </summary>
        public event Action<BeginningDownload> begindownloadEvent;
        /// <summary>
        /// Raised roughly every 100 ms from the calcDownloadProgress background thread rather than
        /// the UI thread, so handlers that touch controls must marshal back themselves.
        /// </summary>
        public event Action<DownloadingProgress> downloadingNotifyEvent;
        public delegate void fileNotifyDelegate(FileOperateStatus fileOperateStatus, Parametre parametre);
        /// <summary>
        /// Carries the download failure, file operation failure, and verify success or failure
        /// results, always together with the shared parametre.
        /// </summary>
        public event fileNotifyDelegate fileNotifyEvent;
        /// <summary>
        /// Raised with true at the start of fileOperateUpdate, after every file is downloaded but
        /// before any file is moved.
        /// </summary>
        public event Action<bool> fileDownloadFinished;
        /// <summary>
        /// Raised about once per second with the bytes received in the last interval divided by its
        /// length in milliseconds.
        /// </summary>
        public event Action<double> downloadRateEvent;
        #region 内部私有变量

        /// <summary>
        /// Timestamps below are milliseconds since this epoch, computed as a tick difference
        /// divided by 10000, because there are 10,000 ticks per millisecond.
        /// </summary>
        DateTime dtFrom = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        string tmpDirectory ;     
        string tmpDeleteDirectory ;
        /// <summary>
        /// fileModify moves the displaced local originals here, under their relative path. Because
        /// this sits inside tmpDirectory, they are removed along with it.
        /// </summary>
        string tmpModifyDirectory ;
        Parametre parametre;
        /// <summary>
        /// Set by cancelDownload and read by the download loop and both polling threads, which stop
        /// when it is set.
        /// </summary>
        bool downloadCancel;
        /// <summary>
        /// Set when a file write fails or a path escapes tmpDirectory; it ends the download loop
        /// and both polling threads.
        /// </summary>
        bool downloadError;
        /// <summary>
        /// Set only after the last file is written; it lets calcDownloadRate leave its loop.
        /// </summary>
        bool downloadFinished;
        /// <summary>
        /// One-based index of the file being downloaded, incremented after each file completes, and
        /// shown by the progress thread.
        /// </summary>
        int fileIndex = 1;
        /// <summary>
        /// Relative path of the file currently being downloaded, overwritten per file and read
        /// concurrently by calcDownloadProgress for the displayed name.
        /// </summary>
        string fileName = "";
        /// <summary>
        /// Value of socketHelper.downloadLength at the previous rate sample, so each sample
        /// measures only the newest bytes.
        /// </summary>
        int rateLength;
        long downlaodStartTime;
        long downloadEndTime;
        long downloadTS;
        /// <summary>
        /// Set by calcTotalFileLength; calcDownloadProgress stops once the cumulative received
        /// length equals it.
        /// </summary>
        int fileTotalLength;
        /// <summary>
        /// downloadLength on this helper is the cumulative byte count across all files of the run,
        /// reset to zero when buckDownloadFiles starts.
        /// </summary>
        public SocketHelper socketHelper;
        #endregion

        /// <summary>
        /// Only computes the temp paths; no directory exists on disk until createTmpDir runs.
        /// </summary>
        public DownloadHandler(Parametre parametre)
        {
            //实例化
            socketHelper = new SocketHelper();
            this.parametre = parametre;
            tmpDirectory = GlobalVariable.appPath + Guid.NewGuid().ToString();     //全局临时目录名加guid随机值，避免重名
            tmpDeleteDirectory = tmpDirectory + "\\delete";
            tmpModifyDirectory = tmpDirectory + "\\modify";
        }

        /// <summary>
        /// 删除tmp目录
        /// </summary>
        /// <param name="dirPath"></param>
        /// 
        public void delDirectoryFiles(string dirPath = null)
        {
            // A null or empty argument means this handler's own temp directory; any other value
            // deletes that path instead.
            if (string.IsNullOrEmpty(dirPath))
            {
                FileHelper.delReadonlyDir(tmpDirectory);
                return;
            }
            FileHelper.delReadonlyDir(dirPath);
        }

        /// <summary>
        /// 不需要拷贝版本的升级，删除相应的文件
        /// </summary>
        /// <returns></returns>
        public bool delFileNoCopy()
        {

            // Gathers the local paths of files to delete and of changed files, plus the target
            // version's file paths relative to its folder, and passes all three to
            // FileHelper.CopyOldToNew to copy the source version folder into the target one.
            List<string> delFileInfo = new List<string>();
            if (parametre.delList != null)
            {
                foreach (OperateFileInfo of in parametre.delList)
                {
                    delFileInfo.Add(of.localPath);
                }
            }

            List<string> compDiffFileInfo = new List<string>();
            if (parametre.compDiffFileInfos != null)
            {
                foreach (OperateFileInfo of in parametre.compDiffFileInfos)
                {
                    compDiffFileInfo.Add(of.localPath);
                }
            }

            List<string> upgradelFileInfoPath = new List<string>();
            // Requires parametre.tVersion to be listed in GlobalVariable.tVersions, because the
            // result of Find is dereferenced directly.
            List<UpgradeFileInfo> tupgradelFileInfos = GlobalVariable.tVersions.Find(t => t.Name.Equals(parametre.tVersion)).UpgradeFileInfos;
            if (tupgradelFileInfos != null && tupgradelFileInfos.Count > 0)
            {
                foreach (UpgradeFileInfo ufi in tupgradelFileInfos)
                {
                    // Keeps the text after the last occurrence of tVersion, lowercased; for
                    // example, path "x\V2\Bin\a.dll" with tVersion "V2" gives "\bin\a.dll".
                    upgradelFileInfoPath.Add(ufi.Path.Substring(ufi.Path.LastIndexOf(parametre.tVersion) + parametre.tVersion.Length).ToLower());
                }
            }

            // A false result makes fileOperateUpdate roll back and report fileOperateFailure.
            bool copyflag = FileHelper.CopyOldToNew(GlobalVariable.appParentPath + parametre.sVersion, GlobalVariable.appParentPath + parametre.tVersion, delFileInfo, parametre.sVersion, parametre.tVersion, compDiffFileInfo, upgradelFileInfoPath);

            //升级完成改变相应 版本文件
            parametre.sVersion = parametre.tVersion;     
            // From here on sVersion and sVersionPath name the target, so the rest of
            // fileOperateUpdate and verification work on the new folder.
            parametre.sVersionPath = GlobalVariable.appParentPath + parametre.tVersion;
            return copyflag;
        }       

        /// <summary>
        /// 文件更新操作
        /// </summary>
        public void fileOperateUpdate()
        {           
            // Listeners learn downloading is over before any file is moved.
            fileDownloadFinished?.Invoke(true);

            int versionPathIndex = parametre.sVersionPath.LastIndexOf(parametre.sVersion);
            string backVersionPath = parametre.sVersionPath.Substring(0, versionPathIndex) + CommCall.GetVersionName( parametre.sVersion);

            #region 不需要拷贝的版本则需要先复制不相关的文件，成功之后再进行文件下载后的操作
            // Type 2 versions need unchanged files copied from the source folder first; if that
            // copy fails, the partial target folder is deleted and nothing downloaded is applied.
            if (parametre.operateVersionType == 2)
            {
                NLogHelper.logger.Trace("fileOperateUpdate operateVersionType == 2");
                if (!delFileNoCopy())
                {
                    NLogHelper.logger.Trace("fileOperateUpdate !delFileNoCopy()");
                    GlobalVariable.sVersions = GlobalVariable.sVersionsBackup;
                    string backVersionPathBefore = parametre.sVersionPath.Substring(0, versionPathIndex) + CommCall.GetVersionName(parametre.sVersion).Replace(" ", "_");                    
                    delDirectoryFiles(backVersionPathBefore);
                    fileNotifyEvent?.Invoke(FileOperateStatus.fileOperateFailure, parametre);
                    return;
                }
            }
            #endregion

            // True means failure, matching fileAdd and fileModify, which return true only when an
            // exception occurs.
            bool isFileOperateError = false;
            // Recomputed because delFileNoCopy may have replaced sVersion and sVersionPath since
            // versionPathIndex was taken.
            int lastVersionPathIndex = parametre.sVersionPath.LastIndexOf(parametre.sVersion);
            //源到目标版本的差异文件,添加和修改文件
            FileHelper.CreateDirectory(parametre.sVersionPath.Substring(0, lastVersionPathIndex) + CommCall.GetVersionName(parametre.sVersion).Replace(" ","_"), true);
            NLogHelper.logger.Trace("fileOperateUpdate CreateDirectory OK");

            foreach (OperateFileInfo ofi in parametre.compDiffFileInfos)
            {
                // Relative path is the text after the last sVersion in localPath; for example,
                // "...\V2\bin\a.dll" with sVersion "V2" gives "\bin\a.dll", which is appended to
                // tmpDirectory to find the downloaded copy.
                string path = ofi.localPath.Substring(ofi.localPath.LastIndexOf(parametre.sVersion) + parametre.sVersion.Length);
                string downloadFileSavePath = tmpDirectory + path;
                // A path that resolves outside tmpDirectory, for example through ".." segments,
                // stops the loop as an error.
                if (!isInsideDirectory(tmpDirectory, downloadFileSavePath))
                {
                    isFileOperateError = true;
                    break;
                }
                switch ((FileOperateType)ofi.OperateType)
                {
                    case FileOperateType.add:
                        isFileOperateError = fileAdd(ofi, downloadFileSavePath);
                        break;
                    case FileOperateType.modify:
                        isFileOperateError = fileModify(ofi, downloadFileSavePath, path);
                        break;
                    case FileOperateType.delete:
                        //<ADD> 前面文件处理过程中已经对于删除的文件进行了相应的处理
                        break;
                    default:
                        break;
                }
                // The first failing file stops the loop; files already moved stay until the
                // rollback below deletes the whole version folder.
                if (isFileOperateError)
                {
                    break;
                }
            }

            //以上文件添加，修改成功之后删除临时文件
            delDirectoryFiles();
            NLogHelper.logger.Trace("fileOperateUpdate delDirectoryFiles OK");
            
            // The temp directory is already gone on both branches. On failure the new version
            // folder is deleted and the global version list restored before the failure event.
            if (isFileOperateError)
            {
                NLogHelper.logger.Trace("fileOperateUpdate isFileOperateError = true");
                GlobalVariable.sVersions = GlobalVariable.sVersionsBackup;
                //如果失败则需要删除相应的文件（版本目录）
                delDirectoryFiles(parametre.sVersionPath.Substring(0, lastVersionPathIndex) + CommCall.GetVersionName(parametre.sVersion).Replace(" ", "_"));
                fileNotifyEvent?.Invoke(FileOperateStatus.fileOperateFailure, parametre);
                return;
            }
            else
            {
                NLogHelper.logger.Trace("fileOperateUpdate isFileOperateError = false");
                //如果没问题则要进行新的版本文件校验是否数据是否一致
                verifyFilesAfterCopy();
            }
        }       
          

        /// <summary>
        /// MapLocalVersions reloads local version data into parametre, and verifyVersionFiles
        /// leaves its verdict in parametre.fileCompareStatus, which decides the branch below.
        /// </summary>
        private void verifyFilesAfterCopy()
        {
            GetLocalInfo.MapLocalVersions(parametre);
            new RequestUpgrade().verifyVersionFiles(parametre);
            //当前获得的文件信息，是否完整（即是否都超首次，升级完成之后重新获取信息得到的信息为准）
            int lastVersionPathIndex = parametre.sVersionPath.LastIndexOf(parametre.sVersion);
            // Replaces the last sVersion in sVersionPath with the underscore form of its version
            // name and keeps any text that followed it.
            string backVersionPath = parametre.sVersionPath.Substring(0, lastVersionPathIndex) + CommCall.GetVersionName(parametre.sVersion).Replace(" ", "_") + parametre.sVersionPath.Substring(lastVersionPathIndex + parametre.sVersion.Length);
            // The success event fires only after the readme, visibility, shortcut, OEM and
            // other-version steps finish, including any message boxes those steps block on.
            if (parametre.fileCompareStatus == FileCompareStatusEnum.FileCompareSucceed)
            {
                NLogHelper.logger.Trace("verifyFilesAfterCopy fileCompareStatus succeed");
                //需要升级的文件比较成功
                createReadMeTXT();
                FileHelper.SetDirVisiable(backVersionPath);// 设置所有文件为可见
                if (GlobalVariable.isCreateShortCut)
                {
                    ShortCutDesktop.createAppUpdateShortCut(parametre.sVersion);
                }
                //OEM相关
                checkOEM(backVersionPath);
                checkDeleteOtherVersion();

                fileNotifyEvent?.Invoke(FileOperateStatus.fileVerifySuccess, parametre);
            }
            else
            {
                //不成功则删除文件,需要读取原始版本信息
                NLogHelper.logger.Trace("verifyFilesAfterCopy fileCompareStatus failed");
                // Verification failure rolls back the same way as a file operation failure,
                // deleting the new folder.
                GlobalVariable.sVersions = GlobalVariable.sVersionsBackup;
                delDirectoryFiles(backVersionPath);
                fileNotifyEvent?.Invoke(FileOperateStatus.fileVerifyFaliure, parametre);
            }
        }

        /// <summary>
        /// Writes the target version's Desc to the readme file in the target folder, overwriting
        /// any existing file; a missing version or empty description gives a single empty line.
        /// </summary>
        private void createReadMeTXT()
        {
            string tVersionDesc = GlobalVariable.tVersions.Find(t => t.Name.Equals(parametre.tVersion))?.Desc;
            string description = tVersionDesc;
            using (StreamWriter sw = new StreamWriter(GlobalVariable.appParentPath + CommCall.GetVersionName(parametre.tVersion).Replace(" ", "_") + "\\" + Global.readme))
            {
                sw.WriteLine(string.IsNullOrEmpty(description) ? "" : description);
            }
        }

        /// <summary>
        /// 文件添加操作
        /// </summary>
        /// <param name="operateFileInfo"></param>
        /// <param name="downloadFileSavePath"></param>
        /// <returns></returns>
        private bool fileAdd(OperateFileInfo operateFileInfo, string downloadFileSavePath)
        {
            // Returns false on success and true on any exception. If the downloaded file does not
            // exist, nothing is moved but the entry is still marked done.
            try
            {
                 
                int versionPathIndex = operateFileInfo.localPath.LastIndexOf(parametre.tVersion);
                string localFile = operateFileInfo.localPath.Substring(0, versionPathIndex) + CommCall.GetVersionName(parametre.tVersion).Replace(" ", "_") + operateFileInfo.localPath.Substring(versionPathIndex + parametre.sVersion.Length);
                FileHelper.judgeDirectoryIsExist(localFile);
                if (File.Exists(downloadFileSavePath))
                {
                    // File.Move throws if localFile already exists, which makes this call report
                    // an error.
                    File.Move(downloadFileSavePath, localFile);
                }
                operateFileInfo.OperateStatus = true;
                return false;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// 文件修改操作
        /// </summary>
        /// <param name="operateFileInfo"></param>
        /// <param name="downloadFileSavePath"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private bool fileModify(OperateFileInfo operateFileInfo, string downloadFileSavePath, string fileName)
        {
            // The current local file is first moved into tmpModifyDirectory under its relative
            // path, and the downloaded copy then goes to the target location; both moves sit in
            // one try, so either failing returns true.
            try
            {
                int versionPathIndex = operateFileInfo.localPath.LastIndexOf(parametre.tVersion);
                string localFile = operateFileInfo.localPath.Substring(0, versionPathIndex) + CommCall.GetVersionName(parametre.tVersion).Replace(" ", "_") + operateFileInfo.localPath.Substring(versionPathIndex + parametre.sVersion.Length);
                ////如果本地未修改文件目录不存在，则创建                
                FileHelper.judgeDirectoryIsExist(tmpModifyDirectory + fileName);  //创建本地未修改文件目操作路径
                if (File.Exists(operateFileInfo.localPath))
                {
                    File.Move(operateFileInfo.localPath, tmpModifyDirectory + fileName); //迁移本地未修改文件至临时目录                 
                }
                FileHelper.judgeDirectoryIsExist(localFile);  //创建修改后文件目录操作路径
                if (File.Exists(downloadFileSavePath))
                {
                    File.Move(downloadFileSavePath, localFile); //迁移下载的文件到对应的目录下去            
                }
                operateFileInfo.OperateStatus = true;
                return false;
            }
            catch
            {
                return true;
            }
        }

        #region 断点下载客户端文件

        /// <summary>
        /// 创建本地相应的目录
        /// </summary>
        private void createTmpDir()
        {
            // A creation failure is only logged; the problem then appears when the first file
            // write fails.
            try
            {
                FileHelper.CreateDirectory(tmpDirectory, true);
            }
            catch (Exception ex)
            {
                NLogHelper.logger.Error("DownloadHandler createTmpDir error" + ex.ToString());
            }
        }
        /// <summary>
        /// 取消下载
        /// </summary>
        public void cancelDownload()
        {
            // Also sets the flag on socketHelper so the socket side sees the cancel; the download
            // loop itself checks only between files.
            downloadCancel = true;
            socketHelper.downloadCancel = true;
        }

        /// <summary>
        ///下载文件
        /// </summary>
        /// <param name="sokClient"></param>
        public void buckDownloadFiles(Socket sokClient)
        {
            //统计文件的总大小
            calcTotalFileLength();
            //下载文件大小以及速度，修改进度条
            begindownloadEvent?.Invoke(new BeginningDownload() { TotalFileLength = fileTotalLength });      
            //初始化下载长度
            socketHelper.downloadLength = 0;
            
            //创建临时文件目录
            createTmpDir();
            //计算下载速度
            new Thread(() => { calcDownloadRate(); }) { IsBackground = true }.Start();
            //计算并设置进度条
            new Thread(() => { calcDownloadProgress(); }) { IsBackground = true }.Start();
            //需要下载的文件List
            foreach (OperateFileInfo operateFileInfo in parametre.downloadList)
            {
                //文件名
                fileName = operateFileInfo.remotePath.Substring(operateFileInfo.remotePath.LastIndexOf(parametre.tVersion) + parametre.tVersion.Length);

                //首先创建临时路径加全局变量和文件名
                string downloadFileSavePath = tmpDirectory + fileName;
                // A file whose path escapes the temp folder aborts the whole run, marks the client
                // download as failed globally and removes the temp folder.
                if (!isInsideDirectory(tmpDirectory, downloadFileSavePath))
                {
                    downloadError = true;
                    GlobalVariable.downLoadClientFailed = true;
                    fileNotifyEvent?.Invoke(FileOperateStatus.fileDownloadFailure, parametre);
                    NLogHelper.logger.Error("buckDownloadFiles path outside tmp directory: " + fileName);
                    delDirectoryFiles();
                    return;
                }
                // Creates the parent directories of the save path before the file is written.
                FileHelper.judgeDirectoryIsExist(downloadFileSavePath);
              
                // Each file is read from the same socket in turn, in downloadList order.
                writeFilestream(downloadFileSavePath, sokClient);

                //写文件过程中取消下载，删除临时目录后返回
                if (downloadCancel)
                {
                    // Cancel is acted on only after the current file write returns; the temp
                    // folder is removed and fileOperateUpdate never runs.
                    delDirectoryFiles();
                    return;
                }

                //写文件过程中下载失败，删除临时目录后返回
                if (downloadError)
                {
                    // writeFilestream has already raised fileDownloadFailure, so this branch only
                    // cleans up.
                    delDirectoryFiles();
                    return;
                }
                // Counted only after a file finishes, so the progress display shows the index of
                // the file in flight.
                fileIndex++;
            }
            NLogHelper.logger.Trace("[累计接收]downloadLength = " + socketHelper.downloadLength.ToString());
            // Lets calcDownloadRate exit; calcDownloadProgress exits on its own when the byte
            // count reaches fileTotalLength.
            downloadFinished = true;
            Console.WriteLine("客户端文件下载结束" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            
            //文件下载完成之后开始进行文件的处理
            new Thread(fileOperateUpdate)
            {
                // A background thread does not keep the process alive if the application exits
                // during file operations.
                IsBackground = true
            }.Start();
        }

        /// <summary>
        /// 判断路径是否位于指定目录内
        /// </summary>
        private static bool isInsideDirectory(string baseDir, string filePath)
        {
            // Appending exactly one separator stops sibling folders matching by prefix; for
            // example, "C:\tmp\ab" no longer matches "C:\tmp\abc\f". The comparison ignores case.
            string basePath = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(filePath).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 写文件流
        /// </summary>
        /// <param name="downloadFileSavePath"></param>
        /// <param name="sokClient"></param>
        private void writeFilestream(string downloadFileSavePath, Socket sokClient)
        {
            // Cleared before every file so the global flag reflects only the latest write.
            GlobalVariable.downLoadClientFailed = false;
            if (!socketHelper.writeFilestream(downloadFileSavePath, sokClient))
            {
                downloadError = true;
                GlobalVariable.downLoadClientFailed = true;
                fileNotifyEvent?.Invoke(FileOperateStatus.fileDownloadFailure, parametre);  
                NLogHelper.logger.Trace("writeFilestream error isOnline=" + GlobalVariable.isOnline.ToString());
            }
        }

        /// <summary>
        /// 计算下载速度
        /// </summary>
        private void calcDownloadRate()
        {
            // Example: with 20,000 bytes at the previous sample, 50,000 now and 1000 ms elapsed,
            // the event reports 30 bytes per millisecond. No rate is reported while nothing has
            // been received.
            downlaodStartTime = (DateTime.Now.Ticks - dtFrom.Ticks) / 10000;
            while (!downloadError && !downloadCancel)
            {
                // downloadLength is cumulative; rateLength keeps it from the last sample, so each
                // rate is the bytes of the last interval over that interval.
                int received = socketHelper.downloadLength;
                if (received > 0)
                {
                    downloadEndTime = (DateTime.Now.Ticks - dtFrom.Ticks) / 10000;
                    downloadTS = downloadEndTime - downlaodStartTime;

                    if (downloadTS > 0)
                    {
                        downloadRateEvent?.Invoke((received - rateLength) / (float)downloadTS);//以此调整的单位为B/ms
                    }

                    downlaodStartTime = (DateTime.Now.Ticks - dtFrom.Ticks) / 10000;
                    rateLength = received;
                }
                if (downloadFinished)
                {
                    break;
                }
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// 计算下载进度
        /// </summary>
        private void calcDownloadProgress()
        {
            // Leaves the loop on error, cancel, a received length above the total (logged), or
            // after reporting the final sample where the length equals the total. Exceptions are
            // shown in a message box.
            try
            {
                while (!downloadError && !downloadCancel)
                {
                    int hasDownloaded = socketHelper.downloadLength;
                    if (hasDownloaded > fileTotalLength)
                    {
                        NLogHelper.logger.Error("!!!!!!!!! SocketHelper.downloadLength > fileTotalLength, downloadLength=" + hasDownloaded.ToString() + " fileTotalLength=" + fileTotalLength.ToString());
                        break;
                    }
                    downloadingNotifyEvent?.Invoke(new DownloadingProgress()
                    {
                        FileIndex = fileIndex,
                        FileName = Path.GetFileName(fileName),
                        TotalFileNum = parametre.downloadList.Count,
                        HasDownloaded = socketHelper.downloadLength
                    });
                    if (socketHelper.downloadLength == fileTotalLength)
                    {
                        break;
                    }
                    Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("计算下载进度异常！-" + ex.ToString());
            }
        }


        /// <summary>
        /// 计算总的文件的长度
        /// </summary>
        void calcTotalFileLength()
        {
            // Sizes are summed as int and become the target that calcDownloadProgress compares
            // against.
            int size = 0;
            foreach (OperateFileInfo ofi in parametre.downloadList)
            {
                size = size + ofi.Size;
            }
            fileTotalLength = size;
            NLogHelper.logger.Trace("fileTotalLength=" + fileTotalLength.ToString());
        }

        #endregion

        /// <summary>
        /// Reads the upgrade/upgradeDoneDeleteOtherVersion node from Config.xml in the application
        /// folder.
        /// </summary>
        private string upgradeDoneDeleteOtherVersionReadXML()
        {
            return Peltaro.Util.XmlHelper.ReadNodeVal(GlobalVariable.appPath + "Config.xml", "upgrade/upgradeDoneDeleteOtherVersion");
        }

        private void checkDeleteOtherVersion()
        {
            try
            {
                string isDeleteOtherVersion = upgradeDoneDeleteOtherVersionReadXML();
                NLogHelper.logger.Trace("checkDeleteOtherVersion  isDeleteOtherVersion =" + isDeleteOtherVersion);
                // Only the exact lowercase text "true" enables deletion; any other value skips it.
                if (isDeleteOtherVersion.CompareTo("true") == 0)
                {
                    List<string> localStr= new List<string>();

                    string localVersions = string.Empty;
                    foreach(LocalVersion lv in GlobalVariable.localVersionNames)
                    {
                        // Each local version name is turned into the form used for folders, with
                        // spaces replaced by underscores and lowercased, so it can be matched
                        // against subfolder names.
                        string tempstr= CommCall.GetVersionName(lv.Name).Replace(" ", "_").ToLower();
                        localStr.Add(tempstr);

                        if (localVersions.Equals(string.Empty))
                        {
                            localVersions = tempstr;
                        }
                        else
                        {
                            localVersions = localVersions + "," + tempstr;
                        }
                    }
                    // Keeps showing the prompt, blocking this thread, until the callback program
                    // is no longer running.
                    while (FileHelper.CheckProcess(GlobalVariable.clientUpgradeConfig.CallBackProgram))
                    {
                        MessageBox.Show("删除其他版本需要先关闭编程软件，请关闭后再点击确认", "温馨提示", MessageBoxButtons.OK,
                            MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                    }
                    // Every subfolder of the parent path whose lowercased name matches a local
                    // version name is deleted, and its shortcut is removed.
                    string[] subdirs = Directory.GetDirectories(GlobalVariable.appParentPath);
                    for (int i = 0; i < subdirs.Length; i++)
                    {
                        DirectoryInfo subdir = new DirectoryInfo(subdirs[i]);
                        // Folder names and the version folder names are compared lowercased.
                        if (localStr.Find (t => t.Equals(subdir.Name.ToLower()))!=null)
                        {
                            // When deletion fails, the message lists any processes holding files
                            // in the folder. Either way the shortcut below is still removed.
                            if (!FileHelper.delDirectoryFiles(subdir.FullName))
                            {
                                List<string> inProcessList = new List<string>();
                                string inProcessListStr = string.Empty;
                                if (FileHelper.checkFileInProcess(subdir.FullName, ref inProcessList))
                                {
                                    foreach(string s in inProcessList)
                                    {
                                        inProcessListStr = inProcessListStr + s + " ";
                                    }
                                    MessageBox.Show("以下目录删除失败：" + subdir.FullName + "  被进程占用 "+ inProcessListStr, "温馨提示", MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);

                                }
                                else
                                {
                                    MessageBox.Show("以下目录删除失败：" + subdir.FullName, "温馨提示", MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                                }
                            }
                            ShortCutDesktop.delAppUpdateShortCut(subdir.Name.ToLower(),false);
                        }
                    }
                     NLogHelper.logger.Debug("checkDeleteOtherVersion 升级完删除其他版本" );
                }
            }
            catch(Exception ex)
            {
                NLogHelper.logger.Error("checkDeleteOtherVersion error" + ex.ToString());
            }
        }

        /// <summary>
        /// Does nothing if no OEM info can be read; otherwise the OEM info is applied to the new
        /// version folder unless its company name contains the fixed text checked below.
        /// </summary>
        private void checkOEM(string path)
        {
            OEMFileInfo oEMFileInfo = new OEMFileInfo(default(OEMFileInfo_Language));
            if (!GetLocalInfo.GetOEMInfor(ref oEMFileInfo))
            {
                NLogHelper.logger.Debug("checkOEM_GetOEMInfor false");
                return;
            }
            if (!oEMFileInfo.CompanyName.Contains("信捷"))
            {
                GetLocalInfo.SetOEMInfor(path, oEMFileInfo);
            }
        }

    }
}

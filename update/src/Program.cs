using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Peltaro.Entity;
using update.BLL;

namespace update
{
    /// <summary>
    /// The updater's check run: settings, local versions, the updater's own files, the server's
    /// versions and notes; a newer version not ignored is offered, and on Upgrade downloaded,
    /// applied and started.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// WinForms dialogs and message boxes need a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static int Main()
        {
            Application.EnableVisualStyles();
            string sep = Path.DirectorySeparatorChar.ToString();
            // Both separator kinds are trimmed first, so appPath ends in exactly one separator
            // whether or not BaseDirectory had one.
            GlobalVariable.appPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\') + sep;
            // The parent folder holds one folder per version, as in appParentPath + source in
            // Upgrade.
            GlobalVariable.appParentPath = Directory.GetParent(GlobalVariable.appPath.TrimEnd('/', '\\')).FullName + sep;

            GetLocalInfo.MapTagInfo(true);
            ClientUpgradeConfig config = GlobalVariable.clientUpgradeConfig;
            // Exit codes: 1 incomplete config, 2 server unreachable, 3 upgrade failed, 0
            // otherwise.
            if (config.Port == 0 || config.ServerAddress == "" || config.CallBackProgram == "" || config.FormDisplayText == "")
            {
                return 1;
            }
            GetLocalInfo.scanVersionNames();
            GetLocalInfo.MapLocalVersions(GetLocalInfo.findLocalVersionFile());
            // Read before contacting the server so the program can be started without an upgrade.
            string localNewest = frmVersions.getLocalNewestVersion();

            var request = new UpgradeRequest(config.ServerAddress, config.Port);
            try
            {
                // The updater updates itself first. Only SocketException is caught here; other
                // exceptions leave Main.
                UpgradeSelf(request);
                GlobalVariable.tVersions = request.GetVersions();
                GlobalVariable.tVersionsConfirm = true;
                frmVersions.saveVersionInfo(request.GetNotes());
            }
            catch (SocketException ex)
            {
                NLogHelper.logger.Error("update server: " + ex.Message);
                MessageBox.Show("无法连接升级服务器 " + config.ServerAddress + ":" + config.Port, config.FormDisplayText, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return 2;
            }

            string localMax;
            string newest = frmVersions.getSvrMaxUpgradeVersion(out localMax);
            // If there is no newer version, or no tip is to be shown, the newest local version
            // starts.
            if (newest == null || !frmVersions.judgeIsUpgradeTip(newest))
            {
                Start(localNewest);
                return 0;
            }
            var tags = new Dictionary<string, string>();
            Dictionary<string, string> notes = new GetReadMe().GetReadMeTxt(ref tags);
            // Readme text for the version takes precedence over the server's description.
            string content = notes != null && notes.ContainsKey(newest) ? notes[newest] : GlobalVariable.tVersions.Find(t => t.Name == newest).Desc ?? "";
            // 0 means upgrade and 1 means ignore this version. The starting value 2 covers closing
            // the tip without choosing; the program then exits without starting anything.
            int answer = 2;
            Application.Run(new frm_upgradeTip(a => answer = a, CommCall.GetVersionName(newest), config.FormDisplayText + " " + CommCall.GetVersionName(newest), content, -1));
            if (answer == 1)
            {
                frmVersions.ignoreVersionWriteXML(newest);
            }
            if (answer != 0)
            {
                return 0;
            }
            bool upgraded = Upgrade(request, newest, localMax);
            if (upgraded)
            {
                GetLocalInfo.SetDefaultRunVersion(newest);
                Start(newest);
            }
            return upgraded ? 0 : 3;
        }

        /// <summary>
        /// Brings the updater's own files up to the server's newest client version.
        /// </summary>
        private static void UpgradeSelf(UpgradeRequest request)
        {
            GlobalVariable.tClientVersions = request.GetClientVersions();
            GlobalVariable.localClientVersion = new updateFromSvr().getClientVersion() ?? GlobalVariable.selfVersion;
            // Names are compared as System.Version, so "1.10" ranks above "1.9". A name that does
            // not parse throws FormatException.
            string newest = GlobalVariable.tClientVersions.Select(c => c.Name).OrderByDescending(n => new Version(n)).FirstOrDefault();
            // Only an exact match with the local name skips the step; any other server name, even
            // a lower one, goes ahead.
            if (newest == null || newest == GlobalVariable.localClientVersion)
            {
                return;
            }
            // Type 2 is the difference from sVersion, as in Upgrade.
            var parametre = new Parametre { operateVersionType = 2, sVersion = GlobalVariable.localClientVersion, tVersion = newest, sVersionPath = GlobalVariable.appPath.TrimEnd('/', '\\') };
            var self = new updateFromSvr(parametre);
            // Local files are listed under the local version name before the comparison fills
            // downloadList.
            self.MapLocalVersions(GlobalVariable.localClientVersion);
            RequestClientUpgrade.compareAppVersionFileInfo(parametre);
            if (parametre.downloadList == null || parametre.downloadList.Count == 0)
            {
                return;
            }
            // All files come over one socket, one after another, so they are read in list order.
            using (Socket socket = request.RequestFiles(parametre.downloadList))
            {
                var receiver = new SocketHelper();
                foreach (OperateFileInfo file in parametre.downloadList)
                {
                    // A failed file is recorded in its status and the loop continues.
                    file.OperateStatus = receiver.writeFilestream(file.localPath, socket);
                }
            }
            // Surplus files are removed only after the downloads, and only if the user agrees.
            self.delFile();
            GlobalVariable.isClientUpdate = true;
        }

        /// <summary>
        /// The whole version when none is local, else the difference from the newest local one;
        /// the download handler places and checks the files. True when the check succeeded.
        /// </summary>
        private static bool Upgrade(UpgradeRequest request, string newest, string localMax)
        {
            // With no local version, the whole newest version is fetched, using itself as its
            // source.
            string source = localMax ?? newest;
            var parametre = new Parametre
            {
                operateVersionType = localMax == null ? 1 : 2,
                sVersion = source,
                sVersionPath = GlobalVariable.appParentPath + source,
                tVersion = newest
            };
            new RequestUpgrade().compareAppVersionFileInfo(parametre);
            // A version without a file list leaves both lists null: nothing to download or place.
            parametre.downloadList = parametre.downloadList ?? new List<OperateFileInfo>();
            parametre.compDiffFileInfos = parametre.compDiffFileInfos ?? new List<OperateFileInfo>();
            var handler = new DownloadHandler(parametre);
            var done = new ManualResetEvent(false);
            FileOperateStatus result = FileOperateStatus.none;
            // Maximum stays 1 until the total is known; Math.Max keeps it at least 1 when the
            // total is 0.
            var progress = new ProgressBar { Dock = DockStyle.Top, Maximum = 1 };
            var label = new Label { Dock = DockStyle.Fill, Text = "正在下载 " + CommCall.GetVersionName(newest) };
            var window = new Form { Text = GlobalVariable.clientUpgradeConfig.FormDisplayText, Width = 420, Height = 110, StartPosition = FormStartPosition.CenterScreen };
            window.Controls.Add(label);
            window.Controls.Add(progress);
            // Handler events arrive on other threads, so controls are touched only through
            // BeginInvoke. Updates are dropped once the window handle is gone.
            Action<Action> onWindow = a =>
            {
                try
                {
                    if (window.IsHandleCreated && !window.IsDisposed)
                        window.BeginInvoke(a);
                }
                catch (InvalidOperationException)
                {
                    // The window closed in between: the download has ended.
                }
            };
            handler.begindownloadEvent += b => onWindow(() => progress.Maximum = Math.Max(1, b.TotalFileLength));
            handler.downloadingNotifyEvent += d => onWindow(() =>
            {
                // Clamped because a Value above Maximum throws ArgumentOutOfRangeException.
                progress.Value = Math.Min(progress.Maximum, d.HasDownloaded);
                label.Text = string.Format("{0}/{1} {2}", d.FileIndex, d.TotalFileNum, d.FileName);
            });
            handler.fileNotifyEvent += (status, p) =>
            {
                // Only these four statuses end the wait; all others are intermediate.
                if (status == FileOperateStatus.fileVerifySuccess || status == FileOperateStatus.fileVerifyFaliure
                    || status == FileOperateStatus.fileOperateFailure || status == FileOperateStatus.fileDownloadFailure)
                {
                    result = status;
                    done.Set();
                }
            };
            // Started on Shown so the handle exists for BeginInvoke. The thread is a background
            // thread, so it does not keep the process alive.
            window.Shown += (s, e) => new Thread(() =>
            {
                try
                {
                    using (Socket socket = request.RequestFiles(parametre.downloadList))
                    {
                        handler.buckDownloadFiles(socket);
                        // The socket stays open until a final status arrives.
                        done.WaitOne();
                    }
                }
                catch (SocketException)
                {
                    result = FileOperateStatus.fileDownloadFailure;
                }
                // Runs on every path, so Application.Run always returns.
                onWindow(window.Close);
            }) { IsBackground = true }.Start();
            Application.Run(window);
            // Only a successful verification counts; none and every other status mean failure.
            bool ok = result == FileOperateStatus.fileVerifySuccess;
            NLogHelper.logger.Info("upgrade " + newest + ": " + result);
            MessageBox.Show(ok ? "升级成功" : "升级失败", GlobalVariable.clientUpgradeConfig.FormDisplayText, MessageBoxButtons.OK, ok ? MessageBoxIcon.Information : MessageBoxIcon.Error);
            return ok;
        }

        private static void Start(string version)
        {
            if (version != null)
            {
                // Spaces in the version's display name become underscores.
                frmVersions.startProgram(CommCall.GetVersionName(version).Replace(" ", "_"));
            }
        }
    }
}

/*
 * Performs local file work for an update driven by a Parametre: asking the user before deleting
 * surplus files, recording the hashes of the application folder's files as the single client
 * version in GlobalVariable.sClientVersions, and reading the version string held by the update
 * module on disk. The parameterless constructor leaves parametre null, so delFile needs the
 * Parametre constructor; the other two methods use only GlobalVariable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using Peltaro.Entity;
using Peltaro.Util;
using System.IO.Compression;
using NLog;
using System.Diagnostics;
using System.Windows.Forms;

namespace update.BLL
{
    public class updateFromSvr
    {
        private Parametre parametre;     
        
        public updateFromSvr()
        {
        }

        public updateFromSvr(Parametre parametre)
        {
            this.parametre = parametre;
        }
        
        /// <summary>
        /// 删除文件
        /// </summary>
        public void delFile()
        {
            // The prompt appears only when delList has entries; after Yes, missing files are
            // skipped and a failed delete is ignored so the remaining ones are still attempted.
            if (parametre.delList != null && parametre.delList.Count > 0 && DialogResult.Yes == MessageBox.Show("检测到本地有多余的文件，请问是否需要删除？", "温馨提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                foreach (OperateFileInfo delInfo in parametre.delList)
                {
                    if (FileHelper.ExistsFile(delInfo.localPath))
                    {
                        try
                        {
                            FileHelper.delFile(delInfo.localPath);
                        }
                        catch { }
                    }
                }
            }
        }
        
        /// <summary>
        /// 将本地的文件信息映射为远程的结构信息
        /// </summary>
        /// <param name="localClientVersion"></param>
        public void MapLocalVersions(string localClientVersion)
        {
            NLogHelper.logger.Debug("MapLocalVersions start：" + localClientVersion);
            List<UpgradeFileInfo> mapToSvrClientVersions = new List<UpgradeFileInfo>();
            DirectoryInfo dInfo = new DirectoryInfo(GlobalVariable.appPath);
            // GetFiles without options lists only the top level of appPath, not subfolders; the
            // version buffer file written by saveVersionInfo is left out.
            FileInfo[] dFiles = dInfo.GetFiles();
            if (dFiles.Length > 0)
            {
                foreach (FileInfo file in dFiles)
                {
                    if (!GlobalVariable.strBufferVersionInfo.Equals(file.Name))
                    {
                        mapToSvrClientVersions.Add(new UpgradeFileInfo { MD5 = FileHelper.GetMD5HashFromFile(file.FullName), Size = (int)file.Length, Path = file.FullName });

                        NLogHelper.logger.Trace("Start --------------------------MapLocalVersions");
                        NLogHelper.logger.Trace(file.FullName);
                        NLogHelper.logger.Trace(FileHelper.GetMD5HashFromFile(file.FullName));
                        NLogHelper.logger.Trace((int)file.Length);
                        NLogHelper.logger.Trace("End  ----------------------------MapLocalVersions");
                    }
                }
            }
            // Replaces any previous sClientVersions with one entry named localClientVersion; each
            // Size is file.Length cast to int.
            GlobalVariable.sClientVersions = new List<ClientVersionFileInfo> { new ClientVersionFileInfo { Name = localClientVersion, Desc = "", UpgradeFileInfos = mapToSvrClientVersions } };

            NLogHelper.logger.Debug("MapLocalVersions End：" + localClientVersion);
        }

        /// <summary>
        /// 获取update模块版本
        /// </summary>
        /// <returns></returns>
        public string getClientVersion()
        {
            string localUpdateFilePath = GlobalVariable.appPath + "update.exe";
            if (File.Exists(localUpdateFilePath))
            {
                // Assembly.LoadFrom loads update.exe into this process so the public static field
                // selfVersion of update.BLL.GlobalVariable can be read; null comes back when the
                // file or that type is missing, or the value is not a string.
                Assembly assemblyUpdate = Assembly.LoadFrom(localUpdateFilePath);
                Type tUpdate = assemblyUpdate.GetTypes().FirstOrDefault(t => ("update.BLL.GlobalVariable" == t.FullName));
                if (tUpdate != null)
                {
                    return tUpdate.GetField("selfVersion", BindingFlags.Static | BindingFlags.Public).GetValue(null) as string;
                }
            }
            return null;
        }
    }
}

/*
 * Turns the files under a version directory into UpgradeFileInfo records (MD5, size, path) and
 * supplies a comparer that matches such records by MD5; CatalogueToListInfo logs any failure and
 * returns null instead of throwing.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using Peltaro.Entity;
using Peltaro.Util;

namespace update.BLL
{
    public class UpgradeInfo
    {
        /// <summary>
        /// Equality uses MD5 alone, so identical content at different paths counts as one file in
        /// Distinct, Except or a HashSet.
        /// </summary>
        public class CompareUpgradeFileInfo : IEqualityComparer<UpgradeFileInfo>
        {
            public bool Equals(UpgradeFileInfo x, UpgradeFileInfo y)
            {
                return x.MD5 == y.MD5;
            }

            public int GetHashCode(UpgradeFileInfo upgradeFileInfo)
            {
                if (upgradeFileInfo == null)
                    return 0;
                return upgradeFileInfo.MD5.GetHashCode();
            }
        }


        #region create upgradeFile Info
        /// <summary>
        /// 将某路径下的文件添加到列表
        /// </summary>      
        public List<UpgradeFileInfo> CatalogueToListInfo(string cataloguePath, bool isSearchChild, string versionName)
        {
            try
            {
                if (string.IsNullOrEmpty(cataloguePath))
                {
                    return null;
                }

                // Only the last occurrence of versionName is replaced, by
                // CommCall.GetVersionName(versionName) with spaces turned to underscores; if
                // versionName is absent, index is -1, Substring throws and the catch returns null.
                int index = cataloguePath.LastIndexOf(versionName);

                string[] strFiles = FileHelper.GetFileNames(cataloguePath.Substring(0, index) + CommCall.GetVersionName(versionName).Replace(" ", "_") + cataloguePath.Substring(index + versionName.Length), "*", isSearchChild);           

                List<UpgradeFileInfo> toUpgradeClientFiles = new List<UpgradeFileInfo>();
                foreach (string filePath in strFiles)
                {
                    toUpgradeClientFiles.Add(new UpgradeFileInfo { MD5 = FileHelper.GetMD5HashFromFile(filePath), Size = FileHelper.GetFileSize(filePath), Path = filePath });
                }

                return toUpgradeClientFiles;
            }
            catch (Exception ex)
            {
                NLogHelper.logger.Error("CatalogueToListInfo error:" + ex);
                return null;
            }
        }


        private List<string> exceptPaths(string[] strFiles, string versionName)
        {
            List<string> strFs = new List<string>(strFiles);

            return  strFs.FindAll(t => {
                string strDirN = Path.GetDirectoryName(t);
                // These are case-sensitive substring tests on the directory part; start.bat is
                // dropped only when the whole path equals it.
                return !strDirN.Contains("tmp") && !strDirN.Contains("Backup") && !t.Equals("start.bat");
            });
        }
        #endregion
    }
}

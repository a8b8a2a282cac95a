using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using NLog;
using Peltaro.Entity;
using Peltaro.Util;

namespace update.BLL
{
    public static class NLogHelper
    {
        /// <summary>
        /// A single shared logger named "update" is used by every class here.
        /// </summary>
        public static Logger logger = LogManager.GetLogger("update");
    }

    public static class Global
    {
        /// <summary>
        /// 每个版本目录中的版本说明文件
        /// </summary>
        public const string readme = "readme.txt";
    }

    /// <summary>
    /// 版本名：内部名 "20240101_3.7.4[.01]"，显示名 "3.7.4 20240101[.01]"，目录名为显示名中空格换成 "_"
    /// </summary>
    public static class CommCall
    {
        public static string GetVersionName(string versionName)
        {
            return FileHelper.GetVersionName(versionName);
        }

        /// <summary>
        /// 显示名转为内部名；已是内部名（没有空格）的原样返回
        /// </summary>
        public static string GetInnerVersionName(string versionName)
        {
            // Input with any number of spaces other than exactly one splits into a part count
            // other than 2 and is returned trimmed.
            string[] parts = versionName.Trim().Split(' ');
            if (parts.Length != 2)
            {
                return versionName.Trim();
            }
            int dot = parts[1].IndexOf('.');
            return dot < 0 ? parts[1] + "_" + parts[0] : parts[1].Substring(0, dot) + "_" + parts[0] + parts[1].Substring(dot);
        }

        /// <summary>
        /// 版本说明中的版本标题行（内部名）
        /// </summary>
        public static bool isFilter(string line)
        {
            // The name must be an eight-digit date starting with 20, then exactly three numeric
            // parts, an optional letter and an optional numeric suffix.
            return Regex.IsMatch(line, "^20[0-9]{6}_(\\d+\\.){2}\\d+[A-Za-z]?(\\.\\d+)?$");
        }
    }

    /// <summary>
    /// 版本名比较：新的在前；null 最旧
    /// </summary>
    public static class VersionNameComparer
    {
        public static int Compare(string a, string b)
        {
            if (a == null || b == null)
            {
                // A null name sorts after every non-null one.
                return a == null ? (b == null ? 0 : 1) : -1;
            }
            string[] x = a.Split('_'), y = b.Split('_');
            // Dates are compared as text in reverse, so later dates come first.
            int result = string.CompareOrdinal(y[0], x[0]);
            if (result != 0 || x.Length < 2 || y.Length < 2)
            {
                // A name without '_' falls back to a reverse ordinal comparison of the whole
                // strings.
                return result != 0 ? result : string.CompareOrdinal(b, a);
            }
            string[] xv = x[1].Split('.'), yv = y[1].Split('.');
            for (int i = 0; i < Math.Max(xv.Length, yv.Length); i++)
            {
                string xs = i < xv.Length ? xv[i] : "", ys = i < yv.Length ? yv[i] : "";
                int xn, yn;
                result = int.TryParse(xs, out xn) && int.TryParse(ys, out yn) ? yn.CompareTo(xn) : string.CompareOrdinal(ys, xs);
                if (result != 0)
                {
                    return result;
                }
            }
            // Names that are equal part by part, such as "3.07.4" and "3.7.4", compare as 0.
            return 0;
        }
    }

    public class StrComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            return VersionNameComparer.Compare(x, y);
        }
    }

    public class NameComparer : IComparer<AppVersionFileInfo>
    {
        public int Compare(AppVersionFileInfo x, AppVersionFileInfo y)
        {
            // Both items must be non-null, because Name is read before the comparer sees it.
            return VersionNameComparer.Compare(x.Name, y.Name);
        }
    }

    /// <summary>
    /// 发布通道标签的解密。密钥不在本仓库中：没有密钥时每个标签都被拒绝（null）
    /// </summary>
    public static class DESHelper
    {
        private static readonly byte[] Key = null;

        public static string DESDecrypt(string text)
        {
            if (Key == null || string.IsNullOrEmpty(text))
            {
                return null;
            }
            try
            {
                // Bad Base64 or a decryption error returns null, the same as when there is no key,
                // so callers cannot tell these cases apart.
                byte[] data = Convert.FromBase64String(text);
                using (var des = new DESCryptoServiceProvider { Key = Key, IV = Key })
                {
                    return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    public enum RegDomain
    {
        ClassesRoot,
        CurrentUser,
        LocalMachine,
        Users,
        CurrentConfig
    }

    public enum RegValueKind
    {
        /// <summary>
        /// Each value equals its RegistryValueKind counterpart, which lets WriteRegeditKey cast it
        /// directly.
        /// </summary>
        String = RegistryValueKind.String,
        ExpandString = RegistryValueKind.ExpandString,
        Binary = RegistryValueKind.Binary,
        DWord = RegistryValueKind.DWord,
        MultiString = RegistryValueKind.MultiString,
        QWord = RegistryValueKind.QWord
    }

    /// <summary>
    /// 注册表的一个键（Microsoft.Win32.Registry）
    /// </summary>
    public class Register
    {
        public string SubKey { get; set; }
        public RegDomain Domain { get; set; }

        public Register(string subKey, RegDomain domain)
        {
            SubKey = subKey;
            Domain = domain;
        }

        public static RegistryKey BaseKey(RegDomain domain)
        {
            switch (domain)
            {
                case RegDomain.ClassesRoot: return Registry.ClassesRoot;
                case RegDomain.CurrentUser: return Registry.CurrentUser;
                case RegDomain.LocalMachine: return Registry.LocalMachine;
                case RegDomain.Users: return Registry.Users;
                // CurrentConfig and any value not listed above both map to CurrentConfig.
                default: return Registry.CurrentConfig;
            }
        }

        public void CreateSubKey()
        {
            BaseKey(Domain).CreateSubKey(SubKey)?.Close();
        }

        public bool WriteRegeditKey(string name, object value, RegValueKind kind)
        {
            using (RegistryKey key = BaseKey(Domain).OpenSubKey(SubKey, true))
            {
                // The subkey is not created here, so CreateSubKey must run first or the write
                // returns false.
                if (key == null)
                {
                    return false;
                }
                key.SetValue(name, value, (RegistryValueKind)kind);
                return true;
            }
        }

        public void DeleteSubKeyTree(string subKey, RegDomain domain)
        {
            // This uses its own arguments, not SubKey and Domain, and a key that does not exist
            // raises no error.
            BaseKey(domain).DeleteSubKeyTree(subKey, false);
        }
    }

    public static class ProcessExtensions
    {
        /// <summary>
        /// 启动本进程的进程
        /// </summary>
        public static Process Parent(this Process process)
        {
            using (var item = new ManagementObject("win32_process.handle='" + process.Id + "'"))
            {
                item.Get();
                // Throws if the parent process is no longer running.
                return Process.GetProcessById(Convert.ToInt32(item["ParentProcessId"]));
            }
        }
    }

    /// <summary>
    /// 升级后校验：新版本与服务器版本没有差异（比较结果 none）即成功
    /// </summary>
    public static class FileCompareStatusEnum
    {
        public const FileCompareStatus FileCompareSucceed = FileCompareStatus.none;
    }
}

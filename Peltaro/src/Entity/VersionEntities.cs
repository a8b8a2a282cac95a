using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Peltaro.Entity
{
    /// <summary>
    /// 升级程序的配置（Config.xml，根节点 upgrade）
    /// </summary>
    [Serializable]
    [XmlRoot("upgrade")]
    public class ClientUpgradeConfig
    {
        /// <summary>
        /// 发布通道标签：以空格分隔的加密串，每个带括号说明，如 "ABC(内测)"
        /// </summary>
        public string Tag { get; set; }
        /// <summary>
        /// 升级后启动的程序名（不带 .exe）
        /// </summary>
        public string CallBackProgram { get; set; }
        /// <summary>
        /// These properties have no Xml attributes, so each one maps to a child element of the same
        /// name. Renaming one stops existing Config.xml files from filling it.
        /// </summary>
        public string IgnoreUpgradeVersion { get; set; }
        public string ServerAddress { get; set; }
        /// <summary>
        /// An absent Port element leaves the value at 0.
        /// </summary>
        public int Port { get; set; }
        public string VersionPrefix { get; set; }
        public string FormDisplayText { get; set; }
    }

    /// <summary>
    /// 一个版本及其文件
    /// </summary>
    [Serializable]
    public class AppVersionFileInfo
    {
        public string Name { get; set; }
        public string Desc { get; set; }
        public string Tags { get; set; }
        public bool IsLocalVersion { get; set; }
        /// <summary>
        /// 与当前版本比较的结果（FileCompareStatus 的值，或比较版本号得到的 -1/0/1）
        /// </summary>
        public int UpgradeCompare { get; set; }
        public List<UpgradeFileInfo> UpgradeFileInfos { get; set; }
    }

    /// <summary>
    /// 升级程序自身的一个版本及其文件
    /// </summary>
    [Serializable]
    public class ClientVersionFileInfo
    {
        public string Name { get; set; }
        public string Desc { get; set; }
        public List<UpgradeFileInfo> UpgradeFileInfos { get; set; }
    }

    /// <summary>
    /// 本地安装的一个版本
    /// </summary>
    [Serializable]
    public class LocalVersion
    {
        public string Name { get; set; }
        public string Desc { get; set; }
        public string Tags { get; set; }
    }

    [Serializable]
    [XmlRoot("localVersions")]
    public class LocalVersions
    {
        /// <summary>
        /// The element name comes from this property, so it must stay versionList for saved files
        /// to load.
        /// </summary>
        public List<LocalVersion> versionList { get; set; }
    }

    /// <summary>
    /// 服务器上 XNet 配置工具的版本
    /// </summary>
    [Serializable]
    public class XNetConfigToolFileInfo
    {
        public string Name { get; set; }
        public string Desc { get; set; }
        public List<UpgradeFileInfo> UpgradeFileInfos { get; set; }
    }

    public enum OEMFileInfo_Language
    {
        /// <summary>
        /// _English takes the next value, 1.
        /// </summary>
        _Chinese_Simplified = 0,
        _English
    }

    /// <summary>
    /// OEM 品牌信息（Serial\oem.ini 的 AboutForm 节）
    /// </summary>
    public class OEMFileInfo
    {
        public OEMFileInfo_Language language;
        public string AppShortcutName;
        public string About;
        public string ProductName;
        public string Copyright;
        public string CompanyName;
        public string Description;

        /// <summary>
        /// This type has no parameterless constructor, so XmlSerializer cannot create it.
        /// </summary>
        public OEMFileInfo(OEMFileInfo_Language language)
        {
            this.language = language;
        }
    }
}

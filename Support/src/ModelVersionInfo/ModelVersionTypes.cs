/*
 * Declares serializable enums and name structs that describe protocols, interfaces, languages,
 * block kinds, and PLC series and model names.
 */
using System;

namespace Support.ModelVersionInfo
{
    /// <summary>
    /// 通讯协议类型
    /// </summary>
    [Serializable]
    public enum AgreementType
    {
        Modbus,
        Xnet
    }

    [Serializable]
    public struct CommonName
    {
        public string Name;
        public ushort Id;
    }

    /// <summary>
    /// 配置块类型
    /// </summary>
    [Serializable]
    public enum ConfigBlockTypeEnum
    {
        T_MSG,
        T_PLS,
        T_MOD,
        T_COMM,
        T_MSG_4G,
        T_TRAN,
        /// <summary>
        /// MAXNUM equals the count of members before it, which is 6 here.
        /// </summary>
        MAXNUM
    }

    /// <summary>
    /// 通讯接口类型
    /// </summary>
    [Serializable]
    public enum InterfaceType
    {
        COM,
        USB,
        Ethernet
    }

    /// <summary>
    /// 编程语言类型
    /// </summary>
    [Serializable]
    public enum LanguageTypeEnum
    {
        LAD,
        INST,
        C,
        /// <summary>
        /// MAXNUM is 3, the count of languages before it.
        /// </summary>
        MAXNUM
    }

    /// <summary>
    /// 型号名称
    /// </summary>
    [Serializable]
    public struct ModelName
    {
        public string Name;
        /// <summary>
        /// PLCNewModel.CompareTo sorts models by UserSeeName, and Name is kept as a separate field.
        /// </summary>
        public string UserSeeName;
        public ModelNameID Id;
    }

    /// <summary>
    /// 顺序块项目类型
    /// </summary>
    public enum SBlockItemTypeEnum
    {
        CommonInst,
        Pulse,
        From_To,
        Wait,
        GInst,
        SDRW,
        EC_From_To,
        /// <summary>
        /// MAXNUM is 7, the count of item kinds before it.
        /// </summary>
        MAXNUM
    }

    /// <summary>
    /// 系列名称
    /// </summary>
    [Serializable]
    public struct SerialName
    {
        public string Name;
        /// <summary>
        /// PLCNewSerial.CompareTo sorts series by this field.
        /// </summary>
        public string UserSeeName;
        public SerialNameID Id;
    }
}

/*
 * Collects shared enums and plain structs for POU handling: variable classification, data type
 * kinds, anonymous areas, monitor records, modification events and interop node kinds. Most are
 * value types with public fields, so assignment copies them, but any List and object fields inside
 * still share their targets.
 */
using System;
using System.Collections.Generic;
using Support.Common;

namespace Support.POUInfoNS
{
    /// <summary>
    /// 匿名区地址范围
    /// </summary>
    public struct AnonSpace
    {
        public int StartAddress;
        public int EndAddress;
    }

    /// <summary>
    /// 匿名变量信息
    /// </summary>
    public struct AnonVarInfoStruct
    {
        public int iIndex;
        public string Name;
        public DataTypeCacheStruct Type;
        public int Size;
        public int Width;
        public bool IsHold;
    }

    /// <summary>
    /// 数组长度的表示方式
    /// </summary>
    [Serializable]
    public enum ArrayLengthKindEnum
    {
        Number,
        Constant
    }

    /// <summary>
    /// Carries both an integer form and a string form of an array length, alongside the kind tag.
    /// </summary>
    [Serializable]
    public struct ArrayLengthStruct
    {
        public ArrayLengthKindEnum ArrayLengthKind;
        public int ArrayLength;
        public string ArrayLengthString;
    }

    /// <summary>
    /// 自动联想变量信息
    /// </summary>
    public struct AutoCompleteVarInfo
    {
        public string VarName;
        public string VatType;
        public string WholeVarName;
        public string Comment;
    }

    /// <summary>
    /// Numbers its members 0 to 2 in the same order as DataTypeKindEnum, so an int cast maps
    /// CommonType to Common, PoniterType to Pointer and ArrayType to Array.
    /// </summary>
    public enum DataTypeDetailEnum
    {
        CommonType,
        PoniterType,
        ArrayType
    }

    [Serializable]
    public enum DataTypeKindEnum
    {
        Common,
        Pointer,
        Array
    }

    /// <summary>
    /// 加密信息
    /// </summary>
    [Serializable]
    public struct EncryptInfoStruct
    {
        public bool IsEncrypt;
        public string Password;
    }

    /// <summary>
    /// 出错字段
    /// </summary>
    [Serializable]
    public enum ErrFieldEnum
    {
        None,
        Object,
        ObjectName,
        ObjectType,
        ObjectKind,
        ObjectMap,
        ObjectIniValue,
        ObjectIsConstant,
        ObjectComment,
        ChildCount,
        ObjectIsKeep,
        ObjectIsNetwork
    }

    public enum GVTClassify
    {
        GTV_DEFAULT,
        GTV_SYS
    }

    /// <summary>
    /// IEC基本数据类型
    /// </summary>
    public enum IECBaseTypeEnum
    {
        /// <summary>
        /// Values run in declared order from 0 for BIT to 15 for LWORD.
        /// </summary>
        BIT,
        BOOL,
        SINT,
        USINT,
        INT,
        UINT,
        DINT,
        UDINT,
        LINT,
        ULINT,
        REAL,
        LREAL,
        BYTE,
        WORD,
        DWORD,
        LWORD
    }

    /// <summary>
    /// 数据修改事件
    /// </summary>
    public delegate void IECDataModifyEvent(IECPOUSenderEnum sender, ModifyEventArgs e);

    /// <summary>
    /// 修改事件的发送源
    /// </summary>
    public enum IECPOUSenderEnum
    {
        /// <summary>
        /// Each member names a source passed as the sender argument of IECDataModifyEvent.
        /// </summary>
        AnonConfigChange,
        ModelChange,
        UserTypeChange,
        GlobalVarChange,
        POUChange,
        LadFBEdgeCountChange,
        LibraryChangeLoad,
        LibraryChangeUnload
    }

    public enum LockStateEnum
    {
        Unlocked,
        Locked,
        LockedByLibrary
    }

    [Serializable]
    public enum MemberVisiableEnum
    {
        Visiable,
        UnVisiable
    }

    /// <summary>
    /// 修改信息
    /// </summary>
    public struct ModifyInfoStruct
    {
        /// <summary>
        /// The old and new values are typed object, so readers cast them back to the concrete type
        /// of the change.
        /// </summary>
        public ModifyModeEnum ModifyMode;
        public object OLD_Object;
        public object NEW_Object;
        public object OLD_MemberLst;
        public object NEW_MemberLst;
    }

    /// <summary>
    /// 修改方式
    /// </summary>
    public enum ModifyModeEnum
    {
        /// <summary>
        /// The first four members act on whole objects and the last four act on members, in
        /// matching order: Add, Remove, Edit, OrderChange.
        /// </summary>
        ObjectAdd,
        ObjectRemove,
        ObjectEdit,
        ObjectOrderChange,
        MemberAdd,
        MemberRemove,
        MemberEdit,
        MemberOrderChange
    }

    /// <summary>
    /// 监控变量基本信息
    /// </summary>
    public struct MonitorBaseInfoStruct
    {
        public string Name;
        public string Type;
        public string Comment;
        public string Map;
        public bool IsConstant;
        public bool IsVisible;
        public bool IsSysVar;
        public DataTypeKindEnum DataTypeKind;
        public RuleCheckErrResult ErrorInfo;
        /// <summary>
        /// Holds a ShowValStyleEnum value, where Hex is 3, not 2.
        /// </summary>
        public ShowValStyleEnum FromBase;
        public string RealValue;
    }

    /// <summary>
    /// 监控变量扩展信息
    /// </summary>
    public struct MonitorVarExpandInfoStruct
    {
        public string CompleteName;
        public int Length;
        public bool IsSysRegArea;
        public RegInfoStruct RegInfo;
    }

    public struct MonitorVarInfoStruct
    {
        public MonitorBaseInfoStruct VarBaseInfo;
        public MonitorVarExpandInfoStruct VarExpandInfo;
        /// <summary>
        /// A struct cannot contain itself directly, but a List of itself is a reference, so each
        /// entry can carry a tree of member entries.
        /// </summary>
        public List<MonitorVarInfoStruct> MemInfoList;
    }

    /// <summary>
    /// POU扩展信息
    /// </summary>
    [Serializable]
    public struct POUExtendInfo
    {
        public string Author;
        public string Version;
        public string DateTime;
        public string Comment;
    }

    [Serializable]
    public enum POULanguage
    {
        /// <summary>
        /// C is 1 here but 2 in LanguageTypeEnum, so integer casts between the two enums do not
        /// match.
        /// </summary>
        LAD,
        C
    }

    public enum ParamDetailNodeTypeEnum
    {
        Common,
        ArrayMember,
        StructMember
    }

    /// <summary>
    /// Variable, Constant and Bool are 0, 1 and 2, and the Dll node structs carry this value in
    /// their Type field.
    /// </summary>
    public enum ParamNodeTypeEnum
    {
        Variable,
        Constant,
        Bool
    }

    /// <summary>
    /// 系统全局变量表分类
    /// </summary>
    public enum SYSGVTClassify
    {
        None,
        GVT_AXIS,
        GVT_EIP,
        GVT_PID
    }

    [Serializable]
    public enum TypeKindEnum
    {
        Basic,
        Struct,
        FB,
        Enum
    }

    /// <summary>
    /// 变量分类
    /// </summary>
    [Serializable]
    public enum VarClassify
    {
        /// <summary>
        /// Values run from 0 for VAR_GLOBAL to 5 for VAR_IN_OUT, and the parameter signature
        /// structs store this value.
        /// </summary>
        VAR_GLOBAL,
        VAR,
        VAR_TEMP,
        VAR_INPUT,
        VAR_OUTPUT,
        VAR_IN_OUT
    }

    /// <summary>
    /// 变量信息
    /// </summary>
    public struct VarInfoStruct
    {
        public string Name;
        public string Type;
        public string Comment;
        public string CompleteName;
        public bool IsConstant;
        /// <summary>
        /// Nests VarInfoStruct through a List, as MonitorVarInfoStruct does, to describe members.
        /// </summary>
        public List<VarInfoStruct> MemInfoList;
        public DataTypeCacheStruct VarTypeCache;
    }

    [Serializable]
    public enum VarProperties
    {
        /// <summary>
        /// The values are distinct powers of two, so they combine with |; for example, Constant |
        /// Keep is 6. None is 1, so the default value 0 names no member.
        /// </summary>
        None = 1,
        Constant = 2,
        Keep = 4
    }
}

/*
 * Declares sequential structs that are marshaled to and from native code for parameter nodes, type
 * details, global variables and type members. Strings are inline 68-character buffers and byte
 * arrays are inline fixed blocks, so field order and sizes fix the native layout.
 */
using System;
using System.Runtime.InteropServices;

namespace Support.POUInfoNS
{
    /// <summary>
    /// 常量参数节点
    /// </summary>
    [Serializable]
    public struct Dll_ConstantNodeStruct
    {
        public ParamNodeTypeEnum Type;
        public ParamDetailNodeTypeEnum DetailType;
        public int ErrCode;
        /// <summary>
        /// ByValTStr with SizeConst 68 keeps room for a terminating null, so at most 67 characters
        /// cross and longer names are truncated.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
        public string ParamName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
        public string ParamType;
        /// <summary>
        /// The marshaler copies only the address, so reaching the next node needs an explicit read
        /// such as Marshal.PtrToStructure.
        /// </summary>
        public IntPtr Next;
        /// <summary>
        /// When this struct is marshaled to native code, the array is expected to hold 8 bytes, the
        /// inline size reserved here.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] Value;
    }

    /// <summary>
    /// 数据类型详细信息
    /// </summary>
    [Serializable]
    public struct Dll_DataTypeDetailInfoStruct
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
        public string BasicType;
        public DataTypeDetailEnum DetailType;
    }

    /// <summary>
    /// 全局变量信息
    /// </summary>
    [Serializable]
    public struct Dll_GVLInfoStruct
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
        public string ParamName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
        public string ParamType;
        public byte IsConstant;
        public byte IsHoldReg;
        /// <summary>
        /// Two padding bytes follow the two one-byte flags, so ConstIntValue starts 4 bytes after
        /// IsConstant.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] Reserve;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] ConstIntValue;
    }

    /// <summary>
    /// 类型成员信息
    /// </summary>
    [Serializable]
    public struct Dll_MemberInfoStruct
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
        public string ParamName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
        public string ParamType;
    }

    /// <summary>
    /// 类型信息
    /// </summary>
    [Serializable]
    public struct Dll_TypeInfoStruct
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
        public string ParamType;
        public TypeKindEnum TypeKind;
        /// <summary>
        /// Holds the count of Dll_MemberInfoStruct entries at Members.
        /// </summary>
        public ushort MenmberNum;
        public IntPtr Members; //Dll_MemberInfoStruct
    }

    /// <summary>
    /// 变量参数节点
    /// </summary>
    [Serializable]
    public struct Dll_VarialbleNodeStruct
    {
        public ParamNodeTypeEnum Type;
        public ParamDetailNodeTypeEnum DetailType;
        public int ErrCode;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
        public string ParamName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
        public string ParamType;
        public IntPtr Next;
    }
}

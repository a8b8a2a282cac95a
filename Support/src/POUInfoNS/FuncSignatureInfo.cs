/*
 * Declares a function signature in two forms: a native-marshaled struct whose parameters sit
 * behind a raw pointer, and a managed struct that holds them in a List. The per-parameter record
 * is shared by both forms.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Support.Common;
using Support.ConstDef;
using Support.UI;
using Support.ModelVersionInfo;

namespace Support.POUInfoNS
{
    /// <summary>
    /// POU类型
    /// </summary>
    [Serializable]
    public enum POUType
    {
        /// <summary>
        /// Program is 0, Function is 1 and FunctionBlock is 2.
        /// </summary>
        Program,
        Function,
        FunctionBlock
    }

    [Serializable]
    public struct Dll_FuncSignatureInfoStruct
    {
        public int LadModuleID; //梯形图ID是梯形图的标志，唯一
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
        public string FuncName; //函数名
        //供控制器使用时，不用取这个字段，因为梯形图POU的返回类型都是固定的，在库头文件中定义
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
		public string RvalType;
        public POUType POUType;

        
        /// <summary>
        /// Holds the count of ParamSignatueInfo entries at ParamInfo, and a ushort caps it at
        /// 65535.
        /// </summary>
        public ushort ParamNum;
        /// <summary>
        /// This flag is stored as a byte, as the native structs here use bytes for booleans.
        /// </summary>
        public byte IsInternalEnable;
        public IntPtr ParamInfo; //ParamSignatueInfo结构体数组

    }
    

    [Serializable]
    public struct ParamSignatueInfo
    {
        public VarClassify VarClassify;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
        public string ParamName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
        public string ParamType;
        /// <summary>
        /// These four single bytes make up a four-byte tail after the two strings.
        /// </summary>
        public byte IsConstant;
        public byte Reserved1; //当添加库声明中加数组类型的输入/输出时，已经不够用了，所以使用保留字节先存放一下。
        //生成POU底部声明时使用 20180607
        public byte Reserved2; //当添加库声明中加数组类型的输入/输出时，已经不够用了，所以使用保留字节先存放一下。
        //生成POU底部声明时使用  20180607
        public byte Reserved3; //当添加库声明中加数组类型的输入/输出时，已经不够用了，所以使用保留字节先存放一下。

        //生成POU底部声明时使用 20180607
    }

    [Serializable]
    public struct FuncSignatureInfo
    {
        public int LadModuleID;
        public string FuncName;
        public string RvalType;
        public POUType POUType;
        public ushort ParamNum;
        public byte IsInternalEnable;
        /// <summary>
        /// ParamNum is stored separately, and nothing here ties it to this list's Count.
        /// </summary>
        public List<ParamSignatueInfo> ParamInfoLst;
    }
}

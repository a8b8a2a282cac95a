/*
 * Describes classical instruction signatures for native exchange in three levels: an instruction
 * holds FuncNum function records at FuncInfo, and each function holds ParamNum parameter records
 * at ParamInfo. The pointers are raw addresses, so each level is read separately.
 */
using System;
using System.Runtime.InteropServices;
using Support.Common;
using Support.ConstDef;
using Support.InstInfoNS;
using Support.ModelVersionInfo;

namespace Support.POUInfoNS.Trans
{
    [Serializable]
    public struct Dll_ClassicalInstSigInfoStruct
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
        public string UserInstName;
        public int FuncNum;
        public IntPtr FuncInfo; //Dll_CInstFuncSigInfoStruct
    }

    [Serializable]
    public struct Dll_CInstFuncSigInfoStruct
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
        public string OperatorName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
        public string FuncName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
        public string RvalType;
        /// <summary>
        /// Eight single-byte fields, from HasOFFInst to Reserved3, come before ParamInfo, and the
        /// flags are bytes, not bools.
        /// </summary>
        public byte HasOFFInst;
        public byte HasTG;
        public byte TGIndex; //当前函数的上升沿或下降沿，有几对OP,需要单独标记序号（针对上升沿下降沿的有多个OP，如果没有写0）
        public byte IsSoftInst; //标识是否是软指令，我们认为是C写的函数都被认为软指令(int,dint,real)不能被认为硬指令。
        /// <summary>
        /// ParamNum is a byte, so one function can take at most 255 parameters.
        /// </summary>
        public byte ParamNum;
        public byte Reserved1;
        public byte Reserved2;
        public byte Reserved3;
        public IntPtr ParamInfo; //Dll_CInstParamSigInfo
    }

    [Serializable]
    public struct Dll_CInstParamSigInfo
    {
        public VarClassify VarClassify;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
        public string ParamName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
        public string ParamType;
        /// <summary>
        /// Has the same shape as CInstParamSigInfo, but with IsConstant as a byte plus three
        /// reserved bytes.
        /// </summary>
        public byte IsConstant;
        public byte Reserved1;
        public byte Reserved2;
        public byte Reserved3;
    }
}

/*
 * Flattens a list of ClassicalInst signatures into unmanaged memory so native code can read them,
 * keeping one Dll_ClassicalInstSigInfoStruct per instance in Dll_CInstFuncSignatureInfoList. For
 * each instance, ConvertFuncSignatureInfo allocates a block of function records with AllocHGlobal.
 * Each function record holds the address of its own block of parameter records. Before each
 * conversion, and on disposal, the blocks from the previous conversion are freed by walking those
 * same pointers, so the blocks live until the next conversion or until disposal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using IO = System.IO;
using Support.POUInfoNS.Trans;

namespace Support.POUInfoNS.Base
{
    /// <summary>
    /// Plain record keyed by an LAD block name, with two counts and no logic of its own.
    /// </summary>
    public class EdgeCommandInfo
    {
        //[互斥/非互斥/上升沿/下降沿][计数器/定时器/数据表/CPU字寄存器/辅助继电器/顺控/机能/文本]时LAD块名称
        public string LADName;
        /// <summary>
        /// 边沿指令(脉冲指令)调用个数 
        /// </summary>
        public int EdgeCommandCount;
        public int MultEdgeCommandCount;
    }

    public class ClassicalInstSigInfoHelper : IDisposable
    {
        #region Fields

        /// <summary>
        /// Guards Dispose(bool) so the native blocks are released once, however many times disposal
        /// is requested.
        /// </summary>
        private bool disposed = false;  // 标记是否已进行资源释放

        #endregion

        #region Properties

        /// <summary>
        /// FreeHGBeforeEdit frees each element's FuncInfo block and the ParamInfo blocks stored
        /// inside it, so any entry placed here is freed as if ConvertFuncSignatureInfo had built
        /// it.
        /// </summary>
        public Dll_ClassicalInstSigInfoStruct[] Dll_CInstFuncSignatureInfoList = new Dll_ClassicalInstSigInfoStruct[] { };

        #endregion

        #region Public Methods
        
        /// <summary>
        /// 转换POU构建中的函数原型信息
        /// </summary>
        public void ConvertFuncSignatureInfo(List<ClassicalInst> funcSigInfo)
        {
            // The old blocks have to be freed before the resize, because resizing and overwriting
            // the entries drops the only references to them.
            FreeHGBeforeEdit();
            Array.Resize(ref Dll_CInstFuncSignatureInfoList, funcSigInfo.Count);
            Dll_ClassicalInstSigInfoStruct tempSignature;
            for (int i = 0; i < funcSigInfo.Count; ++i)
            {
                tempSignature = new Dll_ClassicalInstSigInfoStruct();
                tempSignature.UserInstName = funcSigInfo[i].UserInstName;
                tempSignature.FuncNum = funcSigInfo[i].FuncLst.Count;
                // One slot per function record, sized by the marshalled struct; the bytes written
                // to funcMs below fill these slots in order.
                tempSignature.FuncInfo = Marshal.AllocHGlobal(tempSignature.FuncNum * Marshal.SizeOf(typeof(Dll_CInstFuncSigInfoStruct)));
                IO.MemoryStream funcMs = new IO.MemoryStream();
                byte[] buffer;
                for (int j = 0; j < funcSigInfo[i].FuncLst.Count; ++j)
                {
                    Dll_CInstFuncSigInfoStruct tempFuncSigInfo = new Dll_CInstFuncSigInfoStruct();
                    // Example: a function with 3 parameters gets 3 * SizeOf(Dll_CInstParamSigInfo)
                    // bytes here, and each of those parameters then writes 4 + 2 *
                    // MaxCommonNameLen + 4 bytes into paramMs.
                    tempFuncSigInfo.ParamInfo = Marshal.AllocHGlobal(funcSigInfo[i].FuncLst[j].ParamInfoLst.Count * Marshal.SizeOf(typeof(Dll_CInstParamSigInfo)));

                    IO.MemoryStream paramMs = new IO.MemoryStream();
                    for (int k = 0; k < funcSigInfo[i].FuncLst[j].ParamInfoLst.Count; ++k)
                    {
                        //VarClassify
                        buffer = new byte[4];
                        // The classification value goes into the first byte of a 4-byte field, and
                        // the other three bytes stay zero.
                        buffer[0] = (byte)funcSigInfo[i].FuncLst[j].ParamInfoLst[k].VarClassify;
                        paramMs.Write(buffer, 0, 4);
                        //ParamName & ParamType
                        buffer = Encoding.UTF8.GetBytes(funcSigInfo[i].FuncLst[j].ParamInfoLst[k].ParamName);
                        // Pads the UTF-8 bytes with zeros to MaxCommonNameLen, or cuts a longer encoding to it.
                        Array.Resize(ref buffer, ParamDefine.MaxCommonNameLen);
                        paramMs.Write(buffer, 0, ParamDefine.MaxCommonNameLen);
                        buffer = Encoding.UTF8.GetBytes(funcSigInfo[i].FuncLst[j].ParamInfoLst[k].ParamType);
                        Array.Resize(ref buffer, ParamDefine.MaxCommonNameLen);
                        paramMs.Write(buffer, 0, ParamDefine.MaxCommonNameLen);
                        buffer = new byte[4];
                        if (funcSigInfo[i].FuncLst[j].ParamInfoLst[k].IsConst)
                            buffer[0] = 1;
                        else
                            buffer[0] = 0;
                        paramMs.Write(buffer, 0, 4);
                    }
                    // Copies the serialized parameter records into the block allocated for this
                    // function.
                    Marshal.Copy(paramMs.ToArray(), 0, tempFuncSigInfo.ParamInfo, (int)paramMs.Length);
                    // A null operator or function name becomes empty text, which pads out to an
                    // all-zero field.
                    buffer = Encoding.UTF8.GetBytes(funcSigInfo[i].FuncLst[j].OperatorName ?? "");
                    Array.Resize(ref buffer, ParamDefine.MaxCommonNameLen);
                    funcMs.Write(buffer, 0, ParamDefine.MaxCommonNameLen);
                    buffer = Encoding.UTF8.GetBytes(funcSigInfo[i].FuncLst[j].FuncName ?? "");
                    Array.Resize(ref buffer, ParamDefine.MaxCommonNameLen);
                    funcMs.Write(buffer, 0, ParamDefine.MaxCommonNameLen);
                    buffer = Encoding.UTF8.GetBytes(funcSigInfo[i].FuncLst[j].RvalType);
                    Array.Resize(ref buffer, ParamDefine.MaxCommonNameLen);
                    funcMs.Write(buffer, 0, ParamDefine.MaxCommonNameLen);
                    // Eight single-byte fields follow: the flags, TGIndex and the parameter count,
                    // each cut down to one byte, then three zero bytes.
                    funcMs.WriteByte(funcSigInfo[i].FuncLst[j].HasOFFInst ? (byte)1 : (byte)0);
                    funcMs.WriteByte(funcSigInfo[i].FuncLst[j].HasTG ? (byte)1 : (byte)0);
                    funcMs.WriteByte((byte)funcSigInfo[i].FuncLst[j].TGIndex);
                    funcMs.WriteByte(funcSigInfo[i].FuncLst[j].IsSoftInst ? (byte)1 : (byte)0);
                    funcMs.WriteByte((byte)funcSigInfo[i].FuncLst[j].ParamInfoLst.Count);
                    funcMs.WriteByte(0);
                    funcMs.WriteByte(0);
                    funcMs.WriteByte(0);
                    // The parameter block's address is written as a 4-byte integer at the end of
                    // each function record; FreeHGBeforeEdit later reads it back as ParamInfo in
                    // order to free it.
                    buffer = BitConverter.GetBytes(tempFuncSigInfo.ParamInfo.ToInt32());
                    Array.Resize(ref buffer, 4);
                    funcMs.Write(buffer, 0, 4);
                }

                // Writes all of this instance's function records into FuncInfo in one copy.
                Marshal.Copy(funcMs.ToArray(), 0, tempSignature.FuncInfo, (int)funcMs.Length);
                Dll_CInstFuncSignatureInfoList[i] = tempSignature;
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Frees the native blocks now and stops the finalizer from running later.
        /// </summary>
        public void Dispose()
        {
            // 必须为true 
            Dispose(true);
            // 通知垃圾回收器不再调用终结器（析构函数）
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only when Dispose was never called, and still releases the native memory through
        /// Dispose(false).
        /// </summary>
        ~ClassicalInstSigInfoHelper()
        {
            // 必须为false
            Dispose(false);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// For each entry, it steps through FuncNum function records at a stride of
        /// SizeOf(Dll_CInstFuncSigInfoStruct) and reads each one back to free its ParamInfo block.
        /// It then frees the FuncInfo block itself. Clearing the array afterwards zeroes FuncNum,
        /// so a second call frees nothing.
        /// </summary>
        private void FreeHGBeforeEdit()
        {
            if (Dll_CInstFuncSignatureInfoList != null && Dll_CInstFuncSignatureInfoList.Length > 0)
            {
                for (int i = 0; i < Dll_CInstFuncSignatureInfoList.Length; ++i)
                {
                    for (int j = 0; j < Dll_CInstFuncSignatureInfoList[i].FuncNum; ++j)
                    {
                        // 取第j个元素
                        IntPtr tempPtr = new IntPtr(Dll_CInstFuncSignatureInfoList[i].FuncInfo.ToInt32() + Marshal.SizeOf(typeof(Dll_CInstFuncSigInfoStruct)) * j);
                        // Marshals a copy of the record; only its ParamInfo pointer is used.
                        Dll_CInstFuncSigInfoStruct temp = (Dll_CInstFuncSigInfoStruct)Marshal.PtrToStructure(tempPtr, typeof(Dll_CInstFuncSigInfoStruct));
                        Marshal.FreeHGlobal(temp.ParamInfo);
                        temp.ParamInfo = IntPtr.Zero;
                    }
                    Marshal.FreeHGlobal(Dll_CInstFuncSignatureInfoList[i].FuncInfo);
                    Dll_CInstFuncSignatureInfoList[i].FuncInfo = IntPtr.Zero;
                }
            }
            Array.Clear(Dll_CInstFuncSignatureInfoList, 0, Dll_CInstFuncSignatureInfoList.Length);
        }
        /// <summary>
        /// Both the disposing path and the finalizer path free the same unmanaged blocks, because
        /// the class holds no managed resources that need releasing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                FreeHGBeforeEdit();
                disposed = true;
            }
        }
        #endregion

        
    }



}

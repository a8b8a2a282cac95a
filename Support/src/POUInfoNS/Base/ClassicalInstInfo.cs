using System;
using System.Collections.Generic;

namespace Support.POUInfoNS.Base
{
	/// <summary>
	/// Classic instruction signatures plus address codes used when a signature is not found.
	/// </summary>
	[Serializable]
	public class  ClassicalInstInfo
	{
		/// <summary>
		/// 全新算法的全部经典指令函数信息
		/// </summary>
		public List<ClassicalInst> InstInfo;

		/// <summary>
		/// 当DLL中。没有找到CInstInfo中的函数签名的时候。使用此函数加载。
		/// 这个版本的函数签名。会返回对应的AddrCode
		/// </summary>
		public List<int> SysFuncAddrCodeList;
	}

	[Serializable]
	public class ClassicalInst
	{
		/// <summary>
		/// 类似MOV的指令类别名
		/// </summary>
		public String UserInstName;
		/// <summary>
		/// 这里包含这个的全部函数原型信息
		/// </summary>
		public List<CInstFuncSigInfo> FuncLst;
	}

    /// <summary>
    /// One signature of a classic instruction; OperatorName or FuncName serves as its key.
    /// </summary>
    [Serializable]
    public class CInstFuncSigInfo
    {

        //关键值二选一

        /// <summary>
        /// 图形指令的经典形式名，不需要区分数据类型的参数形式
        /// 如 MOV
        /// </summary>
        public String OperatorName;

        /// <summary>
        /// 去掉 FUNC_PATH 的文件路径后的文件名。用以唯一ID文件
        /// </summary>
        public String FuncName;

        /// <summary>
        /// Return type name, kept as text.
        /// </summary>
        public String RvalType;

        /// <summary>
        /// 参数顺序为在指令中出现的顺序
        /// </summary>
        public List<CInstParamSigInfo> ParamInfoLst;

        /// <summary>
        /// 是否是应用层内部提供的指令
        /// </summary>
        public Boolean IsInternalInst;
        /// <summary>
        /// 是否有和need_off同时使用的情况
        /// </summary>
        public Boolean HasOFFInst;

		/// <summary>
		/// 当前CInstFuncSigInfo是否是吃TG指令
		/// </summary>
		public Boolean HasTG;

		/// <summary>
		/// (TG指令统一处理的) 当前CInstFuncSigInfo是否是原子指令的OFF。
		/// 比如AND和ANDO。对于ANDO来说应该是true
		/// </summary>
		public Boolean IsSoftInst;

		/// <summary>
		/// 触发信号在哪一个参数索引。通常是判断 HasTG==True, 然后取出 ParamInfoLst[TGIndex]
		/// </summary>
		public int TGIndex;

	}
}

using System;
using System.Collections.Generic;
using Support.InstInfoNS;
using Support.Common;
using Ast;
using Support.POUInfoNS.Base;

namespace Support.POUInfoNS.Base
{
    /// <summary>
    /// LAD节点储存变量信息
    /// 信息只用于确定储存全局变量和局部变量使用的名称
    /// 错误信息主要用于显示画图的节点含有参数值(TOX)或者参数节点会导致超出画图块区域，所以无法是用其位置信息。
    /// </summary>
    [Serializable]
    public class POULadModuleInfo
    {
        /// <summary> POU对应的LAD模块序号 (此ID用于枚举，通过与LAD通信的顺序编号得到）
        /// </summary>
        public int LadModuleID;
        /// <summary> POU名称
        /// </summary>
        public string EntryName;
        /// <summary> POU转换后的ST字符串
        /// </summary>
        public string InstStr;
    }

    /// <summary>
    /// 用于存储块内所有节点信息(包括块外部节点)
    /// 包括实例，函数调用，关键字
    /// </summary>
    [Serializable]
    public class POUNodeKeyInfo
    {
        /// <summary>
        /// 最低位
        /// 1：实例名错误
        /// 2：实例参数名错误
        /// 3：常量参数错误
        /// </summary>
        public ushort ErrRegion;

        /// <summary>
        /// 实例名错误代码
        /// 1 未选择功能块
        /// 2 失效的功能块；
        /// 3 功能块名不存在
        /// 4 实例名不能为关键字
        /// </summary>
        public ushort InstNameErrCode;

        /// <summary>
        /// 实例名称
        /// 真正的实例名称  ST CONSTANT文本 = ST
        /// 函数实例     函数名
        /// 函数调用实例  函数名
        /// 关键字实例    关键字
        /// </summary>
        public string InstName;                       

        /// <summary>
        /// 参数数量
        /// </summary>
        public byte ParamCount;

        /// <summary>
        /// 参数信息
        /// </summary>
        public List<ParamStrInfo> ParamContentLst;

        /// <summary>
        /// 具体的参数节点信息
        /// </summary>
        public List<ParamNodeInfo> ParamNodeInfoLst;
    }

    /// <summary>
    /// 存储节点入参出参的所有信息
    /// </summary>
    [Serializable]
    public class ParamStrInfo
    {
        /// <summary>
        /// 参数类型
        /// 1--VAR_IN
        /// 2--VAR_IN_OUT
        /// 3--VAR_OUT
        /// 4--VAR_IN_CONST
        /// </summary>
        public VarClassify ClassifyType;

        /// <summary>
        /// 参数错误信息区域
        /// </summary>
        public ushort ErrRegion;

        /// <summary>
        /// 实例名错误代码
        /// 5 形参名为关键字
        /// 7 入参节点连接错误 
        /// 10 形参不能为空
        /// 12 输出变量类型不在允许的类型之内
        /// 13 输出变量 类型的位数大于原型中指定的数据类型位数
        /// 30 输出变量 类型为BOOL，实参寄存器或变量位数不为0
        /// 32 参数内常量类型与标准类型指定的不匹配。
        /// 36 实参节点信息不完善，请补充完整
        /// </summary>
        public ushort FormalParamErrCode; 
        /// <summary>
        /// 动态获取形参 
        /// 入参无形参名
        /// 出参显示为“Q”，代收集节点不存在“Q”
        /// </summary>
        public string FormalParam;

        /// <summary>
        /// 动态获取实参
        /// </summary>
        public string ActualParam;
    }
}

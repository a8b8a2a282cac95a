using System;
using System.Collections.Generic;

namespace ModelFuncVersionManager.Model.ModelInfo
{
    /// <summary>
    /// 指令操作数限制;
    /// </summary>
    [Serializable]
    public class MVIOperandLimit
    {
        /// <summary>
        /// 操作数索引
        /// </summary>
        public byte Index;
        /// <summary>
        /// 多种操作数类型
        /// </summary>
        public List<MVIOperandInfo> OperandInfo;
    }
}

using System;
using System.Collections.Generic;

namespace ModelFuncVersionManager.Model.ModelInfo
{
    /// <summary>
    /// 指令的操作数限制
    /// </summary>
    [Serializable]
    public class MVIInstLimit
    {
        /// <summary>
        /// 指令码
        /// </summary>
        public ushort InstCode;
        /// <summary>
        /// 操作数限制
        /// </summary>
        public List<MVIOperandLimit> Operands;
    }
}

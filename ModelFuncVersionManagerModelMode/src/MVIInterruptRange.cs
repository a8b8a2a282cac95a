using System;

namespace ModelFuncVersionManager.Model.ModelInfo
{
    /// <summary>
    /// Interrupt range made of two ushort segment values plus MapRes, the DIS input port mapping,
    /// stored as text.
    /// </summary>
    [Serializable]
    public class MVIInterruptRange
    {
        /// <summary>
        /// 第一段值
        /// </summary>
        public ushort FirstSegVal;
        /// <summary>
        /// 第二段值
        /// </summary>
        public ushort SecondSegVal;
        /// <summary>
        /// DIS输入端口映射
        /// </summary>
        public string MapRes;
    }
}

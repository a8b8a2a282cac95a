using System;

namespace Support.POUInfoNS
{
    /// <summary>
    /// 常量参数节点
    /// </summary>
    [Serializable]
    public class ConstantNode2 : ParamNodeInfo
    {
        /// <summary>
        /// The constant is kept as text.
        /// </summary>
        public string Value;

        public ConstantNode2()
        {
        }

        /// <summary>
        /// Copies a node and keeps its value as text.
        /// </summary>
        public ConstantNode2(ConstantNode node)
        {
            Type = node.Type;
            DetailType = node.DetailType;
            ErrCode = node.ErrCode;
            ParamName = node.ParamName;
            ParamType = node.ParamType;
            Next = node.Next;
            Value = node.Value.ToString();
        }
    }
}

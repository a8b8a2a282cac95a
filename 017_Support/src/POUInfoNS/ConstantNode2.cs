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
    }
}

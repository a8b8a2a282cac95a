/*
 * Describes one classical instruction parameter by its classification, name and type.
 */
using System;

namespace Support.POUInfoNS.Base
{
    /// <summary>
    /// 经典指令参数签名
    /// </summary>
    [Serializable]
    public struct CInstParamSigInfo
    {
        public VarClassify VarClassify;
        public string ParamName;
        public string ParamType;
        /// <summary>
        /// This field is not serialized, so deserialized copies read false.
        /// </summary>
        [NonSerialized]
        public bool IsConst;
    }
}

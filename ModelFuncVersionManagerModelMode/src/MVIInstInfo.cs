/*
 * Holds instruction support for a model as operand limits keyed by instruction code plus a
 * separate list of supported codes.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;
using ModelFuncVersionManager.Model.Enum;

namespace ModelFuncVersionManager.Model.ModelInfo
{
    /// <summary>
    /// XmlElement writes InstLimitLst as repeated InstLimit elements with no wrapper.
    /// </summary>
    [Serializable]
    public class MVIInstInfo
    {
        /// <summary>
        /// 指令参数限制
        /// </summary>
        [XmlElement("InstLimit")]
        public List<MVIInstLimit> InstLimitLst;
        /// <summary>
        /// 支持指令码
        /// </summary>
        public List<ushort> SupportInstCodeLst;
    }
}

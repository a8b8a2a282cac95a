using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace UtilityModule.EtherCATInfo
{
    /// <summary>
    /// PDO检查信息
    /// </summary>
    public class PdoCheck
    {
        /// <summary>
        /// 工程PDO是否检查
        /// </summary>
        public string isActive;

            /// <summary>
        /// 最大轴数
        /// </summary>
        public int MaxDeviceNum;

        /// <summary>
        /// PDO列表
        /// </summary>
        [XmlElement("Module")]
        public List<ModuleInfo> Module;
   }
}

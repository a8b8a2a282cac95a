using System;
using System.Xml.Serialization;

namespace UtilityModule.EtherCATInfo
{
    /// <summary>
    /// Module信息
    /// </summary>
   public  class ModuleInfo
    {
       /// <summary>
       /// Module名称
       /// </summary>
       [XmlAttribute("name")]
        public string name;

        /// <summary>
        /// 设备类型编号
        /// </summary>
       [XmlAttribute("code")]
        public int code;

        /// <summary>
        /// 对象索引列表
        /// </summary>
       [XmlElement("object")]
        public System.Collections.Generic.List<Objects> objects;
    }

    #region   对象索引列表
    /// <summary>
    /// 对象索引列表
    /// </summary>
    public class Objects 
    {
        /// <summary>
        /// 对象索引
        /// </summary>
        [XmlText]
        public System.String ObjectIndex;
    }
    #endregion
}

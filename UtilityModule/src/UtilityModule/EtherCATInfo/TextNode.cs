using System.Xml;
using System.Xml.Serialization;

namespace UtilityModule.EtherCATInfo
{
    /// <summary>
    /// XML utility helper serialized directly as an inline node text value.
    /// </summary>
    [System.Serializable]
    public struct TextNode
    {
        /// <summary>
        /// XmlText writes Text as the element's own content rather than as a child element.
        /// </summary>
        [System.Xml.Serialization.XmlText]
        public string Text;
    }
}

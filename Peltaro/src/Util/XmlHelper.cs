using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Peltaro.Util
{
    public static class XmlHelper
    {
        public static void SerializeXMLFile<T>(T obj, string path)
        {
            // FileMode.Create truncates an existing file, so a shorter document leaves no old
            // bytes behind.
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, obj);
            }
        }

        public static T DeserializeXMLFile<T>(string path) where T : class
        {
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                return new XmlSerializer(typeof(T)).Deserialize(stream) as T;
            }
        }

        /// <summary>
        /// 节点的文本；文件不存在时为 null，节点不存在时为空串
        /// </summary>
        public static string ReadNodeVal(string file, string xpath)
        {
            if (!File.Exists(file))
                return null;
            var doc = new XmlDocument();
            doc.Load(file);
            return doc.SelectSingleNode(xpath)?.InnerText ?? "";
        }

        /// <summary>
        /// 改写节点的文本，节点不存在时在其父节点下新建
        /// </summary>
        public static void ModifyNodeVal(string file, string value, string xpath)
        {
            var doc = new XmlDocument();
            doc.Load(file);
            XmlNode node = doc.SelectSingleNode(xpath);
            if (node == null)
            {
                // Only the last path step is created, so the parent path must already select a
                // node.
                int slash = xpath.LastIndexOf('/');
                node = doc.CreateElement(xpath.Substring(slash + 1));
                doc.SelectSingleNode(xpath.Substring(0, slash)).AppendChild(node);
            }
            node.InnerText = value;
            // Save rewrites the whole file, even when only one node changed.
            doc.Save(file);
        }
    }
}

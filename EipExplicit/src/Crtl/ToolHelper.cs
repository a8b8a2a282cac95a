using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace EipExplicit.Crtl
{
    /// <summary>
    /// File, XML and IP helpers used by the EtherNet/IP configuration module.
    /// </summary>
    public static class ToolHelper
    {
        #region 功能函数
        private static string GetBasePath()
        {
            return null;
        }
        /// <summary>
        /// Makes a copy through an XML serialization round trip, so T must be serializable by
        /// XmlSerializer.
        /// </summary>
        public static T DeepCopyByXml<T>(T obj){
            return default(T);
        }

        /// <summary>
        ///  得到所有文件 
        /// </summary> 
        /// <param name="path">文件夹目录</param>
        /// <param name="extName">要求获取的扩展名(.rtu|.all)</param>
        /// <param name="lst">文件信息列表</param>
        public static List<FileInfo> GetFiles(string path, string extName, List<FileInfo> lst)
        {
            return null;
        }
        /// <summary>
        ///  得到所有文件 
        ///  考虑到要连包含的文件夹的文件都找出来，得用递归
        /// </summary> 
        /// <param name="path">文件夹目录</param>
        /// <param name="extName">要求获取的扩展名(.rtu|.all)</param>
        /// <param name="lst">文件信息列表</param>
        public static List<FileInfo> GetFilesAll(string path,string extName, List<FileInfo> lst)
        {
            return null;
        }
        /// <summary>
        /// 文件夹copy
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <param name="targetFilePath"></param>
        public static void CopyFilefolder(string sourceFilePath, string targetFilePath)
        {
        }
        /// <summary>
        /// 校验IP地址的合法性
        /// </summary>
        /// <param name="ipAddress">被校验的IP地址</param>
        public static bool ValidateIPAddress(string ipAddress)
        {
            return true;
        }

        /// <summary>
        /// Turns a numeric address into its text form. This is the counterpart of ParseIp.
        /// </summary>
        public static string FormatIp(uint num)
        {
            return null;
        }
        /// <summary>
        /// 简单判断输入字符串是否为一个IP
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public static bool IsIP(string ip)
        {
            return true;
        }
        /// <summary>
        /// ip is set to 0 before parsing, so a failed parse leaves a defined value.
        /// </summary>
        public static bool ParseIp(string str, out uint ip)
        {
            ip = 0;
            return false;
        }
        /// <summary>
        /// 使用Xml序列化及逆序列化进行文件存储的公共函数
        /// </summary>
        /// <typeparam name="DataType"></typeparam>
        /// <param name="filePath"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool LoadXml<DataType>(string filePath, ref DataType data)
        {
            return true;
        }
        /// <summary>
        /// 将相关数据以Xml格式保存在文件中。只用到了其序列化个功能。
        /// </summary>
        /// <typeparam name="Datatype"></typeparam>
        /// <param name="filePath"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool SaveXml<Datatype>(string filePath, Datatype data)
        {
            return true;
        }
        #endregion
    }


    /// <summary>
    /// Holds an IPv4 address as four separate octet fields so it can step to the next address.
    /// </summary>
    public class IPTool
    {
        /// <summary>
        /// One field per dotted octet, from left to right.
        /// </summary>
        int IP0, IP1, IP2, IP3; //IP的四个部分
        public IPTool(string ip)
        {
        }
        /// <summary>
        /// 将IP加1,如果后面的实例的ip有分配需求的话(少ip)
        /// </summary>
        public void IPAdd()
        {
        }

        public override string ToString()
        {
            return null;
        }
    }
}

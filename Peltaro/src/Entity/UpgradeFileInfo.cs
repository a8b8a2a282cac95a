using System;

namespace Peltaro.Entity
{
    /// <summary>
    /// The server-side description of one file. MD5 is compared with the lowercase hex from
    /// GetMD5HashFromFile.
    /// </summary>
    [Serializable]
    public class UpgradeFileInfo
    {
        public UpgradeFileInfo() { }
        /// <summary>
        /// 文件或文件目录的本地路径
        /// </summary>
        public string Path { get; set; }
        /// <summary>
        /// 服务器文件的MD5值
        /// </summary>
        public string MD5 { get; set; }
        /// <summary>
        /// 服务器文件大小
        /// </summary>
        public int Size { get; set; }
    }
}

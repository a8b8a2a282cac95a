using System;

namespace Peltaro.Entity
{
    /// <summary>
    /// One entry in the update list. It pairs local and server paths with the expected hash and
    /// size and records the result of applying it.
    /// </summary>
    [Serializable]
    public class OperateFileInfo
    {
        public OperateFileInfo() { }
        /// <summary>
        /// 文件或文件目录的本地路径
        /// </summary>
        public string localPath { get; set; }
        /// <summary>
        /// 文件或文件夹的服务器路径
        /// </summary>
        public string remotePath { get; set; }
        /// <summary>
        /// 服务器文件的MD5值
        /// </summary>
        public string MD5 { get; set; }
        /// <summary>
        /// 服务器文件大小
        /// </summary>
        public int Size { get; set; }
        /// <summary>
        /// 文件操作类型（新增、删除和修改）
        /// </summary>
        public FileOperateType OperateType { get; set; }
        /// <summary>
        /// 文件操作的状态（成功或失败）
        /// </summary>
        public bool OperateStatus { get; set; }
        /// <summary>
        /// 文件拷贝的起始点
        /// </summary>
        public long StartIndex { get; set; }
    }
    /// <summary>
    /// The numeric values are explicit, so serialized or stored values keep their meaning if
    /// members are reordered.
    /// </summary>
    public enum FileOperateType
    {
        fileNoChange = 0,//文件不更新
        fileAdd = 1,//文件新增
        fileModify = 2,//文件修改
        fileDelete = 3,//文件删除
        // 升级程序中的名称：新增（下载）、修改（下载更新）、删除
        add = fileAdd,
        download = fileAdd,
        newFile = fileAdd,
        modify = fileModify,
        downloadUpdate = fileModify,
        overWrite = fileModify,
        delete = fileDelete,
        delFile = fileDelete,
    }  
}

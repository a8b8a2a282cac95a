using Peltaro.Entity;

namespace update.BLL
{
    /// <summary>
    /// 包含具体的操作过程和状态描述
    /// </summary>
    public enum FileOperateStatus{
                              none,                   // 无状态
                              fileOperateFailure,     // 文件的操作功能失败
        fileDownloadFailure,    // 文件下载失败
        fileOperateSuccess,     // 文件的操作功能成功
        fileDownloadSuccess,    // 文件下载成功
        fileVerifyFaliure,      // 文件完整性验证失败
        fileVerifySuccess,      // 文件完整性验证成功
        fileExecutionFailure,   // 文件执行失败
             }

    /// <summary>
    /// 包含文件下载状态和文件操作状态
    /// </summary>
    public enum FileCompareStatus
    {
        none,   // 无状态
        fileDownload, // 文件差异化比较，需要下载
        fileOperate,    // 文件差异化比较，需要操作（存在本地）
        fileNoDownload, // 文件差异化比较，不需要下载
        fileDelete,     // 文件差异化比较，只需删除
    }
}

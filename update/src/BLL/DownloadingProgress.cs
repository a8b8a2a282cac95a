namespace update.BLL
{
    /// <summary>
    /// 更新文件进度
    /// </summary>
    class DownloadingProgress
    {     
        /// <summary>
        /// 文件名称
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// /文件下载序号
        /// </summary>
        public int FileIndex { get; set; }
        /// <summary>
        /// 已下载文件长度
        /// </summary>
        public int HasDownloaded { get; set; }
        /// <summary>
        /// 文件总数
        /// </summary>
        public int TotalFileNum { get; set; }      
    }
}

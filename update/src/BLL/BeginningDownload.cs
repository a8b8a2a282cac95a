namespace update.BLL
{
    /// <summary>
    /// 更新文件开始
    /// </summary>
    class BeginningDownload
    {
        /// <summary>
        /// 总文件长度
        /// </summary>
        public int TotalFileLength { get; set; }
    }
}

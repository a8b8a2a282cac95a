namespace FM_Update.UpdateProgress.ServoUpdate
{
    /// <summary>
    /// 伺服固件：下载哪些 CPU（CPU 配置对话框设定）
    /// </summary>
    public static class ServoFile
    {
        public static bool[] DownLoadCpu = { true };
    }
}

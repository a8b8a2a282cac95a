/*
 * Holds three download requests, each with an ID: instructions given inline, instructions read
 * from a file path, and an instruction string with no replace flag.
 */
using CommandHandling;
using TelleTo;
using DataCodec;
using Newtonsoft.Json;
using DataErrors;

namespace TelleTo.ProtocolLayer
{
    #region DownloadInstCMD

    /// <summary>
    /// 通过Inst字符串下载指令串
    /// </summary>
    public struct DownloadInstCMD
    {
        public int ID;
        public string InstStr;

        /// <summary>
        /// 替换模式
        /// </summary>
        public bool IsReplaceMode;
    }

    #endregion 

    /// <summary>
    /// 通过Inst文件路径下载指令串
    /// </summary>
    public struct DownloadInstPathCMD
    {
        public int ID;
        public string InstStrPath;

        /// <summary>
        /// 替换模式
        /// </summary>
        public bool IsReplaceMode;
    }

    public struct DownloadCMD
    {
        public int ID;
        public string InstStr;
    }
}

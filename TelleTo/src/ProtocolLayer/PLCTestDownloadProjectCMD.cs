/*
 * Holds two request shapes with the same fields, an ID and a path: one downloads a project, the
 * other opens it.
 */
using CommandHandling;
using TelleTo;
using DataCodec;
using DataErrors;

namespace TelleTo.ProtocolLayer
{
    /// <summary>
    /// 通过工程文件下载工程到PLC
    /// </summary>
    public struct DownloadProjectCMD
    {
        public int ID;
        public string Path;
    }

    /// <summary>
    /// 打开工程文件
    /// </summary>
    public struct OpenProjectCMD
    {
        public int ID;
        public string Path;
    }
}

/*
 * Answers the type-system-info command by passing the raw JSON text to the server's
 * LoadTypeSystemInfo and wrapping its result with BuildResponse. Any exception becomes a response
 * that carries the exception message instead.
 */
using CommandHandling;
using TelleTo;
using TelleTo.ProtocolLayer;
using Support;
using System;

namespace ProtocolHandlers
{
    internal partial class ProtocolCommandHandler : ICommandHandler
    {
        public PLCTestCMDType CMDType
        {
            get
            {
                return PLCTestCMDType.InitTypeSystemInfo;
            }
        }

        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            try
            {
                Log.WriteLine(string.Format("收到初始化类型系统信息命令：{0}", jsonStr));
                return BuildResponse(CMDType, server.LoadTypeSystemInfo(jsonStr));
            }
            catch (Exception e)
            {
                return BuildResponse(CMDType, e.Message);
            }
        }
    }
}

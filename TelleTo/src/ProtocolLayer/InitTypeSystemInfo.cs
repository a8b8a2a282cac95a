/*
 * Answers the type-system initialization command. It logs the raw JSON, parses it into
 * InitTypeSystemInfoCMD, passes TypeInfoStr to the server's InitTypeSystem and wraps the result
 * with BuildResponse. Any exception is logged and answered with its message.
 */
using CommandHandling;
using TelleTo;
using Newtonsoft.Json;
using Support;
using System;

namespace TelleTo.ProtocolLayer
{
    public class InitTypeSystemInfoCMD
    {
        public int ID;

        public string TypeInfoStr;
    }

    public partial class InitTypeSystemInfo : ICommandHandler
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
                Log.WriteLine("开始解析初始化类型系统信息命令：" + jsonStr);
                InitTypeSystemInfoCMD initTypeSystemInfoCMD = JsonConvert.DeserializeObject<InitTypeSystemInfoCMD>(jsonStr);
                Log.WriteLine("开始初始化类型系统信息命令！");
                // Input text of null yields a null object, so reading TypeInfoStr throws and the
                // catch sends the answer.
                return BuildResponse(CMDType, server.InitTypeSystem(initTypeSystemInfoCMD.TypeInfoStr));
            }
            catch (Exception e)
            {
                Log.WriteLine("InitTypeSystemInfoCMD: " + e);
                return BuildResponse(CMDType, e.Message);
            }
        }
    }
}

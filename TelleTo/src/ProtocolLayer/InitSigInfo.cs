/*
 * Answers the signal initialization command by parsing JSON into InitSigInfoCMD, passing
 * SigInfoStr to the server's InitSignals and wrapping its result with BuildResponse. A failure is
 * not logged; only the exception message goes back in the response.
 */
using CommandHandling;
using TelleTo;
using Newtonsoft.Json;
using Support;
using System;

namespace TelleTo.ProtocolLayer
{
    /// <summary>
    /// Fields are filled by name during parsing. A SigInfoStr missing from the JSON stays null and
    /// is handed to InitSignals unchanged.
    /// </summary>
    public class InitSigInfoCMD
    {
        public int ID;

        public string SigInfoStr;
    }

    public partial class InitSigInfo : ICommandHandler
    {
        public PLCTestCMDType CMDType
        {
            get
            {
                return PLCTestCMDType.InitSigInfo;
            }
        }

        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            try
            {
                Log.WriteLine("开始解析初始化输入输出信号命令！");
                // A JSON body of "null" gives a null object, which fails on the next line and
                // answers the error.
                InitSigInfoCMD initSigInfoCMD = JsonConvert.DeserializeObject<InitSigInfoCMD>(jsonStr);
                Log.WriteLine("解析初始化信号命令成功！" + initSigInfoCMD.SigInfoStr);
                Log.WriteLine("开始初始化信号命令！");
                return BuildResponse(CMDType, server.InitSignals(initSigInfoCMD.SigInfoStr));
            }
            catch (Exception e)
            {
                return BuildResponse(CMDType, e.Message);
            }
        }
    }
}

/*
 * Answers the global-variable initialization command. It parses the JSON into
 * InitGlobalValInfoCMD, passes GVLStr to the server's InitGlobalVariables and wraps the result
 * with BuildResponse. Any exception, including one from malformed JSON, is logged in full and
 * answered with a response carrying only its message.
 */
using CommandHandling;
using TelleTo;
using Newtonsoft.Json;
using Support;
using System;

namespace TelleTo.ProtocolLayer
{
    /// <summary>
    /// Newtonsoft.Json fills these public fields by name, and a GVLStr missing from the JSON stays
    /// null.
    /// </summary>
    public class InitGlobalValInfoCMD
    {
        public int ID;

        public string GVLStr;
    }

    public partial class InitGlobalValInfo : ICommandHandler
    {
        public PLCTestCMDType CMDType
        {
            get
            {
                return PLCTestCMDType.InitGlobalValInfo;
            }
        }

        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            try
            {
                Log.WriteLine("开始解析初始化全局变量命令！");
                InitGlobalValInfoCMD initGlobalValInfoCMD = JsonConvert.DeserializeObject<InitGlobalValInfoCMD>(jsonStr);
                // Deserializing the text "null" yields null, so this line throws and the catch
                // answers the error.
                Log.WriteLine("解析初始化全局变量命令成功！" + initGlobalValInfoCMD.GVLStr);
                Log.WriteLine("开始初始化全局变量命令！");
                // A null GVLStr from a missing property is passed to InitGlobalVariables
                // unchanged.
                return BuildResponse(CMDType, server.InitGlobalVariables(initGlobalValInfoCMD.GVLStr));
            }
            catch (Exception e)
            {
                Log.WriteLine("ExceptioninitGlobalValInfo: " + e);
                return BuildResponse(CMDType, e.Message);
            }
        }
    }
}

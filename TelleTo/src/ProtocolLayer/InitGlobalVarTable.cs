/*
 * Handles InitGlobalVarTable. The request's VarBaseInfoStr is a JSON array, which is deserialized
 * into a list of VarBaseInfo and handed to the server's UpdateGlobalVarTable. Whenever the method
 * returns, the reply wraps an empty string, since the update gives no result.
 */
using System.Collections.Generic;
using Support.POUInfoNS;
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    internal class InitGlobalVarTable:IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.InitGlobalVarTable; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<GlbVar_GramCMD>(jsonStr);
            var varBaseInfoAry = JsonConvert.DeserializeObject<List<VarBaseInfo>>(cmd.VarBaseInfoStr);
            server.UpdateGlobalVarTable(varBaseInfoAry);

            string json = JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(""));
            return json;
        }

    }
}

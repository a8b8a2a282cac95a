/*
 * Handles POU_Param_GramChk. It passes the request's Param to the server's grammar check and
 * returns the boolean result, the Node output and the ErrCode output, serialized together as one
 * JSON object.
 */
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class Param_GramChk : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.POU_Param_GramChk; }
        }

        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<Param_GramChkCMD>(jsonStr);

            PLCTestParam_GramChkResult resultInfo = new PLCTestParam_GramChkResult();

            resultInfo.Result = server.Param_GramChk(cmd.Param,out resultInfo.Node, out resultInfo.ErrCode);

            string jsonParam_GramChkResult = JsonConvert.SerializeObject(resultInfo);

            return jsonParam_GramChkResult;
        }

    }
}

/*
 * Handles POU_Param_SemChk. ParamNodeInfoStr is a nested JSON string that is read into a
 * ParamNodeInfo using the custom ParamNodeInfoConverter, then checked by the server. The boolean
 * result, the returned Node and ErrCode are serialized together as the reply.
 */
using Newtonsoft.Json;
using Support.POUInfoNS;

namespace TelleTo.ProtocolLayer
{
    class Param_SemChk : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.POU_Param_SemChk; }
        }

        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<Param_SemChkCMD>(jsonStr);

            var ParamNodeInfo = JsonConvert.DeserializeObject<ParamNodeInfo>(cmd.ParamNodeInfoStr, new ParamNodeInfoConverter());
            PLCTestParam_SemChkResult resultInfo = new PLCTestParam_SemChkResult();

            resultInfo.Result = server.Param_SemChk(ParamNodeInfo,out resultInfo.Node, out resultInfo.ErrCode);

            string jsonParam_SemChkResult = JsonConvert.SerializeObject(resultInfo);

            return jsonParam_SemChkResult;
        }

    }
}

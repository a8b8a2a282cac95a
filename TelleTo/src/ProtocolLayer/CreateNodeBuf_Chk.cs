/*
 * Handles the POU_CreateNodeBuf_Chk command. It reads LineStr from the request JSON and has the
 * server build a node buffer from it. The boolean result, the Content output and the ErrCode
 * output are returned together as one JSON object.
 */
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class CreateNodeBuf_Chk : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.POU_CreateNodeBuf_Chk; }
        }

        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<CreateNodeBuf_ChkCMD>(jsonStr);
            
            PLCTestCreateNodeBuf_ChkResult resultInfo = new PLCTestCreateNodeBuf_ChkResult();

            resultInfo.Result = server.CreateNodeBuf(cmd.LineStr, out resultInfo.Content, out resultInfo.ErrCode);

            string jsonCreateNodeBuf_ChkResult = JsonConvert.SerializeObject(resultInfo);

            return jsonCreateNodeBuf_ChkResult;
        }
    }
}

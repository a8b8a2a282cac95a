/*
 * Handles POU_EditNodeChk. It passes the request's LineStr to the server and returns the boolean
 * result together with the Node the server writes through its out parameter, serialized as one
 * JSON object.
 */
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class EditPOUNodeChk : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.POU_EditNodeChk; }
        }

        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<EditPOUNodeChkCMD>(jsonStr);

            PLCTestEditPOUNodeChkResult resultInfo = new PLCTestEditPOUNodeChkResult();

            resultInfo.Result = server.EditPOUNodeChk(cmd.LineStr, out resultInfo.Node);

            string jsonEditPOUNodeChkResult = JsonConvert.SerializeObject(resultInfo);

            return jsonEditPOUNodeChkResult;
        }
    }
}

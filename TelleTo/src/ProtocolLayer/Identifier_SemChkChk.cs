/*
 * Handles POU_Identifier_SemChk. It passes the request's Identifier to the server's semantic check
 * and returns the boolean result plus the ErrCode output as a single serialized result object.
 */
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class Identifier_SemChkChk : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.POU_Identifier_SemChk; }
        }

        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<Identifier_SemChkCMD>(jsonStr);

            PLCTestIdentifierSemChkResult resultInfo = new PLCTestIdentifierSemChkResult();

            resultInfo.Result = server.Identifier_SemChk(cmd.Identifier, out resultInfo.ErrCode);

            string jsonIdentifier_SemChkResult = JsonConvert.SerializeObject(resultInfo);

            return jsonIdentifier_SemChkResult;
        }
    }
}

/*
 * Handles POU_Identifier_GramChk. The server checks the request's Identifier and can rewrite it
 * through the ref parameter. The possibly rewritten identifier is copied into the reply only when
 * the check succeeds; otherwise the reply's Identifier is not set here.
 */
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class Identifier_GramChk : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.POU_Identifier_GramChk; }
        }

        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<Identifier_GramChkCMD>(jsonStr);

            PLCTestIdentifierGramChkResult resultInfo = new PLCTestIdentifierGramChkResult();

            resultInfo.Result = server.Identifier_GramChk(ref cmd.Identifier, out resultInfo.ErrCode);

            if (resultInfo.Result)
            {
                resultInfo.Identifier = cmd.Identifier;
            }

            string jsonIdentifier_GramChkResult = JsonConvert.SerializeObject(resultInfo);

            return jsonIdentifier_GramChkResult;
        }
    }
}

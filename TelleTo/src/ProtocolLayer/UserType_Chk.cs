/*
 * Handles UserType_Chk. TypeInfoStr is a JSON string nested in the request and is read into a
 * TypeInfo, which the server checks. The boolean result and the ErrType, ErrField and ErrDes
 * outputs are returned as one JSON object.
 */
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class UserType_Chk : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.UserType_Chk; }
        }

        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<UserType_GramCMD>(jsonStr);
            
            var typeInfo = JsonConvert.DeserializeObject<Support.POUInfoNS.TypeInfo>(cmd.TypeInfoStr);

            PLCTestUserTypeChk_Result resultInfo = new PLCTestUserTypeChk_Result();
            
            resultInfo.Result = server.UserType_Chk(typeInfo,out resultInfo.ErrType,out resultInfo.ErrField,out resultInfo.ErrDes);

            string jsonUserType_GramResult = JsonConvert.SerializeObject(resultInfo);

            return jsonUserType_GramResult;
        }
    }
}

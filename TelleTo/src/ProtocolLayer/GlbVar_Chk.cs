/*
 * Handles GlbVar_Chk in two JSON steps. The request carries VarBaseInfoStr, itself a JSON string,
 * which is read into a VarBaseInfo and checked by the server. The boolean result and the ErrType,
 * ErrField and ErrDes outputs are returned in a user-type check result object.
 */
using Newtonsoft.Json;
using Support.POUInfoNS;

namespace TelleTo.ProtocolLayer
{
    class GlbVar_Chk : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.GlbVar_Chk; }
        }

        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<GlbVar_GramCMD>(jsonStr);

            var VarInfo = JsonConvert.DeserializeObject<VarBaseInfo>(cmd.VarBaseInfoStr);

            PLCTestUserTypeChk_Result resultInfo = new PLCTestUserTypeChk_Result();

            resultInfo.Result = server.GlbVar_Chk(VarInfo,out resultInfo.ErrType,out resultInfo.ErrField,out resultInfo.ErrDes);

            string jsonGlbVar_GramResult = JsonConvert.SerializeObject(resultInfo);

            return jsonGlbVar_GramResult;
        }

    }
}

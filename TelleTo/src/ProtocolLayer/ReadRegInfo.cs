/*
 * Handles ReadRegIno by reading register info of the requested RegType from the server. Result is
 * true only for an empty error string, and ErrMsg repeats that string. Value holds the register
 * list as a nested JSON string, so a client must decode twice.
 */
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class ReadRegInfo : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.ReadRegIno; }
        }

        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<ReadRegInfoCMD>(jsonStr);

            var regType = cmd.RegType;
            List<RegInfo> regInfos;

            string result = server.ReadRegInfo(regType, out regInfos);

            var readResult = new PLCTestReadRegInfo();
            readResult.Result = result == "";
            readResult.ErrMsg = result;
            readResult.Value= JsonConvert.SerializeObject(regInfos);

            return JsonConvert.SerializeObject(readResult);
        }
    }
}

/*
 * Handles SelectComm. It deserializes the request, passes its Index to the server's SelectComm,
 * and returns the result string, wrapped by GetResultString, as the JSON reply.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class SelectComm : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.SelectComm; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<SelectCommCMD>(jsonStr);

            string result = server.SelectComm(cmd.Index);

            string json = JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));
            return json;
        }

    }
}

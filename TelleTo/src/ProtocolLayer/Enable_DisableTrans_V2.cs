/*
 * Handles Enable_DisableTrans_V2. It passes the request's Enable_Disable value to the server and
 * returns the string result, wrapped by GetResultString, as JSON.
 */
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class Enable_DisableTrans_V2 : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.Enable_DisableTrans_V2; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<Enable_DisableTrans_V2CMD>(jsonStr);

            string result = server.Enable_DisableTrans_V2(cmd.Enable_Disable);

            string json = JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));

            return json;
        }

    }
}

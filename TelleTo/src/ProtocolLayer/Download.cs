/*
 * Handles Download. It ignores the request body, calls the server's Download, and returns the
 * wrapped result string as JSON.
 */
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class Download : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.Download; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            string result = server.Download();

            string json = JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));
            return json;
        }

    }
}

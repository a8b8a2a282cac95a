/*
 * Handles StopPLC. It ignores the request body, calls the server's StopPLC, and returns the result
 * string wrapped by GetResultString as JSON.
 */
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class StopPLC : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.StopPLC; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            string result = server.StopPLC();

            string json = JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));

            return json;
        }

    }
}

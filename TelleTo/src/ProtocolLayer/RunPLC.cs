/*
 * Handles RunPLC. It ignores the request body, calls the server's RunPLC, and returns the result
 * string wrapped by GetResultString as JSON.
 */
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class RunPLC : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.RunPLC; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            string result = server.RunPLC();

            string json = JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));

            return json;
        }

    }
}

/*
 * Handles DownloadProject. It deserializes the request, passes its Path to the server's
 * DownloadPrj, and returns the result string wrapped by GetResultString as JSON.
 */
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class DownloadProject : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.DownloadProject; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<DownloadProjectCMD>(jsonStr);

            string result = server.DownloadPrj(cmd.Path);

            string json = JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));

            return json;
        }

    }
}

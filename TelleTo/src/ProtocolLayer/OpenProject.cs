/*
 * Handles OpenProject. It reads Path from the request, has the server open that project with
 * OpenPrj, and returns the result string wrapped by GetResultString as JSON.
 */
using System.IO;
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class OpenProject : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.OpenProject; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<OpenProjectCMD>(jsonStr);

            string result = server.OpenPrj(cmd.Path);

            string json = JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));
            return json;
        }

    }
}

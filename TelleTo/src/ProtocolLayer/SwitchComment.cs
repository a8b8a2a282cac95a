/*
 * Handles SwitchComment. It passes the request's Open_Close value to the server and returns the
 * server's result string, wrapped by GetResultString, as JSON.
 */
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class SwitchComment : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.SwitchComment; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<SwitchCommentCMD>(jsonStr);

            string result = server.SwitchComment(cmd.Open_Close);

            string json = JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));
            return json;
        }

    }
}

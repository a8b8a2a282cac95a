/*
 * Handles SwitchMonitor. It passes the request's Open_Close value to the server and returns the
 * server's result string, wrapped by GetResultString, as JSON.
 */
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class SwitchMonitor : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.SwitchMonitor; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<SwitchMonitorCMD>(jsonStr);

            string result = server.SwitchMonitor(cmd.Open_Close);

            string json = JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));
            return json;
        }

    }
}

/*
 * Handles SelectNodes. PointLst arrives as a JSON string inside the request; it is deserialized
 * into a list of Point and passed to the server, and the server's result string is wrapped and
 * returned as JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class SelectNodes:IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.SelectNodes; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<SelectNodesCMD>(jsonStr);
            var pointLst = JsonConvert.DeserializeObject<List<Point>>(cmd.PointLst);

            string result = server.SelectNodes(pointLst);

            string json = JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));
            return json;
        }

    }
}

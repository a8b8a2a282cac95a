/*
 * Handles Create_Lad_NodesInfo_File. It passes the request's Path to the server, wraps the string
 * the server returns with PLCTestCMDHandler.GetResultString, and serializes that as the JSON
 * reply.
 */
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class Create_Lad_NodesInfo_File :IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.Create_Lad_NodesInfo_File; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<Create_Lad_NodesInfo_FileCMD>(jsonStr);

            string result = server.Create_Lad_NodesInfo_File(cmd.Path);

            string json = JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));

            return json;
        }

    }
}

/*
 * Handles Create_SFC_MapFile. It calls the server's Create_SFC_Map_File without reading the
 * request JSON, then wraps the returned string with GetResultString and serializes it as the
 * reply.
 */
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    /// <summary>
    /// 创建SFC程序的map文档
    /// </summary>
    class Create_SFC_Map_File : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.Create_SFC_MapFile; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            string result = server.Create_SFC_Map_File();

            string json = JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));
            return json;
        }

    }
}

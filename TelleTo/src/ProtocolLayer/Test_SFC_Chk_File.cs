/*
 * Handles Test_SFC_Chk_File. It calls the server without reading the request JSON and returns the
 * server's string, wrapped by GetResultString, as the JSON reply.
 */
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    /// <summary>
    /// test程序中测试，而不用判断
    /// </summary>
    class Test_SFC_Chk_File : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.Test_SFC_Chk_File; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            string result = server.Test_SFC_Chk_File();

            string json = JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));
            return json;
        }

    }
}

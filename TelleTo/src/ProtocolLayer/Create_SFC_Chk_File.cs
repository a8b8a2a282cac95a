/*
 * Handles Create_SFC_Chk_File by calling the server with no arguments. The request JSON is
 * ignored. The server's result string is wrapped by GetResultString and serialized as the reply.
 */
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    /// <summary>
    /// 创建SFC程序的Chk文件
    /// </summary>
    class Create_SFC_Chk_File : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.Create_SFC_Chk_File; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            string result = server.Create_SFC_Chk_File();

            string json = JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));
            return json;
        }

    }
}

/*
 * Handles Create_SFC_Cmd_File. The incoming JSON is not read. The server's parameterless call
 * returns a string, which is wrapped by GetResultString and serialized as the reply.
 */
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class Create_SFC_Cmd_File : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.Create_SFC_Cmd_File; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            
            string result = server.Create_SFC_Cmd_File();

            string json = JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));

            return json;
        }

    }
}

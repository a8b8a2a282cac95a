/*
 * Handles Init_SFC_TestPath. It forwards the request's TestFilePath, TempFilePath and TPTFilePath
 * to the server in that order and returns the server's string, wrapped by GetResultString, as
 * JSON.
 */
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class Init_SFC_TestPath : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.Init_SFC_TestPath; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<Init_SFC_TestPathCMD>(jsonStr);

            string result = server.Init_SFC_TestPath(cmd.TestFilePath, cmd.TempFilePath, cmd.TPTFilePath);

            string json = JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));

            return json;
        }

    }
}

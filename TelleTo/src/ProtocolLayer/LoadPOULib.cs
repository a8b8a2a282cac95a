/*
 * Handles LoadPOULib. It passes the request's LibFileArray to the server's LoadPOULibraries and
 * serializes the result string, wrapped by GetResultString, as the reply.
 */
using Support.POUInfoNS;
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class LoadPOULib:IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.LoadPOULib; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<LoadPOULibCMD>(jsonStr);
            string result = server.LoadPOULibraries(cmd.LibFileArray);

            string json = JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));
            return json;
        }

    }
}

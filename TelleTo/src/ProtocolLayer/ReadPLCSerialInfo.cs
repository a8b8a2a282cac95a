/*
 * Handles ReadPLCSerialInfo. The server fills a list of PLCSerialInfo and returns an error string.
 * Result is true only when that string is empty, ErrMsg carries it unchanged, and the list is
 * serialized into Value as JSON nested inside the reply.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class ReadPLCSerialInfo : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.ReadPLCSerialInfo; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            List<PLCSerialInfo> plcLst;
            string result = server.ReadPLCSerialInfo(out plcLst);

            var readResult = new PLCTestReadPLCSerialInfo();
            readResult.Result = result == "";
            readResult.ErrMsg = result;
            readResult.Value = JsonConvert.SerializeObject(plcLst);

            string json = JsonConvert.SerializeObject(readResult);
            return json;
        }

    }
}

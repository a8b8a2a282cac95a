using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class ReadTrans_V2CompareResult : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.ReadTrans_V2CompareResult; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            string value;
            // An empty string means success. Value is copied out even when the call fails.
            string result = server.ReadTrans_V2CompareResult(out value);

            var readResult = new PLCTestReadTrans_V2CompareResult();
            readResult.Result = result == "";
            readResult.ErrMsg = result;
            readResult.Value = value;

            return JsonConvert.SerializeObject(readResult);
        }
    }
}

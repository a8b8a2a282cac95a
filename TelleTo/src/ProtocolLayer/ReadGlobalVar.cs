using Newtonsoft.Json;
using Support.POUInfoNS;

namespace TelleTo.ProtocolLayer
{
    /// <summary>
    /// 读取全局变量：查找变量的寄存器和类型，读出并按类型转换为字符串
    /// </summary>
    class ReadGlobalVar : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.ReadGlobalVar; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<ReadGlobalVarCMD>(jsonStr);
            // Result starts false, so every early return below reports failure.
            var readResult = new PLCTestReadGlobalVar() { Result = false, ErrMsg = "", Value = "" };
            RegInfoStruct info;
            string typeString;
            string result;

            if (!server.GetGlobalVarInfo(cmd.VarName, out info, out typeString, out result))
            {
                readResult.ErrMsg = result;
                return JsonConvert.SerializeObject(readResult);
            }
            IBaseDataType bdType;
            if (!PLCTestCMDHandler.DataTypeHandler.MatchDataType(typeString, out bdType, out result))
            {
                readResult.ErrMsg = result;
                return JsonConvert.SerializeObject(readResult);
            }

            byte[] data;
            // For 16 bits and up, the register count is BitSize / 16, so a 32-bit variable reads 2
            // registers. Smaller types read one register.
            result = server.ReadArray(info.GetRegName(), bdType.BitSize < 16 ? 1 : bdType.BitSize / 16, out data);
            if (result != "")
            {
                readResult.ErrMsg = result;
                return JsonConvert.SerializeObject(readResult);
            }
            // 高8位的变量在寄存器的第二个字节
            if (bdType.BitSize <= 8 && info.LowHigh == "H" && data.Length > 1)
            {
                data = new byte[] { data[1] };
            }
            // ToStringVal writes Value and ErrMsg straight into the response fields.
            readResult.Result = PLCTestCMDHandler.DataTypeHandler.ToStringVal(typeString, data, out readResult.Value, out readResult.ErrMsg);
            return JsonConvert.SerializeObject(readResult);
        }
    }
}

/*
 * Writes a new value to the global variable named in the request. It looks up the variable's
 * register info and type name, matches the type, and converts the text value to bytes. For BOOL,
 * INT8 and UINT8 it first reads the current register, so that only the low or high byte changes.
 * Any failing step returns its error string wrapped as JSON; otherwise the WriteArray result is
 * returned.
 */
using Newtonsoft.Json;
using Support;
using Support.POUInfoNS;

namespace TelleTo.ProtocolLayer
{
    /// <summary>
    /// GlobalVariable不需要考虑输出输出，只有读写两种情况，写直接写
    /// </summary>
    class WriteGlobalVar:IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.WriteGlobalVar; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            #region 读取命令
            var cmd = JsonConvert.DeserializeObject<WriteGlobalVarCMD>(jsonStr);

            // 命令结构解析

            // GlobalVar/Retain Name
            string regName = cmd.VarName;

            #endregion
            
            #region 写操作
            byte[] writeData;
            string result;
            RegInfoStruct info;
            string typeString="";

            // 读取变量
            if (!server.GetGlobalVarInfo(regName,out info,out typeString,out result))
            {
                // 查找变量信息失败
                return JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));
            }
            IBaseDataType bdType;
            if (!PLCTestCMDHandler.DataTypeHandler.MatchDataType(typeString, out bdType, out result))
            {
                return JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));
            }

            if (!PLCTestCMDHandler.DataTypeHandler.ToByteArrayVal(typeString, cmd.Value, out writeData,out result))
            {
                return JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));
            }
            // This is the size in two-byte units, rounded up, unless the type is under 8 bits. For
            // example, 4 bytes give 4/2+0 = 2 and 3 bytes give 1+1 = 2. It is computed before
            // writeData may be replaced below.
            int readSize=bdType.BitSize<8?writeData.Length:writeData.Length/2+writeData.Length%2;

            if (bdType.DataType == BaseDataTypeEnum.BOOL
                || bdType.DataType == BaseDataTypeEnum.INT8
                || bdType.DataType == BaseDataTypeEnum.UINT8)
            {
                // 修改低位/高位，需要读的情况。
                byte[] currValue;
                // Reads one unit so that the other byte in it is written back unchanged along with
                // the new byte.
                result = server.ReadArray(info.GetRegName(), 1, out currValue);
                if (result != "")
                {
                    return JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));
                }
                // A null or "L" LowHigh puts the new byte at index 0; any other value puts it at
                // index 1 of the value just read.
                if (info.LowHigh == null || info.LowHigh == "L")
                {
                    currValue[0] = writeData[0];
                }
                else
                {
                    currValue[1] = writeData[0];
                }
                writeData = currValue;
            }


            result=server.WriteArray(info.GetRegName(),readSize,  writeData);
            #endregion

            return JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));
        }

    }
}

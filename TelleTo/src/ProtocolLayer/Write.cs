/*
 * Handles a single-value write. It resolves the type, encodes the text value into bytes and writes
 * them at the register address. The reply is GetResultString of the first error met or of the
 * server's write result.
 */
using Newtonsoft.Json;
using TelleTo.ProtocolLayer.PLCTest;

namespace TelleTo.ProtocolLayer
{
    internal class Write : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.Write; }
        }

        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var writeCMD = JsonConvert.DeserializeObject<WriteCMD>(jsonStr);
            string errMsg;
            IBaseDataType dataType;
            var ret = PLCTestCMDHandler.DataTypeHandler.MatchDataType(writeCMD.DataType,out dataType,out errMsg);
            if (!ret)
            {
                return JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(errMsg));
            }
            byte[] data;
            if (!PLCTestCMDHandler.DataTypeHandler.ToByteArrayVal(writeCMD.DataType, writeCMD.Value, out data, out errMsg))
            {
                return JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(errMsg));
            }
            // Computed from the encoded value before any read-back. The 4 bytes of INT32 give 2,
            // the 2 bytes of INT16 give 1, and the single byte of INT8 or UINT8 gives 0 + 1 = 1.
            // BOOL (BitSize 1) uses its byte count, 1.
            int size = dataType.BitSize < 8 ? data.Length : data.Length / 2 + data.Length % 2;
            // One-byte types are merged into the current register: one register is read, its byte
            // 0 is replaced by the new value and the other bytes are written back unchanged. An
            // empty read-back would throw at predata[0], and ParseData returns that as an error
            // reply.
            if (dataType.DataType == BaseDataTypeEnum.BOOL || dataType.DataType == BaseDataTypeEnum.INT8 || dataType.DataType == BaseDataTypeEnum.UINT8)
            {
                byte[] predata;
                errMsg = server.ReadArray(writeCMD.RegAddr, 1, out predata);
                if (errMsg != "")
                {
                    return JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(errMsg));
                }
                predata[0] = data[0];
                data = predata;
            }
            errMsg = server.WriteArray(writeCMD.RegAddr,size,data);
            return JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(errMsg));
        }
    }
}

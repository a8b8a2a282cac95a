/*
 * Handles an array read of Num consecutive elements. It resolves the numeric type code and reads
 * Num times the per-element register count from the server. For BOOL and 8-bit types it then keeps
 * one byte per element. Finally it decodes the buffer into one string per element. A failure at
 * any stage returns the serialized result with Result false and that stage's error text.
 */
using TelleTo.ProtocolLayer.PLCTest;
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    internal class ReadArray : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.ReadArray; }
        }

        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var result = new PLCTestReadArrayResult() { Result = true, ErrMsg = "", Value = new string[]{} };
            var readCMD = JsonConvert.DeserializeObject<ReadArrayCMD>(jsonStr);
            IBaseDataType dataType;
            result.Result = PLCTestCMDHandler.DataTypeHandler.MatchDataType(readCMD.DataType, out dataType,
                                                                      out result.ErrMsg);

            if (!result.Result)
            {
                return JsonConvert.SerializeObject(result);
            }

            byte[] data;
            // Example: Num 3 of INT32 reads 3 × 2 = 6 registers, while Num 3 of INT8 or BOOL reads
            // 3.
            var ret = server.ReadArray(readCMD.RegAddr,
                                       readCMD.Num * (dataType.BitSize < 16 ? 1 : dataType.BitSize/16 + dataType.BitSize%16), out data);
            result.Result = ret == "";
            result.ErrMsg = ret;
            if (!result.Result)
            {
                return JsonConvert.SerializeObject(result);
            }
            // Runs only when the server returned more bytes than there are elements. With Num 3
            // and 6 bytes the width is 2, and bytes 0, 2 and 4 are kept. Num 0 skips this branch,
            // so no division by zero occurs.
            if (dataType.BitSize <= 8 && readCMD.Num > 0 && data.Length > readCMD.Num)
            {
                // 8位数据每个寄存器只取低字节
                int width = data.Length / readCMD.Num;
                var low = new byte[readCMD.Num];
                for (int i = 0; i < low.Length; i++)
                {
                    low[i] = data[i * width];
                }
                data = low;
            }
            string err;
            string[] val;
            // Uses the array decoder, which steps by the type's byte width, so after the reduction
            // above each byte becomes one element.
            result.Result = PLCTestCMDHandler.DataTypeHandler.ToStringVal(readCMD.DataType, data, out val, out err);
            if (result.Result)
            {
                result.Value = val;
            }
            else
            {
                result.ErrMsg = err;
            }
            return JsonConvert.SerializeObject(result);
        }
    }
}

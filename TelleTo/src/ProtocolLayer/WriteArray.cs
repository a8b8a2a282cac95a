/*
 * Handles an array write. It resolves the type, encodes each text value in order and concatenates
 * the results into one buffer written by a single WriteArray call at the register address. For
 * BOOL, INT8 and UINT8 it first reads the current registers, so each element keeps its other
 * bytes. A value that fails to encode returns an error before anything is written.
 */
using System.IO;
using TelleTo.ProtocolLayer.PLCTest;
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    internal class WriteArray : IPLCTestCMD
    {
        /// <summary>
        /// Implemented explicitly, so CMDType and HandleCMD are reachable only through IPLCTestCMD,
        /// which is how PLCTestCMDHandler calls them.
        /// </summary>
        PLCTestCMDType IPLCTestCMD.CMDType
        {
            get { return PLCTestCMDType.WriteArray; }
        }

        string IPLCTestCMD.HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var writeCMD = JsonConvert.DeserializeObject<WriteArrayCMD>(jsonStr);
            string errMsg;
            IBaseDataType dataType;
            var ret = PLCTestCMDHandler.DataTypeHandler.MatchDataType(writeCMD.DataType, out dataType, out errMsg);
            if (!ret)
            {
                return JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(errMsg));
            }
            var stream = new MemoryStream();
            bool isByte = dataType.DataType == BaseDataTypeEnum.BOOL || dataType.DataType == BaseDataTypeEnum.INT8 || dataType.DataType == BaseDataTypeEnum.UINT8;
            byte[] current = null;
            if (isByte)
            {
                // 8位数据只改每个寄存器的低字节，高字节保持当前值
                errMsg = server.ReadArray(writeCMD.RegAddr, writeCMD.Value.Length, out current);
                if (errMsg != "")
                {
                    return JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(errMsg));
                }
            }
            // An empty Value array skips the loop, so an empty buffer is written with a count of
            // 0.
            for (int i = 0; i < writeCMD.Value.Length; i++)
            {
                byte[] data;
                if (!PLCTestCMDHandler.DataTypeHandler.ToByteArrayVal(writeCMD.DataType, writeCMD.Value[i], out data, out errMsg))
                {
                    return JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(errMsg));
                }
                if (isByte)
                {
                    // Register width in bytes, taken from the read-back. With 3 values over 6
                    // bytes the width is 2, so element 1 copies bytes 2 and 3 and then replaces
                    // byte 0 of that copy.
                    int width = current.Length / writeCMD.Value.Length;
                    byte[] predata = new byte[width];
                    System.Array.Copy(current, i * width, predata, 0, width);
                    predata[0] = data[0];
                    data = predata;
                }
                stream.Write(data, 0, data.Length);
            }
            var finalData = stream.ToArray();
            // For INT16, 3 values make 6 bytes and a count of 3; for INT32 they make 12 bytes and
            // a count of 6. BOOL (BitSize 1) passes the byte length itself, while INT8 and UINT8
            // halve it.
            var size = dataType.BitSize < 8 ? finalData.Length : finalData.Length/2 + finalData.Length%2;
            errMsg = server.WriteArray(writeCMD.RegAddr, size, finalData);
            return JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(errMsg));
        }
    }
}

using System.IO;
using TelleTo.ProtocolLayer.PLCTest;
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    internal class WriteArray : IPLCTestCMD
    {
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
            foreach (var v in writeCMD.Value)
            {
                byte[] data;
                if (!PLCTestCMDHandler.DataTypeHandler.ToByteArrayVal(writeCMD.DataType, v, out data, out errMsg))
                {
                    return JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(errMsg));
                }
                if (dataType.DataType == BaseDataTypeEnum.BOOL || dataType.DataType == BaseDataTypeEnum.INT8 || dataType.DataType == BaseDataTypeEnum.UINT8)
                {
                    byte[] predata;
                    errMsg = server.ReadArray(writeCMD.RegAddr, 1, out predata);
                    predata[0] = data[0];
                    data = predata;
                }
                stream.Write(data, 0, data.Length);
            }
            var finalData = stream.ToArray();
            var size = dataType.BitSize < 8 ? finalData.Length : finalData.Length/2 + finalData.Length%2;
            errMsg = server.WriteArray(writeCMD.RegAddr, size, finalData);
            return JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(errMsg));
        }
    }
}

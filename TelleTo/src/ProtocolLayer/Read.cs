/*
 * Handles a single-value read. It deserializes the request, resolves the requested type, reads
 * enough registers from the server to hold one value and decodes them into text. A failure at any
 * stage returns the serialized result at once, with Result false and that stage's error text.
 */
using Newtonsoft.Json;
using TelleTo.ProtocolLayer.PLCTest;

namespace TelleTo.ProtocolLayer
{
    internal class Read : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.Read; }
        }

        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var result = new PLCTestReadResult() {Result = true, ErrMsg = "", Value = ""};
            var readCMD = JsonConvert.DeserializeObject<ReadCMD>(jsonStr);
            IBaseDataType dataType;
            // ErrMsg is a field passed straight as the out target, so a failed lookup leaves the
            // error name in the reply.
            result.Result = PLCTestCMDHandler.DataTypeHandler.MatchDataType(readCMD.DataType, out dataType,
                                                                      out result.ErrMsg);

            if (!result.Result)
            {
                return JsonConvert.SerializeObject(result);
            }

            byte[] data;
            var ret = server.ReadArray(readCMD.RegAddr,
                                       dataType.BitSize < 16 ? 1 : dataType.BitSize/16 + dataType.BitSize%16, out data);
            result.Result = ret == "";
            result.ErrMsg = ret;
            if (!result.Result)
            {
                return JsonConvert.SerializeObject(result);
            }
            string err;
            string val;
            // Decodes from byte 0 of the returned data, and bytes past the type's width are
            // ignored.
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

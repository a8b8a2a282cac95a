using System.Collections.Generic;
using Newtonsoft.Json;
using Support.POUInfoNS;
using TelleTo.ProtocolLayer;

namespace TelleTo
{
    /// <summary>
    /// The init commands carry their tables as JSON text; these calls read them and hand them to
    /// the host's Update tables. Each returns "" or the error text.
    /// </summary>
    internal static class PLCTestServerCalls
    {
        public static string InitSignals(this IPLCTestServer server, string sigInfoStr)
        {
            server.UpdatePOUFuncSignatureInfo(JsonConvert.DeserializeObject<List<FuncSignatureInfo>>(sigInfoStr) ?? new List<FuncSignatureInfo>());
            return "";
        }

        public static string InitGlobalVariables(this IPLCTestServer server, string gvlStr)
        {
            server.UpdateGVLTable(JsonConvert.DeserializeObject<List<Dll_GVLInfoStruct>>(gvlStr) ?? new List<Dll_GVLInfoStruct>());
            return "";
        }

        public static string InitTypeSystem(this IPLCTestServer server, string typeInfoStr)
        {
            server.UpdateDataTypeInfoTable(JsonConvert.DeserializeObject<List<TypeInfo>>(typeInfoStr) ?? new List<TypeInfo>());
            return "";
        }

        public static string LoadTypeSystemInfo(this IPLCTestServer server, string cmdJson)
        {
            return server.InitTypeSystem(JsonConvert.DeserializeObject<InitTypeSystemInfoCMD>(cmdJson).TypeInfoStr);
        }
    }
}

namespace TelleTo.ProtocolLayer
{
    /// <summary>
    /// Reply of the init commands: Result true when the host took the table.
    /// </summary>
    public abstract class PLCTestInitResponse
    {
        internal static string BuildResponse(PLCTestCMDType type, string result)
        {
            Support.Log.WriteLine(type + ": " + (result == "" ? "OK" : result));
            return JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));
        }
    }

    public partial class InitSigInfo : PLCTestInitResponse { }

    public partial class InitGlobalValInfo : PLCTestInitResponse { }

    public partial class InitTypeSystemInfo : PLCTestInitResponse { }
}

namespace ProtocolHandlers
{
    internal partial class ProtocolCommandHandler : TelleTo.ProtocolLayer.PLCTestInitResponse { }
}

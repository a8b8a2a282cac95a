using Newtonsoft.Json;
using System;

namespace TelleTo.ProtocolLayer
{
    /// <summary>
    /// Shape of an incoming request; property names are the JSON keys Newtonsoft.Json uses both
    /// ways.
    /// </summary>
    public class DLSeverReceiveCMD
    {
        private long requestId = 0L;

        private int id = 0;

        private string cmd = "";

        private DLParams parameter = default(DLParams);

        public long RequestId
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return requestId;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                requestId = value;
            }
        }

        public int ID
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return id;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                id = value;
            }
        }

        public string CMD
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return cmd;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                cmd = value;
            }
        }

        public DLParams Parameter
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return parameter;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                parameter = value;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string ConvertToJson()
        {
            try
            {
                // Serialization errors are swallowed and return null, so callers must check for
                // null before sending.
                return JsonConvert.SerializeObject(this);
            }
            catch (Exception)
            {
                return null;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ConvertToCMD(string json)
        {
            DLSeverReceiveCMD dLSeverReceiveCMD = default(DLSeverReceiveCMD);
            try
            {
                dLSeverReceiveCMD = JsonConvert.DeserializeObject<DLSeverReceiveCMD>(json);
            }
            catch (Exception)
            {
            }
            // Deserializing the text "null" also gives null, so both cases keep the earlier
            // values, for example RequestId stays 0 on a fresh object.
            if (dLSeverReceiveCMD == null)
            {
                return;
            }
            this.RequestId = dLSeverReceiveCMD.RequestId;
            this.ID = dLSeverReceiveCMD.ID;
            this.CMD = dLSeverReceiveCMD.CMD;
            // Parameter is assigned from the parsed object, not copied.
            this.Parameter = dLSeverReceiveCMD.Parameter;
        }
    }
}

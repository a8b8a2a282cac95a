/*
 * Holds an incoming command envelope (request id, numeric id, command name and a DLParams payload)
 * and converts it to and from JSON with Newtonsoft.Json. ConvertToJson serializes the public
 * properties and returns null if that throws. ConvertToCMD parses text into a temporary object and
 * copies its four properties onto this one; when parsing throws or yields null, this object is
 * left unchanged.
 */
using Newtonsoft.Json;
using System;

namespace TelleTo.ProtocolLayer
{
    public class DLSeverReceiveCMD
    {
        private long requestId = 0L;

        private int id = 0;

        private string cmd = "";

        private DLParams parameter = default(DLParams);

        public long RequestId
        {
            get
            {
                return requestId;
            }
            set
            {
                requestId = value;
            }
        }

        public int ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public string CMD
        {
            get
            {
                return cmd;
            }
            set
            {
                cmd = value;
            }
        }

        public DLParams Parameter
        {
            get
            {
                return parameter;
            }
            set
            {
                parameter = value;
            }
        }

        public string ConvertToJson()
        {
            try
            {
                return JsonConvert.SerializeObject(this);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void ConvertToCMD(string json)
        {
            DLSeverReceiveCMD parsed = null;
            try
            {
                // Parse errors are swallowed here, and the null check below turns them into a
                // quiet return.
                parsed = JsonConvert.DeserializeObject<DLSeverReceiveCMD>(json);
            }
            catch (Exception)
            {
            }
            if (parsed == null)
            {
                return;
            }
            // Every property is copied, so a property missing from the JSON takes the parsed
            // object's default. For example, text without RequestId sets RequestId to 0.
            this.RequestId = parsed.RequestId;
            this.ID = parsed.ID;
            this.CMD = parsed.CMD;
            this.Parameter = parsed.Parameter;
        }
    }
}

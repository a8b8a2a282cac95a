/*
 * Holds an outgoing reply envelope: request id, numeric command id, command name and an
 * ImplementResult. It uses the same JSON round trip as the receive envelope.
 * ServerConnection.SendResponse fills it and sends the text from ConvertToJson, which returns null
 * if serialization throws. ConvertToCMD copies all four properties from parsed text, or leaves the
 * object unchanged when parsing fails or returns null.
 */
using Newtonsoft.Json;
using System;

namespace TelleTo.ProtocolLayer
{
    public class DLSeverSendCMD
    {
        /// <summary>
        /// Stays 0 until set; SendResponse copies in the id of the request being answered.
        /// </summary>
        private long requestId = 0L;

        private int id = 0;

        private string cmd = "";

        /// <summary>
        /// A fresh reply carries an empty result until Result is set.
        /// </summary>
        private ImplementResult result = default(ImplementResult);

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

        public ImplementResult Result
        {
            get
            {
                return result;
            }
            set
            {
                result = value;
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
            DLSeverSendCMD parsed = null;
            try
            {
                // Exceptions are swallowed, so parsed stays null and the check below returns.
                parsed = JsonConvert.DeserializeObject<DLSeverSendCMD>(json);
            }
            catch (Exception)
            {
            }
            if (parsed == null)
            {
                return;
            }
            // The text {} parses to an object that has only its initial values, so copying from it
            // resets RequestId to 0, ID to 0, CMD to the empty string and Result to its default.
            this.RequestId = parsed.RequestId;
            this.ID = parsed.ID;
            this.CMD = parsed.CMD;
            this.Result = parsed.Result;
        }
    }
}

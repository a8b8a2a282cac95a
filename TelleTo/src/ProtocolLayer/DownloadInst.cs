/*
 * Handles DownloadInst. It splits the request's InstStr on '\n', trims tabs and spaces from both
 * ends of each line, and rejoins the lines with the platform newline. The text and IsReplaceMode
 * are then passed to the server.
 */
using System;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class DownloadInst : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.DownloadInst; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<DownloadInstCMD>(jsonStr);
            StringBuilder sb = new StringBuilder();

            var insts = cmd.InstStr.Split('\n');
            foreach (var inst in insts)
            {
                // Splitting on '\n' keeps a trailing empty entry, so text that ends in a newline
                // gains one extra blank line.
                sb.AppendLine(inst.Trim(new char[] { '\t', ' ' }));
            }

            string result = server.DownloadInst(sb.ToString(), cmd.IsReplaceMode);

            string json = JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));

            return json;
        }
    }
}

/*
 * Handles GramChk. Each '\n'-separated line of InstStr is trimmed of tabs and spaces and rejoined,
 * and the server checks the text. Its integer code is returned as the ErrCode field of a
 * PLCTestGramChk object rather than through GetResultString.
 */
using System;
using System.Text;
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class GramChk : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.GramChk; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<GramChkCMD>(jsonStr);

            var sb = new StringBuilder();

            var insts = cmd.InstStr.Split('\n');
            foreach (var inst in insts)
            {
                sb.AppendLine(inst.Trim(new char[] { '\t', ' ' }));
            }
            int result = server.GramChk(sb.ToString());

            string json = JsonConvert.SerializeObject(new PLCTestGramChk() { ErrCode = result });

            return json;
        }

    }
}

/*
 * Handles DownloadInstPath. It reads the whole file at InstStrPath, trims tabs, spaces and
 * carriage returns from each '\n'-separated line, and sends the rejoined text with IsReplaceMode
 * to the server's DownloadInst. The wrapped result is returned as JSON.
 */
using System;
using System.Text;
using System.IO;
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class DownloadInstPath : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.DownloadInstPath; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<DownloadInstPathCMD>(jsonStr);
            StringBuilder nStr = new StringBuilder();

            // File.ReadAllText throws if the path is missing or unreadable, and the exception
            // propagates out of this method.
            var strInst = File.ReadAllText(cmd.InstStrPath);

            var insts = strInst.Split('\n');
            foreach (var inst in insts)
            {
                nStr.AppendLine(inst.Trim(new char[] { '\t', ' ', '\r' }));
            }

            string result = server.DownloadInst(nStr.ToString(), cmd.IsReplaceMode);

            string json = JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));

            return json;
        }

    }
}

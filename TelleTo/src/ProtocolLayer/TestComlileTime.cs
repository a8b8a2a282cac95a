/*
 * Handles TestCompileTime. It reads the instruction file at InstStrPath and trims tabs, spaces and
 * carriage returns from each line. The server then compiles the text using the IsX86 flag and
 * TestInfoPath. The timing comes back as a CompileTimeStruct and is sent as nested JSON inside a
 * PLCTestReadRegInfo reply.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class TestComlileTime : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.TestCompileTime; }
        }

        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<TestComlileTimeCMD>(jsonStr);

            CompileTimeStruct info;

            // 读取字符归一化,去除/t /r
            StringBuilder nStr = new StringBuilder();

            var strInst = File.ReadAllText(cmd.InstStrPath);

            var insts = strInst.Split('\n');
            foreach (var inst in insts)
            {
                nStr.AppendLine(inst.Trim(new char[] { '\t', ' ', '\r' }));
            }

            // 下载读取指令
            string result = server.TestCompileTile(nStr.ToString(), cmd.IsX86, cmd.TestInfoPath, out info);

            var readResult = new PLCTestReadRegInfo();
            // Result is true only when the server returns an empty error string.
            readResult.Result = result == "";
            readResult.ErrMsg = result;
            readResult.Value = JsonConvert.SerializeObject(info);

            return JsonConvert.SerializeObject(readResult);
        }
    }
}

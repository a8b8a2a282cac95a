/*
 * Holds a compile-time test request and the time taken by each compile stage, with every timing
 * kept as a string.
 */
using CommandHandling;
using TelleTo;
using DataCodec;
using DataErrors;

namespace TelleTo.ProtocolLayer
{
    public struct TestComlileTimeCMD
    {
        public int ID;
        public string InstStrPath;
        /// <summary>
        /// Passed on as the isX86 argument of IPLCTestServer.TestCompileTile.
        /// </summary>
        public bool IsX86;
        public string TestInfoPath;
    }

    /// <summary>
    /// 编译各阶段耗时
    /// </summary>
    public struct CompileTimeStruct
    {
        public string InterCodeTime;
        public string GramChkTime;
        public string FlowCodeTime;
        public string ExeCodeTime;
        public string CompileTime;
        public string LinkTime;
        public string TotalTime;
    }
}

/*
 * Holds a grammar-check request, an ID with an instruction string, and its result, an int error
 * code.
 */
using TelleTo;
using DataCodec;
using DataErrors;
using Newtonsoft.Json;
using CommandHandling;

namespace TelleTo.ProtocolLayer
{
    /// <summary>
    /// 只做语法检查
    /// </summary>
    public struct GramChkCMD
    {
        public int ID;
        public string InstStr;
    }

    /// <summary>
    /// 语法检查结果
    /// </summary>
    public struct PLCTestGramChk
    {
        public int ErrCode;
    }
}

/*
 * Defines requests to read or write a global variable by name, with the value as a string, and the
 * result of a read.
 */
using CommandHandling;
using TelleTo;
using DataCodec;
using DataErrors;

namespace TelleTo.ProtocolLayer
{
    /// <summary>
    /// 读取全局变量
    /// </summary>
    public struct ReadGlobalVarCMD
    {
        public int ID;
        public string VarName;
    }

    /// <summary>
    /// 写入全局变量
    /// </summary>
    public struct WriteGlobalVarCMD
    {
        public int ID;
        public string VarName;
        /// <summary>
        /// The value is text, so the handler must parse it into the variable's type.
        /// </summary>
        public string Value;
    }

    public struct PLCTestReadGlobalVar
    {
        public bool Result;
        public string ErrMsg;
        public string Value;
    }
}

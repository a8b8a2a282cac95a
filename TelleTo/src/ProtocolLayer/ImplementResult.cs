/*
 * Carries a command result: its type and error text as strings, plus a read address and value.
 */
using Support.POUInfoNS;
using Support.POUInfoNS.Base;
using CommandHandling;
using DataCodec;

namespace TelleTo.ProtocolLayer
{
    //指令执行结果
    public struct ImplementResult
    {
        public string ResultType;
        public string ErrDescription;
        public int ReadResultAddr;
        public int ReadResultValue;
    }
}

/*
 * ICommandHandler adds nothing to IPLCTestCMD, which pairs a command type with a string-to-string
 * handler.
 */
using TelleTo;
using TelleTo.ProtocolLayer;

namespace CommandHandling
{
    internal interface ICommandHandler : IPLCTestCMD
    {
    }
}

namespace TelleTo.ProtocolLayer
{
    internal interface IPLCTestCMD
    {
        PLCTestCMDType CMDType { get; }

        string HandleCMD(string cmdJson, IPLCTestServer server);
    }
}

/*
 * Holds a pass/fail flag with an error message for a command.
 */
using Newtonsoft.Json;
using TelleTo;
using CommandHandling;

namespace TelleTo.ProtocolLayer.PLCTest {
    public struct PLCTestCommResult {
        public bool Result;
        public string ErrMsg;
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Support.POUInfoNS;
using TelleTo;
using Xunit;

namespace Tests.TelleTo
{
    /// <summary>
    /// The test server as the IDE starts it: the host stand-in and the UDP socket on 127.0.0.1.
    /// </summary>
    public class PLCTestServerFixture : IDisposable
    {
        /// <summary>
        /// One host instance serves the whole test class; tests read its Calls, Signatures and
        /// CallDelayMs to see what the server passed on.
        /// </summary>
        public readonly PLCTestHost.PLCTestHost Host = new PLCTestHost.PLCTestHost();
        /// <summary>
        /// The port is released when the probe is disposed, so it is only known to be free at that
        /// moment, not when Init binds it.
        /// </summary>
        public readonly int Port = FreeUdpPort();

        public PLCTestServerFixture()
        {
            // The server is a process-wide singleton, so every test in the class talks to this one
            // Init.
            PLCTestServer.GetInstance().Init(Host, "127.0.0.1", Port);
        }

        public static int FreeUdpPort()
        {
            // Binding to port 0 lets the system pick an unused port; reading it back is the only
            // way to learn which one.
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
        }

        public JObject Send(object command)
        {
            // A fresh client on its own loopback port per command keeps one reply from being read
            // by another Send.
            using (var client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                // Without a timeout a server that never answers would hang the test; after 5000 ms
                // Receive throws and the test fails.
                client.Client.ReceiveTimeout = 5000;
                // A string goes out as it stands, so tests can send text that is not JSON;
                // anything else is serialized with Json.NET.
                byte[] data = Encoding.UTF8.GetBytes(command as string ?? JsonConvert.SerializeObject(command));
                client.Send(data, data.Length, new IPEndPoint(IPAddress.Loopback, Port));
                var from = new IPEndPoint(IPAddress.Any, 0);
                return JObject.Parse(Encoding.UTF8.GetString(client.Receive(ref from)));
            }
        }

        public void Dispose()
        {
            // Runs once after the last test of the class, because IClassFixture shares one fixture
            // instance.
            PLCTestServer.GetInstance().CloseSever();
        }
    }

    public class PLCTestServerTests : IClassFixture<PLCTestServerFixture>
    {
        private readonly PLCTestServerFixture _server;

        public PLCTestServerTests(PLCTestServerFixture server)
        {
            _server = server;
        }

        private string WriteAndRead(string reg, int type, string value)
        {
            // The write is asserted before the read so a failed write reports its own ErrMsg
            // rather than a wrong value later.
            JObject write = _server.Send(new { ID = 3, RegAddr = reg, Value = value, DataType = type });
            Assert.True((bool)write["Result"], (string)write["ErrMsg"]);
            JObject read = _server.Send(new { ID = 4, RegAddr = reg, DataType = type });
            Assert.True((bool)read["Result"], (string)read["ErrMsg"]);
            return (string)read["Value"];
        }

        [Fact]
        public void TypedRegistersAreWrittenAndReadBack()
        {
            Assert.Equal("-1234", WriteAndRead("D10", 3, "-1234"));
            Assert.Equal("1.5", WriteAndRead("D20", 10, "1.5"));
            Assert.Equal("-2.25", WriteAndRead("D30", 11, "-2.25"));
            // -9000000000 is outside the 32-bit range, so the value must travel through a 64-bit
            // path on both write and read.
            Assert.Equal("-9000000000", WriteAndRead("D40", 5, "-9000000000"));
            // This is 2^64 − 1, the largest unsigned 64-bit value; any signed or floating
            // conversion on the way would change it.
            Assert.Equal("18446744073709551615", WriteAndRead("D44", 9, "18446744073709551615"));
            // "TRUE" is accepted on write, but the read answers "1".
            Assert.Equal("1", WriteAndRead("M5", 1, "TRUE"));

            // UINT8 goes into the low byte; the high byte keeps what the register held.
            WriteAndRead("D50", 7, "4660");
            // 4660 is 0x1234; putting 171 (0xAB) in the low byte leaves 0x12AB, which is 4779.
            Assert.Equal("171", WriteAndRead("D50", 6, "171"));
            Assert.Equal("4779", WriteAndRead("D50", 7, "4779") );

            JObject array = _server.Send(new { ID = 5, RegAddr = "D60", Num = 3, Value = new[] { "1", "-2", "3" }, DataType = 3 });
            Assert.True((bool)array["Result"]);
            JObject back = _server.Send(new { ID = 6, RegAddr = "D60", Num = 3, DataType = 3 });
            Assert.Equal(new[] { "1", "-2", "3" }, back["Value"].ToObject<string[]>());
        }

        [Fact]
        public void ByteArrayKeepsTheHighByteOfEachRegister()
        {
            // The full 16-bit values are seeded first so that the byte write has a high byte to
            // keep.
            _server.Send(new { ID = 5, RegAddr = "D70", Num = 2, Value = new[] { "4660", "22136" }, DataType = 7 });
            _server.Send(new { ID = 5, RegAddr = "D70", Num = 2, Value = new[] { "1", "2" }, DataType = 6 });
            JObject back = _server.Send(new { ID = 6, RegAddr = "D70", Num = 2, DataType = 7 });
            // 0x1234 with low byte 1 is 0x1201 = 4609; 0x5678 with low byte 2 is 0x5602 = 22018.
            Assert.Equal(new[] { "4609", "22018" }, back["Value"].ToObject<string[]>());
            // 8-bit values are read back one a register, from the low bytes.
            JObject bytes = _server.Send(new { ID = 6, RegAddr = "D70", Num = 2, DataType = 6 });
            Assert.Equal(new[] { "1", "2" }, bytes["Value"].ToObject<string[]>());
        }

        [Fact]
        public void GlobalVariablesAreWrittenAndReadByName()
        {
            var vars = new List<VarBaseInfo>
            {
                new VarBaseInfo { VarName = "Speed", VarType = "INT", VarMap = "D100" },
                new VarBaseInfo { VarName = "Ratio", VarType = "REAL", VarMap = "D102" },
            };
            JObject init = _server.Send(new { ID = 352, VarBaseInfoStr = JsonConvert.SerializeObject(vars) });
            Assert.True((bool)init["Result"]);
            Assert.True((bool)_server.Send(new { ID = 331, VarName = "Speed", Value = "321" })["Result"]);
            Assert.True((bool)_server.Send(new { ID = 331, VarName = "Ratio", Value = "0.5" })["Result"]);
            Assert.Equal("321", (string)_server.Send(new { ID = 330, VarName = "Speed" })["Value"]);
            Assert.Equal("0.5", (string)_server.Send(new { ID = 330, VarName = "Ratio" })["Value"]);
            JObject missing = _server.Send(new { ID = 330, VarName = "Nope" });
            Assert.False((bool)missing["Result"]);
            Assert.Contains("Nope", (string)missing["ErrMsg"]);
        }

        [Fact]
        public void ProjectCompileSfcLadderAndPouCommandsReachTheHost()
        {
            // The project file must exist; the next asserts show that a missing path makes the
            // command fail.
            string project = Path.Combine(TestDir.Make(), "prj.xdp");
            File.WriteAllText(project, "project");
            Assert.True((bool)_server.Send(new { ID = 17, Path = project })["Result"]);
            Assert.True((bool)_server.Send(new { ID = 1, Path = project })["Result"]);
            Assert.False((bool)_server.Send(new { ID = 1, Path = project + ".missing" })["Result"]);
            Assert.True((bool)_server.Send(new { ID = 2, InstStr = "LD M0\n OUT Y0", IsReplaceMode = false })["Result"]);
            // A well-formed list gives ErrCode 0, and the lower-case text below gives 1.
            Assert.Equal(0, (int)_server.Send(new { ID = 10, InstStr = "LD M0\nOUT Y0" })["ErrCode"]);
            Assert.Equal(1, (int)_server.Send(new { ID = 10, InstStr = "ld m0" })["ErrCode"]);
            Assert.True((bool)_server.Send(new { ID = 100, TestFilePath = "t", TempFilePath = "p", TPTFilePath = "q" })["Result"]);
            Assert.True((bool)_server.Send(new { ID = 106 })["Result"]);
            Assert.True((bool)_server.Send(new { ID = 202, Opt = 3 })["Result"]);
            // The host records each call as its name and arguments, so these strings must match
            // the host's format exactly.
            Assert.Contains("EditLad(3)", _server.Host.Calls);
            Assert.Contains("Test_SFC_Cmd_File()", _server.Host.Calls);

            var sigs = new List<FuncSignatureInfo> { new FuncSignatureInfo { FuncName = "FB1", ParamNum = 0, ParamInfoLst = new List<ParamSignatueInfo>() } };
            Assert.True((bool)_server.Send(new { ID = 300, SigInfoStr = JsonConvert.SerializeObject(sigs) })["Result"]);
            Assert.Equal("FB1", _server.Host.Signatures[0].FuncName);

            // "Known" must be registered before the chain is sent, because a chain that names an
            // unregistered variable fails.
            _server.Send(new { ID = 352, VarBaseInfoStr = JsonConvert.SerializeObject(new List<VarBaseInfo> { new VarBaseInfo { VarName = "Known", VarType = "INT" } }) });
            var chain = new VarialbleNode { ParamName = "Known", Next = new ConstantNode { Type = ParamNodeTypeEnum.Constant, Value = 5 } };
            JObject ok = _server.Send(new { ID = 306, ParamNodeInfoStr = JsonConvert.SerializeObject(chain) });
            Assert.True((bool)ok["Result"]);
            // The constant goes in as the number 5 and comes back in the echoed Node as the string
            // "5".
            Assert.Equal("5", (string)ok["Node"]["Next"]["Value"]);
            // Appending one unknown variable anywhere in the chain makes the whole command fail.
            chain.Next.Next = new VarialbleNode { ParamName = "Unknown" };
            Assert.False((bool)_server.Send(new { ID = 306, ParamNodeInfoStr = JsonConvert.SerializeObject(chain) })["Result"]);
        }

        [Fact]
        public void ServersReportAnAddressTheyCannotBind()
        {
            // The address is parsed as an IP, not resolved, so a host name throws FormatException.
            Assert.Throws<FormatException>(() => PLCTestServer.GetInstance().Init(_server.Host, "localhost", _server.Port));
            Assert.Throws<FormatException>(() => global::TelleTo.TelleTo.GetInstance().Init(null, "localhost", _server.Port));
            // After the failed Init the server started by the fixture still answers on its port.
            Assert.True((bool)_server.Send(new { ID = 4, RegAddr = "D1", DataType = 3 })["Result"]);
        }

        [Fact]
        public void UnknownBadAndBusyCommandsAreAnswered()
        {
            Assert.Equal("UnknownCMD", (string)_server.Send(new { ID = 999 })["ErrMsg"]);
            // Text that is not JSON gets the same answer as an unknown ID.
            Assert.Equal("UnknownCMD", (string)_server.Send("not json")["ErrMsg"]);
            JObject bad = _server.Send(new { ID = 3, RegAddr = "D1", Value = "abc", DataType = 3 });
            Assert.False((bool)bad["Result"]);
            Assert.Equal("UnsupportValue", (string)bad["ErrMsg"]);
            // A negative value is refused for this type even though it parses as a number.
            Assert.Equal("UnsupportValue", (string)_server.Send(new { ID = 3, RegAddr = "D1", Value = "-1", DataType = 9 })["ErrMsg"]);
            Assert.Equal("UnsupprotDataType", (string)_server.Send(new { ID = 4, RegAddr = "D1", DataType = 42 })["ErrMsg"]);
            // A handler that fails inside answers an error and leaves the server free.
            Assert.False((bool)_server.Send("{\"ID\":300,\"SigInfoStr\":\"[{\"}")["Result"]);
            JObject badTypes = _server.Send("{\"ID\":302,\"TypeInfoStr\":\"[{\"}");
            Assert.False((bool)badTypes["Result"]);
            // The handler's exception message is passed back as ErrMsg; here it is the JSON
            // parser's message about truncated input.
            Assert.StartsWith("Unexpected end", (string)badTypes["ErrMsg"]);
            Assert.True((bool)_server.Send(new { ID = 4, RegAddr = "D1", DataType = 3 })["Result"]);

            // Every host call now takes 2000 ms, which is longer than the gap before the second
            // request and shorter than the 5000 ms receive timeout.
            _server.Host.CallDelayMs = 2000;
            // Raising the pool minimum lets Task.Run start the slow send at once instead of
            // waiting for the pool to grow.
            System.Threading.ThreadPool.SetMinThreads(16, 16);
            try
            {
                Task<JObject> slow = Task.Run(() => _server.Send(new { ID = 4, RegAddr = "D1", DataType = 3 }));
                // Waiting 800 ms puts the second request inside the first one's 2000 ms delay.
                System.Threading.Thread.Sleep(800);
                Assert.Equal("IsBusy", (string)_server.Send(new { ID = 4, RegAddr = "D1", DataType = 3 })["ErrMsg"]);
                Assert.True((bool)slow.Result["Result"]);
            }
            finally
            {
                // The fixture is shared with the other tests, so the delay must be cleared even
                // when an assert fails.
                _server.Host.CallDelayMs = 0;
            }
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using FM_Update.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PLCBootLoader;
using Tests.TelleTo;
using Xunit;

namespace Tests.FMUpdate
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another; every boot-loader test binds the
    /// same fixed TCP port, BootProtocol.TcpPort, so two of them at once would clash.
    /// </summary>
    [Collection("BootLoader")]
    public class ServiceModeTests
    {
        [Fact]
        public void ServiceModeUpgradesOverTcpAndRefusesWhatItDoesNotServe()
        {
            string dir = TestDir.Make();
            // The service runs from a fresh folder holding its libraries, next to the config file
            // written below.
            foreach (string file in new[] { "FM_Update.exe", "TelleTo.dll", "Support.dll", "Newtonsoft.Json.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(dir, file));
            int servicePort = PLCTestServerFixture.FreeUdpPort();
            // Port 0 lets the system pick a free port. That port goes into the config as
            // senderPort, and the init notice below arrives there.
            using (var client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                // Receive throws once 60 s pass, so a silent service fails the test instead of
                // blocking it.
                client.Client.ReceiveTimeout = 60000;
                File.WriteAllText(Path.Combine(dir, "FM_Update.config.xml"), string.Format(
                    "<Appconfig><IsServiceCommand>True</IsServiceCommand><ServiceIp>127.0.0.1</ServiceIp><ServicePort>{0}</ServicePort>" +
                    "<senderIp>127.0.0.1</senderIp><senderPort>{1}</senderPort><RemoteIP>127.0.0.2</RemoteIP><PLC_DownloadMode>1</PLC_DownloadMode></Appconfig>",
                    servicePort, ((IPEndPoint)client.Client.LocalEndPoint).Port));
                var sections = FirmwareFiles.Sections((0x2000, 1, 1500));
                string sys = FirmwareFiles.Sys(dir, sections, 3);
                string image = Path.Combine(dir, "image.bin");
                var device = new BootLoaderDevice(image);
                device.StartTcp("127.0.0.1");
                var start = new ProcessStartInfo("mono", Path.Combine(dir, "FM_Update.exe")) { UseShellExecute = false };
                // MONO_IOMAP=all makes Mono treat backslashes and letter case in paths leniently.
                start.EnvironmentVariables["MONO_IOMAP"] = "all";
                Process service = Process.Start(start);
                try
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    // The first datagram must be the init notice; commands go out only after it.
                    JObject ready = JObject.Parse(Encoding.Default.GetString(client.Receive(ref from)));
                    Assert.Equal("NotifyCompleteInit", (string)ready["CMD"]);

                    JObject Send(int id, string cmd, object param)
                    {
                        // Request 9 sends ID 1 with the command name RunPLC, so ID and name
                        // disagree; all other requests send the enum value of their command name.
                        byte[] data = Encoding.Default.GetBytes(JsonConvert.SerializeObject(new { RequestId = id, ID = id == 9 ? 1 : (int)Enum.Parse(typeof(global::TelleTo.ProtocolLayer.CMDType), cmd), CMD = cmd, Parameter = param }));
                        client.Send(data, data.Length, new IPEndPoint(IPAddress.Loopback, servicePort));
                        JObject reply = JObject.Parse(Encoding.Default.GetString(client.Receive(ref from)));
                        // Replies are matched by RequestId, so a late answer to an earlier request
                        // fails here.
                        Assert.Equal(id, (int)reply["RequestId"]);
                        return (JObject)reply["Result"];
                    }

                    JObject upgraded = Send(1, "UpgradeFirmwareWithTcpIp", new { FirmwareFilePath = sys, UpgradeFirmwareTcpIp = "127.0.0.1" });
                    Assert.Equal("Success", (string)upgraded["ResultType"]);
                    // The image is keyed by run start, so this finds the section only because
                    // nothing else was written right next to 0x2000.
                    Assert.Equal(sections[0].Data, FirmwareFiles.ReadImage(image)[0x2000]);

                    // Each command goes out as soon as the one before is answered: none may find the slot still
                    // taken. The window is a few microseconds wide, so it takes many commands to hit it.
                    for (int id = 100; id < 10100; id++)
                    {
                        JObject refused = Send(id, "OpenProject", new { ProjectPath = sys });
                        Assert.Equal("Error", (string)refused["ResultType"]);
                        // The text is the runtime's default message, which depends on culture, so
                        // it is compared with one built in this process.
                        Assert.Equal(new NotSupportedException().Message, (string)refused["ErrDescription"]);
                    }
                    Assert.Equal("UnknownCMD", (string)Send(9, "RunPLC", new { })["ResultType"]);
                }
                finally
                {
                    // This sits in finally so the child process and the listener never outlive a
                    // failed assertion.
                    service.Kill();
                    device.Stop();
                }
            }
        }
    }
}

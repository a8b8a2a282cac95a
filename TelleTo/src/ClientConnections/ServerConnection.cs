/*
 * Builds JSON reply packets and sends them through one socket client, which comes from
 * SocketClient.GetInstance for the given address. SendResponse puts the command's numeric value,
 * its enum name, the caller's request id and the result into a DLSeverSendCMD, serializes it, and
 * sends the bytes to the given endpoint. Connect starts the client and Close shuts it.
 */
using App.Networking;
using TelleTo.ProtocolLayer;
using Protocol.Events;
using System.Net;
using System.Text;

namespace ClientConnections
{
    /// <summary>
    /// Wraps one socket client: sends responses, tells the sender the tool is ready, and closes.
    /// </summary>
    internal class ServerConnection
    {
        private static long lastRequestId = 0L;

        private SocketClient socketClient;

        public ServerConnection(string ip, int port)
        {
            socketClient = SocketClient.GetInstance(ip, port);
        }

        public void Close()
        {
            socketClient.Close();
        }

        private void RegisterReceiveHandler(DataReceivedHandler handler)
        {
            socketClient.AddReceiveHandler(handler);
        }

        public void SendResponse(CMDType type, long requestId, ImplementResult result, EndPoint endPoint)
        {
            DLSeverSendCMD cMD = new DLSeverSendCMD();
            cMD.ID = (int)type;
            cMD.CMD = type.ToString();
            cMD.RequestId = requestId;
            cMD.Result = result;
            string jsonStr = cMD.ConvertToJson();
            // ConvertToJson returns null when serialization throws, and Encoding.GetBytes then
            // throws on null, so that failure reaches the caller.
            socketClient.SendPackageToEndPoint(Encoding.Default.GetBytes(jsonStr), endPoint);
        }

        public void Connect(string ip, int port)
        {
            socketClient.Start(ip, port);
        }
    }
}

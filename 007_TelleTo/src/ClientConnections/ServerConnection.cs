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

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ServerConnection(string ip, int port)
        {
            // The socket client comes from a shared accessor, so several connections may share one
            // socket.
            socketClient = SocketClient.GetInstance(ip, port);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Close()
        {
            socketClient.Close();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RegisterReceiveHandler(DataReceivedEventArgs handler)
        {
            socketClient.AddReceiveHandler(handler);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SendResponse(CMDType type, long requestId, ImplementResult result, EndPoint endPoint)
        {
            DLSeverSendCMD cMD = new DLSeverSendCMD();
            cMD.ID = (int)type;
            cMD.CMD = type.ToString();
            cMD.RequestId = requestId;
            cMD.Result = result;
            string jsonStr = cMD.ConvertToJson();
            // Encoding.Default is the machine's ANSI code page, so the receiver must decode with
            // the same code page or non-ASCII text will be garbled.
            socketClient.SendPackageToEndPoint(Encoding.Default.GetBytes(jsonStr), endPoint);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Connect(string ip, int port)
        {
            socketClient.Start(ip, port);
        }
    }
}

using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TelleTo.ProtocolLayer;

namespace TelleTo.CommunicationLayer
{
    /// <summary>
    /// One datagram and the end point it came from.
    /// </summary>
    public class RevEvent
    {
        public byte[] Data;
        public EndPoint SenderEndPoint;
    }

    /// <summary>
    /// Every received datagram is handed to the handlers added here.
    /// </summary>
    public static class RevSignal
    {
        public static Action<RevEvent> TransDataHandle;
    }

    /// <summary>
    /// A verified DL command on its way to the worker that carries it out.
    /// </summary>
    public class CMDEvent
    {
        public CMDType Type;
        public long RequestId;
        public DLParams Param;
        public RevEvent Source;

        public CMDEvent(CMDType type, long requestId, DLParams param, RevEvent source)
        {
            Type = type;
            RequestId = requestId;
            Param = param;
            Source = source;
        }
    }

    /// <summary>
    /// Every verified DL command is handed to the handlers added here.
    /// </summary>
    public static class CmdSignal
    {
        public static Action<CMDEvent> TransCMDHandle;
    }

    /// <summary>
    /// A UDP socket bound to the given address; each datagram is handed on, with its sender, on a
    /// pool thread of its own, so a command can arrive while another one runs.
    /// </summary>
    public class UdpSocket
    {
        private Socket _socket;

        public void Init(string ip, int port)
        {
            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            _socket.Bind(new IPEndPoint(IPAddress.Parse(ip), port));
            new Thread(ReceiveLoop) { IsBackground = true }.Start();
        }

        public void SendData(byte[] data, EndPoint endPoint)
        {
            _socket.SendTo(data, endPoint);
        }

        public void Close()
        {
            _socket?.Close();
        }

        private void ReceiveLoop()
        {
            byte[] buffer = new byte[65536];
            while (true)
            {
                EndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                int length;
                try
                {
                    length = _socket.ReceiveFrom(buffer, ref sender);
                }
                catch (SocketException)
                {
                    continue;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                byte[] data = new byte[length];
                Array.Copy(buffer, data, length);
                var e = new RevEvent { Data = data, SenderEndPoint = sender };
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try
                    {
                        RevSignal.TransDataHandle?.Invoke(e);
                    }
                    catch (Exception ex)
                    {
                        Support.Log.WriteLine("UdpSocket: " + ex.Message);
                    }
                });
            }
        }
    }
}

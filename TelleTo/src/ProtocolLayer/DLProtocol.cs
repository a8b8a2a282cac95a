/*
 * Exchanges JSON command messages over a UDP socket. The constructor opens the socket and
 * subscribes ParseData to the static RevSignal.TransDataHandle event. Each received datagram is
 * decoded and checked by VerifyCMD. It is then either answered at once with an UnknownCMD result,
 * or raised as a CMDEvent on CmdSignal for later handling. GenerateData sends replies,
 * CompleteInit sends the startup notice, and Close releases the socket and removes the handler.
 */
using System;
using System.Net;
using TelleTo.CommunicationLayer;
using TelleTo.ProtocolLayer;
using System.Text;
using System.Threading;

namespace TelleTo.ProtocolLayer
{

    /// <summary>
    /// 和DLView协议的实现类，解析或者生成消息
    /// </summary>
    class DLProtocol
    {
        /// <summary>
        /// Shared by all instances and advanced only through Interlocked.Add, so each CompleteInit
        /// call gets a distinct, increasing id.
        /// </summary>
        static long RequestID = 0;
        // socket
        UdpSocket mSocket;
        public DLProtocol(string ip, int port)
        {
            // 初始化socket
            mSocket = new UdpSocket();
            mSocket.Init(ip, port);

            // Json.NET reads each message type by reflection once; doing it here, before any other
            // thread runs, keeps that first reflection off the threads that later share the
            // runtime's reflection cache (Mono on ARM64 crashes on concurrent first use).
            new DLSeverReceiveCMD().ConvertToJson();
            new DLSeverSendCMD().ConvertToJson();

            // The event is static, so this subscription keeps the instance reachable until Close
            // removes the handler.
            RevSignal.TransDataHandle += ParseData;
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Close()
        {
            if (mSocket != null)
            {
                mSocket.Close();
            }
            RevSignal.TransDataHandle -= ParseData;
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        public void Send(byte[] data, EndPoint reciver)
        {
            mSocket.SendData(data, reciver);
        }

        /// <summary>
        /// 解析数据
        /// </summary>
        void ParseData(RevEvent e)
        {

            DLSeverReceiveCMD cmd = new DLSeverReceiveCMD();
            // Bytes are decoded with Encoding.Default, the same encoding GenerateData and
            // CompleteInit use to encode. The peer must use a matching encoding.
            cmd.ConvertToCMD(System.Text.Encoding.Default.GetString(e.Data));

            CMDType type;
            // VerifyCMD fills type and param. On failure the reply echoes the sender's RequestId
            // with ResultType UnknownCMD and zeroed read fields, and is sent straight back to
            // e.SenderEndPoint.
            DLParams param;
            // 检验合法性
            if (!VerifyCMD(cmd, out type, out param))
            {
                // 返回失败信息
                GenerateData(CMDType.Result, cmd.RequestId, new ImplementResult() { 
                    ResultType = ResultCodeEnum.UnknownCMD.ToString(),
                    ErrDescription = "",
                    ReadResultAddr = 0,
                    ReadResultValue = 0
                }, e.SenderEndPoint);

                return;
            }

            // 这里转换成一般事件，之后处理事件的地方将处理--后面才能被多线程处理
            CmdSignal.TransCMDHandle(new CMDEvent(type, cmd.RequestId, param, e));
        }

        /// <summary>
        /// 生成数据
        /// </summary>
        public void GenerateData(CMDType type, long requestId, ImplementResult result, EndPoint reciver)
        {
            DLSeverSendCMD cmd = new DLSeverSendCMD();
            // ID and CMD carry the same enum as number and name, which is what VerifyCMD requires
            // of incoming messages.
            cmd.ID = (int)type;
            cmd.CMD = type.ToString();
            cmd.Result = result;
            cmd.RequestId = requestId;

            string jsonStr = cmd.ConvertToJson();
            byte[] data = System.Text.Encoding.Default.GetBytes(jsonStr);
            mSocket.SendData(data, reciver);
        }

        /// <summary>
        /// 通知DLView完成对接工作，准备好了
        /// </summary>
        public void CompleteInit(string ip, int port)
        {
            // Interlocked.Add returns the incremented value, so the first notice uses RequestId 1.
            long newSendRequestID = Interlocked.Add(ref RequestID, 1);

            DLSeverReceiveCMD cmd = new DLSeverReceiveCMD();
            cmd.ID = (int)CMDType.NotifyCompleteInit;
            cmd.CMD = CMDType.NotifyCompleteInit.ToString();
            cmd.Parameter = new DLParams();
            cmd.RequestId = newSendRequestID;

            string jsonStr = cmd.ConvertToJson();
            byte[] data = System.Text.Encoding.Default.GetBytes(jsonStr);

            IPEndPoint remote = new IPEndPoint(IPAddress.Parse(ip), port);
            mSocket.SendData(data, remote);
        }

        /// <summary>
        /// 检验CMD数据
        /// </summary>
        bool VerifyCMD(DLSeverReceiveCMD cmd, out CMDType type, out DLParams param)
        {
            type = CMDType.Max;
            param = cmd.Parameter;

            if (cmd.ID < 0 || cmd.ID > 999)
            {
                return false;
            }

            try
            {
                // Enum.Parse is case-sensitive here and also accepts a numeric string. A null,
                // empty or unknown name throws, and the command is then treated as invalid.
                type = (CMDType)Enum.Parse(typeof(CMDType), cmd.CMD);
            }
            catch (Exception)
            {
                return false;
            }

            // For example, ID 3 with a CMD name whose enum value is 3 passes, while any mismatch
            // fails.
            if (cmd.ID != (int)type)
            {
                return false;
            }

            // 检测通过
            return true;
        }

    }
}

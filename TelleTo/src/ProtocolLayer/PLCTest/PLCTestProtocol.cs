/*
 * Receives command datagrams through the RevSignal.TransDataHandle event, decodes their bytes as
 * UTF-8 text for PLCTestCMDHandler and sends the JSON reply over a UdpSocket to the sender's
 * endpoint. The constructor builds the handler, initializes the socket on the given address and
 * port, then subscribes. Until Close closes the socket and unsubscribes, every raised event
 * reaches HandleCMD. _isBusy and _lockObj together let only one command be parsed at a time.
 */
using System.Net;
using System.Text;
using TelleTo.CommunicationLayer;
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer.PLCTest
{
    internal class PLCTestProtocol
    {
        private UdpSocket _socket;
        private bool _isBusy;
        private PLCTestCMDHandler _plctestcmd;

        private object _lockObj = new object();

        public PLCTestProtocol(string ip, int port, IPLCTestServer server)
        {
            _plctestcmd = new PLCTestCMDHandler(server);
            _socket = new UdpSocket();
            _socket.Init(ip, port);
            RevSignal.TransDataHandle += HandleCMD;
        }

        public void Close()
        {
            if (_socket != null)
            {
                _socket.Close();
            }
            RevSignal.TransDataHandle -= HandleCMD;
        }

        private void HandleCMD(RevEvent e)
        {
            // The flag is read outside the lock, so a request that arrives while another is being
            // parsed gets an immediate IsBusy reply instead of waiting. Two requests that both
            // pass this check before the flag is set are queued by the lock.
            if (_isBusy)
            {
                var ret = new PLCTestCommResult()
                              {Result = false, ErrMsg = ResultCodeEnum.IsBusy.ToString()};
                var data = JsonConvert.SerializeObject(ret);
                GenerateData(data, e.SenderEndPoint);
                return;
            }
            lock (_lockObj)
            {
                _isBusy = true;
                string ret;
                try
                {
                    // A null from the command handler is replaced by an Error result, so the
                    // sender still gets a JSON reply.
                    ret = _plctestcmd.ParseData(System.Text.Encoding.UTF8.GetString(e.Data))
                          ?? JsonConvert.SerializeObject(new PLCTestCommResult() { Result = false, ErrMsg = ResultCodeEnum.Error.ToString() });
                }
                finally
                {
                    // Free before replying: the sender may send its next command at once.
                    _isBusy = false;
                }
                GenerateData(ret, e.SenderEndPoint);
            }
        }

        private void GenerateData(string jsonStr, EndPoint endPoint)
        {
            var buffer = Encoding.UTF8.GetBytes(jsonStr);
            _socket.SendData(buffer, endPoint);
        }
    }
}

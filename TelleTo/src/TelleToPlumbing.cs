using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using App.Events;
using TelleTo.CommunicationLayer;
using TelleTo.ProtocolLayer;

namespace App.Events
{
    /// <summary>
    /// A verified DL command waiting for the worker: its type, request id, parameters and sender.
    /// </summary>
    public class CommandEventArgs
    {
        /// <summary>
        /// Key into both receiveHandlers and sendHandlers; a type with no receive handler fails
        /// IsCommandValid.
        /// </summary>
        public CMDType Type;
        /// <summary>
        /// Echoed in the Result reply, whether the command ran or was answered IsBusy.
        /// </summary>
        public long RequestId;
        public DLParams Param;
        /// <summary>
        /// The reply goes to this end point, not to the ip and port given to Start.
        /// </summary>
        public EndPoint Sender;
    }
}

namespace Protocol.Events
{
    /// <summary>
    /// Receiver of the verified commands of a socket client.
    /// </summary>
    public delegate void DataReceivedHandler(CMDEvent e);
}

namespace App.Networking
{
    /// <summary>
    /// The DL server's UDP socket: DLProtocol receives, verifies and answers unknown commands.
    /// </summary>
    public class SocketClient
    {
        private readonly DLProtocol _protocol;

        private SocketClient(DLProtocol protocol)
        {
            _protocol = protocol;
        }

        public static SocketClient GetInstance(string ip, int port)
        {
            return new SocketClient(new DLProtocol(ip, port));
        }

        public void Close()
        {
            _protocol.Close();
        }

        public void AddReceiveHandler(Protocol.Events.DataReceivedHandler handler)
        {
            // CmdSignal.TransCMDHandle is static, so handlers added through any instance receive
            // every command, and Close does not remove them.
            CmdSignal.TransCMDHandle += e => handler(e);
        }

        public void SendPackageToEndPoint(byte[] data, EndPoint endPoint)
        {
            _protocol.Send(data, endPoint);
        }

        /// <summary>
        /// Tells the sender at ip:port that the tool is ready (NotifyCompleteInit).
        /// </summary>
        public void Start(string ip, int port)
        {
            _protocol.CompleteInit(ip, port);
        }
    }
}

namespace TelleTo
{
    /// <summary>
    /// Carries out one command on the host; value is the read result of read commands.
    /// </summary>
    public delegate string ReceiveHandler(IDownloadSever sever, DLParams param, out int value);

    /// <summary>
    /// Builds the reply of one command from the host's answer ("" is success).
    /// </summary>
    public delegate ImplementResult SendHandler(string answer, DLParams param, int value);

    public partial class TelleTo
    {
        private IDownloadSever sever;

        /// <summary>
        /// Worker: waits for Init and CompleteInit, then carries out one command at a time.
        /// </summary>
        private void ProcessLoop()
        {
            // Init may run after the worker starts, so wait until startSignal exists; Monitor.Wait
            // releases syncRoot while waiting.
            lock (syncRoot)
            {
                while (startSignal == null)
                    Monitor.Wait(syncRoot);
            }
            // Waits outside the lock, so OnCommand can still fill the slot; a command that arrives
            // first is held there until the signal is set.
            startSignal.WaitOne();
            while (true)
            {
                CommandEventArgs e;
                lock (syncRoot)
                {
                    // The slot holds one command; the worker reads it but leaves it set, so
                    // OnCommand answers IsBusy until FreeSlot clears it.
                    while (pendingCommands == null)
                        Monitor.Wait(syncRoot);
                    e = pendingCommands;
                }
                // Runs outside the lock, so commands arriving meanwhile get their IsBusy reply at
                // once.
                ProcessCommand(e);
                // FreeSlot compares by reference, so if the slot was already freed and a newer
                // command took it, the newer one stays.
                FreeSlot(e);
            }
        }

        /// <summary>
        /// A verified command: queued for the worker, or answered IsBusy while one is pending.
        /// </summary>
        private void OnCommand(CMDEvent e)
        {
            lock (syncRoot)
            {
                if (pendingCommands == null)
                {
                    // Only accepted commands update lastRequestId; commands answered IsBusy leave
                    // it.
                    lastRequestId = e.RequestId;
                    pendingCommands = new CommandEventArgs { Type = e.Type, RequestId = e.RequestId, Param = e.Param, Sender = e.Source.SenderEndPoint };
                    Monitor.PulseAll(syncRoot);
                    return;
                }
            }
            // The busy command is dropped, not queued; the reply is sent after the lock is
            // released.
            connection.SendResponse(CMDType.Result, e.RequestId, new ImplementResult { ResultType = ResultCodeEnum.IsBusy.ToString(), ErrDescription = "" }, e.Source.SenderEndPoint);
        }

        private bool IsCommandValid(CommandEventArgs e)
        {
            return e != null && sever != null && receiveHandlers.ContainsKey(e.Type);
        }

        private void HandleCommand(CommandEventArgs e)
        {
            string answer;
            int value = 0;
            try
            {
                answer = receiveHandlers[e.Type](sever, e.Param, out value);
            }
            catch (Exception ex)
            {
                // The exception text becomes the answer, so a throwing host call is reported in
                // the reply instead of escaping this method.
                answer = ex.Message;
            }
            FreeSlot(e);
            // CreateSendHandlers gives a send handler for every command type that
            // CreateReceiveHandlers has.
            connection.SendResponse(CMDType.Result, e.RequestId, sendHandlers[e.Type](answer, e.Param, value), e.Sender);
        }

        /// <summary>
        /// Frees the slot before the reply goes out, so the next command is not answered IsBusy;
        /// a newer command accepted in the meantime keeps its slot.
        /// </summary>
        private void FreeSlot(CommandEventArgs e)
        {
            lock (syncRoot)
            {
                if (pendingCommands == e)
                    pendingCommands = null;
            }
        }

        private static ImplementResult Reply(string answer, DLParams param, int value)
        {
            // Null or empty means success; any other text is sent as the error description.
            bool ok = string.IsNullOrEmpty(answer);
            return new ImplementResult { ResultType = (ok ? ResultCodeEnum.Success : ResultCodeEnum.Error).ToString(), ErrDescription = answer ?? "" };
        }

        private static ImplementResult ReadReply(string answer, DLParams param, int value)
        {
            ImplementResult result = Reply(answer, param, value);
            // Read commands take their address from WriteAddr, the same field the read handlers
            // pass to the host.
            result.ReadResultAddr = param.WriteAddr;
            // ReadCoil gives 1 or 0; a short register value of -1 arrives as -1, a ushort of 65535
            // as 65535.
            result.ReadResultValue = value;
            return result;
        }

        private Dictionary<CMDType, SendHandler> CreateSendHandlers()
        {
            var handlers = new Dictionary<CMDType, SendHandler>();
            // Taking the keys of a fresh receive table keeps both tables on the same command
            // types.
            foreach (CMDType type in CreateReceiveHandlers().Keys)
            {
                bool isRead = type == CMDType.ReadReg_short || type == CMDType.ReadReg_ushort || type == CMDType.ReadCoil;
                handlers[type] = isRead ? (SendHandler)ReadReply : Reply;
            }
            return handlers;
        }

        /// <summary>
        /// Each command calls the host method of its name with its parameters.
        /// </summary>
        private Dictionary<CMDType, ReceiveHandler> CreateReceiveHandlers()
        {
            // Handlers that read nothing set v to 0; the host's answer string is passed on
            // unchanged. WriteCoil writes true for any nonzero WriteValue.
            return new Dictionary<CMDType, ReceiveHandler>
            {
                { CMDType.OpenProject, (IDownloadSever s, DLParams p, out int v) => { v = 0; return s.OpenPrj(p.ProjectPath); } },
                { CMDType.DownloadProject, (IDownloadSever s, DLParams p, out int v) => { v = 0; return s.DownloadPrj(p.IsSerectDL, p.IsModbusDL, p.IsOnlineDL, p.DLUserData); } },
                { CMDType.DownloadPrjByOnlyDownload, (IDownloadSever s, DLParams p, out int v) => { v = 0; return s.DownloadPrjByOnlyDownload(p.IsSerectDL, p.IsModbusDL, p.IsOnlineDL, p.DLUserData); } },
                { CMDType.WriteClock, (IDownloadSever s, DLParams p, out int v) => { v = 0; return s.WriteClock(p.IsModbusDL); } },
                { CMDType.ReleaseSerialPort, (IDownloadSever s, DLParams p, out int v) => { v = 0; return s.ReleaseSerialPort(); } },
                { CMDType.PLCInit, (IDownloadSever s, DLParams p, out int v) => { v = 0; return s.PLCInit(p.IsModbusDL); } },
                { CMDType.WriteReg_short, (IDownloadSever s, DLParams p, out int v) => { v = 0; return s.WriteReg(p.IsModbusDL, p.WriteAddr, (short)p.WriteValue); } },
                { CMDType.WriteReg_ushort, (IDownloadSever s, DLParams p, out int v) => { v = 0; return s.WriteReg(p.IsModbusDL, p.WriteAddr, (ushort)p.WriteValue); } },
                { CMDType.ReadReg_short, (IDownloadSever s, DLParams p, out int v) => { short x; string r = s.ReadReg(p.IsModbusDL, p.WriteAddr, out x); v = x; return r; } },
                { CMDType.ReadReg_ushort, (IDownloadSever s, DLParams p, out int v) => { ushort x; string r = s.ReadReg(p.IsModbusDL, p.WriteAddr, out x); v = x; return r; } },
                { CMDType.WriteCoil, (IDownloadSever s, DLParams p, out int v) => { v = 0; return s.WriteCoil(p.IsModbusDL, p.WriteAddr, p.WriteValue != 0); } },
                { CMDType.ReadCoil, (IDownloadSever s, DLParams p, out int v) => { bool x; string r = s.ReadCoil(p.IsModbusDL, p.WriteAddr, out x); v = x ? 1 : 0; return r; } },
                { CMDType.RunPLC, (IDownloadSever s, DLParams p, out int v) => { v = 0; return s.RunPLC(p.IsModbusDL); } },
                { CMDType.StopPLC, (IDownloadSever s, DLParams p, out int v) => { v = 0; return s.StopPLC(p.IsModbusDL); } },
                { CMDType.DownloadUserData, (IDownloadSever s, DLParams p, out int v) => { v = 0; return s.DownLoadUserData(p.IsModbusDL, p.WriteValue); } },
                { CMDType.Eth_Scan, (IDownloadSever s, DLParams p, out int v) => { v = 0; return s.Eth_Scan(); } },
                { CMDType.Eth_Download, (IDownloadSever s, DLParams p, out int v) => { v = 0; return s.Eth_Download(); } },
                { CMDType.Eth_Active, (IDownloadSever s, DLParams p, out int v) => { v = 0; return s.Eth_Active(); } },
                { CMDType.Eth_Sel_FuncModule, (IDownloadSever s, DLParams p, out int v) => { v = 0; return s.Eth_Sel_Functionmodule(p.Eth_StationID, p.Eth_Sel_Functionmodule); } },
                { CMDType.ReadRegInitVal, (IDownloadSever s, DLParams p, out int v) => { v = 0; return s.ReadRegInitVal(p.IsModbusDL); } },
                { CMDType.WriteRegInitVal, (IDownloadSever s, DLParams p, out int v) => { v = 0; return s.WriteRegInitVal(p.IsModbusDL); } },
                { CMDType.UpgradeFirmwarwithCom, (IDownloadSever s, DLParams p, out int v) => { v = 0; return s.UpgradeFirmwareWithCom(p.FirmwareFilePath, p.UpgradeFirmwareComNo); } },
                { CMDType.UpgradeFirmwareWithTcpIp, (IDownloadSever s, DLParams p, out int v) => { v = 0; return s.UpgradeFirmwareWithTcpIp(p.FirmwareFilePath, p.UpgradeFirmwareTcpIp); } },
                { CMDType.UploadProject, (IDownloadSever s, DLParams p, out int v) => { v = 0; return s.UploadPrj(p.IsModbusDL); } },
                { CMDType.SaveAs, (IDownloadSever s, DLParams p, out int v) => { v = 0; return s.SaveAs(p.ProjectPath); } },
            };
        }
    }
}

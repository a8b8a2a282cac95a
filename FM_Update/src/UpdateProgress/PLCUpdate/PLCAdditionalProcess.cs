using FM_Update.Common;
using FM_Update.Data;

namespace FM_Update.UpdateProgress.PLCUpdate
{
    /// <summary>
    /// PLC 的在线检查和软复位；InitProtocol 每 100 ms 调用一次，只在目标变化或连接断开时重新打开
    /// </summary>
    public class PLCAdditionalProcess
    {
        private const int TimeoutMs = 500;

        private BootLink _link;
        private string _target;

        /// <summary>
        /// 网口：PLC 不在本机可达的网段时先设置本机 IP（startSetIP 通知界面），localIp 改为新地址
        /// </summary>
        public void InitProtocol(ref string localIp, string remoteIp, Action startSetIP)
        {
            // Same target and a live link: nothing to do. This keeps the 100 ms polling from
            // reconnecting every time.
            if (_link != null && _target == remoteIp)
                return;
            Stop();
            // When the PLC is unreachable, the UI is notified before the local network settings
            // change. The caller's localIp then takes the new address.
            if (!NetWorkSetting.IsReachable(remoteIp))
            {
                if (startSetIP != null)
                    startSetIP();
                // The source configuration is read from the current local address before an
                // address for the PLC's network is added.
                NetWorkSetting.GetSrcNetWorkConfig(localIp);
                localIp = NetWorkSetting.AddAddressFor(remoteIp);
            }
            _link = BootLink.OpenTcp(remoteIp, TimeoutMs);
            _target = remoteIp;
        }

        /// <summary>
        /// 串口
        /// </summary>
        public void InitProtocol(string port, int baudRate, E_ProgressType type)
        {
            // The port and baud rate together form the target, so changing either one reopens the
            // link.
            string target = port + ":" + baudRate;
            if (_link != null && _target == target)
                return;
            Stop();
            _link = BootLink.OpenSerial(port, baudRate);
            _target = target;
        }

        public bool CheckPLCOnline()
        {
            return Request(BootProtocol.Online);
        }

        public bool SoftReset()
        {
            return Request(BootProtocol.SoftReset);
        }

        public void Stop()
        {
            BootLink link = _link;
            _link = null;
            if (link != null)
                link.Dispose();
        }

        private bool Request(byte cmd)
        {
            BootLink link = _link;
            byte[] reply = link == null ? null : link.Request(cmd, new byte[0], TimeoutMs);
            // A missing reply drops the link. The next InitProtocol reopens it even for the same
            // target.
            if (reply == null)
            {
                // 连接已不可用，下次 InitProtocol 重新打开
                Stop();
                return false;
            }
            // A reply that arrives but does not carry StatusOk still counts as offline or failed.
            // The link is kept.
            return reply[0] == BootProtocol.StatusOk;
        }
    }
}

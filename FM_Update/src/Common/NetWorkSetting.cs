using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace FM_Update.Common
{
    /// <summary>
    /// 为连接另一网段的 PLC 在本机网卡上临时加一个该网段的 IP（Windows 的 netsh），关闭时恢复
    /// </summary>
    public static class NetWorkSetting
    {
        private static string _adapter;
        /// <summary>
        /// Holds the addresses added by AddAddressFor; RecoverNetWorkConfig removes them again.
        /// </summary>
        private static readonly List<string> _addedIps = new List<string>();

        /// <summary>
        /// 记下本机 IP 所在的网卡，之后的改动都在这块网卡上
        /// </summary>
        public static void GetSrcNetWorkConfig(string localIp)
        {
            NetworkInterface adapter = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n =>
                n.GetIPProperties().UnicastAddresses.Any(a => a.Address.ToString() == localIp));
            // When no adapter holds localIp, the adapter recorded earlier is kept.
            if (adapter != null)
            {
                _adapter = adapter.Name;
            }
        }

        /// <summary>
        /// 本机是否已能直接到达 remoteIp（回环、同一网段或已为它加过地址）
        /// </summary>
        public static bool IsReachable(string remoteIp)
        {
            IPAddress remote = IPAddress.Parse(remoteIp);
            // Added addresses always carry a /24 mask, so they are matched with 255.255.255.0.
            if (IPAddress.IsLoopback(remote) || _addedIps.Any(a => SameSubnet(IPAddress.Parse(a), remote, IPAddress.Parse("255.255.255.0"))))
                return true;
            // Only IPv4 addresses that have a known mask are compared.
            return NetworkInterface.GetAllNetworkInterfaces()
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork && a.IPv4Mask != null)
                .Any(a => SameSubnet(a.Address, remote, a.IPv4Mask));
        }

        /// <summary>
        /// 在记下的网卡上加一个与 remoteIp 同网段的地址，返回这个地址
        /// </summary>
        public static string AddAddressFor(string remoteIp)
        {
            byte[] ip = IPAddress.Parse(remoteIp).GetAddressBytes();
            ip[3] = (byte)(ip[3] == 253 ? 254 : 253);
            string local = new IPAddress(ip).ToString();
            RunNetsh(string.Format("interface ip add address name=\"{0}\" {1} 255.255.255.0", _adapter, local));
            // Recorded so RecoverNetWorkConfig deletes it on close.
            _addedIps.Add(local);
            return local;
        }

        /// <summary>
        /// 删除加过的地址；什么都没改过时不做任何事
        /// </summary>
        public static void RecoverNetWorkConfig()
        {
            foreach (string ip in _addedIps)
            {
                RunNetsh(string.Format("interface ip delete address name=\"{0}\" {1}", _adapter, ip));
            }
            // Cleared so a second call does nothing.
            _addedIps.Clear();
        }

        private static bool SameSubnet(IPAddress a, IPAddress b, IPAddress mask)
        {
            byte[] x = a.GetAddressBytes(), y = b.GetAddressBytes(), m = mask.GetAddressBytes();
            for (int i = 0; i < 4; i++)
                if ((x[i] & m[i]) != (y[i] & m[i]))
                    return false;
            return true;
        }

        private static void RunNetsh(string arguments)
        {
            using (Process p = Process.Start(new ProcessStartInfo("netsh", arguments) { CreateNoWindow = true, UseShellExecute = false }))
            {
                // Waits for netsh to finish, so the address change is done before a connection is
                // tried.
                p.WaitForExit();
            }
        }
    }
}

using System;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;
using FM_Update.Data;

namespace FM_Update.WinForms
{
    /// <summary>
    /// 通讯配置：串口名（"Eth" 为网口）、波特率、站号，网口时 PLC 的 IP 和本机 IP
    /// </summary>
    public class ConfigParaFrom : Form
    {
        private readonly ComboBox _port = new ComboBox();
        private readonly ComboBox _baud = new ComboBox();
        private readonly TextBox _ip = new TextBox();
        private readonly ComboBox _localIp = new ComboBox();
        private readonly NumericUpDown _station = new NumericUpDown { Minimum = 0, Maximum = 255 };
        private readonly Button _ok = new Button();

        public string CommPortName { get; private set; }
        public int BaudRate { get; private set; }
        public string IpAddr { get; private set; }
        public string LocalIP { get; private set; }
        public int StationNo { get; private set; }

        public ConfigParaFrom(E_ProgressType type, string commPort, int baudRate, string ip, int stationNo)
        {
            CommPortName = commPort;
            BaudRate = baudRate;
            IpAddr = ip;
            StationNo = stationNo;

            TableLayoutPanel table = DialogLayout.Create(this, "通讯配置", _ok);
            _port.Items.AddRange(SerialPort.GetPortNames());
            // "Eth" sits in the same list as the serial port names, and choosing it switches the
            // dialog to Ethernet.
            _port.Items.Add(E_CommMode.Eth.ToString());
            _port.Text = commPort;
            _baud.Items.AddRange(new object[] { "9600", "19200", "38400", "57600", "115200" });
            _baud.Text = baudRate.ToString();
            _ip.Text = ip;
            _localIp.Items.AddRange(NetworkInterface.GetAllNetworkInterfaces()
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork)
                .Select(a => (object)a.Address.ToString()).ToArray());
            _localIp.Text = FM_Update.Common.Appconfig.LocalIP;
            // A Value outside 0..255 would throw, so the stored number is clamped.
            _station.Value = Math.Max(0, Math.Min(255, stationNo));

            DialogLayout.AddRow(table, "通讯口", _port);
            DialogLayout.AddRow(table, "波特率", _baud);
            DialogLayout.AddRow(table, "PLC IP", _ip);
            DialogLayout.AddRow(table, "本机 IP", _localIp);
            // The station row is editable only for AllInOneServo, the one type that stores a
            // station number.
            DialogLayout.AddRow(table, "站号", _station).Enabled = type == E_ProgressType.AllInOneServo;
            _port.TextChanged += (s, e) => ShowEthernet();
            ShowEthernet();
            _ok.Click += Ok_Click;
        }

        private bool IsEthernet
        {
            get { return _port.Text == E_CommMode.Eth.ToString(); }
        }

        private void ShowEthernet()
        {
            _ip.Enabled = _localIp.Enabled = IsEthernet;
            _baud.Enabled = !IsEthernet;
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            IPAddress address;
            int baud;
            // A port is required, plus a parseable IP for Ethernet or an integer baud rate for
            // serial. On failure the dialog stays open and no property changes.
            if (string.IsNullOrWhiteSpace(_port.Text)
                || (IsEthernet && !IPAddress.TryParse(_ip.Text, out address))
                || (!IsEthernet && !int.TryParse(_baud.Text, out baud)))
            {
                MessageBox.Show("通讯参数不正确", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            CommPortName = _port.Text;
            // The rate is parsed again because the check above may skip it. Ethernet keeps the
            // BaudRate passed in.
            int.TryParse(_baud.Text, out baud);
            BaudRate = IsEthernet ? BaudRate : baud;
            IpAddr = _ip.Text;
            LocalIP = _localIp.Text;
            StationNo = (int)_station.Value;
            DialogResult = DialogResult.OK;
        }
    }
}

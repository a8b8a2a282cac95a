using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using FM_Update.Common;
using FM_Update.WinForms;

namespace FM_Update.EtherCATUpgrade
{
    /// <summary>
    /// EtherCAT 从站通讯配置：主站网卡和要升级的站号（逗号分隔）
    /// </summary>
    public class EtherCATCommConfig : Form
    {
        private readonly ComboBox _adapter = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox _stations = new TextBox();
        private readonly Button _ok = new Button();
        /// <summary>
        /// Read only once, so a combo index and this array always refer to the same adapter.
        /// </summary>
        private readonly NetworkInterface[] _adapters = NetworkInterface.GetAllNetworkInterfaces();

        public EtherCATCommConfig()
        {
            TableLayoutPanel table = DialogLayout.Create(this, "EtherCAT从站通讯配置", _ok);
            DialogLayout.AddRow(table, "网卡", _adapter);
            DialogLayout.AddRow(table, "站号", _stations);
            // Adapters are shown by Name but saved by Id.
            _adapter.Items.AddRange(_adapters.Select(a => (object)a.Name).ToArray());
            // FindIndex gives -1 when the saved Id is absent, which leaves nothing selected.
            _adapter.SelectedIndex = Array.FindIndex(_adapters, a => a.Id == Appconfig.EtherCATSlaveAdapter);
            _stations.Text = string.Join(",", Appconfig.EtherCATSlaveStationId);
            _ok.Click += Ok_Click;
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            ushort[] ids;
            try
            {
                // Commas or spaces separate ids, e.g. "1, 2 5" gives 1, 2, 5, and empty text gives
                // no stations. Non-numbers and values over 65535 are rejected below.
                ids = _stations.Text.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(ushort.Parse).ToArray();
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                MessageBox.Show("站号不正确", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // With nothing selected, the saved adapter stays as it was.
            if (_adapter.SelectedIndex >= 0)
                Appconfig.EtherCATSlaveAdapter = _adapters[_adapter.SelectedIndex].Id;
            Appconfig.EtherCATSlaveStationId = ids;
            // Setting DialogResult closes the modal dialog.
            DialogResult = DialogResult.OK;
        }
    }
}

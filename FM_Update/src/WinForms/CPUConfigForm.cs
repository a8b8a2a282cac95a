using System;
using System.Linq;
using System.Windows.Forms;

namespace FM_Update.WinForms
{
    /// <summary>
    /// 伺服 CPU 配置：CPU 个数和要下载的 CPU
    /// </summary>
    public class CPUConfigForm : Form
    {
        private readonly NumericUpDown _count = new NumericUpDown { Minimum = 1, Maximum = 8 };
        private readonly CheckedListBox _cpus = new CheckedListBox { CheckOnClick = true, Height = 120 };
        private readonly Button _ok = new Button();

        public int CPUCount { get; private set; }
        public bool[] DownLoadSelected { get; private set; }

        public CPUConfigForm(bool[] downLoadCpu)
        {
            TableLayoutPanel table = DialogLayout.Create(this, "CPU配置", _ok);
            DialogLayout.AddRow(table, "CPU个数", _count);
            DialogLayout.AddRow(table, "下载", _cpus);
            // Setting Value outside 1..8 throws, so the length is clamped. An empty array still
            // gives 1.
            _count.Value = Math.Max(1, Math.Min(8, downLoadCpu.Length));
            // This handler is attached after Value is set, so only user changes rebuild the list.
            // Existing checks are kept and new rows start unchecked.
            _count.ValueChanged += (s, e) => FillCpus(Enumerable.Range(0, _cpus.Items.Count).Select(_cpus.GetItemChecked).ToArray());
            FillCpus(downLoadCpu);
            _ok.Click += (s, e) =>
            {
                CPUCount = (int)_count.Value;
                // The result always has exactly CPUCount entries.
                DownLoadSelected = Enumerable.Range(0, CPUCount).Select(_cpus.GetItemChecked).ToArray();
                DialogResult = DialogResult.OK;
            };
        }

        private void FillCpus(bool[] selected)
        {
            _cpus.Items.Clear();
            for (int i = 0; i < _count.Value; i++)
            {
                _cpus.Items.Add("CPU" + (i + 1), i < selected.Length && selected[i]);
            }
        }
    }
}

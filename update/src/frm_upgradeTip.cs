/*
 * Shows an upgrade prompt dialog that lists release notes in a grid and reports the user's choice
 * through a callback. The constructor stores the prompt text, notes and button mode and wires the
 * handlers, and the Load handler then applies them, so the grid is filled only when the form is
 * shown. Notes first go through frmVersions.getSpiltText; if that yields no entries, each
 * non-blank line becomes its own row instead. Each button passes a code to the callback and then
 * closes the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using update.BLL;

namespace update
{
    public partial class frm_upgradeTip : Form
    {
        /// <summary>
        /// Receives the user's choice: 0 for upgrade, 1 for ignore, 2 for cancel.
        /// </summary>
        private Action<int> upgradeDelegate;
        private string tip = string.Empty;
        private string content=string.Empty;
        private string versionName = string.Empty;
        /// <summary>
        /// A value of 1 disables the ignore button; the default -1 and any other value leave it
        /// enabled.
        /// </summary>
        int disableButtonVal=-1;
        public frm_upgradeTip(Action<int> upgradeDelegate,string versionName, string tip, string content, int disableButtonVal)
        {

            InitializeComponent();
            registerEvent();
            this.upgradeDelegate = upgradeDelegate;
            this.tip = tip;
            this.TopMost = true;
            this.content = content;
            this.versionName = versionName;
            this.disableButtonVal = disableButtonVal;
            // The desktop shortcut option starts ticked, and Bt_upgrade_Click copies its state to
            // a global flag.
            checkBox1.Checked = true;
        }

        private void Frm_upgradeTip_Load(object sender, EventArgs e)
        {
            label1.Text = tip;
            disableButton(disableButtonVal);

            this.dataGridView1.RowsDefaultCellStyle.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.AllowUserToResizeRows = true;
            this.dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridView1.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.DeepSkyBlue;  
            this.dataGridView1.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
            fillVersionDesc(content);
        }
        /// <summary>
        /// 版本说明
        /// </summary>
        /// <param name="versionDesc"></param>
        private void fillVersionDesc(string versionDesc)
        {

            // Each dictionary entry becomes one row, with its key in problemNO and its value in
            // problemDesc.
            IDictionary<string, string> dic = frmVersions.getSpiltText(versionDesc, "\r\n");
            int versionCount = 1;
            if (dic.Count > 0)
            {
                foreach (KeyValuePair<string, string> item in dic)
                {
                    int index = dataGridView1.Rows.Add();

                    // The hidden problemVersion column gets the zero-based row index, for example
                    // "0." for the first row, while problemNum counts from 1 and gives "1.".
                    dataGridView1.Rows[index].Cells["problemVersion"].Value = index.ToString() + ".";
                    dataGridView1.Rows[index].Cells["problemNum"].Value = versionCount.ToString() + ".";
                    dataGridView1.Rows[index].Cells["problemNO"].Value = item.Key;
                    string tempInfo = item.Value;
                    // The <RowHidden> marker is only stripped from the text; the row itself stays
                    // visible in both branches.
                    if (tempInfo.Contains("<RowHidden>"))
                    {
                        tempInfo = tempInfo.Replace("<RowHidden>", "");
                        dataGridView1.Rows[index].Cells["problemDesc"].Value = tempInfo;
                    }
                    else
                    {
                        dataGridView1.Rows[index].Cells["problemDesc"].Value = tempInfo;
                    }
                    versionCount++;
                }
            }
            else
            {
                // No entries came back, so the raw text is split line by line instead.
                matchAllLines(versionDesc);
            }
            if (dataGridView1.Rows.Count > 0)
            {
                // Clears the selection so that no row starts highlighted.
                dataGridView1.ClearSelection();
            }
        }
        /// <summary>
        /// 匹配所有行
        /// </summary>
        /// <param name="versionDesc"></param>
        private void matchAllLines(string versionDesc)
        {
            int versionCount = 1;
            bool versionFilled = false;
            // Split needs a non-null string. With "fix A\r\n \r\nfix B", the whitespace-only
            // middle line is skipped, so the two rows are numbered "1." and "2." because
            // versionCount advances only when a row is added.
            string[] strList = versionDesc.Split(new string[] { "\r\n" }, StringSplitOptions.None);
            foreach (string itemStr in strList)
            {
                if ("\r\n".Equals(itemStr) || "\n".Equals(itemStr))
                    continue;
                if (!string.IsNullOrEmpty(itemStr?.Trim()))
                {
                    int index = dataGridView1.Rows.Add();
                    // Only the first added row carries versionName; later rows leave the column
                    // empty.
                    if (!versionFilled)
                    {
                        dataGridView1.Rows[index].Cells["problemVersion"].Value = versionName;
                        versionFilled = true;
                    }
                    else
                    {
                        dataGridView1.Rows[index].Cells["problemVersion"].Value = "";
                    }
                    dataGridView1.Rows[index].Cells["problemNum"].Value = versionCount.ToString() + ".";
                    dataGridView1.Rows[index].Cells["problemNO"].Value = "";
                    string tempInfo = itemStr;
                    if (tempInfo.Contains("<RowHidden>"))
                    {
                        tempInfo = tempInfo.Replace("<RowHidden>", "");
                        dataGridView1.Rows[index].Cells["problemDesc"].Value = tempInfo;
                    }
                    else
                    {
                        dataGridView1.Rows[index].Cells["problemDesc"].Value = tempInfo;
                    }
                    versionCount++;
                }
            }

        }
        /// <summary>
        /// 设置屏蔽按钮
        /// </summary>
        /// <param name="disableButton"></param>
        private void disableButton(int disableButton)
        {
            // Only the ignore button can be disabled here; upgrade and cancel are left unchanged.
            if (disableButton == 1)
            {
                bt_ignore.Enabled = false;
            }
        }
        private void registerEvent()
        {
            // Hooking Load means Frm_upgradeTip_Load runs after the constructor has stored tip,
            // content and versionName, which it reads.
            this.Load += Frm_upgradeTip_Load;
            bt_upgrade.Click += Bt_upgrade_Click;
            bt_ignore.Click += Bt_ignore_Click;
            bt_cancel.Click += Bt_cancel_Click;
        }

        private void Bt_cancel_Click(object sender, EventArgs e)
        {
            upgradeDelegate.Invoke(2);
            this.Close();
        }

        private void Bt_ignore_Click(object sender, EventArgs e)
        {
            upgradeDelegate.Invoke(1);
            this.Close();
        }

        private void Bt_upgrade_Click(object sender, EventArgs e)
        {
            // 创建桌面快捷方式
            GlobalVariable.isCreateShortCut = checkBox1.Checked;
            // The global flag is set before the callback runs, so code behind the callback can
            // read the user's shortcut choice.
            upgradeDelegate.Invoke(0);
            this.Close();
        }
    }
}

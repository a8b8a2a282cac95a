using System.Collections.Generic;
using System.Windows.Forms;
using FM_Update.Common;
using FM_Update.Data;
using FM_Update.Data.PLC;
using FM_Update.UpdateProgress.PLCUpdate;

namespace FM_Update.WinForms
{
    /// <summary>
    /// 专家模式：列出 .sys/.fwd 文件的各段，选择要下载的段号
    /// </summary>
    public class PLCExpertConfigForm : Form
    {
        private readonly string _file;
        private readonly CheckedListBox _sections = new CheckedListBox { CheckOnClick = true, Height = 200 };
        /// <summary>
        /// Holds each section's number at the same index as its line in _sections, so a checked
        /// index maps straight to its number; both lists must be filled together and in the same
        /// order.
        /// </summary>
        private readonly List<uint> _descripts = new List<uint>();
        private readonly Button _ok = new Button();

        public List<int> SelectedSecLst { get; private set; }

        public PLCExpertConfigForm(string file)
        {
            _file = file;
            TableLayoutPanel table = DialogLayout.Create(this, "专家配置", _ok);
            DialogLayout.AddRow(table, "下载的段", _sections).Width = 360;
            _ok.Click += (s, e) =>
            {
                // A fresh list is built on every OK, so the result holds only the boxes checked at
                // that moment. Before OK is pressed it stays null.
                SelectedSecLst = new List<int>();
                foreach (int index in _sections.CheckedIndices)
                    SelectedSecLst.Add((int)_descripts[index]);
                DialogResult = DialogResult.OK;
            };
        }

        /// <summary>
        /// 读出文件的段；文件没有段号（不是版本 2 的 .sys/.fwd）时给出原因
        /// </summary>
        public bool CheckFileSecInfo(out string errInfo)
        {
            errInfo = "";
            int fileVersion;
            object secInfo;
            // A missing file and a failed section read both report the unsupported-file-type
            // message.
            if (!System.IO.File.Exists(_file) || PLCFile.GetSysFileSecs(_file, out fileVersion, out secInfo) != UpdateErr.Success)
            {
                errInfo = MultiLanguage.ErrString(UpdateErr.UnSupportFileType);
                return false;
            }
            var sections = secInfo as List<SecInfo_V2>;
            if (fileVersion != 2 || sections == null || sections.Count == 0)
            {
                errInfo = "该固件没有段号，不能使用专家模式";
                return false;
            }
            foreach (SecInfo_V2 sec in sections)
            {
                // Sections already in the expert download list start checked. When that list is
                // null, none are checked.
                bool selected = PLCFile.ExpertModeDownloadLst != null && PLCFile.ExpertModeDownloadLst.Contains((int)sec.SecDescript);
                _sections.Items.Add(string.Format("段{0}  地址 0x{1:X8}  长度 {2}", sec.SecDescript, sec.MemAddr, sec.SecLen), selected);
                _descripts.Add(sec.SecDescript);
            }
            return true;
        }
    }
}

using System.Windows.Forms;

namespace FM_Update.WinForms
{
    /// <summary>
    /// 配置对话框的布局：一列标签、一列控件，底部确定/取消
    /// </summary>
    internal static class DialogLayout
    {
        /// <summary>
        /// The ok button gets no DialogResult, so each dialog sets it in its own Click handler
        /// after validating.
        /// </summary>
        internal static TableLayoutPanel Create(Form form, string title, Button ok)
        {
            form.Text = title;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
            form.StartPosition = FormStartPosition.CenterParent;
            form.AutoSize = true;
            form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(10) };
            form.Controls.Add(table);
            ok.Text = "确定";
            var cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Bottom };
            // With right-to-left flow, Cancel is added first so it ends up rightmost.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            form.Controls.Add(buttons);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            return table;
        }

        /// <summary>
        /// Each call adds a label, then the control, filling the two columns row by row.
        /// </summary>
        internal static T AddRow<T>(TableLayoutPanel table, string label, T control) where T : Control
        {
            table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            control.Width = 220;
            table.Controls.Add(control);
            return control;
        }
    }
}

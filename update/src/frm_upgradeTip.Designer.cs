namespace update
{
    partial class frm_upgradeTip
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.label1 = new System.Windows.Forms.Label();
            this.bt_upgrade = new System.Windows.Forms.Button();
            this.bt_ignore = new System.Windows.Forms.Button();
            this.bt_cancel = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.problemVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.problemNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.problemNO = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.problemDesc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(443, 19);
            this.label1.TabIndex = 0;
            this.label1.Text = "提示信息";
            // 
            // bt_upgrade
            // 
            this.bt_upgrade.Location = new System.Drawing.Point(218, 253);
            this.bt_upgrade.Name = "bt_upgrade";
            this.bt_upgrade.Size = new System.Drawing.Size(75, 23);
            this.bt_upgrade.TabIndex = 1;
            this.bt_upgrade.Text = "升级";
            this.bt_upgrade.UseVisualStyleBackColor = true;
            // 
            // bt_ignore
            // 
            this.bt_ignore.Location = new System.Drawing.Point(300, 253);
            this.bt_ignore.Name = "bt_ignore";
            this.bt_ignore.Size = new System.Drawing.Size(75, 23);
            this.bt_ignore.TabIndex = 2;
            this.bt_ignore.Text = "忽略";
            this.bt_ignore.UseVisualStyleBackColor = true;
            // 
            // bt_cancel
            // 
            this.bt_cancel.Location = new System.Drawing.Point(382, 253);
            this.bt_cancel.Name = "bt_cancel";
            this.bt_cancel.Size = new System.Drawing.Size(75, 23);
            this.bt_cancel.TabIndex = 3;
            this.bt_cancel.Text = "取消";
            this.bt_cancel.UseVisualStyleBackColor = true;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.BackgroundColor = System.Drawing.Color.White;
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.problemVersion,
            this.problemNum,
            this.problemNO,
            this.problemDesc});
            this.dataGridView1.Location = new System.Drawing.Point(6, 35);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(449, 212);
            this.dataGridView1.TabIndex = 41;
            // 
            // problemVersion
            // 
            this.problemVersion.HeaderText = "版本名称";
            this.problemVersion.Name = "problemVersion";
            this.problemVersion.ReadOnly = true;
            this.problemVersion.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.problemVersion.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.problemVersion.Visible = false;
            this.problemVersion.Width = 125;
            // 
            // problemNum
            // 
            this.problemNum.HeaderText = "序号";
            this.problemNum.Name = "problemNum";
            this.problemNum.ReadOnly = true;
            this.problemNum.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.problemNum.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.problemNum.Width = 50;
            // 
            // problemNO
            // 
            this.problemNO.HeaderText = "编号";
            this.problemNO.Name = "problemNO";
            this.problemNO.ReadOnly = true;
            this.problemNO.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.problemNO.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.problemNO.Width = 50;
            // 
            // problemDesc
            // 
            this.problemDesc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.problemDesc.DefaultCellStyle = dataGridViewCellStyle1;
            this.problemDesc.HeaderText = "说明";
            this.problemDesc.Name = "problemDesc";
            this.problemDesc.ReadOnly = true;
            this.problemDesc.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.problemDesc.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(6, 257);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(120, 16);
            this.checkBox1.TabIndex = 42;
            this.checkBox1.Text = "创建桌面快捷方式";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // frm_upgradeTip
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(468, 280);
            this.ControlBox = false;
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.bt_cancel);
            this.Controls.Add(this.bt_ignore);
            this.Controls.Add(this.bt_upgrade);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frm_upgradeTip";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "升级提示";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button bt_upgrade;
        private System.Windows.Forms.Button bt_ignore;
        private System.Windows.Forms.Button bt_cancel;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn problemVersion;
        private System.Windows.Forms.DataGridViewTextBoxColumn problemNum;
        private System.Windows.Forms.DataGridViewTextBoxColumn problemNO;
        private System.Windows.Forms.DataGridViewTextBoxColumn problemDesc;
        private System.Windows.Forms.CheckBox checkBox1;
    }
}

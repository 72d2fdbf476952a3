namespace 楼板数据处理软件
{
    partial class DateTransferForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.btnStartTrans = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.labTransInfo = new System.Windows.Forms.Label();
            this.tabCntrTransfer = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabCntrTransfer.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnStartTrans
            // 
            this.btnStartTrans.Font = new System.Drawing.Font("宋体", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnStartTrans.Location = new System.Drawing.Point(40, 128);
            this.btnStartTrans.Margin = new System.Windows.Forms.Padding(2);
            this.btnStartTrans.Name = "btnStartTrans";
            this.btnStartTrans.Size = new System.Drawing.Size(75, 28);
            this.btnStartTrans.TabIndex = 2;
            this.btnStartTrans.Text = "传输";
            this.btnStartTrans.UseVisualStyleBackColor = true;
            this.btnStartTrans.Click += new System.EventHandler(this.btnStartTrans_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("宋体", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.Location = new System.Drawing.Point(159, 128);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 28);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // labTransInfo
            // 
            this.labTransInfo.AutoSize = true;
            this.labTransInfo.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.labTransInfo.Font = new System.Drawing.Font("黑体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labTransInfo.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labTransInfo.Location = new System.Drawing.Point(22, 48);
            this.labTransInfo.Name = "labTransInfo";
            this.labTransInfo.Size = new System.Drawing.Size(238, 14);
            this.labTransInfo.TabIndex = 1;
            this.labTransInfo.Text = "仪器已经连接!请点击“传输”按钮！";
            // 
            // tabCntrTransfer
            // 
            this.tabCntrTransfer.Controls.Add(this.tabPage1);
            this.tabCntrTransfer.Controls.Add(this.tabPage2);
            this.tabCntrTransfer.Cursor = System.Windows.Forms.Cursors.Default;
            this.tabCntrTransfer.Location = new System.Drawing.Point(1, 2);
            this.tabCntrTransfer.Name = "tabCntrTransfer";
            this.tabCntrTransfer.SelectedIndex = 0;
            this.tabCntrTransfer.Size = new System.Drawing.Size(275, 110);
            this.tabCntrTransfer.TabIndex = 5;
            // 
            // tabPage1
            // 
            this.tabPage1.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(267, 84);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "数据传输";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.ForeColor = System.Drawing.SystemColors.Highlight;
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(267, 84);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "原始数据存储";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // DateTransferForm
            // 
            this.AcceptButton = this.btnStartTrans;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(274, 170);
            this.Controls.Add(this.labTransInfo);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnStartTrans);
            this.Controls.Add(this.tabCntrTransfer);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DateTransferForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "自动导入数据";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DateTransferForm_FormClosed);
            this.Load += new System.EventHandler(this.DateTransferForm_Load);
            this.tabCntrTransfer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button btnStartTrans;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label labTransInfo;
        private System.Windows.Forms.TabControl tabCntrTransfer;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
    }
}

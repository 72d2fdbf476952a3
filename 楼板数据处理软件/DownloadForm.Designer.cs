namespace 楼板数据处理软件
{
    partial class DownloadForm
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
            this.labPercent = new System.Windows.Forms.Label();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.prgbarDown = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // labPercent
            // 
            this.labPercent.AutoSize = true;
            this.labPercent.Location = new System.Drawing.Point(13, 40);
            this.labPercent.Name = "labPercent";
            this.labPercent.Size = new System.Drawing.Size(0, 12);
            this.labPercent.TabIndex = 5;
            // 
            // btnUpdate
            // 
            this.btnUpdate.Enabled = false;
            this.btnUpdate.Location = new System.Drawing.Point(200, 47);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(75, 23);
            this.btnUpdate.TabIndex = 4;
            this.btnUpdate.Text = "正在下载";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // prgbarDown
            // 
            this.prgbarDown.Location = new System.Drawing.Point(13, 10);
            this.prgbarDown.Name = "prgbarDown";
            this.prgbarDown.Size = new System.Drawing.Size(459, 23);
            this.prgbarDown.TabIndex = 3;
            // 
            // DownloadForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 81);
            this.Controls.Add(this.labPercent);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.prgbarDown);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DownloadForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Download";
            this.Load += new System.EventHandler(this.DownloadForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labPercent;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.ProgressBar prgbarDown;
    }
}

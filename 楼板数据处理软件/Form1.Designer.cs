namespace 楼板数据处理软件
{
    partial class Form1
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
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnOpen = new System.Windows.Forms.ToolStripButton();
            this.btnSave = new System.Windows.Forms.ToolStripButton();
            this.btnAdd = new System.Windows.Forms.ToolStripButton();
            this.btnTransfer = new System.Windows.Forms.ToolStripButton();
            this.btnPrintView = new System.Windows.Forms.ToolStripButton();
            this.btnPrint = new System.Windows.Forms.ToolStripButton();
            this.btnSoftUpdate = new System.Windows.Forms.ToolStripButton();
            this.chkListData = new System.Windows.Forms.CheckedListBox();
            this.panChart = new System.Windows.Forms.Panel();
            this.labPoint = new System.Windows.Forms.Label();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnOpen,
            this.btnSave,
            this.btnAdd,
            this.btnTransfer,
            this.btnPrintView,
            this.btnPrint,
            this.btnSoftUpdate});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(984, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // btnOpen
            // 
            this.btnOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(36, 22);
            this.btnOpen.Text = "打开";
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnSave
            // 
            this.btnSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(36, 22);
            this.btnSave.Text = "保存";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(60, 22);
            this.btnAdd.Text = "新增构件";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnTransfer
            // 
            this.btnTransfer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnTransfer.Name = "btnTransfer";
            this.btnTransfer.Size = new System.Drawing.Size(60, 22);
            this.btnTransfer.Text = "数据传输";
            this.btnTransfer.Click += new System.EventHandler(this.btnTransfer_Click);
            // 
            // btnPrintView
            // 
            this.btnPrintView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnPrintView.Name = "btnPrintView";
            this.btnPrintView.Size = new System.Drawing.Size(60, 22);
            this.btnPrintView.Text = "打印预览";
            this.btnPrintView.Click += new System.EventHandler(this.btnPrintView_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(36, 22);
            this.btnPrint.Text = "打印";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnSoftUpdate
            // 
            this.btnSoftUpdate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnSoftUpdate.Name = "btnSoftUpdate";
            this.btnSoftUpdate.Size = new System.Drawing.Size(60, 22);
            this.btnSoftUpdate.Text = "软件更新";
            this.btnSoftUpdate.Click += new System.EventHandler(this.btnSoftUpdate_Click);
            // 
            // chkListData
            // 
            this.chkListData.FormattingEnabled = true;
            this.chkListData.Location = new System.Drawing.Point(12, 35);
            this.chkListData.Name = "chkListData";
            this.chkListData.Size = new System.Drawing.Size(160, 404);
            this.chkListData.TabIndex = 1;
            this.chkListData.SelectedIndexChanged += new System.EventHandler(this.chkListData_SelectedIndexChanged);
            // 
            // panChart
            // 
            this.panChart.AutoScroll = true;
            this.panChart.BackColor = System.Drawing.Color.White;
            this.panChart.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panChart.Location = new System.Drawing.Point(184, 35);
            this.panChart.Name = "panChart";
            this.panChart.Size = new System.Drawing.Size(788, 380);
            this.panChart.TabIndex = 2;
            this.panChart.Paint += new System.Windows.Forms.PaintEventHandler(this.panChart_Paint);
            this.panChart.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panChart_MouseClick);
            // 
            // labPoint
            // 
            this.labPoint.AutoSize = true;
            this.labPoint.Location = new System.Drawing.Point(184, 424);
            this.labPoint.Name = "labPoint";
            this.labPoint.Size = new System.Drawing.Size(0, 12);
            this.labPoint.TabIndex = 3;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 451);
            this.Controls.Add(this.labPoint);
            this.Controls.Add(this.panChart);
            this.Controls.Add(this.chkListData);
            this.Controls.Add(this.toolStrip1);
            this.Icon = global::楼板数据处理软件.Properties.Resources.logo64;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "板厚检测分析软件";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnOpen;
        private System.Windows.Forms.ToolStripButton btnSave;
        private System.Windows.Forms.ToolStripButton btnAdd;
        private System.Windows.Forms.ToolStripButton btnTransfer;
        private System.Windows.Forms.ToolStripButton btnPrintView;
        private System.Windows.Forms.ToolStripButton btnPrint;
        private System.Windows.Forms.ToolStripButton btnSoftUpdate;
        private System.Windows.Forms.CheckedListBox chkListData;
        private System.Windows.Forms.Panel panChart;
        private System.Windows.Forms.Label labPoint;
    }
}

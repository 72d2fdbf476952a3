using System;
using System.Windows.Forms;

namespace FlashUpdate
{
    /// <summary>
    /// 设置升级服务器地址
    /// </summary>
    public partial class Server : Form
    {
        public Server()
        {
            InitializeComponent();
        }

        private void Server_Load(object sender, EventArgs e)
        {
            txtBoxUrl.Text = Form1.url;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Form1.url = txtBoxUrl.Text;
            Properties.Settings.Default.urlSet = txtBoxUrl.Text;
            Properties.Settings.Default.Save();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnDefault_Click(object sender, EventArgs e)
        {
            txtBoxUrl.Text = Form1.urlDefaut;
        }
    }
}

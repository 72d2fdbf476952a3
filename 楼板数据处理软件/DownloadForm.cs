/*
 * Downloads a file from a given address to a given local path with a progress bar, then lets the
 * user open it. Load starts an asynchronous WebClient download, and the progress callback moves
 * the bar and the percentage label. The completion callback either enables the button or reports
 * failure and closes the form. The button launches the saved file through the shell and then
 * closes the form.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.ComponentModel;
using System.Diagnostics;

namespace 楼板数据处理软件
{
    public partial class DownloadForm : Form
    {
        
       
        /// <summary>
        /// Both are set only by the constructor: the local target path, which is also the file
        /// launched later, and the source address.
        /// </summary>
        string fileName;
        string urlName;
        public DownloadForm(string url,string file)
        {
            InitializeComponent();
            fileName = file;
            urlName = url;

        }
        #region 新增 添加下载方法
        private void DownloadForm_Load(object sender, EventArgs e)
        {
            try
            {
                
                // The download runs in the background, so this handler returns at once. Only
                // synchronous failures, such as a malformed address, reach the catch below;
                // network errors arrive later through e.Error in the completion callback.
                WebClient wc = new WebClient();
                wc.DownloadFileCompleted += new AsyncCompletedEventHandler(WebClient_DownloadFileCompleted);
                wc.DownloadProgressChanged += new DownloadProgressChangedEventHandler(WebClient_DownloadProgressChanged);
                wc.DownloadFileAsync(new Uri(urlName), fileName);
            }
            catch (Exception)
            {
                MessageBox.Show("软件下载失败！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.Close();
            }
        }

        /// <summary>
        /// 下载新版本文件回调方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void WebClient_DownloadFileCompleted(Object sender, AsyncCompletedEventArgs e)
        {
            // The button starts disabled in the designer, so it becomes clickable only here, after
            // a download that finished without error.
            if (e.Error == null)
            {
                this.btnUpdate.Text = "现在更新";
                this.btnUpdate.Enabled = true;
            }
            else
            {
                MessageBox.Show("软件下载失败！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.Close();
            }
        }

        /// <summary>
        /// 更新进度条回调方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WebClient_DownloadProgressChanged(Object sender, DownloadProgressChangedEventArgs e)
        {
            this.prgbarDown.Minimum = 0;
            // 服务器没有给出文件长度时总数为 -1，进度条不动
            if (e.TotalBytesToReceive >= 0)
            {
                this.prgbarDown.Maximum = (int)e.TotalBytesToReceive;
                // For example, 512000 of 1024000 bytes sets Maximum to 1024000 and Value to
                // 512000, a half-filled bar, while the label shows the event's own percentage,
                // 50%.
                this.prgbarDown.Value = (int)e.BytesReceived;
            }
            this.labPercent.Text = e.ProgressPercentage.ToString() + "%";
        }

        /// <summary>
        /// 打开安装
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                //实例化一个Process类，用于启动下载的安装文件
                Process process = new Process();
               
                //系统文件可执行文件名
                process.StartInfo.FileName = fileName;       //获取或设置用于启动进程的应用程序或文档名。
                // 使用ShellExecute
                process.StartInfo.UseShellExecute = true;//获取或设置指示是否使用操作系统shell启动进程的值。
                process.StartInfo.WorkingDirectory = Environment.CurrentDirectory;//获取或设置该进程已启动的目录。
                // If the file is absent, nothing is started and the form stays open.
                if (File.Exists(this.fileName))
                {
                    process.Start();//启动资源进程（并将该资源指定为文档或应用程序）
                    this.Close();
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("软件更新失败！" + ex.Message, "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.Close();
            }
         
        }


        #endregion

      
    }
}

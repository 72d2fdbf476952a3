/*
 * Updates an instrument's firmware over a USB serial port, either from a .bin file the user picks
 * or from one downloaded from an update server. Opening the port finds the device through WMI,
 * sends the host clock and a version request, and ReceiveData fills verInfo and listBinName from
 * the reply in the background. The check-for-update path turns that reply into a firmware name and
 * server paths, reads the server's ver.cfg, compares versions and downloads a newer .bin into the
 * temp folder. Both paths end in btnUpdate_Click, which puts the device into update mode, frees
 * the port and hands it to a Ymodem transfer on a worker thread. The transfer's progress and
 * result events are marshalled back to the UI thread, and static fields carry state between all
 * these steps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Management;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace FlashUpdate
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// The one port object shared by every step; it is reconfigured in SetSerialInfo and closed
        /// before each transfer or download so that another object can open the same port by name.
        /// </summary>
        public SerialPort serial = new SerialPort();
        /// <summary>
        /// Relative name, so it resolves against the process working directory; only
        /// ReadLastFilePathFromFile and SaveLastFilePathToFile touch it.
        /// </summary>
        private string sPath = "savePath.ini";
        /// <summary>
        /// First four bytes of the device's version reply: byte 0 is a model code that
        /// FindInstrumentModel maps to a firmware file, and bytes 1 to 3 are the version parts
        /// compared in IsUpdateFromVer.
        /// </summary>
        public static byte[] verInfo = new byte[4];
        /// <summary>
        /// Version parsed from the server's ver.cfg; only indexes 1 to 3 are written and compared,
        /// so index 0 stays zero.
        /// </summary>
        public static byte[] verUrl = new byte[4];
        /// <summary>
        /// Every reply byte after the fourth, kept as characters; when non-empty it is taken as the
        /// firmware file name. The list is also the lock object shared by the serial receive thread
        /// and the UI thread.
        /// </summary>
        public static List<char> listBinName = new List<char>();
        /// <summary>
        /// Reset to zero together with listBinName, under the lock, before each version request so
        /// a new reply starts at verInfo[0].
        /// </summary>
        private static int verReceived;//已收到的版本回复字节数
        /// <summary>
        /// Base server address; replaced from settings on load and joined with a folder and file
        /// name in FindInstrumentModel.
        /// </summary>
        public static string url = "https://update-calrenor.example";
        public static string urlDefaut = "https://update-calrenor.example";
        public string serialPortName;
        /// <summary>
        /// The .bin to send; set by the file dialog, by the saved setting on load, or by
        /// IsUpdateFromVer after a download.
        /// </summary>
        public static string filePath;
        public static string tempPath;
        /// <summary>
        /// binUrlPath and verUrlPath are filled by FindInstrumentModel and read by btnAuto_Click
        /// and IsUpdateFromVer; binFile is the temp-folder target of the download and is compared
        /// with filePath to choose the button text after a transfer.
        /// </summary>
        public static string binUrlPath;
        public static string verUrlPath;
        public static string binFile;
        string thisSoftVer = "v1.2.4";

        private Ymodem ymodem;
        private Thread downloadThread;

        /// <summary>
        /// Used with Invoke so that progress and result updates from the transfer thread run on the
        /// UI thread.
        /// </summary>
        private delegate void NowDownloadProgress(int nowValue);
        private delegate void DownloadFinish(bool finish);

        private System.ComponentModel.IContainer components;
        private GroupBox gBoxManual;
        private TextBox txtBoxFliePath;
        private Button btnFilePath;
        private Button btnUpdate;
        private Label label1;
        private ProgressBar DownloadProgressBar;
        private Label labelTxt1;
        private Label labelTxt3;
        private GroupBox groupBox1;
        private Label label2;
        private GroupBox gBoxAuto;
        private Label labAutoTip;
        private Button btnAuto;
        private Button btnUrl;

        /// <summary>
        /// Member names are used verbatim as WMI class names, because MulGetHardwareInfo puts the
        /// enum value's text straight into the query.
        /// </summary>
        public enum HardwareEnum { 
        Win32_Processor		, //CPU处理器
        Win32_PhysicalMemory	, //物理内存条
        Win32_Keyboard			, //键盘
        Win32_PointingDevice	, //点输入设备，包括鼠标。	
        Win32_FloppyDrive		, //软盘驱动器		
        Win32_DiskDrive			, //硬盘驱动器		
        Win32_CDROMDrive		, //光盘驱动器	
        Win32_BaseBoard			, //主板
        Win32_BIOS				, //BIOS 芯片
        Win32_ParallelPort		, //并口
        Win32_SerialPort		, //串口
        Win32_SerialPortConfiguration, //串口配置
        Win32_SoundDevice		, //多媒体设置，一般指声卡。
        Win32_SystemSlot		, //主板插槽 (ISA & PCI & AGP)
        Win32_USBController		, //USB 控制器
        Win32_NetworkAdapter	, //网络适配器
        Win32_NetworkAdapterConfiguration, //网络适配器设置
        Win32_Printer			, //打印机
        Win32_PrinterConfiguration, //打印机设置
        Win32_PrintJob			, //打印机任务
        Win32_TCPIPPrinterPort	, //打印机端口
        Win32_POTSModem			, //MODEM
        Win32_POTSModemToSerialPort, //MODEM 端口
        Win32_DesktopMonitor	, //显示器
        Win32_DisplayConfiguration, //显卡
        Win32_DisplayControllerConfiguration, //显卡设置
        Win32_VideoController	, //显卡细节。
        Win32_VideoSettings		, //显卡支持的显示模式。

        //TERMINAL
        Win32_TimeZone			, //时区
        Win32_SystemDriver		, //驱动程序
        Win32_DiskPartition		, //磁盘分区
        Win32_LogicalDisk		, //逻辑磁盘
        Win32_LogicalDiskToPartition, //逻辑磁盘分区
        Win32_LogicalMemoryConfiguration, //逻辑内存配置
        Win32_PageFile			, //系统页文件信息
        Win32_PageFileSetting	, //页文件设置
        Win32_BootConfiguration	, //系统启动配置
        Win32_ComputerSystem	, //计算机信息简要
        Win32_OperatingSystem	, //操作系统信息
        Win32_StartupCommand	, //系统自动开始程序
        Win32_Service			, //系统安装的服务
        Win32_Group				, //系统管理组
        Win32_GroupUser			, //系统组帐号
        Win32_UserAccount		, //用户帐号
        Win32_Process			, //系统进程
        Win32_Thread			, //系统线程
        Win32_Share				, //共享
        Win32_NetworkClient		, //已安装的网络客户端
        Win32_NetworkProtocol	, //已安装的网络协议
        Win32_PnPEntity			, //即插即用设备
}

    #region 初始化过程
        public Form1()
        {
            InitializeComponent();
            // Appends this tool's own version to the title that InitializeComponent set.
            Text = Text + "-" + thisSoftVer;
        }
        private void Form1_Load(object sender, EventArgs e)
        {
            // GetTempPath ends with a directory separator, so file names are appended directly
            // later on.
            tempPath = Path.GetTempPath();
            url = Properties.Settings.Default.urlSet;
            txtBoxFliePath.Text = Properties.Settings.Default.path;
            // A restored path enables manual update at once; btnUpdate_Click checks again that the
            // file exists, since it may have moved since the last run.
            if (!string.IsNullOrEmpty(txtBoxFliePath.Text))
            {
                btnUpdate.Enabled = true;
                btnUpdate.Text = "手动升级";
                filePath = txtBoxFliePath.Text;
            }
        }
        /// <summary>
        /// 串口接收数据函数
        /// </summary>
        private void ReceiveData(object sender, SerialDataReceivedEventArgs e)
        {
            // Raised on a thread-pool thread, not the UI thread; the buffer takes only what is
            // available now, and bytes arriving later raise another event and are appended.
            byte[] readBuffer = new byte[serial.BytesToRead];
            serial.Read(readBuffer, 0, readBuffer.Length);

            //版本回复可能分几次到达，接在已收到的字节之后
            lock (listBinName)
            {
                // Example: with verReceived at 0 and a 16-byte reply arriving as 6 then 10 bytes,
                // the first call fills verInfo[0..3] and adds 2 characters; the second sees
                // verReceived 6 and adds all 10 as characters.
                for (int i = 0; i < readBuffer.Length; i++)
                {
                    if (verReceived + i < verInfo.Length)
                    {
                        verInfo[verReceived + i] = readBuffer[i];
                    }
                    else
                    {
                        // Convert.ToChar gives the character with the same code as the byte, so
                        // only single-byte names come through unchanged.
                        listBinName.Add(Convert.ToChar(readBuffer[i]));
                    }
                }
                // Keeps counting past four so later chunks never overwrite verInfo.
                verReceived += readBuffer.Length;
            }
        }
        /// <summary>
        /// 设置串口信息
        /// </summary>
        /// <param name="portName">串口名称</param>
        /// <param name="baudRate">串口波特率</param>
        private void SetSerialInfo(string portName, int baudRate)
        {
            try
            {
                // Closing first lets the name and settings change, since SerialPort refuses a new
                // PortName while open.
                if (serial.IsOpen)
                {
                    serial.Close();
                }

                serial.PortName = portName;
                serial.BaudRate = baudRate;
                serial.Parity = Parity.None;
                serial.DataBits = 8;
                serial.StopBits = StopBits.One;
                // With a threshold of 1, DataReceived can fire for every single byte received.
                serial.ReceivedBytesThreshold = 1;
                // The timeout affects only blocking reads; ReceiveData reads just what BytesToRead
                // reports.
                serial.ReadTimeout = 1000;
                serial.Encoding = System.Text.Encoding.Default;

                // If opening fails, the error is shown but not rethrown; the next Write in
                // OpenSerial then throws on the closed port and its catch returns 1.
                serial.Open();
            }
            catch (Exception err) // 串口打开失败 Port is closed
            {
                MessageBox.Show(err.Message, "打开串口出错！", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 查找仪器连接的串口
        /// </summary>
        private void SearchSerialPort()
        {
            // Display names of every Plug and Play device known to WMI; an empty array here leaves
            // serialPortName null.
            string[] serialPortNames = MulGetHardwareInfo(HardwareEnum.Win32_PnPEntity, "Name");
            serialPortName = null;

            //查找出USB设备的端口号文本
            foreach (string name in serialPortNames)
            {
                //移除不需要的字符串，保留端口号文本
                if (name.Length >= 23 && name.Contains("CH340") && name.Contains("USB"))
                {
                    // Example: "USB-SERIAL CH340 (COM5)" is 23 characters and yields "COM5" from
                    // between the last parentheses. If several devices match, the last one in the
                    // list wins.
                    int index1 = name.LastIndexOf("(");
                    int index2 = name.LastIndexOf(")");
                    serialPortName = name.Substring(index1 + 1, index2 - index1 - 1);
                }
            }
        }
        /// <summary>
        /// 打开串口
        /// </summary>
        /// <returns> 串口状态:1-串口打开失败； 0-串口正常</returns>
        private int OpenSerial()
        {
            // Returns 0 when the port is open and both commands were sent, 1 when no device was
            // found or any serial call threw.
            int portState = 0;
            SearchSerialPort();
            try
            {
                if (serialPortName == null)
                {
                    MessageBox.Show("没有发现仪器，请检查数据线连接！", "错误！", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    portState = 1;
                }
                else
                {
                    // 115200 baud with the 8N1 framing set in SetSerialInfo.
                    SetSerialInfo(serialPortName, 115200);
                    Thread.Sleep(100);
                    // Removing before adding keeps exactly one handler attached, even when the
                    // port is reopened on later clicks.
                    serial.DataReceived -= ReceiveData;
                    serial.DataReceived += ReceiveData;
                    //向串口发送授时命令
                    DateTime dt1970 = new DateTime(1970, 01, 01);
                    // Whole seconds since the Unix epoch in UTC; Convert.ToUInt32 rounds the
                    // fractional part.
                    UInt32 timestamp = Convert.ToUInt32((DateTime.UtcNow - dt1970).TotalSeconds);

                    List<byte> list = new List<byte>();
                    list.AddRange(System.Text.Encoding.Default.GetBytes("time"));
                    // BitConverter writes the four bytes in host order, little-endian on usual
                    // Windows PCs, so the packet is 10 bytes: "time", the timestamp, then CR LF.
                    list.AddRange(BitConverter.GetBytes(timestamp));
                    list.AddRange(System.Text.Encoding.Default.GetBytes("\r\n"));
                    serial.Write(list.ToArray(), 0, list.Count);
                    Thread.Sleep(100);
                    // Clearing after the pause drops whatever arrived for the time command, so the
                    // version reply is stored from verInfo[0] onward.
                    lock (listBinName)
                    {
                        listBinName.Clear();
                        verReceived = 0;
                    }
                    serial.Write("ver\r\n");
                    // 200 ms is the only wait here; ReceiveData keeps filling the buffers in the
                    // background, and FindInstrumentModel reads them later.
                    Thread.Sleep(200);
                }
            }
            catch (Exception)
            {
                serial.Close();
                portState = 1;
                return portState;
            }
            return portState;
        }
        /// <summary>
        /// 得到hardType类对应的硬件信息
        /// </summary>
        /// <param name="hardType"></param>
        /// <param name="propKey"></param>
        /// <returns></returns>
        public static string[] MulGetHardwareInfo(HardwareEnum hardType, string propKey)
        {
            List<string> strs = new List<string>();
            try
            {
                // The query text comes from the enum value, for example "select * from
                // Win32_PnPEntity".
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from " + hardType))
                {
                    var hardInfos = searcher.Get();
                    foreach (var hardInfo in hardInfos)
                    {
                        // Devices lacking the property are skipped instead of being added as empty
                        // strings.
                        if (hardInfo.Properties[propKey].Value != null)
                        {
                            strs.Add(hardInfo.Properties[propKey].Value.ToString());
                        }
                    }
                    searcher.Dispose();
                }
                return strs.ToArray();
            }
            catch
            {
                // Any WMI error yields an empty array, which callers treat the same as finding no
                // device.
                return new string[0];
            }
            finally
            {
                strs = null;
            }
        }
        #endregion

        #region 文件路径设置

        private void btnFilePath_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "(*.bin)|*.bin";
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                filePath = fileDialog.FileName;
                // The extension check is case-sensitive, so a name ending in ".BIN" is rejected
                // here.
                if (Path.GetExtension(filePath) != ".bin")
                {
                    MessageBox.Show("请选择正确文件", "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    txtBoxFliePath.Text = filePath;
                    btnUpdate.Enabled = true;
                    btnUpdate.Text = "手动升级";
                }
            }
        }

        private void ReadLastFilePathFromFile()
        {
            // Only the first line of the file is read, and the button is enabled without checking
            // that the file still exists.
            if (File.Exists(sPath))
            {
                using (StreamReader reader = new StreamReader(sPath))
                {
                    filePath = reader.ReadLine();
                    txtBoxFliePath.Text = filePath;
                    btnUpdate.Enabled = true;
                }
            }
        }
        private void SaveLastFilePathToFile(string filePath)
        {
            // StreamWriter truncates an existing file, so a null path leaves it empty.
            using (StreamWriter writer = new StreamWriter(sPath))
            {
                if (filePath != null)
                {
                    writer.WriteLine(filePath);
                }
            }
        }

        #endregion

        #region 升级过程处理

        /// <summary>
        /// Shared end of both update paths: manual with the picked file, or online with the
        /// downloaded one.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // Checked at click time because the path may come from settings or from a temp
            // download that has since been deleted.
            if (!File.Exists(filePath)|| Path.GetExtension(filePath) != ".bin")
            {
                MessageBox.Show("请选择有效的bin文件", "提示");
                return;
            }

            if (!serial.IsOpen) 
            {
                if (OpenSerial() == 1)
                {
                    return;
                }                
            }

            // The device is told to enter update mode; then the port is closed and the code pauses
            // 400 ms so the Ymodem object can open the same port by name.
            serial.Write("update\r\n");
            serial.Close();
            Thread.Sleep(400);

            // These buttons stay disabled until UploadFileResult re-enables them.
            btnUpdate.Text = "正在升级";
            btnUpdate.Enabled = false;
            btnAuto.Enabled = false;
            btnFilePath.Enabled = false;

            ymodem = new Ymodem();
            ymodem.Path = filePath;
            ymodem.PortName = serial.PortName;
            ymodem.BaudRate = serial.BaudRate;
            // Handlers are attached before Start, so no event from the transfer can be missed.
            downloadThread = new Thread(ymodem.YmodemUploadFile);
            ymodem.NowDownloadProgressEvent += NowDownloadProgressEvent;
            ymodem.DownloadResultEvent += DownloadFinishEvent;
            downloadThread.Start();
        }

        private void NowDownloadProgressEvent(object sender, EventArgs e)
        {
            // The progress value travels in sender, not in EventArgs. Invoke blocks the worker
            // until the bar is set on the UI thread; the value must lie in the bar's range, 0 to
            // 100 by default because the designer sets no Maximum.
            int value = Convert.ToInt32(sender);
            NowDownloadProgress nowDownloadProgress = new NowDownloadProgress(UploadFileProgress);
            Invoke(nowDownloadProgress, new object[] { value });
        }
        private void UploadFileProgress(int count)
        {
            DownloadProgressBar.Value = count;
        }

        private void DownloadFinishEvent(object sender, EventArgs e)
        {
            // The result arrives as a boxed bool in sender; unboxing throws if anything else is
            // passed.
            bool result = (bool)sender;
            DownloadFinish downloadFinish = new DownloadFinish(UploadFileResult);
            Invoke(downloadFinish, new object[] { result });
        }
        private void UploadFileResult(bool result)
        {
            // Both branches differ only in the message; the button label, bar reset and
            // re-enabling are the same.
            if (result)
            {
                MessageBox.Show("升级成功");
                // The button goes back to the online-update label only when the file just sent is
                // the downloaded temp file.
                if (filePath == binFile)
                {
                    btnUpdate.Text = "在线升级";
                }
                else
                {
                    btnUpdate.Text = "手动升级";
                }
                btnUpdate.Enabled = true;
                DownloadProgressBar.Value = 0;
            }
            else
            {
                MessageBox.Show("升级失败");
                if (filePath == binFile)
                {
                    btnUpdate.Text = "在线升级";
                }
                else
                {
                    btnUpdate.Text = "手动升级";
                }
                btnUpdate.Enabled = true;
                DownloadProgressBar.Value = 0;
            }
            btnFilePath.Enabled = true;
            btnAuto.Enabled = true;
        }
        #endregion

        #region 窗口关闭处理
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Temp downloads are removed and the chosen path is saved to settings before the
            // process ends.
            DelDownloadBinFile();
            Properties.Settings.Default.path = txtBoxFliePath.Text;
            Properties.Settings.Default.Save();
            Console.Write(url);
            try
            {
                // Environment.Exit ends the whole process, including a transfer thread that may
                // still be running.
                Environment.Exit(0);
            }
            catch (Exception)
            {

            }
        }
        #endregion

        private void DelDownloadBinFile()
        {
            // Same names that btnAuto_Click downloads to, so both temp files are removed.
            string filePatnName = tempPath + "ver.cfg";
            string filePatnBinName = tempPath + "calrenor.bin";
            if (File.Exists(filePatnName))
            {
                File.Delete(filePatnName);
            }
            if (File.Exists(filePatnBinName))
            {
                File.Delete(filePatnBinName);
            }
        }

        /// <summary>
        /// Blocks the UI thread for the serial waits and both downloads, which is why the button is
        /// disabled for the duration and re-enabled at the end.
        /// </summary>
        private void btnAuto_Click(object sender, EventArgs e)
        {
            btnAuto.Enabled = false;
            try
            {
                if (!serial.IsOpen)
                {
                    if (OpenSerial() == 1)
                    {
                        btnAuto.Enabled = true;
                        return;
                    }
                }
                // Sends the version request again and then closes the port, keeping it free for a
                // later Ymodem transfer; the 200 ms pause lets the reply arrive before
                // FindInstrumentModel reads the buffers.
                serial.Write("ver\r\n");
                serial.Close();
                Thread.Sleep(200);

                string verFileName = tempPath + "ver.cfg";
                binFile = tempPath + "calrenor.bin";
                string modelStr= FindInstrumentModel();
                // An empty or null name means no firmware file could be identified for this
                // device.
                if (modelStr!="" && modelStr != null)
                {
                    if (verUrlPath.Contains("https"))
                    {
                        // This is a process-wide setting that enables TLS 1.0 to 1.2 for the https
                        // downloads that follow.
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls |
                                                                   SecurityProtocolType.Tls11 |
                                                                   SecurityProtocolType.Tls12;
                    }
                    using (WebClient client = new WebClient() { Credentials = CredentialCache.DefaultCredentials })
                    {
                        // Overwrites any earlier ver.cfg in the temp folder.
                        client.DownloadFile(verUrlPath, verFileName);
                    }
                    int flag = 0;
                    using (StreamReader reader = new StreamReader(verFileName))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            if (line != "")
                            {
                                // Example: the line "abc.bin:v1.2.3" gives version parts 1, 2 and
                                // 3 after the last 'v', and the name "abc.bin" before the last
                                // colon.
                                int xPostion = line.LastIndexOf("v");
                                string[] strXVerionNum = line.Substring(xPostion + 1).Split('.');
                                // byte.Parse throws for parts above 255 or non-numeric text; the
                                // outer catch then shows the error and reports no update.
                                verUrl[1] = byte.Parse(strXVerionNum[0]);
                                verUrl[2] = byte.Parse(strXVerionNum[1]);
                                verUrl[3] = byte.Parse(strXVerionNum[2]);
                                string nameTemp = line.Substring(0, line.LastIndexOf(":"));

                                // verUrl keeps the version of the last line parsed, which is the
                                // matching line only when flag becomes 1.
                                if (modelStr == nameTemp)
                                {
                                    flag = 1;
                                    break;
                                }
                            }
                        }
                    }
                    if (flag == 1)
                    {
                        IsUpdateFromVer();
                    }
                    else
                    {
                        labAutoTip.ForeColor = SystemColors.HotTrack;
                        labAutoTip.Text = "没有可用的更新！";
                    }
                }
                else
                {
                    labAutoTip.ForeColor = SystemColors.HotTrack;
                    labAutoTip.Text = "没有可用的更新！";
                }
            }
            catch (Exception err)
            {
                labAutoTip.ForeColor = SystemColors.HotTrack;
                labAutoTip.Text = "没有可用的更新！";
                MessageBox.Show(err.Message);
            }
            btnAuto.Enabled = true;
            btnAuto.Select();
        }
        private void IsUpdateFromVer()
        {
            bool IsShowDialog = false;
            // Compares parts 1 to 3 in order and stops at the first difference. Device 1.2.3
            // against server 1.3.0 finds 3 > 2 at part 2 and offers the update; device 1.4.0
            // against server 1.3.9 finds 3 < 4 and stops; equal versions offer nothing.
            for (int i = 1; i < verUrl.Length; i++)
            {
                if (verUrl[i] > verInfo[i])//至少有一个小于
                {
                    IsShowDialog = true;
                    break;
                }
                if (verUrl[i] < verInfo[i])//至少有一个大于
                {
                    break;
                }
            }
            if (IsShowDialog)//有更新
            {
                try
                {
                    using (WebClient client = new WebClient() { Credentials = CredentialCache.DefaultCredentials })
                    {
                        // Downloads only when the server version is newer; on failure the label
                        // falls back and filePath keeps its old value.
                        client.DownloadFile(binUrlPath, binFile);
                    }
                    labAutoTip.ForeColor = Color.Red;
                    labAutoTip.Text = "发现新版本v" + verUrl[1].ToString() + "."
                                                + verUrl[2].ToString() + "."
                                                + verUrl[3].ToString() + "可以升级！";
                    // Pointing filePath at the download is what lets btnUpdate_Click send it and
                    // show the online-update label afterwards.
                    filePath = binFile;
                    btnUpdate.Enabled = true;
                    btnUpdate.Text = "在线升级";
                }
                catch (Exception err)
                {
                    labAutoTip.ForeColor = SystemColors.HotTrack;
                    labAutoTip.Text = "没有可用的更新！";
                    MessageBox.Show(err.Message);
                }
            }
            else 
            {
                labAutoTip.ForeColor = SystemColors.HotTrack;
                labAutoTip.Text = "已经是最新版本！";
            }
        }

        private string FindInstrumentModel()
        {
            // A name sent by the device takes priority over the model code in verInfo[0].
            string modelStr = "";
            lock (listBinName)
            {
                if (listBinName.Count > 0)
                {
                    modelStr = new string(listBinName.ToArray());
                }
            }
            if (modelStr != "")
            {
                // The folder on the server is chosen by a suffix in the name; any name with
                // neither suffix goes to the color folder.
                if (modelStr.Contains("-ytgj"))
                {
                    verUrlPath = url + "/integrate/ver.cfg";
                    binUrlPath = url + "/integrate/" + modelStr;
                }
                else if (modelStr.Contains("-other"))
                {
                    verUrlPath = url + "/other/ver.cfg";
                    binUrlPath = url + "/other/" + modelStr;
                }
                else
                {
                    verUrlPath = url + "/color/ver.cfg";
                    binUrlPath = url + "/color/" + modelStr;
                }
                return modelStr;
            }
            // Default paths for the code-based lookup; with code 0xff, or a code that no branch
            // below matches, the name stays empty and btnAuto_Click reports no update.
            verUrlPath = url + "/integrate/ver.cfg";
            binUrlPath = url + "/integrate/" + modelStr;
            // Each code below sets a fixed file name and its server folder, with ver.cfg taken
            // from the same folder.
            if (verInfo[0] == 0xff)
            {
                return modelStr;
            }
            else if (verInfo[0] == 0x77)
            {
                modelStr = "calrenor-ytgj.bin";
                verUrlPath = url + "/integrate/ver.cfg";
                binUrlPath = url + "/integrate/calrenor-ytgj.bin";
            }
            else if (verInfo[0] == 0x78)
            {
                modelStr = "zx-ytgj.bin";
                verUrlPath = url + "/integrate/ver.cfg";
                binUrlPath = url + "/integrate/zx-ytgj.bin";
            }
            else if (verInfo[0] == 0x79)
            {
                modelStr = "ytzk-ytgj.bin";
                verUrlPath = url + "/integrate/ver.cfg";
                binUrlPath = url + "/integrate/ytzk-ytgj.bin";
            }
            else if (verInfo[0] == 0x7A)
            {
                modelStr = "ylb-ytgj.bin";
                verUrlPath = url + "/integrate/ver.cfg";
                binUrlPath = url + "/integrate/ylb-ytgj.bin";
            }
            else if (verInfo[0] == 0x7B)
            {
                modelStr = "tbt-ytgj.bin";
                verUrlPath = url + "/integrate/ver.cfg";
                binUrlPath = url + "/integrate/tbt-ytgj.bin";
            }
            else if (verInfo[0] == 0x7C)
            {
                modelStr = "tbt707-ytgj.bin";
                verUrlPath = url + "/integrate/ver.cfg";
                binUrlPath = url + "/integrate/tbt707-ytgj.bin";
            }
            else if (verInfo[0] == 0x7D)
            {
                modelStr = "jckj-ytgj.bin";
                verUrlPath = url + "/integrate/ver.cfg";
                binUrlPath = url + "/integrate/jckj-ytgj.bin";
            }
            // 光度类
            else if (verInfo[0] == 0xa0)
            {
                modelStr = "calrenor-gjlb.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/calrenor-gjlb.bin";
            }
            else if (verInfo[0] == 0xa1)
            {
                modelStr = "zx-gjlb.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/zx-gjlb.bin";
            }
            else if (verInfo[0] == 0xa2)
            {
                modelStr = "zlkj-gjlb.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/zlkj-gjlb.bin";
            }

            else if (verInfo[0] == 0xa3)
            {
                modelStr = "xdky-gjlb.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/xdky-gjlb.bin";
            }
            else if (verInfo[0] == 0xa4)
            {
                modelStr = "rj-gjlb.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/rj-gjlb.bin";
            }
            else if (verInfo[0] == 0xa5)
            {
                modelStr = "ylb-gjlb.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/ylb-gjlb.bin";
            }

            else if (verInfo[0] == 0xa6)
            {
                modelStr = "jwdz-gjlb.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/jwdz-gjlb.bin";
            }
            else if (verInfo[0] == 0xa8)
            {
                modelStr = "calrenor-gjxs.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/calrenor-gjxs.bin";
            }

            else if (verInfo[0] == 0xa9)
            {
                modelStr = "zx-gjxs.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/zx-gjxs.bin";
            }

            else if (verInfo[0] == 0xaa)
            {
                modelStr = "ylb-gjxs.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/ylb-gjxs.bin";
            }

            // 光谱类
            else if (verInfo[0] == 0x70)
            {
                modelStr = "calrenor-gj.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/calrenor-gj.bin";
            }
            else if (verInfo[0] == 0x71)
            {
                modelStr = "zt701-gj.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/zt701-gj.bin";
            }

            else if (verInfo[0] == 0x72)
            {
                modelStr = "ylb702-gj.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/ylb702-gj.bin";
            }

            else if (verInfo[0] == 0x73)
            {
                modelStr = "ltkj702-gj.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/ltkj702-gj.bin";
            }

            else if (verInfo[0] == 0x74)
            {
                modelStr = "zx702-gj.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/zx702-gj.bin";
            }

            else if (verInfo[0] == 0x75)
            {
                modelStr = "zx701-gj.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/zx701-gj.bin";
            }
            else if (verInfo[0] == 0x76)
            {
                modelStr = "ssdb702-gj.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/ssdb702-gj.bin";
            }
            else if (verInfo[0] == 0x60)
            {
                modelStr = "calrenor-lb.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/calrenor-lb.bin";
            }
            else if (verInfo[0] == 0x62)
            {
                modelStr = "zt602-lb.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/zt602-lb.bin";
            }


            else if (verInfo[0] == 0x61)
            {
                modelStr = "scst-lb.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/scst-lb.bin";
            }


            else if (verInfo[0] == 0x63)
            {
                modelStr = "zx601-lb.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/zx601-lb.bin";
            }

            else if (verInfo[0] == 0x64)
            {
                modelStr = "zdyq601-lb.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/zdyq601-lb.bin";
            }

            else if (verInfo[0] == 0x65)
            {
                modelStr = "ytszt601-lb.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/ytszt601-lb.bin";
            }
            // 亮色类
            else if (verInfo[0] == 0x20)
            {
                modelStr = "calrenor-lylb.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/calrenor-lylb.bin";
            }
            else if (verInfo[0] == 0x22)
            {
                modelStr = "calrenor-xxxx.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/calrenor-xxxx.bin";
            }
            else if (verInfo[0] == 0x23)
            {
                modelStr = "ylb-lylb.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/ylb-lylb.bin";
            }


            else if (verInfo[0] == 0x10)
            {
                modelStr = "calrenor-xs101.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/calrenor-xs101.bin";
            }
            else if (verInfo[0] == 0x12)
            {
                modelStr = "calrenor-xs102.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/calrenor-xs102.bin";
            }
            else if (verInfo[0] == 0x11)
            {
                modelStr = "scst-xs.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/scst-xs.bin";
            }
            else if (verInfo[0] == 0x13)
            {
                modelStr = "zx-xs102.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/zx-xs102.bin";
            }
            else if (verInfo[0] == 0x14)
            {
                modelStr = "zx-xs101.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/zx-xs101.bin";
            }
            else if (verInfo[0] == 0x15)
            {
                modelStr = "zc-xs101.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/zc-xs101.bin";
            }
            else if (verInfo[0] == 0x16)
            {
                modelStr = "ylb-xs101.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/ylb-xs101.bin";
            }
            else if (verInfo[0] == 0x17)
            {
                modelStr = "jnhf-xs101.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/jnhf-xs101.bin";
            }
            else if (verInfo[0] == 0x18)
            {
                modelStr = "zhp-xs101.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/zhp-xs101.bin";
            }
            else if (verInfo[0] == 0x19)
            {
                modelStr = "ylb-xs102.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/ylb-xs102.bin";
            }
            else if (verInfo[0] == 0x1a)
            {
                modelStr = "stdw-xs102.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/stdw-xs102.bin";
            }
            else if (verInfo[0] == 0x1b)
            {
                modelStr = "yw-xs101.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/yw-xs101.bin";
            }
            else if (verInfo[0] == 0x1c)
            {
                modelStr = "fykj-xs101.bin";
                verUrlPath = url + "/color/ver.cfg";
                binUrlPath = url + "/color/fykj-xs101.bin";
            }

            return modelStr;
        }

        private void btnUrl_Click(object sender, EventArgs e)
        {
            // Shows the Server dialog modally; this handler returns only after it is closed.
            Server server = new Server();
            server.ShowDialog();
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container along with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer 支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            gBoxManual = new GroupBox();
            label1 = new Label();
            DownloadProgressBar = new ProgressBar();
            txtBoxFliePath = new TextBox();
            btnFilePath = new Button();
            btnUpdate = new Button();
            labelTxt1 = new Label();
            labelTxt3 = new Label();
            groupBox1 = new GroupBox();
            label2 = new Label();
            gBoxAuto = new GroupBox();
            labAutoTip = new Label();
            btnAuto = new Button();
            btnUrl = new Button();
            gBoxManual.SuspendLayout();
            groupBox1.SuspendLayout();
            gBoxAuto.SuspendLayout();
            SuspendLayout();
            // 
            // gBoxManual
            // 
            gBoxManual.Controls.Add(label1);
            gBoxManual.Controls.Add(DownloadProgressBar);
            gBoxManual.Controls.Add(txtBoxFliePath);
            gBoxManual.Controls.Add(btnFilePath);
            gBoxManual.Location = new Point(12, 65);
            gBoxManual.Name = "gBoxManual";
            gBoxManual.Size = new Size(454, 100);
            gBoxManual.TabIndex = 11;
            gBoxManual.TabStop = false;
            gBoxManual.Text = "手动升级";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(35, 70);
            label1.Name = "label1";
            label1.Size = new Size(65, 12);
            label1.TabIndex = 13;
            label1.Text = "烧写进度：";
            // 
            // DownloadProgressBar
            // 
            DownloadProgressBar.Location = new Point(120, 63);
            DownloadProgressBar.Name = "DownloadProgressBar";
            DownloadProgressBar.Size = new Size(317, 23);
            DownloadProgressBar.TabIndex = 5;
            // 
            // txtBoxFliePath
            // 
            txtBoxFliePath.Location = new Point(120, 26);
            txtBoxFliePath.Name = "txtBoxFliePath";
            txtBoxFliePath.ReadOnly = true;
            txtBoxFliePath.Size = new Size(317, 21);
            txtBoxFliePath.TabIndex = 4;
            // 
            // btnFilePath
            // 
            btnFilePath.Location = new Point(25, 25);
            btnFilePath.Name = "btnFilePath";
            btnFilePath.Size = new Size(75, 23);
            btnFilePath.TabIndex = 1;
            btnFilePath.Text = "选择文件";
            btnFilePath.UseVisualStyleBackColor = true;
            btnFilePath.Click += btnFilePath_Click;
            // 
            // btnUpdate
            // 
            btnUpdate.BackColor = SystemColors.Control;
            btnUpdate.Enabled = false;
            btnUpdate.Font = new Font("宋体", 12F, FontStyle.Bold, GraphicsUnit.Point, 134);
            btnUpdate.ForeColor = SystemColors.Highlight;
            btnUpdate.Location = new Point(472, 18);
            btnUpdate.Name = "btnUpdate";
            btnUpdate.Size = new Size(55, 135);
            btnUpdate.TabIndex = 2;
            btnUpdate.Text = "升级";
            btnUpdate.UseVisualStyleBackColor = false;
            btnUpdate.Click += btnUpdate_Click;
            // 
            // labelTxt1
            // 
            labelTxt1.AutoSize = true;
            labelTxt1.Location = new Point(20, 20);
            labelTxt1.Name = "labelTxt1";
            labelTxt1.Size = new Size(359, 12);
            labelTxt1.TabIndex = 6;
            labelTxt1.Text = "1. 在线升级，点击检查更新，如果有新版本程序，直接点击升级。";
            // 
            // labelTxt3
            // 
            labelTxt3.AutoSize = true;
            labelTxt3.Location = new Point(20, 40);
            labelTxt3.Name = "labelTxt3";
            labelTxt3.Size = new Size(365, 12);
            labelTxt3.TabIndex = 7;
            labelTxt3.Text = "2. 手动升级，选择要升级的程序，后缀是bin文件，然后点击升级。";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(labelTxt1);
            groupBox1.Controls.Add(labelTxt3);
            groupBox1.Location = new Point(12, 170);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(454, 85);
            groupBox1.TabIndex = 12;
            groupBox1.TabStop = false;
            groupBox1.Text = "提示";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(20, 60);
            label2.Name = "label2";
            label2.Size = new Size(179, 12);
            label2.TabIndex = 8;
            label2.Text = "3. 升级过程中不要插拔数据线。";
            // 
            // gBoxAuto
            // 
            gBoxAuto.Controls.Add(labAutoTip);
            gBoxAuto.Controls.Add(btnAuto);
            gBoxAuto.Location = new Point(13, 13);
            gBoxAuto.Name = "gBoxAuto";
            gBoxAuto.Size = new Size(453, 48);
            gBoxAuto.TabIndex = 10;
            gBoxAuto.TabStop = false;
            gBoxAuto.Text = "自动升级";
            // 
            // labAutoTip
            // 
            labAutoTip.AutoSize = true;
            labAutoTip.ForeColor = SystemColors.HotTrack;
            labAutoTip.Location = new Point(117, 22);
            labAutoTip.Name = "labAutoTip";
            labAutoTip.Size = new Size(0, 12);
            labAutoTip.TabIndex = 3;
            // 
            // btnAuto
            // 
            btnAuto.Location = new Point(24, 17);
            btnAuto.Name = "btnAuto";
            btnAuto.Size = new Size(75, 23);
            btnAuto.TabIndex = 0;
            btnAuto.Text = "检查更新";
            btnAuto.UseVisualStyleBackColor = true;
            btnAuto.Click += btnAuto_Click;
            // 
            // btnUrl
            // 
            btnUrl.Location = new Point(472, 212);
            btnUrl.Name = "btnUrl";
            btnUrl.Size = new Size(53, 23);
            btnUrl.TabIndex = 13;
            btnUrl.Text = "URL";
            btnUrl.UseVisualStyleBackColor = true;
            btnUrl.Click += btnUrl_Click;
            // 
            // Form1
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(534, 261);
            Controls.Add(btnUrl);
            Controls.Add(gBoxAuto);
            Controls.Add(groupBox1);
            Controls.Add(btnUpdate);
            Controls.Add(gBoxManual);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Form1";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "仪器升级软件";
            FormClosing += Form1_FormClosing;
            Load += Form1_Load;
            gBoxManual.ResumeLayout(false);
            gBoxManual.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            gBoxAuto.ResumeLayout(false);
            gBoxAuto.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

    }
}

/*
 * Finds the instrument's USB serial port through WMI, opens it at 115200 baud and sends it the
 * current Unix time on load; after the user presses the transfer button, it sends "data" and
 * collects the reply. The reply arrives through the SerialPort DataReceived event and is moved to
 * the UI thread. Depending on the selected tab, it is either appended raw to
 * PublicValue.listByteHex or decoded by DataRecovery into DataLBY records in PublicValue.listData.
 * A single SerialPort field is shared by every handler and is closed when a transfer ends, on
 * errors and when the form closes. A completed transfer sets DialogResult to OK, which returns
 * control to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace 楼板数据处理软件
{
    public partial class DateTransferForm : Form
    {
        /// <summary>
        /// Set by SearchSerialPort to the text inside the last parentheses of a matching device
        /// name, such as "COM3"; it stays null when no device matches.
        /// </summary>
        public string serialPortName = null;
        /// <summary>
        /// Shared by Load, the button handlers, the receive handler and FormClosed; it is
        /// configured and opened only in SetSerialInfo.
        /// </summary>
        public SerialPort serial = new SerialPort();
        /// <summary>
        /// The expected frame-chain length, used only by ReceiveData1; DataRecovery declares its
        /// own local len and does not read this field. It is never reset, so it keeps growing
        /// across calls on the same form.
        /// </summary>
        int len = 0xd;
        public DateTransferForm()
        {
            InitializeComponent();
        }

        private void DateTransferForm_Load(object sender, EventArgs e)
        {
            tabCntrTransfer.SelectedIndex = 0;

            // The port has to be looked up before anything is opened; if no device matches, the
            // branch below shows an error and closes the form from inside Load.
            SearchSerialPort();
            try
            {
                if (serialPortName == null)
                {
                    MessageBox.Show("没有发现仪器，请检查数据线连接！", "错误！", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Close();
                    return;
                }
                else
                {
                    this.Text = "仪器已经连接";
                    // SetSerialInfo catches its own open errors and only shows a message. If the
                    // port did not open, the Write at the end of this block throws
                    // InvalidOperationException, and the catch closes the form.
                    SetSerialInfo(serialPortName, 115200);//传输用 115200
                    Thread.Sleep(100);
                    // The epoch subtracted from UTC now gives seconds since 1970 UTC, in summer
                    // time too. The instrument receives "time", that count as 4 bytes in
                    // BitConverter (little-endian on usual hardware) order, then CRLF.
                    DateTime date1 = new DateTime(1970, 1, 1);
                    // Convert.ToUInt32 rounds the fractional seconds to the nearest whole number
                    // rather than truncating them.
                    uint now = Convert.ToUInt32((DateTime.UtcNow - date1).TotalSeconds);
                    List<byte> byteList = new List<byte>();
                    byteList.AddRange(Encoding.Default.GetBytes("time"));
                    byteList.AddRange(BitConverter.GetBytes(now));
                    byteList.AddRange(Encoding.Default.GetBytes("\r\n"));
                    // The frame is 4 text bytes, then 4 time bytes, then 2 line-end bytes: 10
                    // bytes in total, written with no wait for a reply.
                    serial.Write(byteList.ToArray(), 0, byteList.Count);
                }


            }
            catch (Exception )
            {
                // Closing the port before the form keeps it from staying open if Close is
                // interrupted.
                serial.Close();
                this.Close();
            }

        }


        /// <summary>
        /// 接收数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ReceiveData1(object sender, SerialDataReceivedEventArgs e)
        {
            // Reads whatever is buffered and appends it to listByteData, then walks frames that
            // start with 55 AA 01, using the field len as the running end of the chain.
            this.labTransInfo.Text = "正在传输数据，请稍后...";
            byte[] data = new byte[serial.BytesToRead];
            serial.Read(data, 0, data.Length);
            Thread.Sleep(100);
            PublicValue.listData.Clear();
            PublicValue.listByteData.AddRange(data);
            // The loop runs while at least len bytes are buffered. Leading bytes that do not start
            // a header are dropped one at a time until one does.
            while (PublicValue.listByteData.Count >= len)
            {
                if (PublicValue.listByteData[0] == 0x55 && PublicValue.listByteData[1] == 0xaa && PublicValue.listByteData[2] == 0x01)
                {
                    if (PublicValue.listByteData.Count > len + 4)
                    {
                        // The byte 3 past the current end is read as the next frame's length; 5
                        // more bytes are added on top of it. Example: len 13 and a byte of 50 at
                        // index 16 give len 68.
                        len = len + PublicValue.listByteData[len + 3] + 5;
                    }
                    else
                    {
                        if (PublicValue.listByteData.Count > len)
                        {
                            // The buffer holds more than len bytes but too few to read the next
                            // length byte, so the method returns and waits for the next event to
                            // bring more data.
                            return;
                        }
                        else if (tabCntrTransfer.SelectedTab == tabPage2)//数据存储
                        {
                            // This is reached only when the buffer holds exactly len bytes, so the
                            // whole chain is stored or decoded at once.
                            PublicValue.listByteHex.AddRange(PublicValue.listByteData.ToArray());
                        }
                        else //数据传输到电脑
                        {
                            DataRecovery(PublicValue.listByteData);
                        }
                        PublicValue.listByteData.Clear();
                        serial.Close();
                        this.DialogResult = DialogResult.OK;
                        return;
                    }
                }
                else
                {
                    PublicValue.listByteData.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Raised on the serial port's event thread and handed on to the UI thread, where it
        /// waits until no new bytes arrive for 20 ms, then treats the whole burst as one transfer.
        /// A pause of more than about 20 ms inside the instrument's reply splits the download.
        /// </summary>
        void ReceiveData(object sender, SerialDataReceivedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                // BeginInvoke queues the same handler on the UI thread, so the tab check, the
                // label update and DialogResult below all run there. The serial event thread
                // returns without waiting.
                this.BeginInvoke(new SerialDataReceivedEventHandler(ReceiveData), sender, e);
                return;
            }
            // Events queued before the transfer closed the port have nothing left to read.
            if (!serial.IsOpen)
            {
                return;
            }
            this.labTransInfo.Text = "正在传输数据，请稍后...";
            // DataRecovery appends to listData, so clearing it first keeps only this transfer's
            // records.
            PublicValue.listData.Clear();
            try
            {
                // Polls every 20 ms until BytesToRead stops growing. Example: 100 bytes, then 180,
                // then 180 ends the wait with 180 bytes, and all of them are read in one call.
                int accum = serial.BytesToRead;
                Thread.Sleep(20);
                while (accum < serial.BytesToRead)
                {
                    accum = serial.BytesToRead;
                    Thread.Sleep(20);
                }
                int num = serial.BytesToRead;
                byte[] data = new byte[num];
                serial.Read(data, 0, num);
                PublicValue.listByteData.AddRange(data);
                // On the raw-storage tab, the bytes are appended to listByteHex, which is not
                // cleared here, so repeated transfers accumulate. Any other tab decodes the bytes
                // into listData.
                if (tabCntrTransfer.SelectedTab == tabPage2)//数据存储
                {
                    PublicValue.listByteHex.AddRange(PublicValue.listByteData.ToArray());
                }
                else //数据传输到电脑
                {
                    DataRecovery(PublicValue.listByteData);
                }
                PublicValue.listByteData.Clear();
                serial.Close();
                // When the form is shown modally, setting DialogResult hides it and returns OK.
                // Closing the port first makes any still-queued events stop at the IsOpen check
                // above.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // Any read or decode exception closes the port, shows the exception text and
                // closes the form with no result.
                serial.Close();
                MessageBox.Show(ex.Message, "数据传输出错！", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }
        }

        /// <summary>
        /// 数据恢复
        /// </summary>
        /// <param name="vs"></param>
        public static void DataRecovery1(List<byte> vs)
        {
            // Older decoder that expects the count fields at offsets 4 to 11 and the data-frame
            // markers embedded in the list; DataRecovery is the one called by both receive
            // handlers.
            int number;
            byte[] xs = new byte[8];
            for (int i = 0; i < 8; i++)
            {
                xs[i] = vs[4 + i];
            }
            int total = BitConverter.ToInt32(xs, 0);
            number = BitConverter.ToInt32(xs, 4);
            // Only the 4 header bytes are removed here, so the two Int32 fields remain at offsets
            // 0 to 7; that is why record parsing starts at offset 8.
            vs.RemoveRange(0, 4);
            //清除多余数据
            for (int i = 0; i < vs.Count; i++)
            {
                if (vs[i] == 0x55 && vs[i + 1] == 0xaa && vs[i + 2] == 0x02)
                {
                    // Removes 5 bytes for each 55 AA 02 marker: the byte before it, the marker
                    // itself and the byte after it. The scan then restarts from index 1, because i
                    // is set to 0 and then incremented.
                    vs.RemoveRange(i - 1, 5);
                    i = 0;
                }
            }
            //去掉最后的结束符
            vs.RemoveAt(vs.Count - 1);

            byte[] data = vs.ToArray();
            // Records are laid out as in DataRecovery: an 18-byte header followed by length Int16
            // values.
            int i1 = 8;
            for (int i = 0; i < number; i++)
            {
                DataLBY dly = new DataLBY();
                dly.Value = new List<int>();
                dly.Number = new List<int>();

                short length = BitConverter.ToInt16(data, i1); i1 += 2;
                short index = BitConverter.ToInt16(data, i1); i1 += 2;
                dly.Name = Encoding.UTF8.GetString(data, i1, 8); i1 += 8;

                //构件类型
                if (data[i1] == 0)
                {
                    dly.Type = "梁";
                }
                else if (data[i1] == 1)
                {
                    dly.Type = "板";
                }
                else if (data[i1] == 2)
                {
                    dly.Type = "柱";
                }
                i1 += 2;

                dly.SetValue = BitConverter.ToInt16(data, i1); i1 += 2;

                short sum = BitConverter.ToInt16(data, i1); i1 += 2;
                for (int ii = 0; ii < length; ii++)
                {
                    dly.Value.Add(BitConverter.ToInt16(data, i1)); i1 += 2;
                    dly.Number.Add(ii);
                }
                dly.Postive = 5;
                dly.Negative = -5;
                PublicValue.listData.Add(dly);
            }
        }

        /// <summary>
        /// Validates a header frame, removes the header and checksum bytes of every data frame so
        /// the payloads end up back to back, and then parses memberCount DataLBY records from them.
        /// Any failure shows a message and returns; records already added to listData stay there.
        /// </summary>
        public static void DataRecovery(List<byte> vs)
        {
            int lenths = 0;
            int memberCount = 0;
            byte sum=0;
            int dataLen;
            // The payload size of every full data frame; a final partial frame carries the
            // remainder.
            int len = 50;
            int i2 = 0;
            try
            {
                // The header frame is 55 AA 01, a payload length byte, the payload and a checksum
                // byte. The payload starts with two Int32 values: the total data length and the
                // number of records.
                if (vs[0] == 0x55 && vs[1] == 0xaa && vs[2] == 0x01)
                {
                    byte[] buff = new byte[len];
                    dataLen = vs[3];
                    vs.RemoveRange(0, 4);
                    for (int i = 0; i < dataLen; i++)
                    {
                        buff[i] = vs[i];
                        // sum is a byte, so the addition wraps modulo 256. Example: payload bytes
                        // F0 and 20 give 10, which must equal the byte that follows the payload.
                        sum += buff[i];
                    }
                    if (sum == vs[dataLen])
                    {
                        lenths = BitConverter.ToInt32(buff, 0);
                        memberCount = BitConverter.ToInt32(buff, 4);
                        // After this removal, vs starts at the first data frame, so i2 = 0 points
                        // at its marker.
                        vs.RemoveRange(0, dataLen + 1);
                    }
                    else
                    {
                        MessageBox.Show("数据错误！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                else
                {
                    MessageBox.Show("数据错误！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            catch (Exception )
            {
                MessageBox.Show("数据错误！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            //清除多余数据
            try
            {
            // Each pass consumes one full 50-byte frame. Example: lenths 120 gives two frames
            // (120, then 70, then 20 left), and the block below handles the last 20.
            while (lenths / len > 0)
            {
                sum = 0;
                lenths -= len;
                if (vs[i2] == 0x55 && vs[i2 + 1] == 0xaa && vs[i2 + 2] == 0x02)
                {
                    byte[] buff = new byte[len];
                    // The 4-byte frame header is removed first, so the payload slides down to
                    // start at i2.
                    vs.RemoveRange(i2, 4);
                    for (int i = 0; i < len; i++)
                    {
                        buff[i] = vs[i2 + i];
                        sum += buff[i];
                    }
                    // After the payload, i2 points at the checksum byte; removing it leaves i2 at
                    // the next frame's marker.
                    i2 += len;
                    if (sum == vs[i2])
                    {
                        vs.RemoveRange(i2, 1);
                    }
                    else
                    {
                        MessageBox.Show("数据错误！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                else
                {
                     MessageBox.Show("数据错误！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            }
            catch (Exception )
            {
                MessageBox.Show("数据错误！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                // The loop has already brought lenths below 50, so this modulo equals lenths; a
                // zero means the data ended on a frame boundary and there is no partial frame.
                dataLen = lenths % len;
                if (dataLen > 0)
                {
                    sum = 0;
                    if (vs[i2] == 0x55 && vs[i2 + 1] == 0xaa && vs[i2 + 2] == 0x02)
                    {
                        byte[] buff = new byte[len];
                        vs.RemoveRange(i2, 4);
                        for (int i = 0; i < dataLen; i++)
                        {
                            buff[i] = vs[i2 + i];
                            sum += buff[i];
                        }
                        i2 += dataLen;
                        if (sum == vs[i2])
                        {
                            vs.RemoveRange(i2, 1);
                        }
                        else
                        {
                            MessageBox.Show("数据错误！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("数据错误！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
            }
            catch (Exception )
            {
                MessageBox.Show("数据错误！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            byte[] data = vs.ToArray();
            // The parse restarts at 0 because the frame overhead has been stripped and the
            // payloads are now contiguous.
            i2 = 0;
            try
            {
                for (int i = 0; i < memberCount; i++)
                {
                    DataLBY dly = new DataLBY();
                    dly.Value = new List<int>();
                    dly.Number = new List<int>();

                    // Each record is length (Int16), an index (Int16, read but not kept), an
                    // 8-byte UTF-8 name, a type byte padded to 2 bytes, SetValue (Int16), another
                    // Int16, and then length Int16 values. A record with 3 values takes 18 + 6 =
                    // 24 bytes.
                    short length = BitConverter.ToInt16(data, i2); i2 += 2;
                    short index = BitConverter.ToInt16(data, i2); i2 += 2;
                    dly.Name = Encoding.UTF8.GetString(data, i2, 8); i2 += 8;

                    //构件类型
                    if (data[i2] == 0)
                    {
                        dly.Type = "梁";
                    }
                    else if (data[i2] == 1)
                    {
                        dly.Type = "板";
                    }
                    else if (data[i2] == 2)
                    {
                        dly.Type = "柱";
                    }
                    i2 += 2;

                    dly.SetValue = BitConverter.ToInt16(data, i2); i2 += 2;

                    short sum1 = BitConverter.ToInt16(data, i2); i2 += 2;
                    for (int ii = 0; ii < length; ii++)
                    {
                        dly.Value.Add(BitConverter.ToInt16(data, i2)); i2 += 2;
                        // Number holds the 0-based position of each value, so Value[k] pairs with
                        // Number[k] == k.
                        dly.Number.Add(ii);
                    }
                    // Every decoded record gets the same fixed +5 and −5 limits.
                    dly.Postive = 5;
                    dly.Negative = -5;
                    PublicValue.listData.Add(dly);
                }
            }
            catch (Exception )
            {
                // A short or malformed buffer throws while parsing; the records added before the
                // failure remain in listData.
                MessageBox.Show("数据错误！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 跨线程委托
        /// </summary>
        /// <param name="msg"></param>
        public void ShowMessage(string msg)
        {
            // Invoke blocks the calling thread until the message box on the UI thread is
            // dismissed.
            this.Invoke(new MessageBoxShow(MessageBoxShow_F), msg);
        }

        private delegate void MessageBoxShow(string msg);

        private void MessageBoxShow_F(string msg)
        {
            MessageBox.Show(msg, "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The designer gives this button DialogResult.Cancel, so the form closes after this
            // handler; closing the port first also stops further receive events.
            this.serial.Close();
        }

        private void btnStartTrans_Click(object sender, EventArgs e)
        {
            this.labTransInfo.Text = "请操作仪器进行传输！";
            // Disabling the button means the DataReceived handler is attached only once per form
            // instance, so each reply is processed once.
            this.btnStartTrans.Enabled = false;
            try
            {
                PublicValue.listByteData.Clear();//数据清
                serial.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(ReceiveData);//注册传输事件
                // The DataReceived handler is attached before the request is sent, so no reply
                // bytes arrive without a handler.
                Thread.Sleep(200);
                // The text is encoded with serial.Encoding, which SetSerialInfo sets to
                // Encoding.Default.
                serial.Write("data\r\n");
            }
            catch (Exception )
            {
                serial.Close();
                this.Close();
            }
        }

        /// <summary>
        /// 设置串口信息
        /// </summary>
        /// <param name="portName">串行端口的名称。</param>
        /// <param name="baudRate">串行波特率。</param>
        private void SetSerialInfo(string portName, int baudRate)
        {
            try
            {
                // Closing first lets the same SerialPort be reconfigured, because PortName cannot
                // be changed while the port is open.
                if (serial.IsOpen)
                {
                    serial.Close();
                }
                //串口号
                serial.PortName = portName;
                //波特率
                serial.BaudRate = baudRate;
                //奇偶校验无
                serial.Parity = Parity.None;
                //数据位8
                serial.DataBits = 8;
                //停止位 1
                serial.StopBits = StopBits.One;
                // A threshold of 1 raises DataReceived as soon as any byte arrives; ReceiveData
                // then waits for the rest of the burst itself.
                serial.ReceivedBytesThreshold = 1;
                serial.ReadTimeout = 2000;
                serial.Encoding = Encoding.Default;
                serial.Open();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "打开串口出错！", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 通过设备名称,查找可用串口号
        /// </summary>
        private void SearchSerialPort()
        {
            // If the WMI query fails, MulGetHardwareInfo returns an empty array, so no port is
            // found and Load reports that no instrument is connected.
            string[] tempStr = MulGetHardwareInfo(HardwareEnum.Win32_PnPEntity, "Name");
            this.serialPortName = null;
            foreach (string str in tempStr)
            {
                // When several devices match, the last one in WMI order wins. Example: a name
                // ending in "(COM5)" gives iBegin and iEnd around "COM5", and the Substring
                // returns "COM5".
                if (str.Length >= 23 && str.Contains("CH340") && str.Contains("USB"))
                {
                    int iBegin = str.LastIndexOf("(");
                    int iEnd = str.LastIndexOf(")");
                    this.serialPortName = str.Substring(iBegin + 1, iEnd - iBegin - 1);
                }
            }
        }

        /// <summary>
        /// Each member's name is used as text for the WMI class in the query; the shown caller
        /// passes only Win32_PnPEntity.
        /// </summary>
        public enum HardwareEnum
        {

            // 硬件

            Win32_Processor, // CPU 处理器
            Win32_PhysicalMemory, // 物理内存条
            Win32_Keyboard, // 键盘
            Win32_PointingDevice, // 点输入设备，包括鼠标。
            Win32_FloppyDrive, // 软盘驱动器
            Win32_DiskDrive, // 硬盘驱动器
            Win32_CDROMDrive, // 光盘驱动器
            Win32_BaseBoard, // 主板
            Win32_BIOS, // BIOS 芯片
            Win32_ParallelPort, // 并口
            Win32_SerialPort, // 串口
            Win32_SerialPortConfiguration, // 串口配置
            Win32_SoundDevice, // 多媒体设置，一般指声卡。
            Win32_SystemSlot, // 主板插槽 (ISA & PCI & AGP)
            Win32_USBController, // USB 控制器
            Win32_NetworkAdapter, // 网络适配器
            Win32_NetworkAdapterConfiguration, // 网络适配器设置
            Win32_Printer, // 打印机
            Win32_PrinterConfiguration, // 打印机设置
            Win32_PrintJob, // 打印机任务
            Win32_TCPIPPrinterPort, // 打印机端口
            Win32_POTSModem, // MODEM
            Win32_POTSModemToSerialPort, // MODEM 端口
            Win32_DesktopMonitor, // 显示器
            Win32_DisplayConfiguration, // 显卡
            Win32_DisplayControllerConfiguration, // 显卡设置
            Win32_VideoController, // 显卡细节。
            Win32_VideoSettings, // 显卡支持的显示模式。

            // 操作系统

            Win32_TimeZone, // 时区
            Win32_SystemDriver, // 驱动程序
            Win32_DiskPartition, // 磁盘分区
            Win32_LogicalDisk, // 逻辑磁盘
            Win32_LogicalDiskToPartition, // 逻辑磁盘所在分区及始末位置。
            Win32_LogicalMemoryConfiguration, // 逻辑内存配置
            Win32_PageFile, // 系统页文件信息
            Win32_PageFileSetting, // 页文件设置
            Win32_BootConfiguration, // 系统启动配置
            Win32_ComputerSystem, // 计算机信息简要
            Win32_OperatingSystem, // 操作系统信息
            Win32_StartupCommand, // 系统自动启动程序
            Win32_Service, // 系统安装的服务
            Win32_Group, // 系统管理组
            Win32_GroupUser, // 系统组帐号
            Win32_UserAccount, // 用户帐号
            Win32_Process, // 系统进程
            Win32_Thread, // 系统线程
            Win32_Share, // 共享
            Win32_NetworkClient, // 已安装的网络客户端
            Win32_NetworkProtocol, // 已安装的网络协议
            Win32_PnPEntity
        }

        /// <summary>
        /// 通过WMI类查询硬件信息
        /// </summary>
        /// <param name="hardType">硬件类型</param>
        /// <param name="propKey">硬件信息关键字</param>
        /// <returns></returns>
        public static string[] MulGetHardwareInfo(HardwareEnum hardType, string propKey)
        {
            List<string> strs = new List<string>();
            try
            {
                // The enum value's name is concatenated into the query, such as "select * from
                // Win32_PnPEntity".
                using (var searcher = new ManagementObjectSearcher("select * from " + hardType))
                {
                    var hardInfos = searcher.Get();
                    foreach (var hardInfo in hardInfos)
                    {
                        // Devices whose property is null are skipped, so the result can have fewer
                        // entries than there are WMI objects.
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
                // Any exception during the query or enumeration gives an empty array rather than
                // propagating to the caller.
                return new string[0];
            }
            finally
            {
                strs = null;

            }
        }

        private void DateTransferForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs on every close path (cancel, error or completed transfer), so the port is
            // released whichever way the form ends.
            this.serial.Close();
        }
    }
}

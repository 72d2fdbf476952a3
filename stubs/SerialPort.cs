// Stand-in, compiled only off Windows: the instrument's serial line for Mono, whose own
// System.IO.Ports.SerialPort neither raises DataReceived nor opens a pseudo-terminal. It reads
// and writes the port's device file (PortName is its path) through libc; a background thread
// raises DataReceived when new bytes arrive, as on Windows. Only the members the programs call.
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

#if FLASHUPDATE
namespace FlashUpdate
#else
namespace 楼板数据处理软件
#endif
{
    public class SerialPort
    {
        private const int O_RDWR = 2, O_NOCTTY = 0x100, TCIFLUSH = 0, EINTR = 4;
        private const ulong FIONREAD = 0x541B;
        private const short POLLIN = 1;

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd { public int fd; public short events; public short revents; }

        [DllImport("libc", SetLastError = true)] private static extern int open(string path, int flags);
        [DllImport("libc")] private static extern int close(int fd);
        [DllImport("libc", SetLastError = true)] private static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc", SetLastError = true)] private static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc", SetLastError = true)] private static extern int poll([In, Out] PollFd[] fds, ulong count, int timeout);
        [DllImport("libc")] private static extern int ioctl(int fd, ulong request, out int value);
        [DllImport("libc")] private static extern int tcflush(int fd, int queue);

        private int fd = -1;
        private volatile bool running;
        private Thread watcher;

        public string PortName { get; set; } = "COM1";
        public int BaudRate { get; set; } = 9600;
        public Parity Parity { get; set; } = Parity.None;
        public int DataBits { get; set; } = 8;
        public StopBits StopBits { get; set; } = StopBits.One;
        public int ReceivedBytesThreshold { get; set; } = 1;
        public int ReadTimeout { get; set; } = -1;
        public Encoding Encoding { get; set; } = Encoding.ASCII;
        public bool IsOpen { get { return fd >= 0; } }

        public event SerialDataReceivedEventHandler DataReceived;

        public int BytesToRead
        {
            get
            {
                int count;
                if (fd < 0 || ioctl(fd, FIONREAD, out count) < 0)
                {
                    throw new InvalidOperationException("The port is closed.");
                }
                return count;
            }
        }

        public void Open()
        {
            if (fd >= 0)
            {
                throw new InvalidOperationException("The port is already open.");
            }
            fd = open(PortName, O_RDWR | O_NOCTTY);
            if (fd < 0)
            {
                throw new IOException("The port '" + PortName + "' does not exist.");
            }
            // 关闭期间到达的数据丢弃，如同真实串口
            tcflush(fd, TCIFLUSH);
            running = true;
            watcher = new Thread(Watch) { IsBackground = true };
            watcher.Start();
        }

        public void Close()
        {
            if (fd < 0)
            {
                return;
            }
            running = false;
            if (Thread.CurrentThread != watcher)
            {
                watcher.Join(2000);
            }
            close(fd);
            fd = -1;
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            if (fd < 0)
            {
                throw new InvalidOperationException("The port is closed.");
            }
            PollFd[] fds = { new PollFd { fd = fd, events = POLLIN } };
            byte[] data = new byte[count];
            Stopwatch watch = Stopwatch.StartNew();
            while (true)
            {
                // poll 和 read 被信号打断（EINTR，如 Mono 的垃圾回收）时按剩余时间重来
                int ready = poll(fds, 1, ReadTimeout < 0 ? -1 : Math.Max(0, ReadTimeout - (int)watch.ElapsedMilliseconds));
                if (ready == 0)
                {
                    throw new TimeoutException("The operation has timed out.");
                }
                int n = ready > 0 ? (int)read(fd, data, (IntPtr)count) : -1;
                if (n > 0)
                {
                    Buffer.BlockCopy(data, 0, buffer, offset, n);
                    return n;
                }
                if (n == 0 || Marshal.GetLastWin32Error() != EINTR)
                {
                    throw new IOException("Read failed on " + PortName);
                }
            }
        }

        public void Write(string text)
        {
            byte[] data = Encoding.GetBytes(text);
            Write(data, 0, data.Length);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            if (fd < 0)
            {
                throw new InvalidOperationException("The port is closed.");
            }
            while (count > 0)
            {
                byte[] data = new byte[count];
                Buffer.BlockCopy(buffer, offset, data, 0, count);
                int n = (int)write(fd, data, (IntPtr)count);
                if (n < 0 && Marshal.GetLastWin32Error() == EINTR)
                {
                    continue;
                }
                if (n < 0)
                {
                    throw new IOException("Write failed on " + PortName);
                }
                offset += n;
                count -= n;
            }
        }

        /// <summary>
        /// 后台线程：有新数据到达时触发 DataReceived
        /// </summary>
        private void Watch()
        {
            var args = (SerialDataReceivedEventArgs)typeof(SerialDataReceivedEventArgs)
                .GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance)[0]
                .Invoke(new object[] { SerialData.Chars });
            int seen = 0;
            while (running)
            {
                int count;
                ioctl(fd, FIONREAD, out count);
                SerialDataReceivedEventHandler handler = DataReceived;
                if (count > seen && handler != null)
                {
                    handler(this, args);
                    seen = running && ioctl(fd, FIONREAD, out count) == 0 ? count : 0;
                }
                else
                {
                    seen = count;
                    Thread.Sleep(10);
                }
            }
        }
    }
}

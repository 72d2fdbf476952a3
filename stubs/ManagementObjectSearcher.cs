// Stand-in, compiled only off Windows: the Plug and Play device list for Mono, whose own
// ManagementObjectSearcher.Get throws. For "select * from Win32_PnPEntity" it gives one device per
// symbolic link in the folder that PNP_DEVICES names (default /dev/serial/by-id) whose target
// exists: its Name is the link's name, a space and the target's path in parentheses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

#if FLASHUPDATE
namespace FlashUpdate
#else
namespace 楼板数据处理软件
#endif
{
    public class ManagementObjectSearcher : IDisposable
    {
        [DllImport("libc")] private static extern IntPtr realpath(string path, IntPtr resolved);
        [DllImport("libc")] private static extern void free(IntPtr pointer);

        private readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        public List<ManagementObject> Get()
        {
            List<ManagementObject> devices = new List<ManagementObject>();
            string folder = Environment.GetEnvironmentVariable("PNP_DEVICES") ?? "/dev/serial/by-id";
            if (!query.EndsWith(" Win32_PnPEntity") || !Directory.Exists(folder))
            {
                return devices;
            }
            foreach (string link in Directory.GetFileSystemEntries(folder))
            {
                IntPtr target = realpath(link, IntPtr.Zero);
                if (target != IntPtr.Zero)
                {
                    devices.Add(new ManagementObject(Path.GetFileName(link) + " (" + Marshal.PtrToStringAnsi(target) + ")"));
                    free(target);
                }
            }
            return devices;
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObject
    {
        public Dictionary<string, PropertyData> Properties = new Dictionary<string, PropertyData>();

        public ManagementObject(string name)
        {
            Properties["Name"] = new PropertyData { Value = name };
        }
    }

    public class PropertyData
    {
        public object Value;
    }
}

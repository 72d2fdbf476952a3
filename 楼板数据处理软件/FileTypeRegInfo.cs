using Microsoft.Win32;

namespace 楼板数据处理软件
{
    /// <summary>
    /// 文件注册信息
    /// </summary>
    public class FileTypeRegInfo
    {
        /// <summary>
        /// 扩展名
        /// </summary>
        public string ExtendName;

        /// <summary>
        /// 描述
        /// </summary>
        public string Description;

        /// <summary>
        /// 图标路径
        /// </summary>
        public string IconPath;

        /// <summary>
        /// 打开应用程序路径
        /// </summary>
        public string ExePath;

        /// <summary>
        /// 默认构造方法
        /// </summary>
        public FileTypeRegInfo()
        {
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="extendName">注册文件扩展名</param>
        public FileTypeRegInfo(string extendName)
        {
            // Only the extension is set here; Description, IconPath and ExePath stay null until
            // the caller assigns them.
            ExtendName = extendName;
        }
    }
}

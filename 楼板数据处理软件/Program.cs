/*
 * Joins the command-line arguments into one string and checks whether it names a file to open,
 * then runs Form1.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace 楼板数据处理软件
{
    static class Program
    {
        /// <summary> 
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string str = "";//定义字符变量
            PublicValue.DoubleClickSptdFilePath = "";
            // Joining with spaces and trimming rebuilds a path that arrived split at its spaces;
            // an existing file's full path is kept for Form1, and any other text replaces exeName.
            if (args != null && args.Length != 0)
            {
                for (int i = 0; i < args.Length; i++)
                {
                    str = str + " " + args[i];//把所有参数连接成字符串
                }
                str = str.Trim();//去除字符串首尾多余的空格
                //参数传入后（可能是从其他程序传递过来的，或者双击打开文件），检查文件是否存在,如果不存在则当程序来处理
                FileInfo fileInfo = new FileInfo(str);
                if (fileInfo.Exists)
                {
                    PublicValue.DoubleClickSptdFilePath = fileInfo.FullName;
                }
                else
                {
                    PublicValue.exeName = str.Trim();//去除多余的空格
                }

            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}

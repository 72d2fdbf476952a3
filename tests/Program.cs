using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Runs FlashUpdate's window in a process of its own, for the tests of its closing, which ends
    /// the process: "flash-close FILE" picks FILE with 选择文件 and closes the window;
    /// "flash-start" prints the path and the URL that the window has at start. Started with no arguments, as
    /// 软件更新 starts its download of this file, it leaves FILE.started beside itself.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                File.WriteAllText(typeof(Program).Assembly.Location + ".started", "");
                return 0;
            }
            Ui.Run(() =>
            {
                FlashUpdate.Form1 form = new FlashUpdate.Form1();
                form.Show();
                if (args[0] == "flash-close")
                {
                    Ui.FilePaths.Enqueue(args[1]);
                    Ui.Click(form, "btnFilePath");
                    form.Close();
                }
                Console.Write(Ui.Get<TextBox>(form, "txtBoxFliePath").Text + "|" + FlashUpdate.Form1.url);
            });
            return 0;
        }

        /// <summary>Runs this program with the arguments and the temporary folder given; returns what it printed.</summary>
        public static string RunSelf(string tempDir, params string[] args)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + typeof(Program).Assembly.Location + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            info.EnvironmentVariables["TMPDIR"] = tempDir;
            using (Process process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode == 0 ? output : "exit " + process.ExitCode;
            }
        }
    }
}

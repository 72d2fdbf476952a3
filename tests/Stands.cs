/*
 * Starts python3 scripts from stubs/ as child processes, and each constructor returns only once
 * its script has written a first line to standard output. Instrument points PNP_DEVICES, for this
 * process too, at a new empty folder that it also passes to the script. Server finds a free port
 * before starting its script, and Make runs the same script with --no-serve and waits for it to
 * exit. Dispose kills a script that is still running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Tests
{
    /// <summary>A python3 stand-in from stubs/, run as a process of its own for one test.</summary>
    public sealed class Stand : IDisposable
    {
        private readonly Process process;

        public Stand(string script, string arguments)
        {
            process = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(Ui.Root, "stubs", script) + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            // Standard error is drained in the background, so a script that writes much to it does
            // not stall on a full pipe.
            process.BeginErrorReadLine();
            // Blocks until the script's first line arrives; null means its output closed first, as
            // when it exits at once.
            string line = process.StandardOutput.ReadLine();
            if (line == null)
            {
                throw new InvalidOperationException(script + " did not start");
            }
        }

        public static string TempDir()
        {
            // Eight hex digits of a new GUID, such as "t" followed by "3f9a0c21".
            string dir = Path.Combine(Path.GetTempPath(), "t" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>The simulated instrument, linked in a fresh PNP_DEVICES folder.</summary>
        public static Stand Instrument(string arguments)
        {
            string devices = TempDir();
            Environment.SetEnvironmentVariable("PNP_DEVICES", devices);
            return new Stand("instrument.py", "--devices " + devices + " " + arguments);
        }

        /// <summary>The update server on a free port; returns its URL in url.</summary>
        public static Stand Server(string root, string arguments, out string url)
        {
            // Port 0 lets the system pick a free port. The listener is stopped right after, so the
            // script can bind that port itself.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            url = "http://127.0.0.1:" + port;
            return new Stand("update_server.py", root + " --port " + port + " " + arguments);
        }

        /// <summary>Makes the update server's folder anew, as the served one changes.</summary>
        public static void Make(string root, string arguments)
        {
            Process.Start("python3", "\"" + Path.Combine(Ui.Root, "stubs", "update_server.py") + "\" " + root + " --no-serve " + arguments).WaitForExit();
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                process.Kill();
                process.WaitForExit();
            }
            Thread.Sleep(100);
        }
    }
}

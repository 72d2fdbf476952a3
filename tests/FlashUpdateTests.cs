using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FlashUpdate;
using Xunit;
using Settings = FlashUpdate.Properties.Settings;

namespace Tests
{
    public class FlashUpdateTests
    {
        private static Form1 Start()
        {
            Form1 form = new Form1();
            form.Show();
            return form;
        }

        private static string MakeBin(string dir, string name, int size)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, Enumerable.Range(0, size).Select(i => (byte)(i * 31 + i / 256)).ToArray());
            return path;
        }

        [Fact]
        public void StartShowsSavedPathAndVersion()
        {
            string bin = MakeBin(Stand.TempDir(), "a.bin", 10);
            Ui.Run(() =>
            {
                Settings.Default.path = bin;
                Form1 form = Start();
                Assert.Equal("仪器升级软件-v1.2.4", form.Text);
                Assert.Equal(bin, Ui.Get<TextBox>(form, "txtBoxFliePath").Text);
                Assert.Equal("手动升级", Ui.Get<Button>(form, "btnUpdate").Text);
                Assert.NotNull(form.Icon);
                form.Hide();
            });
        }

        [Fact]
        public void ManualUpgradeSendsFileByYmodem()
        {
            string dir = Stand.TempDir();
            string received = Path.Combine(dir, "received");
            string bin = MakeBin(dir, "fw.bin", 5000);
            using (Stand.Instrument("--update-dir " + received))
            {
                Ui.Run(() =>
                {
                    Form1 form = Start();
                    Form1.filePath = bin;
                    int bar = -1;
                    Ui.OnForm(f => { if (f.GetType().Name == "MessageBoxForm") bar = Ui.Get<ProgressBar>(form, "DownloadProgressBar").Value; return false; });
                    Ui.Click(form, "btnUpdate");
                    Ui.Pump(() => Ui.Messages.Count > 0, 30);
                    Assert.Equal(new[] { "升级成功" }, Ui.Messages);
                    Assert.Equal(100, bar);
                    form.Hide();
                });
                Assert.Equal(File.ReadAllBytes(bin), File.ReadAllBytes(Path.Combine(received, "fw.bin")));
            }
        }
    }
}

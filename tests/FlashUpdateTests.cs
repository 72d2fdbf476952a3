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
                    Ui.FilePaths.Enqueue(bin);
                    Ui.Click(form, "btnFilePath");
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

        [Fact]
        public void UpgradeFailsWhenReceiverNeverAnswers()
        {
            string bin = MakeBin(Stand.TempDir(), "fw.bin", 2000);
            using (Stand.Instrument(""))
            {
                Ui.Run(() =>
                {
                    Form1 form = Start();
                    Ui.FilePaths.Enqueue(bin);
                    Ui.Click(form, "btnFilePath");
                    Ui.Click(form, "btnUpdate");
                    Ui.Pump(() => Ui.Messages.Count > 0, 30);
                    Assert.Equal(new[] { "升级失败" }, Ui.Messages);
                    Assert.Equal("手动升级", Ui.Get<Button>(form, "btnUpdate").Text);
                    form.Hide();
                });
            }
        }

        [Fact]
        public void UpgradeWithoutInstrumentSaysSo()
        {
            string bin = MakeBin(Stand.TempDir(), "fw.bin", 10);
            Environment.SetEnvironmentVariable("PNP_DEVICES", Stand.TempDir());
            Ui.Run(() =>
            {
                Form1 form = Start();
                Ui.FilePaths.Enqueue(bin);
                Ui.Click(form, "btnFilePath");
                Ui.Click(form, "btnUpdate");
                Assert.Equal(new[] { "没有发现仪器，请检查数据线连接！" }, Ui.Messages);
                Form1.filePath = bin + ".missing";
                Ui.Click(form, "btnUpdate");
                Assert.Equal("请选择有效的bin文件", Ui.Messages.Last());
                form.Hide();
            });
        }

        [Fact]
        public void SelectFileTakesOnlyBin()
        {
            string dir = Stand.TempDir();
            string bin = MakeBin(dir, "b.bin", 10);
            string txt = MakeBin(dir, "b.txt", 10);
            Ui.Run(() =>
            {
                Settings.Default.path = "";
                Form1 form = Start();
                Ui.FilePaths.Enqueue(txt);
                Ui.Click(form, "btnFilePath");
                Assert.Equal(new[] { "请选择正确文件" }, Ui.Messages);
                Assert.Equal("", Ui.Get<TextBox>(form, "txtBoxFliePath").Text);
                Ui.FilePaths.Enqueue(bin);
                Ui.Click(form, "btnFilePath");
                Assert.Equal(bin, Ui.Get<TextBox>(form, "txtBoxFliePath").Text);
                Assert.Equal("手动升级", Ui.Get<Button>(form, "btnUpdate").Text);
                form.Hide();
            });
        }

        [Fact]
        public void CheckUpdateComparesServerVersionThenUpgradesOnline()
        {
            string dir = Stand.TempDir();
            string root = Path.Combine(dir, "server");
            string received = Path.Combine(dir, "received");
            string firmware = MakeBin(dir, "new.bin", 3000);
            string url;
            using (Stand.Instrument("--model 0x60 --version 1.2.3 --update-dir " + received))
            using (Stand.Server(root, "--firmware calrenor-lb.bin=1.2.4=" + firmware, out url))
            {
                Ui.Run(() =>
                {
                    Form1 form = Start();
                    Form1.url = url;
                    Label tip = Ui.Get<Label>(form, "labAutoTip");
                    Ui.Click(form, "btnAuto");
                    Assert.Equal("发现新版本v1.2.4可以升级！", tip.Text);
                    Assert.Equal("在线升级", Ui.Get<Button>(form, "btnUpdate").Text);
                    Ui.Click(form, "btnUpdate");
                    Ui.Pump(() => Ui.Messages.Count > 0, 30);
                    Assert.Equal(new[] { "升级成功" }, Ui.Messages);
                    Assert.Equal(File.ReadAllBytes(firmware), File.ReadAllBytes(Path.Combine(received, "calrenor.bin")));

                    Stand.Make(root, "--firmware calrenor-lb.bin=1.2.3 --firmware zx-ytgj.bin=9.9.9");
                    Ui.Click(form, "btnAuto");
                    Assert.Equal("已经是最新版本！", tip.Text);

                    Stand.Make(root, "--firmware zx601-lb.bin=9.9.9");
                    Ui.Click(form, "btnAuto");
                    Assert.Equal("没有可用的更新！", tip.Text);

                    // the reply to ver arriving in two parts still gives version and .bin name
                    Stand.Make(root, "--firmware calrenor-lb.bin=1.2.4");
                    using (Stand.Instrument("--version 1.2.3 --bin calrenor-lb.bin --split 2"))
                    {
                        Ui.Click(form, "btnAuto");
                    }
                    Assert.Equal("发现新版本v1.2.4可以升级！", tip.Text);
                    form.Hide();
                });
            }
        }

        [Fact]
        public void ServerDialogSetsAndRestoresUrl()
        {
            Ui.Run(() =>
            {
                Form1 form = Start();
                Ui.OnForm<Server>(server =>
                {
                    Assert.Equal(Form1.url, Ui.Get<TextBox>(server, "txtBoxUrl").Text);
                    Ui.Get<TextBox>(server, "txtBoxUrl").Text = "http://127.0.0.1:9";
                    Ui.Click(server, "btnOK");
                });
                Ui.Click(form, "btnUrl");
                Settings.Default.Reload();
                Assert.Equal("http://127.0.0.1:9", Form1.url);
                Assert.Equal("http://127.0.0.1:9", Settings.Default.urlSet);

                string shown = null;
                Ui.OnForm<Server>(server =>
                {
                    Ui.Click(server, "btnDefault");
                    shown = Ui.Get<TextBox>(server, "txtBoxUrl").Text;
                    Ui.Click(server, "btnOK");
                });
                Ui.Click(form, "btnUrl");
                Assert.Equal("https://update-calrenor.example", shown);
                Assert.Equal(Form1.urlDefaut, Form1.url);
                form.Hide();
            });
        }

        [Fact]
        public void CloseSavesPathAndDeletesDownloads()
        {
            string dir = Stand.TempDir();
            string bin = MakeBin(dir, "new.bin", 10);
            File.WriteAllText(Path.Combine(dir, "ver.cfg"), "x");
            File.WriteAllText(Path.Combine(dir, "calrenor.bin"), "x");
            Assert.DoesNotContain("exit", Program.RunSelf(dir, "flash-close", bin));
            Assert.False(File.Exists(Path.Combine(dir, "ver.cfg")) || File.Exists(Path.Combine(dir, "calrenor.bin")));
            Assert.Equal(bin + "|https://update-calrenor.example", Program.RunSelf(dir, "flash-start"));
        }
    }
}

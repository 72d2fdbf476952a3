using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Printing;
using Microsoft.Win32;
using Xunit;
using 楼板数据处理软件;
using Form1 = 楼板数据处理软件.Form1;

namespace Tests
{
    /// <summary>
    /// Each test drives the real form through the Ui helpers and shares the static lists in
    /// PublicValue, so every test that reads them clears them first.
    /// </summary>
    public class PartTests
    {
        /// <summary>
        /// Each reading is allowed to be 5 above or 5 below SetValue, and readings are numbered
        /// from 0, so Member("A", 120, 118, 121) gives points 0 and 1.
        /// </summary>
        private static DataLBY Member(string name, int setValue, params int[] values)
        {
            return new DataLBY
            {
                Name = name, Type = "板", SetValue = setValue, Postive = 5, Negative = -5,
                Value = values.ToList(), Number = Enumerable.Range(0, values.Length).ToList(),
            };
        }

        /// <summary>The instrument's reply to data, framed as issue 6 and the simulator give it.</summary>
        private static List<byte> Encode(params DataLBY[] members)
        {
            // Each record is an 18-byte head (count, index, 8-byte name, type byte plus a zero,
            // SetValue, sum) followed by 2 bytes per reading, so 3 readings give 24 bytes.
            List<byte> records = new List<byte>();
            for (int i = 0; i < members.Length; i++)
            {
                DataLBY m = members[i];
                records.AddRange(BitConverter.GetBytes((short)m.Value.Count).Concat(BitConverter.GetBytes((short)i)));
                records.AddRange(Encoding.UTF8.GetBytes(m.Name.PadRight(8, '\0')));
                // Type is stored as its position in "梁板柱", so 梁 is 0, 板 is 1 and 柱 is 2.
                records.AddRange(new byte[] { (byte)"梁板柱".IndexOf(m.Type), 0 });
                records.AddRange(BitConverter.GetBytes((short)m.SetValue).Concat(BitConverter.GetBytes((short)m.Value.Sum())));
                records.AddRange(m.Value.SelectMany(v => BitConverter.GetBytes((short)v)));
            }
            // The first frame carries only the total record length and the member count, as two
            // 4-byte ints, so it is always 13 bytes long.
            List<byte> reply = Frame(1, BitConverter.GetBytes(records.Count).Concat(BitConverter.GetBytes(members.Length)));
            // Records are cut into 50-byte data frames regardless of where one record ends, so a
            // record can run across two frames.
            for (int start = 0; start < records.Count; start += 50)
            {
                reply.AddRange(Frame(2, records.Skip(start).Take(50)));
            }
            return reply;
        }

        private static List<byte> Frame(byte kind, IEnumerable<byte> payload)
        {
            // A frame is 55 AA, its kind, the payload length and the payload, then the low byte of
            // the payload sum as checksum.
            List<byte> frame = new List<byte> { 0x55, 0xAA, kind, (byte)payload.Count() };
            frame.AddRange(payload);
            frame.Add((byte)payload.Sum(b => b));
            return frame;
        }

        private static string Show(IEnumerable<DataLBY> members)
        {
            // Names are trimmed of '\0' because names read back from the instrument keep their
            // 8-byte padding.
            return string.Join(";", members.Select(m => m.Name.TrimEnd('\0') + "," + m.Type + "," + m.SetValue + "," + string.Join(" ", m.Value)));
        }

        private static Form1 Start(params DataLBY[] members)
        {
            // The path is cleared so that Form1_Load does not open a file left over from another
            // test.
            PublicValue.DoubleClickSptdFilePath = "";
            PublicValue.listData.Clear();
            PublicValue.listData.AddRange(members);
            Form1 form = new Form1();
            form.Show();
            // ShowDataList is private, so reflection is used to fill the list and select the first
            // member.
            typeof(Form1).GetMethod("ShowDataList", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { 0 });
            return form;
        }

        private static string[] Items(Form1 form)
        {
            return Ui.Get<CheckedListBox>(form, "chkListData").Items.Cast<string>().Select(s => s.TrimEnd('\0')).ToArray();
        }

        [Fact]
        public void DataPassRateCountsBothBoundsInclusive()
        {
            // 115 and 125 sit exactly on the bounds and count as passing, while 114 and 126 fail,
            // so 8 of the 10 readings pass.
            Assert.Equal("80.00%", Form1.DataPassRate(Member("A", 120, 115, 125, 114, 126, 120, 120, 120, 120, 120, 120)));
        }

        [Fact]
        public void AddProjectChecksNameThenAddsMember()
        {
            Ui.Run(() =>
            {
                Form1 form = Start();
                Ui.OnForm<AddProject>(add =>
                {
                    Ui.Get<TextBox>(add, "txtBoxProjName").Text = "";
                    Ui.Click(add, "btnOK");
                    Ui.Get<TextBox>(add, "txtBoxProjName").Text = "B1";
                    Ui.Get<TextBox>(add, "txtBoxNum").Text = "3";
                    Ui.Click(add, "btnOK");
                });
                // The first OK with an empty name must only show the message, and the second adds
                // one member, which becomes index 0 (Count - 1).
                Ui.ClickTool(form, "btnAdd");
                Assert.Equal(new[] { "构件名称不能为空！" }, Ui.Messages);
                Assert.Equal(new[] { "B1" }, Items(form));
                Assert.Equal(0, Ui.Get<CheckedListBox>(form, "chkListData").SelectedIndex);
                Assert.Equal("B1,梁,120,120 120 120", Show(PublicValue.listData));
                form.Hide();
            });
        }

        [Fact]
        public void ChartClickHighlightsPoint()
        {
            Ui.Run(() =>
            {
                Form1 form = Start(Member("C1", 120, 110, 115, 121, 118, 125));
                Panel chart = Ui.Get<Panel>(form, "panChart");
                chart.Refresh();
                Assert.Equal(5, DrawCoordinate.listPoints.Count);
                System.Drawing.Point point = DrawCoordinate.listPoints[3];
                typeof(Form1).GetMethod("panChart_MouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { chart, new MouseEventArgs(MouseButtons.Left, 1, point.X + DrawCoordinate.movesX, point.Y + 2, 0) });
                Assert.Equal("测点号：003    厚度：118 mm", Ui.Get<Label>(form, "labPoint").Text);
                Assert.Equal(3, Ui.Get<int>(form, "selectIndex"));
                form.Hide();
            });
        }

        [Fact]
        public void SaveThenOpenGivesSameMembers()
        {
            string path = Path.Combine(Stand.TempDir(), "a.sptd");
            DataLBY[] members = { Member("S1", 120, 118, 121), Member("S2", 150, 149, 160, 151) };
            Ui.Run(() =>
            {
                Form1 form = Start(members);
                Ui.FilePaths.Enqueue(path);
                Ui.ClickTool(form, "btnSave");
                PublicValue.listData.Clear();
                Ui.FilePaths.Enqueue(path);
                Ui.ClickTool(form, "btnOpen");
                Assert.Equal(Show(members), Show(PublicValue.listData));
                Assert.Equal(new[] { "S1", "S2" }, Items(form));
                form.Hide();
            });
        }

        [Fact]
        public void StartWithFileArgumentShowsItsMembersAndRegistersType()
        {
            string path = Path.Combine(Stand.TempDir(), "b.sptd");
            Ui.Run(() =>
            {
                Form1 form = Start(Member("F1", 120, 118), Member("F2", 120, 122));
                form.SaveDataFile(path);
                form.Hide();
                PublicValue.listData.Clear();
                string[] shown = null;
                Ui.OnForm<Form1>(main => { shown = Items(main); main.Close(); });
                // Main is started with the file as its argument, as when a .sptd file is
                // double-clicked, and the handler closes the window so that Main returns.
                typeof(Form1).Assembly.GetType("楼板数据处理软件.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { new[] { path } });
                Assert.Equal(new[] { "F1", "F2" }, shown);
            });
            // Form1_Load writes these keys under the current user every time it loads.
            Assert.Equal("sptdfile", Registry.CurrentUser.OpenSubKey(@"Software\Classes\.sptd").GetValue(""));
            Assert.EndsWith("板厚检测分析软件.exe\" \"%1\"", (string)Registry.CurrentUser.OpenSubKey(@"Software\Classes\sptdfile\shell\open\command").GetValue(""));
        }

        [Theory]
        [InlineData(3)]
        [InlineData(16)]
        [InlineData(3, 10)]
        public void DataRecoveryReadsTotalsAroundOneFrame(params int[] counts)
        {
            DataLBY[] members = counts.Select((n, i) => Member("M" + i, 100 + i, Enumerable.Range(90, n).ToArray())).ToArray();
            // This makes type byte 2 appear in the data.
            members[0].Type = "柱";
            Ui.Run(() =>
            {
                PublicValue.listData.Clear();
                DateTransferForm.DataRecovery(Encode(members));
                Assert.Empty(Ui.Messages);
                Assert.Equal(Show(members), Show(PublicValue.listData));
            });
        }

        [Fact]
        public void DataRecoveryRefusesBadFrames()
        {
            Ui.Run(() =>
            {
                List<byte> badHeader = Encode(Member("M", 100, 1, 2, 3));
                // This turns the first frame's kind from 1 into 2.
                badHeader[2] = 0x02;
                List<byte> badChecksum = Encode(Member("M", 100, Enumerable.Range(1, 30).ToArray()));
                // The 13-byte first frame plus the data frame's 4-byte head and 50-byte payload
                // puts index 67 on the first data frame's checksum.
                badChecksum[13 + 54] ^= 1;
                PublicValue.listData.Clear();
                DateTransferForm.DataRecovery(badHeader);
                DateTransferForm.DataRecovery(badChecksum);
                // The messages come asynchronously, so the test waits until both have arrived.
                Ui.Pump(() => Ui.Messages.Count == 2);
                Assert.Equal(new[] { "数据错误！", "数据错误！" }, Ui.Messages);
                Assert.Empty(PublicValue.listData);
            });
        }

        private static Stand Instrument(DataLBY[] members)
        {
            string data = Path.Combine(Stand.TempDir(), "data.txt");
            File.WriteAllLines(data, members.Select(m => m.Name + " " + m.Type + " " + m.SetValue + " " + string.Join(" ", m.Value)));
            return Stand.Instrument("--data " + data);
        }

        /// <summary>
        /// "HD000001" fills the 8-byte name field with no padding. HD2's 20 readings make a 58-byte
        /// record that spans two frames.
        /// </summary>
        private static readonly DataLBY[] transferred =
        {
            Member("HD000001", 120, 118, 121, 119), Member("HD2", 150, Enumerable.Range(140, 20).ToArray()), Member("L3", 200, 201),
        };

        static PartTests()
        {
            // Member always sets 板, so type byte 0 is set here.
            transferred[2].Type = "梁";
        }

        [Fact]
        public void TransferBringsInstrumentMembersIntoWindow()
        {
            // the reply is handled on the UI thread: controls refuse other threads, as under a debugger
            Control.CheckForIllegalCrossThreadCalls = true;
            try
            {
                using (Instrument(transferred))
                {
                    Ui.Run(() =>
                    {
                        Form1 form = Start(Member("OLD", 120, 120));
                        Ui.OnForm<DateTransferForm>(transfer => Ui.Click(transfer, "btnStartTrans"));
                        Ui.ClickTool(form, "btnTransfer");
                        Assert.Empty(Ui.Messages);
                        Assert.Equal(Show(transferred), Show(PublicValue.listData));
                        Assert.Equal(new[] { "HD000001", "HD2", "L3" }, Items(form));
                        form.Hide();
                    });
                }
            }
            finally
            {
                // The flag is static and would affect every later test, so it is reset even when
                // the test fails.
                Control.CheckForIllegalCrossThreadCalls = false;
            }
        }

        [Fact]
        public void RawStorageWritesReplyAsHex()
        {
            string path = Path.Combine(Stand.TempDir(), "raw.txt");
            using (Instrument(transferred))
            {
                Ui.Run(() =>
                {
                    Form1 form = Start();
                    Ui.OnForm<DateTransferForm>(transfer =>
                    {
                        // Tab 1 asks for the raw reply instead of members, and the save dialog
                        // then gets the queued path.
                        Ui.Get<TabControl>(transfer, "tabCntrTransfer").SelectedIndex = 1;
                        Ui.Click(transfer, "btnStartTrans");
                    });
                    Ui.FilePaths.Enqueue(path);
                    Ui.ClickTool(form, "btnTransfer");
                    // Form1 clears the raw bytes after offering to save them.
                    Assert.Empty(PublicValue.listByteHex);
                    form.Hide();
                });
            }
            Assert.Equal(string.Join(" ", Encode(transferred).Select(b => b.ToString("X2"))), File.ReadAllText(path));
        }

        [Fact]
        public void TransferWithoutInstrumentSaysSo()
        {
            // The device list is pointed at a new, empty directory, so no instrument is found.
            Environment.SetEnvironmentVariable("PNP_DEVICES", Stand.TempDir());
            Ui.Run(() =>
            {
                Form1 form = Start();
                Ui.ClickTool(form, "btnTransfer");
                Assert.Equal(new[] { "没有发现仪器，请检查数据线连接！" }, Ui.Messages);
                form.Hide();
            });
        }

        [Fact]
        public void ReportRunsLongMemberOntoSecondPage()
        {
            Ui.Run(() =>
            {
                PublicValue.listChecked.Clear();
                PublicValue.listChecked.Add(Member("P1", 120, 118, 121, 119, 126, 120));
                PrintReport report = new PrintReport();
                report.NoDisplayPrintDialog();
                // P1's 5 readings fit on one page, and adding P2's 30 readings must push the
                // report onto a second page.
                Assert.Equal(1, Pages(report));
                PublicValue.listChecked.Add(Member("P2", 120, Enumerable.Range(100, 30).ToArray()));
                Assert.Equal(2, Pages(report));
                // readings that fill the first page up to the gap after them: the member is not printed again
                PageSettings page = report.PrintDoc.DefaultPageSettings;
                PublicValue.listChecked.Clear();
                PublicValue.listChecked.Add(Member("P3", 120, Enumerable.Range(100, (page.Bounds.Height - 2 * page.Margins.Top - 250) / 25).ToArray()));
                Assert.Equal(1, Pages(report));
            });
        }

        private static int Pages(PrintReport report)
        {
            // The preview controller renders the pages without a printer, and its page info gives
            // the page count.
            PreviewPrintController preview = new PreviewPrintController();
            report.PrintDoc.PrintController = preview;
            report.PrintDoc.Print();
            return preview.GetPreviewPageInfo().Length;
        }

        [Fact]
        public void PrintPreviewAndPrintCheckedMembers()
        {
            string pdfs = Environment.GetEnvironmentVariable("PDF_DIR");
            // One second is taken off the start time so that the PDF's write time, at file-system
            // precision, still falls after it.
            DateTime start = DateTime.Now.AddSeconds(-1);
            Ui.Run(() =>
            {
                Form1 form = Start(Member("PRINT1", 120, 118, 126), Member("SKIPPED", 120, 120), Member("PRINT2", 120, 121));
                CheckedListBox list = Ui.Get<CheckedListBox>(form, "chkListData");
                // Only items 0 and 2 are checked, so listChecked must hold PRINT1 and PRINT2 in
                // list order.
                list.SetItemChecked(0, true);
                list.SetItemChecked(2, true);
                bool previewed = false;
                Ui.OnForm<PrintPreviewDialog>(preview =>
                {
                    previewed = preview.PrintPreviewControl.Document != null;
                    preview.Close();
                });
                Ui.ClickTool(form, "btnPrintView");
                Assert.True(previewed);
                Assert.Equal(new[] { "PRINT1", "PRINT2" }, PublicValue.listChecked.Select(m => m.Name));
                // The print dialog runs as a DialogForm whose owner is the PrintDialog.
                // ClickAccept presses OK and returns true, so the predicate matches only that
                // form.
                Ui.OnForm(dialog => dialog.GetType().Name == "DialogForm" && Ui.Get<object>(dialog, "owner") is PrintDialog
                    && ClickAccept(Ui.Get<object>(dialog, "owner")));
                Ui.ClickTool(form, "btnPrint");
                form.Hide();
            });
            string pdf = null;
            // The PDF is only complete once "%%EOF" has been written.
            Ui.Run(() => Ui.Pump(() => (pdf = Directory.GetFiles(pdfs, "*.pdf").Where(f => File.GetLastWriteTime(f) > start)
                .Select(File.ReadAllText).FirstOrDefault(text => text.Contains("%%EOF"))) != null));
            // \b stops "/Pages" from matching, so both checked members must print on a single
            // page.
            Assert.Equal(1, System.Text.RegularExpressions.Regex.Matches(pdf, @"/Type\s*/Page\b").Count);
        }

        private static bool ClickAccept(object dialog)
        {
            Ui.Get<Button>(dialog, "accept_button").PerformClick();
            return true;
        }

        [Fact]
        public void SoftwareUpdateDownloadsThenStartsFile()
        {
            string dir = Stand.TempDir();
            string software = Path.Combine(dir, PublicValue.exeName);
            File.Copy(typeof(Program).Assembly.Location, software);
            string target = Path.Combine(Path.GetTempPath(), PublicValue.exeName);
            // Any old marker is removed, because otherwise the wait for ".started" would pass at
            // once.
            File.Delete(target + ".started");
            string url;
            using (Stand.Server(Path.Combine(dir, "server"), "--software " + software, out url))
            {
                Ui.Run(() =>
                {
                    Form1 form = Start();
                    // The URL is set after the form is created and before the click, because
                    // btnSoftUpdate_Click reads it when clicked.
                    楼板数据处理软件.Properties.Settings.Default.updateUrl = url + "/" + PublicValue.exeName;
                    string percent = null;
                    Ui.OnForm<DownloadForm>(download =>
                    {
                        Ui.Pump(() => Ui.Get<Button>(download, "btnUpdate").Enabled);
                        percent = Ui.Get<Label>(download, "labPercent").Text + " " + Ui.Get<Button>(download, "btnUpdate").Text;
                        Ui.Click(download, "btnUpdate");
                    });
                    Ui.ClickTool(form, "btnSoftUpdate");
                    Assert.Equal("100% 现在更新", percent);
                    Ui.Pump(() => File.Exists(target + ".started"));
                    form.Hide();
                });
            }
            Assert.Equal(File.ReadAllBytes(software), File.ReadAllBytes(target));
        }
    }
}

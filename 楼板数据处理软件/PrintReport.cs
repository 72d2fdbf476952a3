/*
 * Lays out and prints a report of the members held in PublicValue.listChecked, using one
 * PrintDocument whose BeginPrint and PrintPage handlers are wired in the constructor.
 * PrintDataView and PrintData first show a print dialog and continue only on OK, while PrintView
 * takes the printer defaults silently and goes straight to preview. BeginPrint resets the cursor
 * fields rows, dataN and first. Each PrintPage call then draws from that cursor until the page
 * fills, so a member split across pages carries over to the next page. Each member prints as a
 * name line, four two-column summary rows, a data label, a table header and one table row per
 * reading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace 楼板数据处理软件
{
    class PrintReport
    {
        /// <summary>
        /// The document behind every print and preview; this class attaches its handlers only to
        /// the one made in the constructor, so a document assigned through the setter gets none
        /// from here.
        /// </summary>
        private PrintDocument printDoc;
        public PrintDocument PrintDoc
        {
            set { printDoc = value; }
            get { return printDoc; }
        }

        /// <summary>
        /// Serves both as the preview control's zoom and as the factor that scales the preview
        /// window size, so 1.0 sizes the window close to the page bounds.
        /// </summary>
        private double printPreviewZoom = 1.0;
        public double PrintPreviewZoom
        {
            set { printPreviewZoom = value; }
            get { return printPreviewZoom; }
        }


        /// <summary>
        /// True until the report title has been drawn; BeginPrint sets it back, so the title
        /// appears only on the first page of each print or preview run.
        /// </summary>
        private bool first = true;

        //打印数据显示方法变量
        private string headerStr;
        public string HeaderStr
        {
            set { headerStr = value; }
            get { return headerStr; }
        }

        /// <summary>
        /// Position in the current member's line sequence: 0 is the name line, 1 to 8 the paired
        /// summary lines, 9 the data label, 10 the table header and 11 onward the readings.
        /// </summary>
        private int rows;
        private int currentPage = 1;
        /// <summary>
        /// Index into PublicValue.listChecked of the member being drawn; it keeps its value between
        /// PrintPage calls and advances only after a member's last reading.
        /// </summary>
        private int dataN;

        /// <summary>
        /// Summary lines of the current member, rebuilt only when rows is 0, so a member continued
        /// on a new page reuses the lines built on the earlier page.
        /// </summary>
        private List<string> strlist = new List<string>();

        /// <summary>
        /// Subscribing here means each run of the document first resets the cursor in
        /// printDoc_BeginPrint and then draws every page through SetupPrintPage.
        /// </summary>
        public PrintReport()
        {

            printDoc = new PrintDocument();
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);
            printDoc.PrintPage += new PrintPageEventHandler(SetupPrintPage);
            printDoc.DocumentName = "测厚数据";
        }

        /// <summary>
        /// Runs at the start of every print job, including each preview render, so a second
        /// preview, or a print after a preview, starts again from the first member with the title.
        /// </summary>
        private void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            //打印测厚数据初始化
            rows = 0;
            first = true;
            dataN = 0;
        }
        /// <summary>
        /// Shows the print dialog, which also copies the printer's orientation and paper size into
        /// printDoc, and only on OK opens a modal preview sized from the page bounds and zoom.
        /// </summary>
        public void PrintDataView()
        {
            printDoc.DocumentName = "测厚数据";
            if (DialogResult.OK == DisplayPrintDialog())
            {
                PrintPreviewDialog pdialog = new PrintPreviewDialog();
                pdialog.Document = printDoc;
                pdialog.UseAntiAlias = true;
                pdialog.Owner = null;
                pdialog.PrintPreviewControl.Zoom = PrintPreviewZoom;
                pdialog.Width = PreviewDisplayWidth();
                pdialog.Height = PreviewDisplayHeight();
                pdialog.Icon = 楼板数据处理软件.Properties.Resources.logo64;
                // ShowDialog blocks until the preview closes, so Dispose runs only after the user
                // is finished with it.
                pdialog.ShowDialog();
                pdialog.Dispose();
            }

        }
        /// <summary>
        /// Same preview as PrintDataView, but it takes the printer defaults through
        /// NoDisplayPrintDialog, so no dialog is shown and the user cannot cancel.
        /// </summary>
        public void PrintView()
        {
            printDoc.DocumentName = "测厚数据";
            NoDisplayPrintDialog();
            PrintPreviewDialog pdialog = new PrintPreviewDialog();
            pdialog.Document = printDoc;
            pdialog.UseAntiAlias = true;
            pdialog.Owner = null;
            pdialog.PrintPreviewControl.Zoom = PrintPreviewZoom;
            pdialog.Width = PreviewDisplayWidth();
            pdialog.Height = PreviewDisplayHeight();
            pdialog.Icon = 楼板数据处理软件.Properties.Resources.logo64;
            pdialog.ShowDialog();
            pdialog.Dispose();

        }
        /// <summary>
        /// Sends the document straight to the printer chosen in the dialog, with no preview; a
        /// cancelled dialog prints nothing.
        /// </summary>
        public void PrintData()
        {
            if (DialogResult.OK == DisplayPrintDialog())
            {
                printDoc.Print();
            }

        }
        /// <summary>
        /// Copies the printer's default orientation and paper size into printDoc before the dialog
        /// opens, then returns the user's choice; the dialog is disposed first, so callers get only
        /// the result.
        /// </summary>
        public DialogResult DisplayPrintDialog()
        {
            PrintDialog dialog = new PrintDialog();
            dialog.UseEXDialog = true;
            dialog.AllowPrintToFile = false;
            dialog.ShowHelp = true;
            dialog.ShowNetwork = true;

            dialog.Document = printDoc;

            printDoc.DefaultPageSettings.Landscape = dialog.PrinterSettings.DefaultPageSettings.Landscape;
            printDoc.DefaultPageSettings.PaperSize = new PaperSize(dialog.PrinterSettings.DefaultPageSettings.PaperSize.PaperName,
                                               dialog.PrinterSettings.DefaultPageSettings.PaperSize.Width,
                                               dialog.PrinterSettings.DefaultPageSettings.PaperSize.Height);

            DialogResult result = dialog.ShowDialog();
            dialog.Dispose();
            return result;
        }
        /// <summary>
        /// Applies the same printer defaults as DisplayPrintDialog without showing anything, for
        /// callers that preview without asking the user.
        /// </summary>
        public void NoDisplayPrintDialog()
        {
            PrintDialog dialog = new PrintDialog();
            dialog.UseEXDialog = true;
            dialog.AllowPrintToFile = false;
            dialog.ShowHelp = true;
            dialog.ShowNetwork = true;

            dialog.Document = printDoc;

            printDoc.DefaultPageSettings.Landscape = dialog.PrinterSettings.DefaultPageSettings.Landscape;
            printDoc.DefaultPageSettings.PaperSize = new PaperSize(dialog.PrinterSettings.DefaultPageSettings.PaperSize.PaperName,
                                               dialog.PrinterSettings.DefaultPageSettings.PaperSize.Width,
                                               dialog.PrinterSettings.DefaultPageSettings.PaperSize.Height);
            dialog.Dispose();
        }

        /// <summary>
        /// Preview window width is the page bounds width plus three times HardMarginY, times the
        /// zoom; width 827 with margin 20 at zoom 1.0 gives (827 + 60) * 1.0 = 887.
        /// </summary>
        private int PreviewDisplayWidth()
        {
            return (Int32)((printDoc.DefaultPageSettings.Bounds.Width + (3 * printDoc.DefaultPageSettings.HardMarginY)) * PrintPreviewZoom);
        }

        /// <summary>
        /// Height is built the same way from the bounds height and HardMarginX; the Int32 cast
        /// drops any fraction, so 886.5 becomes 886.
        /// </summary>
        private int PreviewDisplayHeight()
        {
            return (Int32)((printDoc.DefaultPageSettings.Bounds.Height + (3 * printDoc.DefaultPageSettings.HardMarginX)) * PrintPreviewZoom);
        }

        /// <summary>
        /// Draws one page starting from the cursor kept in rows and dataN. It stops as soon as
        /// another 25-unit line would pass Bounds.Height - T, and sets HasMorePages so the next
        /// call picks up where this one left off.
        /// </summary>
        private void SetupPrintPage(object sender, PrintPageEventArgs e)
        {
            PageSettings pageSetting = printDoc.DefaultPageSettings;

            //L,T,R,B是四个坐标
            int L = pageSetting.Margins.Left;
            int R = pageSetting.Margins.Right;

            // Right edge of the area used; full-width text boxes run from L to this edge.
            int width = pageSetting.Bounds.Width - R;

            int T = pageSetting.Margins.Top;

            int B = pageSetting.Margins.Bottom;

            //位置计算变量
            int top = 0;


            //即此打印页面的顶高度计算
            top += T;
            // Leaves 15 units of space below the top margin before the first line.
            top += 15;

            //调节页面的背景白和页面边框黑
            e.Graphics.Clear(Color.White);
            Pen borderPen = new Pen(Color.Black);
            borderPen.Width = 2;
            borderPen.LineJoin = System.Drawing.Drawing2D.LineJoin.Bevel;

            //设置文本居中显示
            StringFormat centerFormat = new StringFormat();
            centerFormat.Alignment = StringAlignment.Center;
            centerFormat.LineAlignment = StringAlignment.Center;
            centerFormat.FormatFlags = StringFormatFlags.NoWrap;

            if (first)
            {
                // The title box spans L to the right edge, and the title takes 35 units including
                // the gap below it.
                RectangleF textBoundBox = new RectangleF(L, top, width - L, 30);
                e.Graphics.DrawString("非金属板厚度测试仪测量数据结果",
                    new Font("宋体", 14, FontStyle.Bold), Brushes.Black, textBoundBox, centerFormat);
                top += 35;
                first = false;
            }
            StringFormat leftFormat = new StringFormat();
            leftFormat.Alignment = StringAlignment.Near;
            leftFormat.LineAlignment = StringAlignment.Center;
            leftFormat.FormatFlags = StringFormatFlags.NoWrap;

            // Each pass draws what is left of one member; a break leaves rows and dataN where the
            // page filled, so the next page resumes there.
            while (dataN < PublicValue.listChecked.Count)
            {
                DataLBY tmpData = PublicValue.listChecked[dataN];
                // Fills strlist at the member's first line; the blocks below read their lines by
                // rows, so the order of this list decides which fields share a row.
                if (rows == 0)
                {
                    strlist.Clear();
                    strlist.Add("构件名称(描述信息)：" + tmpData.Name + "(" + tmpData.Instruction + ")");
                    // The average is truncated to int before printing, so 119.8 shows as 119.
                    strlist.Add("平均值：" + ((int)tmpData.Value.Average()).ToString() + " mm");
                    strlist.Add("允许最大偏差：" + tmpData.Postive.ToString() + " mm");
                    strlist.Add("设计值：" + tmpData.SetValue.ToString() + " mm");
                    strlist.Add("允许最小偏差：" + tmpData.Negative.ToString() + " mm");
                    strlist.Add("测点数：" + tmpData.Value.Count.ToString());
                    strlist.Add("厚度最大值：" + tmpData.Value.Max().ToString() + " mm");
                    strlist.Add("合格率：" + Form1.DataPassRate(tmpData));
                    strlist.Add("厚度最小值：" + tmpData.Value.Min().ToString() + " mm");
                    strlist.Add("测量数据：(单位mm)");
                    RectangleF textBoundBox = new RectangleF(L, top, width, 30);
                    e.Graphics.DrawString(strlist[rows],
                        new Font("宋体", 12, FontStyle.Bold), Brushes.Black, textBoundBox, leftFormat);
                    top += 25;
                    rows++;
                    // Each of these checks asks whether one more 25-unit line still fits above
                    // Bounds.Height - T; if not, the page ends here and rows already points at the
                    // next line.
                    if (top + 25 > pageSetting.Bounds.Height - T)
                    {
                        currentPage++;
                        top = T + 10;
                        e.HasMorePages = true;
                        break;
                    }
                }

                if (rows == 1)
                {
                    RectangleF textBoundBox = new RectangleF(L, top, width / 2, 30);
                    e.Graphics.DrawString(strlist[rows],
                        new Font("宋体", 12), Brushes.Black, textBoundBox, leftFormat);
                    rows++;
                    textBoundBox = new RectangleF(pageSetting.Bounds.Width / 2, top, width / 2, 30);
                    e.Graphics.DrawString(strlist[rows],
                        new Font("宋体", 12), Brushes.Black, textBoundBox, leftFormat);
                    top += 25;
                    rows++;
                    if (top + 25 > pageSetting.Bounds.Height - T)
                    {
                        currentPage++;
                        top = T + 10;
                        e.HasMorePages = true;
                        break;
                    }
                }

                if (rows == 3)
                {
                    RectangleF textBoundBox = new RectangleF(L, top, width / 2, 30);
                    e.Graphics.DrawString(strlist[rows],
                        new Font("宋体", 12), Brushes.Black, textBoundBox, leftFormat);
                    rows++;
                    textBoundBox = new RectangleF(pageSetting.Bounds.Width / 2, top, width / 2, 30);
                    e.Graphics.DrawString(strlist[rows],
                        new Font("宋体", 12), Brushes.Black, textBoundBox, leftFormat);
                    top += 25;
                    rows++;
                    if (top + 25 > pageSetting.Bounds.Height - T)
                    {
                        currentPage++;
                        top = T + 10;
                        e.HasMorePages = true;
                        break;
                    }
                }

                if (rows == 5)
                {
                    RectangleF textBoundBox = new RectangleF(L, top, width / 2, 30);
                    e.Graphics.DrawString(strlist[rows],
                        new Font("宋体", 12), Brushes.Black, textBoundBox, leftFormat);
                    rows++;
                    textBoundBox = new RectangleF(pageSetting.Bounds.Width / 2, top, width / 2, 30);
                    e.Graphics.DrawString(strlist[rows],
                        new Font("宋体", 12), Brushes.Black, textBoundBox, leftFormat);
                    top += 25;
                    rows++;
                    if (top + 25 > pageSetting.Bounds.Height - T)
                    {
                        currentPage++;
                        top = T + 10;
                        e.HasMorePages = true;
                        break;
                    }
                }

                if (rows == 7)
                {
                    RectangleF textBoundBox = new RectangleF(L, top, width / 2, 30);
                    e.Graphics.DrawString(strlist[rows],
                        new Font("宋体", 12), Brushes.Black, textBoundBox, leftFormat);
                    rows++;
                    textBoundBox = new RectangleF(pageSetting.Bounds.Width / 2, top, width / 2, 30);
                    e.Graphics.DrawString(strlist[rows],
                        new Font("宋体", 12), Brushes.Black, textBoundBox, leftFormat);
                    top += 25;
                    rows++;
                    if (top + 25 > pageSetting.Bounds.Height - T)
                    {
                        currentPage++;
                        top = T + 10;
                        e.HasMorePages = true;
                        break;
                    }
                }

                if (rows == 9)
                {
                    RectangleF textBoundBox = new RectangleF(L, top, width / 2, 30);
                    e.Graphics.DrawString(strlist[rows],
                        new Font("宋体", 12), Brushes.Black, textBoundBox, leftFormat);
                    top += 25;
                    rows++;
                    if (top + 25 > pageSetting.Bounds.Height - T)
                    {
                        currentPage++;
                        top = T + 10;
                        e.HasMorePages = true;
                        break;
                    }
                }



                // Each table cell is 104 by 25 units, so the six columns make a table 624 units
                // wide starting at L.
                SizeF sizebox = new SizeF(104, 25);
                int left;
                RectangleF rectf;
                Rectangle rect;


                // The header is drawn once per member; if the page fills right after it, the next
                // page goes on with the readings and does not repeat the header.
                if (rows == 10)
                {
                    left = L;
                    // Text sits 3 units below the top of its cell border, which starts at top.
                    rectf = new RectangleF(left, top + 3, sizebox.Width, sizebox.Height);
                    rect = new Rectangle(left, top, (int)sizebox.Width, (int)sizebox.Height);
                    e.Graphics.DrawString("序号", new Font("宋体", 12, FontStyle.Bold),
                        Brushes.Black, rectf, centerFormat);
                    e.Graphics.DrawRectangle(Pens.Black, rect);
                    left += (int)sizebox.Width;

                    rectf = new RectangleF(left, top + 3, sizebox.Width, sizebox.Height);
                    rect = new Rectangle(left, top, (int)sizebox.Width, (int)sizebox.Height);
                    e.Graphics.DrawString("测点号", new Font("宋体", 12, FontStyle.Bold),
                        Brushes.Black, rectf, centerFormat);
                    e.Graphics.DrawRectangle(Pens.Black, rect);
                    left += (int)sizebox.Width;

                    rectf = new RectangleF(left, top + 3, sizebox.Width, sizebox.Height);
                    rect = new Rectangle(left, top, (int)sizebox.Width, (int)sizebox.Height);
                    e.Graphics.DrawString("厚度值", new Font("宋体", 12, FontStyle.Bold),
                        Brushes.Black, rectf, centerFormat);
                    e.Graphics.DrawRectangle(Pens.Black, rect);
                    left += (int)sizebox.Width;

                    rectf = new RectangleF(left, top + 3, sizebox.Width, sizebox.Height);
                    rect = new Rectangle(left, top, (int)sizebox.Width, (int)sizebox.Height);
                    e.Graphics.DrawString("偏差", new Font("宋体", 12, FontStyle.Bold),
                        Brushes.Black, rectf, centerFormat);
                    e.Graphics.DrawRectangle(Pens.Black, rect);
                    left += (int)sizebox.Width;

                    rectf = new RectangleF(left, top + 3, sizebox.Width, sizebox.Height);
                    rect = new Rectangle(left, top, (int)sizebox.Width, (int)sizebox.Height);
                    e.Graphics.DrawString("相对偏差", new Font("宋体", 12, FontStyle.Bold),
                        Brushes.Black, rectf, centerFormat);
                    e.Graphics.DrawRectangle(Pens.Black, rect);
                    left += (int)sizebox.Width;

                    rectf = new RectangleF(left, top + 3, sizebox.Width, sizebox.Height);
                    rect = new Rectangle(left, top, (int)sizebox.Width, (int)sizebox.Height);
                    e.Graphics.DrawString("合格", new Font("宋体", 12, FontStyle.Bold),
                        Brushes.Black, rectf, centerFormat);
                    e.Graphics.DrawRectangle(Pens.Black, rect);
                    left += (int)sizebox.Width;

                    top += (int)sizebox.Height;
                    rows++;
                    if (top + 25 > pageSetting.Bounds.Height - T)
                    {
                        currentPage++;
                        top = T + 10;
                        e.HasMorePages = true;
                        break;
                    }
                }

                // Maps the line cursor back to a reading index: rows 11 is reading 0, and a page
                // that filled after reading 4 left rows at 16, so the next page starts at reading
                // 5.
                for (int r = rows - 11; r < tmpData.Value.Count; r++)
                {
                    left = L;
                    rectf = new RectangleF(left, top + 3, sizebox.Width, sizebox.Height);
                    rect = new Rectangle(left, top, (int)sizebox.Width, (int)sizebox.Height);
                    // The sequence column counts from 1 and does not depend on the stored point
                    // number.
                    e.Graphics.DrawString((r + 1).ToString(), new Font("宋体", 12),
                        Brushes.Black, rectf, centerFormat);
                    e.Graphics.DrawRectangle(Pens.Black, rect);
                    left += (int)sizebox.Width;

                    rectf = new RectangleF(left, top + 3, sizebox.Width, sizebox.Height);
                    rect = new Rectangle(left, top, (int)sizebox.Width, (int)sizebox.Height);
                    // Point numbers are padded to three digits, so 7 prints as 007.
                    e.Graphics.DrawString(tmpData.Number[r].ToString("000"),
                        new Font("宋体", 12), Brushes.Black, rectf, centerFormat);
                    e.Graphics.DrawRectangle(Pens.Black, rect);
                    left += (int)sizebox.Width;

                    rectf = new RectangleF(left, top + 3, sizebox.Width, sizebox.Height);
                    rect = new Rectangle(left, top, (int)sizebox.Width, (int)sizebox.Height);
                    e.Graphics.DrawString(tmpData.Value[r].ToString(),
                        new Font("宋体", 12), Brushes.Black, rectf, centerFormat);
                    e.Graphics.DrawRectangle(Pens.Black, rect);
                    left += (int)sizebox.Width;

                    rectf = new RectangleF(left, top + 3, sizebox.Width, sizebox.Height);
                    rect = new Rectangle(left, top, (int)sizebox.Width, (int)sizebox.Height);
                    // Deviation is the reading minus the design value; 125 against 120 prints 5.
                    e.Graphics.DrawString((tmpData.Value[r] - tmpData.SetValue).ToString(),
                        new Font("宋体", 12), Brushes.Black, rectf, centerFormat);
                    e.Graphics.DrawRectangle(Pens.Black, rect);
                    left += (int)sizebox.Width;

                    rectf = new RectangleF(left, top + 3, sizebox.Width, sizebox.Height);
                    rect = new Rectangle(left, top, (int)sizebox.Width, (int)sizebox.Height);
                    // Relative deviation in percent with two decimals; the difference is cast to
                    // double before dividing, so (125 - 120) / 120 * 100 prints 4.17%.
                    e.Graphics.DrawString(((double)(tmpData.Value[r] - tmpData.SetValue) / tmpData.SetValue * 100).ToString("0.00")  + "%",
                        new Font("宋体", 12), Brushes.Black, rectf, centerFormat);
                    e.Graphics.DrawRectangle(Pens.Black, rect);
                    left += (int)sizebox.Width;
                    rectf = new RectangleF(left, top + 3, sizebox.Width, sizebox.Height);
                    rect = new Rectangle(left, top, (int)sizebox.Width, (int)sizebox.Height);
                    // A reading passes when its deviation lies between Negative and Postive
                    // inclusive; with limits -5 and 5, a deviation of 5 passes and 6 fails.
                    if (tmpData.Value[r] - tmpData.SetValue <= tmpData.Postive &&
                        tmpData.Value[r] - tmpData.SetValue >= tmpData.Negative)
                    {
                        e.Graphics.DrawString("√",
                            new Font("宋体", 12), Brushes.Black, rectf, centerFormat);
                    }
                    else
                    {
                        e.Graphics.DrawString("×",
                            new Font("宋体", 12), Brushes.Black, rectf, centerFormat);
                    }
                    e.Graphics.DrawRectangle(Pens.Black, rect);
                    top += (int)sizebox.Height;
                    rows++;
                    if (top + 25 > pageSetting.Bounds.Height - T)
                    {
                        currentPage++;
                        top = T + 10;
                        e.HasMorePages = true;
                        break;
                    }
                }
                // A page filled inside the readings ends here; the next page goes on from rows.
                if (e.HasMorePages)
                {
                    break;
                }
                // Leaves a gap before the next member. rows returns to 0 and dataN moves on, so
                // the next member starts with its name line, on the next page if this one is full.
                top += 25;
                rows = 0;
                dataN++;
                // A break here after dataN++ on the last member still ends the job, because the
                // check below clears HasMorePages once dataN equals the count.
                if (top + 25 > pageSetting.Bounds.Height - T)
                {
                    currentPage++;
                    top = T + 10;
                    e.HasMorePages = true;
                    break;
                }
            }
            // Clears HasMorePages once every member is drawn, so no blank page follows even if the
            // last line just ended a page; with an empty list this first page is the only one.
            if (dataN == PublicValue.listChecked.Count)
            {
                e.HasMorePages = false;
            }
        }
    }
}

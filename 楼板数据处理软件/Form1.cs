/*
 * Main window of the slab thickness software, holding its shared data in the static lists of
 * PublicValue. On load it registers the .sptd type for the current user and opens any file passed
 * by a double-click. Toolbar handlers fill PublicValue.listData by reading a file, adding a member
 * or a transfer, write it back with BinaryFormatter, print the checked members and start an update
 * download. The selected list entry drives what panChart paints through DrawCoordinate, and clicks
 * on the panel are matched against DrawCoordinate.listPoints to pick the highlighted point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Microsoft.Win32;

namespace 楼板数据处理软件
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Index into the selected member's Value list. It is passed to DrawXYCoordinate and set by
        /// a click on a point.
        /// </summary>
        private int selectIndex = 0;//高亮显示的测点序号

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            string exePath = Path.Combine(Application.StartupPath, PublicValue.exeName);
            FileTypeRegInfo regInfo = new FileTypeRegInfo(".sptd");
            regInfo.Description = "楼板数据文件";
            // ",0" picks the first icon resource inside the executable.
            regInfo.IconPath = exePath + ",0";
            regInfo.ExePath = exePath;
            RegisterFileType(regInfo);

            //双击数据文件启动时打开该文件
            if (!string.IsNullOrEmpty(PublicValue.DoubleClickSptdFilePath))
            {
                OpenDataFile(PublicValue.DoubleClickSptdFilePath);
            }
        }

        /// <summary>
        /// 合格率：偏差在允许最小偏差和允许最大偏差之间（含边界）的测点所占百分比
        /// </summary>
        public static string DataPassRate(DataLBY data)
        {
            // A point passes when its deviation from SetValue lies in [Negative, Postive], bounds
            // included. For example, with SetValue 120, Postive 8 and Negative -5, a value of 126
            // (+6) passes and 113 (-7) fails.
            int pass = data.Value.Count(v => v - data.SetValue <= data.Postive && v - data.SetValue >= data.Negative);
            // For example, 9 passing out of 12 gives "75.00%". An empty Value list gives 0/0 in
            // double, which is NaN rather than an exception.
            return ((double)pass / data.Value.Count * 100).ToString("0.00") + "%";
        }

        /// <summary>
        /// 在当前用户下注册文件类型，双击文件时用本程序打开
        /// </summary>
        private static void RegisterFileType(FileTypeRegInfo regInfo)
        {
            // ".sptd" becomes "sptdfile", the ProgID that the extension key points to.
            string typeName = regInfo.ExtendName.TrimStart('.') + "file";
            using (RegistryKey classes = Registry.CurrentUser.CreateSubKey(@"Software\Classes"))
            {
                using (RegistryKey extKey = classes.CreateSubKey(regInfo.ExtendName))
                {
                    // The empty name sets the key's default value.
                    extKey.SetValue("", typeName);
                }
                using (RegistryKey typeKey = classes.CreateSubKey(typeName))
                {
                    typeKey.SetValue("", regInfo.Description);
                    using (RegistryKey iconKey = typeKey.CreateSubKey("DefaultIcon"))
                    {
                        iconKey.SetValue("", regInfo.IconPath);
                    }
                    using (RegistryKey commandKey = typeKey.CreateSubKey(@"shell\open\command"))
                    {
                        // Quoting both the exe path and %1 keeps paths that contain spaces as
                        // single arguments.
                        commandKey.SetValue("", "\"" + regInfo.ExePath + "\" \"%1\"");
                    }
                }
            }
        }

        /// <summary>
        /// 刷新构件列表，并选中指定的构件
        /// </summary>
        private void ShowDataList(int select)
        {
            chkListData.Items.Clear();
            foreach (DataLBY data in PublicValue.listData)
            {
                chkListData.Items.Add(data.Name);
            }
            // An out-of-range index, such as 0 on an empty list, leaves nothing selected, but the
            // chart is still invalidated.
            if (select >= 0 && select < chkListData.Items.Count)
            {
                chkListData.SelectedIndex = select;
            }
            panChart.Invalidate();
        }

        public void OpenDataFile(string fileName)
        {
            try
            {
                using (FileStream stream = File.OpenRead(fileName))
                {
                    // Deserializing before Clear means a bad or unreadable file leaves the current
                    // listData untouched.
                    List<DataLBY> list = (List<DataLBY>)new BinaryFormatter().Deserialize(stream);
                    PublicValue.listData.Clear();
                    PublicValue.listData.AddRange(list);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("打开文件失败！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returning here skips ShowDataList, so the list shown still matches the unchanged
                // data.
                return;
            }
            ShowDataList(0);
        }

        public void SaveDataFile(string fileName)
        {
            // No catch here: I/O or serialization errors propagate to the caller.
            using (FileStream stream = File.Create(fileName))
            {
                new BinaryFormatter().Serialize(stream, PublicValue.listData);
            }
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "楼板数据文件(*.sptd)|*.sptd";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                OpenDataFile(dialog.FileName);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "楼板数据文件(*.sptd)|*.sptd";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                SaveDataFile(dialog.FileName);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddProject addProject = new AddProject();
            if (addProject.ShowDialog() == DialogResult.OK)
            {
                // Assumes AddProject appended the new member at the end, so Count - 1 selects it.
                ShowDataList(PublicValue.listData.Count - 1);
            }
        }

        private void btnTransfer_Click(object sender, EventArgs e)
        {
            DateTransferForm transferForm = new DateTransferForm();
            if (transferForm.ShowDialog() == DialogResult.OK)
            {
                //原始数据存储：以两位十六进制写入文件
                if (PublicValue.listByteHex.Count > 0)
                {
                    SaveFileDialog dialog = new SaveFileDialog();
                    dialog.Filter = "原始数据(*.txt)|*.txt";
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        // Each entry is written as two uppercase hex digits separated by spaces;
                        // for example, 10 and 255 give "0A FF".
                        File.WriteAllText(dialog.FileName, string.Join(" ", PublicValue.listByteHex.Select(b => b.ToString("X2"))));
                    }
                    // Cleared whether or not the user saved, so the next transfer does not repeat
                    // old bytes.
                    PublicValue.listByteHex.Clear();
                }
                ShowDataList(0);
            }
        }

        private void btnPrintView_Click(object sender, EventArgs e)
        {
            SetCheckedData();
            new PrintReport().PrintView();
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            SetCheckedData();
            new PrintReport().PrintData();
        }

        private void SetCheckedData()
        {
            PublicValue.listChecked.Clear();
            // List positions map straight into listData because ShowDataList adds the names in
            // listData order.
            foreach (int index in chkListData.CheckedIndices)
            {
                PublicValue.listChecked.Add(PublicValue.listData[index]);
            }
        }

        private void btnSoftUpdate_Click(object sender, EventArgs e)
        {
            // The download target is the temp folder under the program's own exe name.
            DownloadForm downloadForm = new DownloadForm(Properties.Settings.Default.updateUrl, Path.Combine(Path.GetTempPath(), PublicValue.exeName));
            downloadForm.ShowDialog();
        }

        private void chkListData_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The previous point index may not exist in the newly selected member, so the
            // highlight returns to the first point.
            selectIndex = 0;
            labPoint.Text = "";
            panChart.Invalidate();
        }

        private void panChart_Paint(object sender, PaintEventArgs e)
        {
            int index = chkListData.SelectedIndex;
            //数据传输时 listData 会先被清空
            if (index >= 0 && index < PublicValue.listData.Count && PublicValue.listData[index].Value.Count > 0)
            {
                DataLBY data = PublicValue.listData[index];
                DrawCoordinate.DrawXYCoordinate(panChart, data.Value, data.SetValue, selectIndex);
            }
        }

        /// <summary>
        /// 点击测点时高亮显示，并显示测点号和厚度
        /// </summary>
        private void panChart_MouseClick(object sender, MouseEventArgs e)
        {
            int index = chkListData.SelectedIndex;
            if (index < 0)
            {
                return;
            }
            for (int i = 0; i < DrawCoordinate.listPoints.Count; i++)
            {
                Point point = DrawCoordinate.listPoints[i];
                // Stored points are offset by movesX horizontally, and a hit is within 5 pixels on
                // both axes. For example, point (100,50) with movesX 20 is hit by a click at
                // (123,52). The first match wins.
                if (Math.Abs(point.X + DrawCoordinate.movesX - e.X) <= 5 && Math.Abs(point.Y - e.Y) <= 5)
                {
                    DataLBY data = PublicValue.listData[index];
                    selectIndex = i;
                    // Point numbers are padded to three digits, so 7 shows as "007".
                    labPoint.Text = "测点号：" + data.Number[i].ToString("000") + "    厚度：" + data.Value[i] + " mm";
                    panChart.Invalidate();
                    return;
                }
            }
        }
    }
}

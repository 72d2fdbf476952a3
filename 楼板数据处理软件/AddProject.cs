/*
 * Collects a new component's name, type, design thickness, point count and point thickness in a
 * dialog that is prefilled on load. Each numeric box clears itself whenever its text contains a
 * non-digit. OK rejects empty fields, then builds a DataLBY with one identical reading per point
 * and appends it to PublicValue.listData. The dialog returns DialogResult.OK only after that
 * append succeeds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace 楼板数据处理软件
{
    public partial class AddProject : Form
    {
        public AddProject()
        {
            InitializeComponent();
        }

        private void AddProject_Load(object sender, EventArgs e)
        {
            txtBoxProjName.Text = "HD0001";
            // Index 0 selects the first of the three type entries defined in the designer, so the
            // Type read on OK starts non-empty.
            cmbBoxType.SelectedIndex = 0;
            txtBoxDesignThick.Text = "120";
            txtBoxNum.Text = "10";
            txtBoxThick.Text = "120";
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (txtBoxProjName.Text == null || txtBoxProjName.Text == "")
            {
                MessageBox.Show("构件名称不能为空！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            if (txtBoxDesignThick.Text == null || txtBoxDesignThick.Text == "")
            {
                MessageBox.Show("设计厚度不能为空！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            if (txtBoxNum.Text == null || txtBoxNum.Text == "")
            {
                MessageBox.Show("测点数量不能为空！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            if (txtBoxThick.Text == null || txtBoxThick.Text == "")
            {
                MessageBox.Show("测点厚度不能为空！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // Digits-only text can still overflow Int32 (eleven nines, for example), so the
            // conversions stay inside the try. The append to PublicValue.listData is the last
            // step, so a failed conversion leaves that list unchanged.
            try
            {
                DataLBY layerNew = new DataLBY();
                layerNew.Name = txtBoxProjName.Text;
                layerNew.SetValue = Convert.ToInt32(txtBoxDesignThick.Text);
                layerNew.Type = cmbBoxType.Text;
                layerNew.Value = new List<int>();
                layerNew.Number = new List<int>();
                int num = Convert.ToInt32(txtBoxNum.Text);
                int value = Convert.ToInt32(txtBoxThick.Text);
                // Every point starts at the same entered thickness, and Number holds its
                // zero-based index. A count of 10 and a thickness of 120 give Value ten 120s and
                // Number 0 to 9, while a count of 0 leaves both lists empty.
                for (int i = 0; i < num; i++)
                {
                    layerNew.Value.Add(value);
                    layerNew.Number.Add(i);
                }
                // The deviation bounds are not read from the form; every new entry gets +5 and -5.
                layerNew.Postive = 5;
                layerNew.Negative = -5;
                PublicValue.listData.Add(layerNew);
            }
            catch (Exception)
            {
                MessageBox.Show("输入不正确！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void txtBoxDesignThick_TextChanged(object sender, EventArgs e)
        {
           
                // Setting Text to empty raises TextChanged again, but the empty string matches no
                // non-digit, so the handler stops there. A minus sign or decimal point also counts
                // as a non-digit, so only non-negative whole numbers survive.
                if (Regex.IsMatch(this.txtBoxDesignThick.Text, "[^0-9]"))
                {
                    MessageBox.Show("输入错误！\r\n只能输入数字！", "提示信息！", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.txtBoxDesignThick.Text = "";
                }
          
        }

        private void txtBoxNum_TextChanged(object sender, EventArgs e)
        {
           
                if (Regex.IsMatch(this.txtBoxNum.Text, "[^0-9]"))
                {
                    MessageBox.Show("输入错误！\r\n只能输入数字！", "提示信息！", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.txtBoxNum.Text = "";
                }
           
        }

        private void txtBoxThick_TextChanged(object sender, EventArgs e)
        {
            
                if (Regex.IsMatch(this.txtBoxThick.Text, "[^0-9]"))
                {
                    MessageBox.Show("输入错误！\r\n只能输入数字！", "提示信息！", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.txtBoxThick.Text = "";
                }
            
        }
      
    }
}

/*
 * Renders a line chart of per-point thickness readings against a dashed design-thickness line on
 * an off-screen bitmap, then copies it onto a scrolling panel. The y range is rounded to tens
 * around both the data and the design value, points are spaced evenly along the x axis, and one
 * chosen point is marked larger in red. Each call rebuilds the static listPoints with the pixel
 * position of every reading and stores the panel's horizontal scroll offset in movesX. DataLBY is
 * the serializable record holding one component's readings and settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace 楼板数据处理软件
{
    class DrawCoordinate
    {
        /// <summary>
        /// The pixel centre of each reading from the last draw, in data order; it is cleared and
        /// refilled on every call.
        /// </summary>
        public static List<Point> listPoints = new List<System.Drawing.Point>();//坐标点
        public static int movesX;
        /// <summary>
        /// 绘制坐标系
        /// </summary>
        /// <param name="pan">画图区域</param>
        /// <param name="data">厚度数据</param>
        /// <param name="setValue">设计厚度</param>
        /// <param name="sIndex">高亮显示的测点序号</param>
        public static void DrawXYCoordinate(Panel pan,List<int> data, int setValue, int sIndex)
        {
            int originX = 50;//原点x坐标
            int xAxisEnd = pan.Width-50;//x轴右端x坐标
            int yAxisTop = 30;//y轴顶端y坐标
            int originY =pan.Height-50;//x轴y坐标
            int num;//x轴的取值
            int number=data.Count;
            Bitmap map;
            // The bitmap is never smaller than 1050 by 220 pixels. A panel 800 wide and 300 high
            // gives xAxisEnd 750 and originY 250, so the second branch makes a 1050 by 280 bitmap
            // and moves xAxisEnd to 1020.
            if (xAxisEnd < 1050 && originY < 200)
            {
                map = new Bitmap(1050, 220);
                xAxisEnd = 1050-30;
                originY = 200-20;
            }
            else if(xAxisEnd < 1050)
            {
                map = new Bitmap(1050, originY+30);
                xAxisEnd = 1020;
            }
            else if (originY < 200)
            {
                map = new Bitmap(xAxisEnd + 30, 220);
                originY = 200 - 20;
            }
            else
            {
                map = new Bitmap(xAxisEnd + 30, originY + 30); 
            }
          
            // num is the x pixel where the axis and grid stop: 50 pixels per reading, capped at
            // 930 on narrow panels or at width minus 70 otherwise. Ten readings give 500.
            if (pan.Width < 1000) 
            {
                    num = (number*50 < 930) ? number * 50 : 930; 
            }
            else
            {
                    num = (number * 50 < pan.Width - 70) ? number * 50 : pan.Width - 70; 
            }
            Graphics g = Graphics.FromImage(map);
            g.Clear(Color.White);
            // Shifts the drawing by the scroll offset so that the scrolled-to part of the chart
            // lands at the bitmap origin, which is copied to the panel at 0,0.
            g.TranslateTransform(pan.AutoScrollPosition.X, pan.AutoScrollPosition.Y);
            //设置滚动面板的最小滚动区域
            pan.AutoScrollMinSize = new System.Drawing.Size(1000, 220); 

            g.SmoothingMode = SmoothingMode.AntiAlias; 
            g.Clear(Color.White);
            Pen pen = new Pen(Color.Black, 3);//定义画笔

            //定义箭头
            pen.CustomEndCap = new AdjustableArrowCap(3, 4f);

            Point start = new Point(originX, originY);
            Point end = new Point(num + 20, originY);
            g.DrawLine(pen, start, end);//绘制横坐标

            start = new Point(originX, originY);
            end = new Point(originX, yAxisTop - 20);
            g.DrawLine(pen, start, end);//绘制纵坐标线坐标

            int top, base1;
            float tranX = num - originX, tranY = originY - yAxisTop;
            // top and base1 bracket both the data and the design value, rounded down to tens and
            // padded by 20, with base1 floored at 0. With all readings and the design value at
            // 120, the range is 100 to 140. data needs at least one value, because Max and Min
            // throw on an empty list.
            if (setValue > data.Max())
            {
                top = (setValue / 10) * 10 + 20;
                base1 = data.Min() / 10 * 10 - 20 > 0 ? (data.Min() / 10) * 10 - 20 : 0;
            }
            else if (setValue < data.Min())
            {
                top = (data.Max() / 10) * 10 + 20;
                base1 = (setValue / 10) * 10 - 20 > 0 ? (setValue / 10) * 10 - 20 : 0;
            }
            else
            {
                top = (data.Max() / 10) * 10 + 20;
                base1 = data.Min() / 10 * 10 - 20 > 0 ? (data.Min() / 10) * 10 - 20 : 0;
            }
            //纵坐标刻度值
            for (int i = 0; i <=4; i++)
            {
                Point startDot = new Point(originX, (int)((tranY * i) / 4) + yAxisTop);
                Point endDot = new Point(originX + 4, (int)((tranY * i) / 4) + yAxisTop);
                string yValue = ((top - (top - base1) * i / 4).ToString());

                g.DrawLine(new Pen(Brushes.Black, 3), startDot, endDot);

                StringFormat forMat = new StringFormat();
                forMat.Alignment = StringAlignment.Far;//将文本与布局矩形的远边对齐
                forMat.LineAlignment = StringAlignment.Center;
                g.DrawString(yValue, new Font("宋体", 9), Brushes.Black, new Point(originX - 5, (int)((tranY * i) / 4) + yAxisTop+1), forMat);

                // The lowest level is the x axis itself, so grid lines are drawn only for the
                // upper four levels.
                if (i != 4)
                {
                    startDot = new Point(originX, (int)((tranY * i) / 4) + yAxisTop);
                    endDot = new Point(num, (int)((tranY * i) / 4) + yAxisTop);
                    g.DrawLine(new Pen(Brushes.LightGray, 1), startDot, endDot);
                }
            }

            //横坐标
            if (number != 1)
            {
                for (int j = 0; j <number; j++)
                {
                    Point startDot = new Point((int)((tranX * j) / (number-1)) + originX, originY - 4);
                    Point endDot = new Point((int)((tranX * j )/ (number-1)) + originX, originY);
                    string xValue = (j + 1).ToString();
                    g.DrawLine(new Pen(Brushes.Black, 3), startDot, endDot);
                    g.DrawString(xValue, new Font("宋体", 9), Brushes.Black, new Point((int)((tranX * j) / (number-1)) + originX-5, originY + 5));
                }
            }
            
            //画设计厚度值横线
            float ratio = tranY / (top - base1);
            start = new Point(originX, yAxisTop + (int)((top - setValue) * ratio));
            end = new Point(num, yAxisTop + (int)((top - setValue) * ratio));
            Pen pen1 = new Pen(Color.LightGreen, 2);
            pen1.DashStyle = DashStyle.Dash;
            g.DrawLine(pen1, start, end);
            g.DrawString(setValue.ToString(), new Font("宋体", 9), Brushes.Green, new Point(originX + 5, yAxisTop + (int)((top - setValue) * ratio) - 10));
            
            //画聚类点
            listPoints.Clear();
            if (number == 1)//只有1个数据时特殊处理
            {
                int x1 = originX;
                int y1 = yAxisTop + (int)((top - data[0]) * ratio);
                g.FillEllipse(Brushes.Blue, x1 - 3, y1 - 3, 6, 6);
                listPoints.Add(new Point(x1, y1));
            }
            else
            {
                for (int i = 0; i < number; i++)
                {
                    // With 10 readings and tranX 450, the points sit 50 pixels apart, from x 50 to
                    // x 500.
                    int x1 = (int)((tranX * i) / (number - 1)) + originX;
                    int y1 = yAxisTop + (int)((top - data[i]) * ratio);
                    g.FillEllipse(Brushes.Blue, x1 - 3, y1 - 3, 6, 6);
                    listPoints.Add(new Point(x1, y1));
                }
            }
            if (listPoints.Count > 1)
            {
                g.DrawLines(new Pen(Color.DodgerBlue, 2), listPoints.ToArray());
            }
            
            // sIndex must be a valid index into data, because it selects from the points just
            // added.
            g.FillEllipse(Brushes.Red, listPoints[sIndex].X - 5, listPoints[sIndex].Y - 5, 10, 10);

            // Drawing done through CreateGraphics is not retained, so a repaint of the panel
            // clears the chart until this method runs again.
            using (Graphics panGraphics = pan.CreateGraphics())
            {
                panGraphics.DrawImage(map, 0, 0);
            }
            g.Dispose();
            map.Dispose();
          
            movesX = pan.AutoScrollPosition.X;
        }
    }

    /// <summary>
    /// Holds one component's data. AddProject fills Number with indices 0 to n-1 parallel to Value,
    /// one entry per measuring point, and Postive and Negative hold the upper and lower deviation
    /// around SetValue.
    /// </summary>
    [Serializable]
    public class DataLBY
    {
        private string _name;//构件名称
        private string _instruction;//工程类别
        private string _type;//构件类型
        private int _setValue;//设定值
        private int _postive;//上偏差
        private int _negative;//下偏差
        private List<int> number;//实测值序号（临时变量）
        private List<int> value;//实测值

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Instruction
        {
            get { return _instruction; }
            set { _instruction = value; }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public int SetValue
        {
            get { return _setValue; }
            set { _setValue = value; }
        }

        public int Postive
        {
            get { return _postive; }
            set { _postive = value; }
        }

        public int Negative
        {
            get { return _negative; }
            set { _negative = value; }
        }

        public List<int> Number
        {
            get { return number; }
            set { number = value; }
        }

        public List<int> Value
        {
            get { return value; }
            set { this.value = value; }
        }
    }



}

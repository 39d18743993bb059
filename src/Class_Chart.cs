/*
 * Builds Windows Forms charts: InitialChart clears a Chart, styles it and creates numbered chart
 * areas, MakeLegend attaches a legend to one area, and the Add methods bind string X labels and
 * double Y values as a series to an area and legend chosen by number. Areas, legends and series
 * are linked only through generated names, so the numbers given to the Add methods must match
 * areas and legends created earlier. The public fields are read when areas and series are created,
 * so they must be set before those calls. Every method catches and discards exceptions, so a
 * failed step just leaves the chart without that element.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;

namespace Energe_Demand_PC_Software
{
    class Class_Chart
    {

        #region 函数

        //清空chart
        private void ClearChart(ref Chart cht)
        {
            // Removes all series, areas, titles and legends so InitialChart starts from an empty
            // chart and earlier names cannot clash with the ones about to be added.
            try
            {
                cht.Series.Clear();
                cht.ChartAreas.Clear();
                cht.Titles.Clear();
                cht.Legends.Clear();
            }
            catch { }
        }
        //生成ChartArea名字

        private String MakeAreaName(Byte bteAreaNo)
        {
            // Area names are "ca" plus the number, e.g. 2 gives "ca2". Series, legends and
            // AddChartPie all look areas up by this name.
            return "ca" + bteAreaNo;
        }
           
        //页面加载时初始化
        public void InitialChart(ref Chart cht, String strChartTitle, Byte bteChartAreaCount)
        {
            try
            {
                // Clearing first lets InitialChart be called again on the same chart without the
                // new areas ca0, ca1 and so on clashing with existing ones.
                ClearChart(ref cht);
                cht.Titles.Add(new Title(strChartTitle));
                //settup chart 设置图标的主题颜色和arae
                cht.BackColor = Color.FromArgb(211, 223, 240);
                cht.BackGradientStyle = GradientStyle.TopBottom;
                cht.BackSecondaryColor = Color.White;
                cht.BorderlineWidth = 2;
                cht.BorderSkin.SkinStyle = BorderSkinStyle.Emboss;

                // Creates areas ca0 up to ca(count-1); for example a count of 2 gives ca0 and ca1,
                // and a count of 0 leaves only the title.
                for (Byte i = 0; i < bteChartAreaCount; i++)
                {
                    AddChartArea(ref cht, i);
                }
            }
            catch { }
        }
        //生成chartarea
        public void AddChartArea(ref Chart cht, Byte bteAreaNo)
        {
            try
            {
                //Area
                ChartArea ca = new ChartArea();
                ca.Name = MakeAreaName(bteAreaNo);
                // The area copies the chart's background colours, which is why InitialChart sets
                // those before creating areas.
                ca.BackColor = cht.BackColor;
                ca.BackGradientStyle = cht.BackGradientStyle;
                ca.BorderColor = cht.BorderlineColor;
                ca.BackSecondaryColor = cht.BackSecondaryColor;
                ca.ShadowColor = Color.Transparent;

                ca.AxisX.MajorGrid.Enabled = false;
                ca.AxisY.MajorGrid.LineColor = Color.Silver;
                //y坐标Format

                if (kwlabel)
                {
                    // kwlabel is read only here when the area is created, so changing it later
                    // does not relabel existing areas; when set, 1.5 is shown as 1.500KWh,
                    // otherwise as 1.500KW.
                    ca.AxisY.LabelStyle.Format = "{0:0.000KWh}";
                }
                else
                {
                    ca.AxisY.LabelStyle.Format = "{0:0.000KW}";
                }

                // The secondary Y axis carries AddChartLine series; with this format a value of
                // 25.4 is labelled 25C.
                ca.AxisY2.LabelStyle.Format = "{0:0C}";

                // An interval of 1 gives every category point its own X axis label.
                ca.AxisX.Interval = 1;

                ca.AxisX.ScrollBar.Enabled = true;
                ca.AxisX.ScrollBar.Size = 15;
                ca.AxisX.ScrollBar.ButtonStyle = ScrollBarButtonStyles.None;
                ca.AxisX.ScrollBar.IsPositionedInside = false;
                ca.AxisX.ScrollBar.BackColor = Color.Ivory;
                ca.AxisX.ScrollBar.ButtonColor = Color.Khaki;
                ca.AxisX.ScrollBar.LineColor = Color.LightGray;
                // Shows only X positions viewrange_start to viewrange_end (0 to 30 by default) and
                // lets the scrollbar reach the rest; the fields take effect only if set before the
                // area is created.
                ca.AxisX.ScaleView.Zoom(viewrange_start, viewrange_end);
                //如果chart不为0 就取消对方
                if (bteAreaNo >= 1)
                {
                    // Areas numbered 1 and up are not aligned with other areas, so each keeps its
                    // own plot position.
                    ca.AlignmentStyle = AreaAlignmentStyles.None;
                }
                //Add to Chart
                cht.ChartAreas.Add(ca);
                ca = null;

                // IsMarginVisible leaves a gap at both ends of the X axis so the first and last
                // points sit away from the area edges.
                cht.ChartAreas[MakeAreaName(bteAreaNo)].AxisX.IsMarginVisible = true;
            }
            catch { }
        }
        //生成Legend名字
        private String MakeLegendName(Byte bteAreaNo)
        {
            // Legend names are "lg" plus the number, the same name each Add method gives its
            // series through bteLegendNo.
            return "lg" + bteAreaNo;
        }
        //生成Legend
        public void MakeLegend(ref Chart cht, String strLegendTitle, String strDockDirection, Byte bteAreaNo)
        {
            try
            {
                //Legend
                Legend lg = new Legend();
                lg.BackColor = Color.Transparent;

                // Top and bottom legends list entries in a row, left and right ones in a column;
                // any other string keeps the Legend's default docking and style.
                switch (strDockDirection)
                {
                    case "top":
                        lg.Docking = Docking.Top;
                        lg.LegendStyle = LegendStyle.Row;
                        break;
                    case "bottom":
                        lg.Docking = Docking.Bottom;
                        lg.LegendStyle = LegendStyle.Row;
                        break;
                    case "right":
                        lg.Docking = Docking.Right;
                        lg.LegendStyle = LegendStyle.Column;
                        break;
                    case "left":
                        lg.Docking = Docking.Left;
                        lg.LegendStyle = LegendStyle.Column;
                        break;
                }
                // The legend docks to the area with the same number, so legend 1 belongs with area
                // ca1.
                lg.Name = MakeLegendName(bteAreaNo);
                lg.TitleAlignment = StringAlignment.Center;
                //初始为不靠近图
                lg.IsDockedInsideChartArea = false;

                //associate with chart area
                lg.DockedToChartArea = MakeAreaName(bteAreaNo);
                //Add to Chart
                cht.Legends.Add(lg);
                lg = null;
            }
            catch { }
        }
        //加线形图
        public void AddChartSpine(ref Chart cht, Byte bteAreaNo, Byte bteLegendNo, String strSeriesName, ref String[] aryX, ref Double[] aryY, Boolean blnRate)
        {
            try
            {
                //series
                Series ser = new Series();
                // Series find their area and legend only by these generated names, so bteAreaNo
                // and bteLegendNo must match areas and legends already created by InitialChart or
                // AddChartArea and by MakeLegend.
                ser.ChartArea = MakeAreaName(bteAreaNo);
                ser.Legend = MakeLegendName(bteLegendNo);
                // Series names must be unique in the chart; a duplicate makes Series.Add throw,
                // the catch discards it and the series never appears.
                ser.Name = strSeriesName;
                ser.ChartType = SeriesChartType.Line;
                ser.MarkerStyle = MarkerStyle.Circle;
                ser.MarkerSize = 5;
                // A MarkerStep of 1 puts a circle marker on every point.
                ser.MarkerStep = 1;
                ser.BorderWidth = 2;
                ser.YAxisType = AxisType.Primary;



                // #VALX and #VALY are chart keywords replaced for each point with its X label and
                // Y value when the tooltip shows.
                ser.ToolTip = "Date: #VALX \n" + ser.LegendText + "Power: #VALY";
                ser.ShadowColor = Color.Transparent;//没有阴影
                // labelvis is read when the series is built, so it must be set before this call to
                // show values on the points.
                ser.IsValueShownAsLabel = labelvis;
                //bind X,Y data
                ser.Points.DataBindXY(aryX, aryY);




                //Add to Chart
                cht.Series.Add(ser);
                ser = null;

            }
            catch { }
        }
        //加柱形图
        public void AddChartColumn1(ref Chart cht, Byte bteAreaNo, Byte bteLegendNo, String strSeriesName, ref String[] aryX, ref Double[] aryY, Boolean blnRate)
        {
            try
            {
                //series
                Series ser = new Series();
                ser.ChartArea = MakeAreaName(bteAreaNo);
                ser.Legend = MakeLegendName(bteLegendNo);
                ser.Name = strSeriesName;
                // Column series use the primary Y axis, so their labels follow the KW or KWh
                // format chosen in AddChartArea.
                ser.ChartType = SeriesChartType.Column;
                ser.YAxisType = AxisType.Primary;
                ser.ShadowColor = Color.Transparent;
                ser.IsValueShownAsLabel = labelvis;
                //bind X,Y data
                ser.Points.DataBindXY(aryX, aryY);

                //Add to Chart
                cht.Series.Add(ser);
                ser = null;
            }
            catch { }
        }

        //加real——运行的线性
        public void AddChartLine(ref Chart cht, Byte bteAreaNo, Byte bteLegendNo, String strSeriesName, ref String[] aryX, ref Double[] aryY, Boolean blnRate)
        {
            try
            {
                //series
                Series ser = new Series();
                ser.ChartArea = MakeAreaName(bteAreaNo);
                ser.Legend = MakeLegendName(bteLegendNo);
                ser.Name = strSeriesName;
                ser.ChartType = SeriesChartType.Line;
                ser.BorderWidth = 3;
                // This series is plotted on the secondary Y axis, whose labels use the C format
                // set in AddChartArea, so it can share an area with KW series on another scale.
                ser.YAxisType = AxisType.Secondary;

                ser.ShadowColor = Color.Transparent;//没有阴影
                ser.IsValueShownAsLabel = labelvis;
                //bind X,Y data
                ser.Points.DataBindXY(aryX, aryY);


                //Add to Chart
                cht.Series.Add(ser);
                ser = null;

            }
            catch { }
        }



        //加柱形图
        public void AddChartColumnRate(ref Chart cht, Byte bteAreaNo, Byte bteLegendNo, String strSeriesName, ref String[] aryX, ref Double[] aryY)
        {
            try
            {
                //series
                Series ser = new Series();
                ser.ChartArea = MakeAreaName(bteAreaNo);
                ser.Legend = MakeLegendName(bteLegendNo);
                ser.Name = strSeriesName;
                ser.ChartType = SeriesChartType.Column;
                // DrawingStyle=Cylinder is a custom property that draws each column as a cylinder.
                ser.CustomProperties = "DrawingStyle=Cylinder";
                ser.ShadowColor = Color.Transparent;
                // #PERCENT{P1} labels each column with its share of the series total to one
                // decimal; values 1 and 3 are labelled 25.0% and 75.0%.
                ser.Label = "#PERCENT{P1}";
                // String X values make the points categories placed by index 1, 2, 3 and so on,
                // which is what the area's zoom range and interval count.
                ser.Points.DataBindXY(aryX, aryY);

                //Add to Chart
                cht.Series.Add(ser);
                ser = null;

            }
            catch { }
        }

        //加堆叠柱形图
        public void AddChartPie(ref Chart cht, Byte bteAreaNo, Byte bteLegendNo, String strSeriesName, ref String[] aryX, ref Double[] aryY)
        {
            try
            {
                //series
                Series ser = new Series();
                ser.ChartArea = MakeAreaName(bteAreaNo);
                ser.Legend = MakeLegendName(bteLegendNo);
                ser.Name = strSeriesName;
                // The series type is StackedColumn, so series sharing an area are stacked at each
                // X category.
                ser.ChartType = SeriesChartType.StackedColumn;
                ser.Label = "#PERCENT{P1}";
                //bind X,Y data
                ser.Points.DataBindXY(aryX, aryY);

                //Add to Chart
                cht.Series.Add(ser);
                // 3D is switched on for the whole area after the series is added, so every series
                // in that area is drawn in 3D; if the area name is not found the lookup throws,
                // the catch discards it and the series stays added but flat.
                ser = null;

                //chart area 3d style
                cht.ChartAreas[MakeAreaName(bteAreaNo)].Area3DStyle.Enable3D = true;
            }
            catch { }
        }
        #endregion

        #region 变量

        /// <summary>
        /// Read at creation time: labelvis by AddChartSpine, AddChartColumn1 and AddChartLine, and
        /// the view range and kwlabel by AddChartArea.
        /// </summary>
        public bool labelvis = false;
        public Int32 viewrange_start = 0;
        public Int32 viewrange_end = 30;
        public Boolean kwlabel = false;


        #endregion

        #region 初始化

        public Class_Chart()
        {
        }

        #endregion
    }

}

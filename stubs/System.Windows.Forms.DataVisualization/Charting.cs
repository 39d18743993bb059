// Plain stand-in for the chart library (System.Windows.Forms.DataVisualization.Charting), with
// only the types and members that Class_Chart touches. It keeps what the code sets: areas by
// name, titles, legends, and series with their type, axis type and bound points. Chart.OnPaint
// draws the titles' text at the top and each series' Y values as a plain polyline with the
// series' name, nothing more.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum GradientStyle { None, TopBottom }
    public enum BorderSkinStyle { None, Emboss }
    public enum ScrollBarButtonStyles { All, None }
    public enum AreaAlignmentStyles { All, None }
    public enum Docking { Top, Right, Bottom, Left }
    public enum LegendStyle { Table, Row, Column }
    public enum SeriesChartType { Line, Column, StackedColumn }
    public enum MarkerStyle { None, Circle }
    public enum AxisType { Primary, Secondary }

    /// <summary>A collection whose items are also found by their name.</summary>
    public class NamedCollection<T> : Collection<T>
    {
        private readonly Func<T, string> nameOf;
        internal NamedCollection(Func<T, string> nameOf) { this.nameOf = nameOf; }
        public T this[string name] { get { return this.First(item => nameOf(item) == name); } }
    }

    public class Chart : Control
    {
        public NamedCollection<ChartArea> ChartAreas { get; } = new NamedCollection<ChartArea>(a => a.Name);
        public NamedCollection<Series> Series { get; } = new NamedCollection<Series>(s => s.Name);
        public NamedCollection<Legend> Legends { get; } = new NamedCollection<Legend>(l => l.Name);
        public Collection<Title> Titles { get; } = new Collection<Title>();
        public GradientStyle BackGradientStyle { get; set; }
        public Color BackSecondaryColor { get; set; }
        public Color BorderlineColor { get; set; }
        public int BorderlineWidth { get; set; }
        public BorderSkin BorderSkin { get; } = new BorderSkin();

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (Title title in Titles)
                e.Graphics.DrawString(title.Text, Font, Brushes.Black, 10, 5);
            var values = Series.SelectMany(s => s.Points).Select(p => p.YValues[0]).ToList();
            if (values.Count == 0)
                return;
            // The real chart plots each series by its ChartType against its area's axes, using
            // AxisY2 for Secondary series. Here every series shares one vertical scale that always
            // includes zero, and points are spaced evenly by index.
            double min = Math.Min(0, values.Min()), span = Math.Max(values.Max() - min, 1e-9);
            Color[] colors = { Color.Blue, Color.Red, Color.Green, Color.Orange, Color.Purple, Color.Brown };
            int row = 0;
            foreach (Series s in Series)
            {
                var pen = new Pen(colors[row % colors.Length], 2);
                PointF[] line = s.Points.Select((p, i) => new PointF(
                    10 + i * (Width - 120f) / Math.Max(s.Points.Count - 1, 1),
                    Height - 10 - (float)((p.YValues[0] - min) / span) * (Height - 20))).ToArray();
                if (line.Length > 1)
                    e.Graphics.DrawLines(pen, line);
                e.Graphics.DrawString(s.Name, Font, pen.Brush, Width - 100, 10 + row++ * 15);
                pen.Dispose();
            }
        }
    }

    public class BorderSkin { public BorderSkinStyle SkinStyle { get; set; } }
    public class Title
    {
        public Title(string text) { Text = text; }
        public string Text { get; set; }
    }

    public class ChartArea
    {
        public string Name { get; set; }
        public Color BackColor { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public Color BorderColor { get; set; }
        public Color BackSecondaryColor { get; set; }
        public Color ShadowColor { get; set; }
        public AreaAlignmentStyles AlignmentStyle { get; set; }
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
        public Axis AxisY2 { get; } = new Axis();
        public ChartArea3DStyle Area3DStyle { get; } = new ChartArea3DStyle();
    }

    public class ChartArea3DStyle { public bool Enable3D { get; set; } }

    public class Axis
    {
        public Grid MajorGrid { get; } = new Grid();
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public double Interval { get; set; }
        public bool IsMarginVisible { get; set; }
        public AxisScrollBar ScrollBar { get; } = new AxisScrollBar();
        public AxisScaleView ScaleView { get; } = new AxisScaleView();
    }

    public class Grid
    {
        /// <summary>
        /// Starts false here, while the real library enables major grid lines by default;
        /// Axis.IsMarginVisible, also false here, defaults to true there.
        /// </summary>
        public bool Enabled { get; set; }
        public Color LineColor { get; set; }
    }

    public class LabelStyle { public string Format { get; set; } }

    public class AxisScrollBar
    {
        public bool Enabled { get; set; }
        public double Size { get; set; }
        public ScrollBarButtonStyles ButtonStyle { get; set; }
        public bool IsPositionedInside { get; set; }
        public Color BackColor { get; set; }
        public Color ButtonColor { get; set; }
        public Color LineColor { get; set; }
    }

    public class AxisScaleView
    {
        public double ViewMinimum { get; private set; }
        public double ViewMaximum { get; private set; }
        public void Zoom(double viewStart, double viewEnd) { ViewMinimum = viewStart; ViewMaximum = viewEnd; }
    }

    public class Legend
    {
        public string Name { get; set; }
        public Color BackColor { get; set; }
        /// <summary>
        /// Starts at Top here; a real legend docks Right by default.
        /// </summary>
        public Docking Docking { get; set; }
        public LegendStyle LegendStyle { get; set; }
        public StringAlignment TitleAlignment { get; set; }
        public bool IsDockedInsideChartArea { get; set; }
        public string DockedToChartArea { get; set; }
    }

    public class Series
    {
        public string Name { get; set; }
        public string ChartArea { get; set; }
        public string Legend { get; set; }
        /// <summary>
        /// Unset, ChartType here is Line, the enum's first value; in the real library a new series
        /// defaults to Column.
        /// </summary>
        public SeriesChartType ChartType { get; set; }
        public AxisType YAxisType { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
        /// <summary>
        /// MarkerSize, MarkerStep and BorderWidth start at 0 here, while the real library starts
        /// them at 5, 1 and 1.
        /// </summary>
        public int MarkerSize { get; set; }
        public int MarkerStep { get; set; }
        public int BorderWidth { get; set; }
        public string ToolTip { get; set; }
        public string LegendText { get; set; }
        public string Label { get; set; }
        public string CustomProperties { get; set; }
        public Color ShadowColor { get; set; }
        public bool IsValueShownAsLabel { get; set; }
        public DataPointCollection Points { get; } = new DataPointCollection();
    }

    public class DataPoint
    {
        public string AxisLabel { get; set; }
        public double[] YValues { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        /// <summary>Replaces the points with one a pair of X label and Y values.</summary>
        public void DataBindXY(IEnumerable xValue, params IEnumerable[] yValues)
        {
            Clear();
            var ys = yValues.Select(y => y.Cast<object>().Select(Convert.ToDouble).ToList()).ToList();
            int i = 0;
            foreach (object x in xValue)
            {
                Add(new DataPoint { AxisLabel = Convert.ToString(x), YValues = ys.Select(y => y[i]).ToArray() });
                i++;
            }
        }
    }
}

// Stand-in for System.Web.UI.DataVisualization.Charting (System.Web.DataVisualization.dll of the .NET
// Framework, not in Mono): the Chart control and the members the pages call. Instead of drawing an image,
// Chart renders each series' points as an HTML table (x, y, label); the look-only settings (colours, 3D,
// grid lines, markers, fonts, legend items) are kept as set and not drawn.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace System.Web.UI.DataVisualization.Charting
{
    /// <summary>
    /// The three enums hold only the values the pages use. The library's SeriesChartType,
    /// ChartDashStyle and MarkerStyle have many more (Bar, Area, Dash, Solid, Circle, Square and
    /// others), so code naming any of those will not compile against this stub.
    /// </summary>
    public enum SeriesChartType { Column, Line, Pie, Radar, StackedBar }

    public enum ChartDashStyle { NotSet }

    public enum MarkerStyle { None, Diamond }

    /// <summary>A collection whose items are also found by their Name.</summary>
    public class NamedCollection<T> : Collection<T> where T : class
    {
        /// <summary>
        /// The collection is a plain Collection&lt;T&gt;, so it accepts two items with the same
        /// Name, and this lookup returns the first. The library's named collections refuse a
        /// duplicate name with an ArgumentException.
        /// </summary>
        public T this[string name]
        {
            get
            {
                foreach (T item in this)
                {
                    if ((string)item.GetType().GetProperty("Name").GetValue(item, null) == name)
                    {
                        return item;
                    }
                }
                throw new ArgumentException("找不到名为 " + name + " 的项。");
            }
        }
    }

    public class SeriesCollection : NamedCollection<Series> { }

    public class ChartAreaCollection : NamedCollection<ChartArea> { }

    public class LegendCollection : NamedCollection<Legend> { }

    public class LegendItemsCollection : Collection<LegendItem> { }

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class Chart : WebControl
    {
        private readonly SeriesCollection series = new SeriesCollection();
        private readonly ChartAreaCollection chartAreas = new ChartAreaCollection();
        private readonly LegendCollection legends = new LegendCollection();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public SeriesCollection Series
        {
            get { return series; }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ChartAreaCollection ChartAreas
        {
            get { return chartAreas; }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public LegendCollection Legends
        {
            get { return legends; }
        }

        /// <summary>The rows (a DataTable or any list) whose columns the series name in XValueMember and YValueMembers.</summary>
        public object DataSource { get; set; }

        /// <summary>Fills each series that names its members with one point per row of DataSource.</summary>
        public override void DataBind()
        {
            base.DataBind();
            IEnumerable rows = DataSource is System.ComponentModel.IListSource ? ((System.ComponentModel.IListSource)DataSource).GetList() : DataSource as IEnumerable;
            foreach (Series s in series)
            {
                if (rows == null || string.IsNullOrEmpty(s.YValueMembers))
                {
                    continue;
                }
                s.Points.Clear();
                foreach (object row in rows)
                {
                    s.Points.AddXY(DataBinder.Eval(row, s.XValueMember), Array.ConvertAll(s.YValueMembers.Split(','), m => DataBinder.Eval(row, m.Trim())));
                }
            }
        }

        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (Series s in series)
            {
                writer.Write("<table border=\"1\" cellspacing=\"0\"><caption>" + HttpUtility.HtmlEncode(s.Name) + "</caption><tr><th>X</th><th>Y</th><th>标签</th></tr>");
                foreach (DataPoint p in s.Points)
                {
                    string x = p.AxisLabel != "" ? p.AxisLabel : p.XValue.ToString(CultureInfo.InvariantCulture);
                    string y = string.Join(",", Array.ConvertAll(p.YValues, v => v.ToString(CultureInfo.InvariantCulture)));
                    writer.Write("<tr><td>" + HttpUtility.HtmlEncode(x) + "</td><td>" + y + "</td><td>" + HttpUtility.HtmlEncode(p.Label) + "</td></tr>");
                }
                writer.Write("</table>");
            }
        }
    }

    public class Series
    {
        public Series()
        {
            Name = "";
            Points = new DataPointCollection();
        }

        public Series(string name) : this()
        {
            Name = name;
        }

        public string Name { get; set; }
        public SeriesChartType ChartType { get; set; }
        public Color Color { get; set; }
        public Color BorderColor { get; set; }
        public int BorderWidth { get; set; }
        public int ShadowOffset { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
        public int MarkerSize { get; set; }
        /// <summary>
        /// IsVisibleInLegend starts false here, as a plain bool does, whereas the library's Series
        /// starts it true.
        /// </summary>
        public bool IsVisibleInLegend { get; set; }
        public bool IsValueShownAsLabel { get; set; }
        public string CustomProperties { get; set; }
        public string XValueMember { get; set; }
        public string YValueMembers { get; set; }
        public DataPointCollection Points { get; private set; }

        /// <summary>
        /// These named values are kept apart from the CustomProperties string: setting one is not
        /// seen through the other. In the library, the indexer and CustomProperties read and write
        /// the same name=value list.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, string> customProperties = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>A named custom property (drawing styles): kept as set, not drawn.</summary>
        public string this[string name]
        {
            get { string v; return customProperties.TryGetValue(name, out v) ? v : null; }
            set { customProperties[name] = value; }
        }
    }

    public class DataPoint
    {
        public DataPoint()
        {
            YValues = new double[] { 0 };
            AxisLabel = "";
            Label = "";
        }

        public DataPoint(double xValue, double yValue) : this()
        {
            XValue = xValue;
            YValues = new double[] { yValue };
        }

        public double XValue { get; set; }
        public double[] YValues { get; set; }
        public string AxisLabel { get; set; }
        public string Label { get; set; }
        public Color Color { get; set; }
        public Font Font { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        private static double[] Numbers(object[] values)
        {
            return Array.ConvertAll(values, v => Convert.ToDouble(v, CultureInfo.InvariantCulture));
        }

        /// <summary>A point numbered by its place (x = 1, 2, ...) with the given y values.</summary>
        public int AddY(params object[] yValue)
        {
            Add(new DataPoint { XValue = Count + 1, YValues = Numbers(yValue) });
            return Count - 1;
        }

        /// <summary>A point at x (a number, or any other value shown as the axis label).</summary>
        public int AddXY(object xValue, params object[] yValue)
        {
            DataPoint p = new DataPoint { YValues = Numbers(yValue) };
            double x;
            if (xValue is string || !double.TryParse(Convert.ToString(xValue, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out x))
            {
                p.XValue = Count + 1;
                p.AxisLabel = Convert.ToString(xValue);
            }
            else
            {
                p.XValue = x;
            }
            Add(p);
            return Count - 1;
        }

        /// <summary>Replaces the points with one per x value, y taken from the same place in each y list.</summary>
        public void DataBindXY(IEnumerable xValue, params IEnumerable[] yValues)
        {
            Clear();
            IEnumerator[] ys = Array.ConvertAll(yValues, y => y.GetEnumerator());
            foreach (object x in xValue)
            {
                object[] y = new object[ys.Length];
                for (int i = 0; i < ys.Length; i++)
                {
                    ys[i].MoveNext();
                    y[i] = ys[i].Current;
                }
                AddXY(x, y);
            }
        }
    }

    public class LegendItem
    {
        public LegendItem()
        {
        }

        public LegendItem(string name, Color color, string image)
        {
            Name = name;
            Color = color;
            Image = image;
        }

        public string Name { get; set; }
        public Color Color { get; set; }
        public string Image { get; set; }
    }

    public class Legend
    {
        public Legend()
        {
            Name = "";
            CustomItems = new LegendItemsCollection();
        }

        public string Name { get; set; }
        public LegendItemsCollection CustomItems { get; private set; }
    }

    public class ChartArea
    {
        public ChartArea()
        {
            Name = "";
            Area3DStyle = new ChartArea3DStyle();
            AxisX = new Axis();
            AxisY = new Axis();
        }

        public string Name { get; set; }
        public ChartArea3DStyle Area3DStyle { get; private set; }
        public Axis AxisX { get; private set; }
        public Axis AxisY { get; private set; }
    }

    public class ChartArea3DStyle
    {
        public bool Enable3D { get; set; }
    }

    public class Axis
    {
        public Axis()
        {
            MajorGrid = new Grid();
            LabelStyle = new LabelStyle();
        }

        public Grid MajorGrid { get; private set; }
        public LabelStyle LabelStyle { get; private set; }
        /// <summary>
        /// Maximum starts at 0 here. In the library it starts as double.NaN, which means the axis
        /// maximum is chosen automatically.
        /// </summary>
        public double Maximum { get; set; }
        public double Interval { get; set; }
        public Color LineColor { get; set; }
        public int LineWidth { get; set; }
    }

    public class Grid
    {
        public ChartDashStyle LineDashStyle { get; set; }
    }

    public class LabelStyle
    {
        public Font Font { get; set; }
    }
}

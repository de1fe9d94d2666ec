/*
 * Draws a bar chart of the users with the most learning time. It asks LearnTimeBFL for a table
 * with the fragment " top 5 ", and each row becomes one labelled, coloured bar in a stacked-bar
 * series added to ChartTopLearnTime. Column 0 holds the name and column 1 the bar value.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.UI.DataVisualization.Charting;
using LMS.BFL;
using System.Drawing;
public partial class AjaxChart_TopLearnTimeUser : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        DataTable table = LearnTimeBFL.Instance.GetTotalLearnTimeDS(" top 5 ").Tables[0];
        // If there are no rows, no series is added and the chart is left empty.
        if(table.Rows.Count !=0)
        {
            Series series = new Series("1");
            series.ChartType = SeriesChartType.StackedBar;
            series.IsVisibleInLegend = false;
            series.IsValueShownAsLabel = true;
            series.MarkerStyle = MarkerStyle.Diamond;
            series.MarkerSize = 8;
            series.CustomProperties = "DrawingStyle=Cylinder";
            series.BorderColor = Color.FromArgb(180, 2, 2, 2);
            series.BorderWidth = 1;
            series.ShadowOffset = 1;
            // Each row is an RGB triple, and bar i uses row i. Only rows 0 to 6 are filled, so row
            // 7 stays 0,0,0.
            int[,] color = new int[8, 3];/*定义一个数组用于存放颜色*/
            color[0, 0] = 0; color[0, 1] = 85; color[0, 2] = 205;
            color[1, 0] = 255; color[1, 1] = 0; color[1, 2] = 0;
            color[2, 0] = 255; color[2, 1] = 153; color[2, 2] = 0;
            color[3, 0] = 255; color[3, 1] = 255; color[3, 2] = 0;
            color[4, 0] = 172; color[4, 1] = 230; color[4, 2] = 0;
            color[5, 0] = 0; color[5, 1] = 153; color[5, 2] = 204;
            color[6, 0] = 136; color[6, 1] = 0; color[6, 2] = 204;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                series.Points.AddY(table.Rows[i][1]);        
                // A name longer than 10 characters is cut with Common.CutString and written back
                // to the row, so the label below uses the shortened text.
                if (table.Rows[i][0].ToString().Length>10)
                {
                    table.Rows[i][0] = Common.CutString(table.Rows[i][0].ToString(), 10);
                }
                series.Points[i].Label = "             "+ table.Rows[i][0] + "               " + table.Rows[i][1]+"分";
                series.Points[i].Font = new Font("SIm hei", 12, FontStyle.Bold);
               // This per-point colour takes the place of the series-wide blue set on the next
               // line for these bars.
               series.Points[i].Color = Color.FromArgb(color[i, 0], color[i, 1], color[i, 2]);
               series.Color = Color.Blue; 
            }
            ChartTopLearnTime.ChartAreas[0].AxisY.MajorGrid.LineDashStyle = ChartDashStyle.NotSet;
            ChartTopLearnTime.ChartAreas[0].AxisX.MajorGrid.LineDashStyle = ChartDashStyle.NotSet;
            
            ChartTopLearnTime.Series.Add(series);
            //关闭3D效果
            ChartTopLearnTime.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = false;
        }
    }
}

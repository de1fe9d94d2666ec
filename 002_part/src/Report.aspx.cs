/*
 * On first load, draws a stacked-bar chart of attention degree (ClickRate) per knowledge class
 * from Knowledge_PBFL. When no rows come back, the nodata element is shown and the chart is
 * hidden. Each point's colour cycles through four fixed RGB rows, and the chart height grows with
 * the row count. The chart's first series is replaced by the new one.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Wuqi.Webdiyer;
using LMS;
using LMS.Model;
using System.Collections.Generic;
using LMS.BFL;
using System.Web.UI.DataVisualization.Charting;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Design;




using System.Data.SqlClient;

public partial class Knowledge_KnowledgeClassReport : PageBase
{
    SMART.Web.Tool.str str = new SMART.Web.Tool.str();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {


            ViewState["user"] = true;
       
         
                BindData("");
            
        }
    }


    /// <summary>
    /// 加载数据
    /// </summary>
    private void BindData(string condition)
    {
        // Each row is an R,G,B triple; the index j cycles 0 to 3, so the fifth class reuses row 0.
        int[,] col = new int[4, 3];
        col[0, 0] = 255;
        col[0, 1] = 255;
        col[0, 2] = 178;

        col[1, 0] = 205;
        col[1, 1] = 255;
        col[1, 2] = 205;

        col[2, 0] = 190;
        col[2, 1] = 239;
        col[2, 2] = 255;

        col[3, 0] = 230;
        col[3, 1] = 205;
        col[3, 2] = 255;

        int j = 0;
        DataTable dt = Knowledge_PBFL.Instance.GetKnowledgeClass_PAttentionDegree().Tables[0];//查询各知识类别的关注度

        if (dt.Rows.Count == 0)//如果没有记录，则提示信息不存在
        {
            ChartVCount.Visible = false;
            nodata.Visible = true;
        }
        else
        { ChartVCount.Visible = true; nodata.Visible = false; }
        //将数据绑定到表中

        System.Web.UI.DataVisualization.Charting.Series s = new System.Web.UI.DataVisualization.Charting.Series("1");
        s.ChartType = System.Web.UI.DataVisualization.Charting.SeriesChartType.StackedBar;//指定柱状图的类型为 StackedBar
        s.BorderWidth = 3;
        s.ShadowOffset = 1;
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            // Height is 50 px plus 50 per row, so 3 rows give 200 px; each pass sets the same
            // value.
            ChartVCount.Height = Unit.Pixel(50 + 50 * dt.Rows.Count);
            // Y is ClickRate parsed as an int. The label is the class name followed by the rate in
            // parentheses, and for a zero rate the label is prefixed with full-width spaces.
            s.Points.AddY(int.Parse(dt.Rows[i]["ClickRate"].ToString()));//指定柱状图的横坐标显示
            //给横坐标添加值
            if (Convert.ToInt32(dt.Rows[i]["ClickRate"]) == 0)
            { s.Points[i].Label = "　　　　　　　　　" + dt.Rows[i]["ClassName"].ToString() + "（关注度:" + dt.Rows[i]["ClickRate"].ToString() + "）"; }
            else
            { s.Points[i].Label = dt.Rows[i]["ClassName"].ToString() + "（关注度:" + dt.Rows[i]["ClickRate"].ToString() + "）"; }    //设置横坐标的数据后指定横坐标的颜色。
            s.Points[i].Color = System.Drawing.Color.FromArgb(col[j, 0], col[j, 1], col[j, 2]);
            j++;
            // Wraps the colour index back to the first RGB row after the fourth.
            if (j == 4)
            {
                j = 0;
            }

        }
        // Only the first existing series is removed, so the chart shows s in its place.
        if (ChartVCount.Series.Count > 0)
        {
            Series s1 = ChartVCount.Series[0];
            ChartVCount.Series.Remove(s1);
        }
        ChartVCount.Series.Add(s);//将柱状图添加到Chart控件显示

        //设置图表显示样式 
        ChartVCount.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = true;


      


    }
}

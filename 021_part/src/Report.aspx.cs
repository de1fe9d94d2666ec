/*
 * Draws a horizontal stacked-bar chart in one series, with one bar per row of data. When
 * ViewState["user"] is true (set on the first load), the bars show user points, labelled with the
 * user's display name and counts. Otherwise they show click rate per knowledge class. The chart is
 * hidden and the no-data marker shown when no rows come back.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LMS.BFL;
using System.Data;
using System.Web.UI.DataVisualization.Charting;
using System.Drawing;

public partial class Knowledge_Report :LMS.PageBase
{
    AuthorityServiceClient client = new AuthorityServiceClient();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.ViewState["user"] = true;
            BindData("");
        }
    }

    private void BindData(string condition)
    {
        // Holds four RGB colours, one per row; the bars cycle through them.
        int[,] arrayColor = new int[4, 3];
        arrayColor[0, 0] = 255;
        arrayColor[0, 1] = 255;
        arrayColor[0, 2] = 178;

        arrayColor[1, 0] = 205;
        arrayColor[1, 1] = 255;
        arrayColor[1, 2] = 205;

        arrayColor[2, 0] = 190;
        arrayColor[2, 1] = 239;
        arrayColor[2, 2] = 255;

        arrayColor[3, 0] = 230;
        arrayColor[3, 1] = 205;
        arrayColor[3, 2] = 255;


        int i = 0;
        DataTable dt;
        if (Convert.ToBoolean(ViewState["user"]))
        {
            dt = LMS.BFL.Knowledge_PBFL.Instance.GetUserStatisticsInfo("").Tables[0];
        }
        else
        {
            dt = Knowledge_PBFL.Instance.GetKnowledgeClass_PAttentionDegree().Tables[0];
        }
        if (dt.Rows.Count == 0)
        {
            this.ChartVCount.Visible = false;
            nodata.Visible = true;
        }
        else
        {
            this.ChartVCount.Visible = true;
            nodata.Visible = false;
        }
        Series xSeries = new Series("1");
        xSeries.ChartType = SeriesChartType.StackedBar;
        xSeries.BorderWidth = 3;
        xSeries.ShadowOffset = 1;

        if (Convert.ToBoolean(ViewState["user"]))
        {
            for(int ii=0;ii<dt.Rows.Count;ii++)
            {
                // Each row's user id is looked up through the service client to get the name used
                // in the label.
                SMART_Authority.Model.User user = client.GetUserById(dt.Rows[ii]["UserID"].ToString());
                //设置柱图高度会根据显示的分类个数自动调整
                ChartVCount.Height = 50 + 50 * dt.Rows.Count;
                xSeries.Points.AddY(int.Parse(dt.Rows[ii]["Points"].ToString()));//数据
                xSeries.Points[ii].Label = user.UserCName + "（发布知识数量:" + dt.Rows[ii]["Knowledge_PNum"].ToString() + "，转化为企业知识数量：" + dt.Rows[ii]["TransferNum"].ToString() + "，积分：" + dt.Rows[ii]["Points"].ToString() + "，提问数量：" + dt.Rows[ii]["QuestionsNum"].ToString() + "，回答采纳数量：" + dt.Rows[ii]["AnswerNum"].ToString() + "）";//数据显示在柱上
                // i goes back to 0 after 4, so for example the fifth row uses the first colour
                // again.
                xSeries.Points[ii].Color = System.Drawing.Color.FromArgb(arrayColor[i, 0], arrayColor[i, 1], arrayColor[i, 2]);
                i++;
                if (i == 4)
                {
                    i = 0;
                }
            }
        }
        else
        {
            for (int ii = 0; ii < dt.Rows.Count; ii++)
            {
                //设置柱图高度会根据显示的分类个数自动调整
                ChartVCount.Height = 50 + 50 * dt.Rows.Count;
                xSeries.Points.AddY(int.Parse(dt.Rows[ii]["ClickRate"].ToString()));//数据
                xSeries.Points[ii].Label = dt.Rows[ii]["ClassName"].ToString() + "（关注度:" + dt.Rows[ii]["ClickRate"].ToString() + "）";//数据显示在柱上
                xSeries.Points[ii].Color = System.Drawing.Color.FromArgb(arrayColor[i, 0], arrayColor[i, 1], arrayColor[i, 2]);
                i++;
                if (i == 4)
                {
                    i = 0;
                }
            }
        }
        // Only the first existing series is removed before the new one is added.
        if (ChartVCount.Series.Count > 0)
        {
            Series s = ChartVCount.Series[0];
            ChartVCount.Series.Remove(s);
        }
        ChartVCount.Series.Add(xSeries);
        ChartVCount.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = true;

    }
}

/*
 * Fills an exam summary page with two count labels and two charts. On the first request only,
 * Page_Load runs BindData for the labels, then BindMonthExamNum and BindExamType. Each of those
 * two builds a one-row aggregate query, turns every column of that row into one chart point and
 * adds the finished series to its chart. Postbacks skip all three methods.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;

using System.Web.UI.DataVisualization.Charting;
using System.Web.Services;
using SMART.Web.Data;
using System.Text;

using LMS.Model;
using LMS.BFL;

using System.Collections;
using System.Drawing;

public partial class ExamMIntro : System.Web.UI.Page
{
    /// <summary>
    /// Shared by both chart methods to run their queries.
    /// </summary>
    db mydb = new db();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
            BindMonthExamNum();
            BindExamType();
        }
    }

    #region BindData
    private void BindData()
    {
        // Both labels show counts: the length of the returned settings list, then the row count of
        // the first table of the returned data set.
        IList<ExemOptionsSetting> list = ExemOptionsSettingBFL.Instance.GetExemOptionsSettingList("");
        lblEExam.Text = list.Count.ToString();

        DataSet ds = ExemOptionsSettingBFL.Instance.GetAloneExemSetDataSet("  ");
        lblAloneExam.Text = ds.Tables[0].Rows.Count.ToString();
    }
    #endregion

    #region Bind每月考试数量
    /// <summary>
    /// Bind每月考试数量
    /// </summary>
    private void BindMonthExamNum()
    {
        // Builds a single-row query whose twelve columns count UserExamMark rows by the month of
        // lastwritetime, restricted to the current calendar year by the WHERE clause.
        StringBuilder strSql = new StringBuilder();
        strSql.Append(" select ");
        // A CASE with no ELSE yields NULL for rows that don't match, so a month with no marks sums
        // to NULL rather than 0.
        strSql.Append(" sum(case    when    month(lastwritetime)=1    then    1    end)    as    '1月',    ");
        strSql.Append(" sum(case    when    month(lastwritetime)=2    then    1    end)    as    '2月',    ");
        strSql.Append(" sum(case    when    month(lastwritetime)=3    then    1    end)    as    '3月',    ");
        strSql.Append(" sum(case    when    month(lastwritetime)=4    then    1    end)    as    '4月',    ");
        strSql.Append(" sum(case    when    month(lastwritetime)=5    then    1    end)    as    '5月',    ");
        strSql.Append(" sum(case    when    month(lastwritetime)=6    then    1    end)    as    '6月',    ");
        strSql.Append(" sum(case    when    month(lastwritetime)=7    then    1    end)    as    '7月',    ");
        strSql.Append(" sum(case    when    month(lastwritetime)=8    then    1    end)    as    '8月',    ");
        strSql.Append(" sum(case    when    month(lastwritetime)=9    then    1    end)    as    '9月',    ");
        strSql.Append(" sum(case    when    month(lastwritetime)=10    then    1    end)    as    '10月',    ");
        strSql.Append(" sum(case    when    month(lastwritetime)=11    then    1    end)    as    '11月',    ");
        strSql.Append(" sum(case    when    month(lastwritetime)=12    then    1    end)    as    '12月'    ");
        strSql.Append(" from    UserExamMark  ");
        strSql.Append(" where year(lastwritetime)=" + DateTime.Now.Year.ToString() + " ");

        // An aggregate with no GROUP BY returns one row even when no rows match, so only row 0 is
        // read below.
        DataTable dt = mydb.RunDataSet(strSql.ToString()).Tables[0];
        //生成图片显示
        if (dt.Rows.Count != 0)
        {
            Series series = new Series("1");
            series.ChartType = SeriesChartType.Column;
            series.IsVisibleInLegend = false;
            series.IsValueShownAsLabel = true;
            series.MarkerStyle = MarkerStyle.Diamond;
            series.MarkerSize = 4;
            series.CustomProperties = "DrawingStyle=Cylinder";
            series.BorderColor = Color.FromArgb(180, 2, 2, 2);
            series.BorderWidth = 1;
            series.ShadowOffset = 1;
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                string strValue = dt.Rows[0][i].ToString();
                // A NULL count prints as an empty string; it is charted as 0 so double.Parse gets
                // a number.
                if (strValue == "")
                {
                    strValue = "0";
                }
                // Column index i maps to x = i + 1, so the x axis runs 1 to 12 by month; for
                // example 5 marks in March sit in column 2 and become the point (3, 5).
                DataPoint dp1 = new DataPoint(i + 1, double.Parse(strValue));
                dp1.Font = new Font("微软雅黑", 9, System.Drawing.FontStyle.Regular);
                dp1.Color = Color.FromArgb(0, 85, 205);
                series.Points.Add(dp1);
                series.Color = System.Drawing.Color.Blue;
            }
            ChartMonthExamNum.ChartAreas[0].AxisY.MajorGrid.LineDashStyle = ChartDashStyle.NotSet;
            ChartMonthExamNum.ChartAreas[0].AxisX.MajorGrid.LineDashStyle = ChartDashStyle.NotSet;
            ChartMonthExamNum.Series.Add(series);
            // The area is reached by position above and by the name ChartArea1 here, so the chart
            // must have an area with that name.
            ChartMonthExamNum.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = false;
        }
    }
    #endregion

    #region 考试类型
    /// <summary>
    /// 考试类型
    /// </summary>
    private void BindExamType()
    {
        StringBuilder strSql = new StringBuilder();
        strSql.Append(" select ");
        // Two columns count AloneExamSet rows with settype 1 and settype 2 across the whole table;
        // their aliases later become the slice labels.
        strSql.Append(" sum(case    when    settype=1    then    1    end)    as    '随机',    ");
        strSql.Append(" sum(case    when    settype=2    then    1    end)    as    '统一'    ");
        strSql.Append(" from    AloneExamSet  ");

        DataTable dt = mydb.RunDataSet(strSql.ToString()).Tables[0];
        //生成图片显示
        if (dt.Rows.Count != 0)
        {
            Series series = new Series("1");
            series.ChartType = SeriesChartType.Pie;
            series.IsVisibleInLegend = false;
            series.IsValueShownAsLabel = true;
            series.MarkerStyle = MarkerStyle.Diamond;
            series.MarkerSize = 4;
            series.CustomProperties = "DrawingStyle=Cylinder";
            series.BorderColor = Color.FromArgb(180, 2, 2, 2);
            series.BorderWidth = 1;
            series.ShadowOffset = 1;
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                string strValue = dt.Rows[0][i].ToString();
                // As in the monthly chart, a NULL sum is charted as 0.
                if (strValue == "")
                {
                    strValue = "0";
                }
                DataPoint dp1 = new DataPoint(i + 1, double.Parse(strValue));
                dp1.Font = new Font("微软雅黑", 9, System.Drawing.FontStyle.Regular);
                // The label joins the column alias and the count, so a count of 4 in the first
                // column reads as that alias followed by " 4".
                dp1.Label = dt.Columns[i].ColumnName + " " + strValue;

                // Colours go by column position: the settype 1 slice gets the green tone and the
                // other slice gets the orange one.
                if (i == 0)
                {
                    dp1.Color = System.Drawing.Color.FromArgb(172, 230, 0);
                }
                else
                {
                    dp1.Color = System.Drawing.Color.FromArgb(255, 172, 0);
                }

                series.Points.Add(dp1);
                series.Color = System.Drawing.Color.Blue;
            }
            ChartExamType.ChartAreas[0].AxisY.MajorGrid.LineDashStyle = ChartDashStyle.NotSet;
            ChartExamType.ChartAreas[0].AxisX.MajorGrid.LineDashStyle = ChartDashStyle.NotSet;
            ChartExamType.Series.Add(series);
            // Unlike the monthly column chart, this pie is drawn in 3D.
            ChartExamType.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = true;
        }
    }
    #endregion
}

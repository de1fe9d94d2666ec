/*
 * Draws a line chart of how many people fall in each ten-point score band for one exam under a
 * chosen ability. The first load fills the ability list, then the exam list for whichever ability
 * is selected. Changing the ability refills the exam list, and only the search button builds the
 * chart. When an ability has no exams, the exam list holds one disabled item whose value is "0".
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web.UI.DataVisualization.Charting;
using LMS.BFL;
using SMART.Web.Tool;

public partial class Exam_AbleExamProfileLFRM : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            DataSet ds = AbilityBFL.Instance.GetAbilityDS(" deleted=0");
            ddlAble.DataSource = ds;
            ddlAble.DataValueField = "ID";
            ddlAble.DataTextField = "Name";
            ddlAble.DataBind();


            // An empty ability list leaves SelectedValue empty, so the exam lookup is skipped and
            // the no-exam branch runs.
            DataSet dss = ddlAble.SelectedValue == "" ? null : AchievementBFL.Instance.GetExamIDAndExamNameByAID(int.Parse(ddlAble.SelectedValue));
            if (dss != null && dss.Tables[0].Rows.Count > 0)
            {
                ddlExam.Items.Clear();
                ddlExam.DataSource = dss;
                ddlExam.DataValueField = "ExamID";
                ddlExam.DataTextField = "ExamName";
                ddlExam.DataBind();
                ddlExam.Enabled = true;
            }
            else
            {
           
                ddlExam.Items.Add(new ListItem("没有考试", "0"));
                ddlExam.Enabled = false;
            }
        }
    }

    /// <summary>
    /// Only an empty exam value is rejected here; each row of the returned table becomes one chart
    /// point, in row order.
    /// </summary>
    public void BindData()
    {
        if (ddlExam.SelectedValue == "")
        {
            js.MessageBox(this,"没有选择考试！");
            return;
        }

        Series series1 = new Series("1");
        series1.ChartType = SeriesChartType.Line;



        DataSet ds = AchievementBFL.Instance.SelectAbleMarkMap(int.Parse(ddlExam.SelectedValue),"3");
        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {
            // Row i is taken as the band starting at i*10, so the third row (i = 2) is plotted at
            // "20分" with its count from the first column.
            series1.Points.AddXY((i * 10).ToString() + "分", ds.Tables[0].Rows[i][0].ToString());
            series1.Points[i].Font = new Font("SIm hei",12,FontStyle.Bold );
            // A non-zero count gets a band label, so a count of 5 in row 2 reads "（20分—30分）5人"; a
            // count of "0" keeps its point but leaves it unlabelled.
            if (ds.Tables[0].Rows[i][0].ToString() != "0")
            {
                series1.Points[i].Label = "（" + (i * 10).ToString() + "分—" + ((i + 1) * 10).ToString() + "分）" + ds.Tables[0].Rows[i][0].ToString() + "人";
            }
            else
            {
                series1.Points[i].Label = "";
            }
        }
        LineChart1.Series.Add(series1);
        LineChart1.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = false;
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        BindData();
    }
    protected void ddlAble_SelectedIndexChanged(object sender, EventArgs e)
    {
        DataSet ds = AchievementBFL.Instance.GetExamIDAndExamNameByAID(int.Parse(ddlAble.SelectedValue));
        if (ds.Tables[0].Rows.Count > 0)
        {
            ddlExam.Items.Clear();
            ddlExam.DataSource = ds;
            ddlExam.DataValueField = "ExamID";
            ddlExam.DataTextField = "ExamName";
            ddlExam.DataBind();
            ddlExam.Enabled = true;
        }
        else
        {
            ddlExam.Items.Clear();
            ddlExam.Items.Add(new ListItem("没有考试", "0"));
            ddlExam.Enabled = false;
        }
    }
}

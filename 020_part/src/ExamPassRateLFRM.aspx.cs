/*
 * Shows one exam's pass rate as a single labelled bar, after requiring the ExamPassRateLFRMSEE
 * right. The first load fills the ability list and the exam list for the selected ability and
 * draws the chart at once, and changing either list or pressing search redraws it. The total
 * number of people is the exam's own "total" plus the user counts of each post linked to the exam,
 * which come from the authority service. The rate is the passed count over that total. Two divs
 * switch between an empty view and the chart view.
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
using System.Web.UI.DataVisualization.Charting;
using LMS.BFL;
using SMART.Web.Tool;

public partial class Exam_ExamPassRateLFRM : LMS.PageBase
{
    AuthorityServiceClient client = new AuthorityServiceClient();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!CheckRight("ExamPassRateLFRMSEE"))
        {
            Response.Redirect("~/Err_NoRight.aspx");
        }
        if (!IsPostBack)
        {

            divs.Style.Add("display", "block");
            divone.Style.Add("display", "none");


            DataSet ds = AbilityBFL.Instance.GetAbilityDS(" deleted=0");
            ddlAble.DataSource = ds;
            ddlAble.DataValueField = "ID";
            ddlAble.DataTextField = "Name";
            ddlAble.DataBind();

            // With no abilities the page stops here, leaving the exam list unfilled and the first
            // div shown.
            if (ddlAble.SelectedValue == "")
            {
                return;
            }

            DataSet dss = AchievementBFL.Instance.GetExamIDAndExamNameByAID(int.Parse(ddlAble.SelectedValue));
            if (dss.Tables[0].Rows.Count > 0)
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
                ddlExam.Items.Add(new ListItem("无考试", "0"));
                ddlExam.Enabled = false;
            }


           
            BindSMSCount();
        }
    }

  
    private void BindSMSCount()
    {
        // Both lists must hold a value before anything is fetched or drawn.
        if (ddlExam.SelectedValue == "")
        {
            return;
        }

        if (ddlAble.SelectedValue == "")
        {
            return;

        }


        int PassCount = AchievementBFL.Instance.AdminSelectAbleExamPassNum(int.Parse(ddlExam.SelectedValue));
        float dd = 0;


        int AllCount = 0;

        // Only the first row's "total" is used, even if the table has more rows.
        DataSet ds = AchievementBFL.Instance.GetAbilityAndNumByExamID(int.Parse(ddlExam.SelectedValue));
        if (ds.Tables[0].Rows.Count > 0)
        {
            AllCount += int.Parse(ds.Tables[0].Rows[0]["total"].ToString());
        }

        DataSet ds2 = AchievementBFL.Instance.GetAIDAndLIDAndPIDByExamID(int.Parse(ddlExam.SelectedValue));
        if (ds2.Tables[0].Rows.Count > 0)
        {
            for (int i = 0; i < ds2.Tables[0].Rows.Count; i++)
            {
                string ss = ds2.Tables[0].Rows[i]["PostID"].ToString();
                // Counts of zero or less are not added, so a post the service reports as empty
                // leaves the total unchanged.
                int allcount2 = client.GetUserCountByOrgId(ss);
                if (allcount2 > 0)
                    AllCount += allcount2;
            }
        }
     
        string bb = string.Empty;
        if (AllCount > 0)
        {
            // For example, 45 passed out of 60 gives 0.75, which becomes 75 after scaling and is
            // shown as "75.00". With a total of 0 the rate text stays empty and the label ends in
            // a bare "%".
            dd = float.Parse(PassCount.ToString()) / float.Parse(AllCount.ToString());
            dd *= 100;
            bb = dd.ToString("F2");
        }

        // A pass count of zero or more hides the first div and shows the chart div.
        if (PassCount >= 0)
        {
            divs.Style.Add("display", "none");
            divone.Style.Add("display", "block");
        }
        else
        {
            divs.Style.Add("display", "block");
            divone.Style.Add("display", "none");
        }

        Series series1 = new Series("1");
        series1.ChartType = SeriesChartType.StackedBar;
        series1.BorderWidth = 3;
        series1.ShadowOffset = 1;

        // The bar's Y value is a fixed 1, so every exam draws the same bar and the label carries
        // all the figures.
        series1.Points.AddY("1");

        series1.Points[0].Label = "总人数：" + AllCount.ToString() + "  考试通过人数：" + PassCount.ToString() + "  通过率：" + bb + "%";
        series1.Color = Color.FromArgb(182, 238, 36);
        ChartSMSCount.Series.Add(series1);
        //此句使图表显示立体效果
        ChartSMSCount.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = true;
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        BindSMSCount();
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

            BindSMSCount();
        }
        else
        {
            ddlExam.Items.Clear();
            ddlExam.Items.Add(new ListItem("无考试", "0"));
            ddlExam.Enabled = false;


            // With no exams the chart is not redrawn and the first div is shown again.
            divs.Style.Add("display", "block");
            divone.Style.Add("display", "none");
        }
    }
    protected void ddlExam_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindSMSCount();
    }
}

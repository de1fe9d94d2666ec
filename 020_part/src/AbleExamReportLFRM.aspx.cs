/*
 * Shows a chart of ability marks for one exam, chosen through two linked drop-downs. On first
 * load, after the right check, the ability list is filled from the non-deleted abilities and the
 * exam list from the selected ability; BindData then draws the chart. BindData, the search button
 * and a change of exam all redraw the chart from ddlExam's value. A change of ability rebuilds the
 * exam list first. The divs panel is shown when there is nothing to chart, and divone when there
 * is.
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
using System.Web.Configuration;
using System.Web.Mail;
using LMS.Model;
using LMS.BFL;
using Wuqi.Webdiyer;
public partial class Exam_AbleExamReportLFRM : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // When CheckRight returns false, Response.Redirect sends the user to the no-right page.
        if (!CheckRight("AbleExamReportLFRMSEE"))
        {
            Response.Redirect("~/Err_NoRight.aspx");
        }
        if (!IsPostBack)
        {
            divs.Style.Add("display", "block");
            divone.Style.Add("display", "none");
            DataSet ds = AbilityBFL.Instance .GetAbilityDS(" deleted=0");
            this.ddlAble.DataSource = ds;
            ddlAble.DataValueField = "ID";
            ddlAble.DataTextField = "Name";
            ddlAble.DataBind();
            // With no ability rows, SelectedValue is empty and int.Parse would throw, so loading
            // stops here and the divs panel set above stays visible.
            if (ddlAble.SelectedValue == "")
            {
                return;
            }
            DataSet ds1 = AchievementBFL.Instance.GetExamIDAndExamNameByAID(int.Parse(ddlAble.SelectedValue));
            if (ds1.Tables[0].Rows.Count > 0)
            {
                this.ddlExam.Items.Clear();
                ddlExam.DataSource = ds1;
                ddlExam.DataValueField = "ExamID";
                ddlExam.DataTextField = "ExamName";
                ddlExam.DataBind();
                ddlExam.Enabled = true;
            }
            else
            {
                // The placeholder item has value "0", which BindData checks for so it skips the
                // query.
                ddlExam.Items.Add(new ListItem("无考试","0"));
                ddlExam.Enabled = false;
            }
           
           this.BindData();
        }
      
    }
    public void BindData()
    {
        // The "0" placeholder means the chosen ability has no exam, so no query is run.
        if (ddlExam.SelectedValue == "0")
        {
            divs.Style.Add("display", "block");
            divone.Style.Add("display", "none");
            return;
        }
        DataSet ds = AchievementBFL.Instance.SelectAbleMarkMap(int.Parse(ddlExam.SelectedValue),"3");
        if (ds.Tables[0].Rows.Count > 0)
        {
            divs.Style.Add("display", "none");
            divone.Style.Add("display", "block");
        }
        else
        {
            divs.Style.Add("display", "block");
            divone.Style.Add("display", "none");
        }
        // The chart is bound even when the table is empty; only the panel visibility depends on
        // the row count.
        this.Chart1.DataSource = ds.Tables[0];
        this.Chart1.DataBind();
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        BindData();
    }
    protected void ddlAble_SelectedIndexChanged(object sender, EventArgs e)
    {
       
            DataSet ds1 = AchievementBFL.Instance.GetExamIDAndExamNameByAID(int.Parse(ddlAble.SelectedValue));

            if (ds1.Tables[0].Rows.Count > 0)
            {
                this.ddlExam.Items.Clear();
                ddlExam.DataSource = ds1;
                ddlExam.DataValueField = "ExamID";
                ddlExam.DataTextField = "ExamName";
                ddlExam.DataBind();
                ddlExam.Enabled = true;
                // BindData is called only when exams exist; the else branch sets the panels
                // directly because the list holds only the placeholder.
                this.BindData();
            }
            else
            {
                divs.Style.Add("display", "block");
                divone.Style.Add("display", "none");
                // The list is cleared first so exams from the previously selected ability do not
                // stay beside the placeholder.
                this.ddlExam.Items.Clear();
                ddlExam.Items.Add(new ListItem("无考试", "0"));
                ddlExam.Enabled = false;
            }
    }
    protected void ddlExam_SelectedIndexChanged(object sender, EventArgs e)
    {
        this.BindData();
    }
}

/*
 * Lists a plan's non-deleted activities in a grid, shows readable type labels and configuration
 * warnings, and lets the user open add/edit windows for course and exam activities or delete an
 * activity. Deleting an activity also deletes the plan's step set and resets the plan state to 0,
 * so any flow built from the old activity list must be configured again. The hidden btnBindData
 * and each successful delete rebind the grid.
 */
using System;
using System.Data;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using LMS.Model;
using System.Collections.Generic;

public partial class Plan_SetActiveLFRM : System.Web.UI.Page
{
    /// <summary>
    /// The grid is bound only on the first request; later refreshes go through the delete command
    /// or btnBindData_Click.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        btnBindData.Style["display"] = "none";
        if (!IsPostBack)
        {
            BindActivityList();

        }
        
    }

    private void BindActivityList()
    {
        // Parsing and reprinting planid lets only a numeric value into the filter; a non-numeric
        // value throws.
        string plaiid = int.Parse(Request.QueryString["planid"].ToString()).ToString();
        IList<Activity> listActive = ActivityBFL.Instance.GetActivityList(" and PlanID=" + plaiid + " and Deleted=0");
        // All plans are read with an empty filter, and the join on PlanID keeps only activities
        // whose plan appears in that list.
        IList<Plan> listplan = PlanBFL.Instance.GetPlanList("");
        var s1 = from actn in listActive
                join plan in listplan
                on actn.PlanID equals plan.PlanID
                select new
                {
                    ID = actn.ID,
                    Name = actn.Name,
                    Type = actn.Type,
                    ActivityID = actn.ActivityID                  
                };

        gvSelectedActivity.DataSource = s1;
        gvSelectedActivity.DataBind();

    }

    //行时间方法
    protected void gvSelectedActivity_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // The row is found through the clicked control's naming container, and its DataKeys entry
        // gives the activity ID used by both commands.
        Control ctl = e.CommandSource as Control;
        GridViewRow row = ctl.NamingContainer as GridViewRow;
        int index = row.RowIndex;
        string id = gvSelectedActivity.DataKeys[index].Value.ToString();

        if (e.CommandName.ToLower() == "editactivity")
        {
            Label lblType = (Label)row.FindControl("lblType");
            // lblType already holds the display text set in RowDataBound, so the comparison uses
            // the translated study and exam labels, not the type codes.
            if (lblType.Text == "学习")
            {

                string pageurl = "AddCourse.aspx?planid=" + int.Parse(Request.QueryString["planid"].ToString()).ToString() + "&ID=" + id;
                Js.RegisterStartupScript(this, "showEdit('" + pageurl + "');");
            }
            if (lblType.Text == "考试")
            {
                Label lblAID = (Label)row.FindControl("lblAID");
                // Unlike the course editor, which receives the activity ID, the exam editor
                // receives the value in lblAID.
                string pageurl = "AddExam.aspx?planid=" + int.Parse(Request.QueryString["planid"].ToString()).ToString() + "&ExamID=" + lblAID.Text;
                Js.RegisterStartupScript(this, "showExam('" + pageurl + "');");
            }
        }

        // Matched case-sensitively, unlike editactivity, which is lower-cased first.
        if (e.CommandName.Equals("RemovActivity"))
        {
            try
            {
                ActivityBFL.Instance.DeleteActivity(int.Parse(id));
                // The step set and plan state are reset because the plan's step flow was built
                // from the activity list that has just changed.
                PlanStepBFL.Instance.DeletePlanStepSet(Request.QueryString["planid"].ToString());
                PlanBFL.Instance.UpdateState(int.Parse(Request.QueryString["planid"].ToString()), 0);
                BindActivityList();

                Js.InfoArtMsg(this, "删除活动成功！", "succeed");
            }
            catch
            {
                // Any exception in the delete steps shows this failure message instead of the
                // success one.
                Js.InfoArtMsg(this, "删除活动失败！");
            }
            

        }
  
    }

    protected void gvSelectedActivity_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            //规为行过度效果

            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='" + "#e8f0f3" + "'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            //更改列名
            Label lblAID = (Label)e.Row.FindControl("lblAID");
            Label lblType = (Label)e.Row.FindControl("lblType");
            string type = lblType.Text;
            string aid = lblAID.Text;
            // Type codes 1 to 4 become study, exam (with an aqua background), homework and offline
            // labels; an lblAID of "0" means the activity is not yet linked to a configured item.
            switch (type)
            {
                case "1":
                    lblType.Text = "学习";
                    Course configuredCourse = lblAID.Text == "0" ? null : LMS.BFL.CourseBFL.Instance.GetCourse(int.Parse(lblAID.Text));
                    aid = lblAID.Text == "0" ?  "未配置": (configuredCourse == null ? "" : configuredCourse.Name + "课程");
                    break;
                case "2":
                    lblType.Text = "考试";
                    lblType.BackColor = System.Drawing.Color.Aqua;
                    aid = lblAID.Text == "0" ? "未配置" : PlanBFL.Instance.GetPlanExemSetName(int.Parse(lblAID.Text));
                    break;
                case "3":
                    lblType.Text = "作业";
                    aid = lblAID.Text == "0" ? "未配置" : PlanBFL.Instance.GetPlanHomeWorkSetName(int.Parse(lblAID.Text));
                    break;
                case "4":
                    lblType.Text = "线下";
                    aid = "无需配置";
                    break;
            }

            //判断是未配置活动还是配置好活动
            Label lblErr = (Label)e.Row.FindControl("lblErr");

            //课程查询会是空数据，后台操作数据库删除了之前的课程是正常的,这时活动的类型为课程
            if (type == "1")
            {
                Course course = LMS.BFL.CourseBFL.Instance.GetCourse(int.Parse(lblAID.Text));
                if (course == null || course.Deleted == 1 || course.State == 0)
                {
                    lblErr.Text = "[警告：无效配置]";
                }
            }
            //查询不到将会报错，在查询的时候加上个判断
            if (type == "2")
            {
                // An exam activity is flagged when its exam setting is missing or has State 0.
                PlanExamSet planExam = LMS.BFL.ExemOptionsSettingBFL.Instance.GetPlanExamSet(int.Parse(lblAID.Text));
                if (planExam == null || planExam.State == 0)
                {
                    lblErr.Text = "[警告：无效配置]";
                }
            }

            // The delete link must sit in the sixth cell; the confirm prompt cancels the postback
            // when the user declines.
            LinkButton linkDel =
                (LinkButton)e.Row.Cells[5].FindControl("lbtnRemoveActivity");
            linkDel.Attributes.Add("onclick", "return confirm('您确定要删除所选项吗?');"); 
        
        }
    }

    /// <summary>
    /// Opens the course editor without an ID, so it creates a new course activity for this plan.
    /// </summary>
    protected void btnAddCourse_Click(object sender, EventArgs e)
    {
        //打开建立课程窗口
        string pageurl = "AddCourse.aspx?planid=" + int.Parse(Request.QueryString["planid"].ToString()).ToString();
        Js.RegisterStartupScript(this, "showEdit('" + pageurl + "');");
         
    }
    /// <summary>
    /// Opens the exam editor without an ExamID, so it creates a new exam activity.
    /// </summary>
    protected void btnAddExam_Click(object sender, EventArgs e)
    {
        //打开建立考试窗口
        string pageurl = "AddExam.aspx?planid=" + int.Parse(Request.QueryString["planid"].ToString()).ToString();
        Js.RegisterStartupScript(this, "showExam('" + pageurl + "');");
    }

    /// <summary>
    /// Rebinds the grid when a postback raises the hidden button.
    /// </summary>
    protected void btnBindData_Click(object sender, EventArgs e)
    {
        BindActivityList();
    }
}

/*
 * Lets a marker who has the MarkMessageSEE right find submissions to mark for one exam and open
 * the marking page for a row. Choosing an exam type in ddlExamType fills ddlSubject with exams of
 * that kind. Choosing an exam or pressing Search runs BindDate, which maps the dropdown value to a
 * type code and asks GetAbleExemUser for the users. RowDataBound replaces user ids with names from
 * the authority service and shows the exam name and read state. RowCommand passes the row's keys
 * and type code to MarkMessageLFRM, and a request carrying "back" binds straight from the examid
 * and examtype query values.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using System.Data.SqlClient;
using LMS.Model;
using System.Drawing;
using SMART_Authority.Model;
public partial class Exam_ExamMarkLFRM : LMS.PageBase
{
    /// <summary>
    /// The client is created with the page and called once per data row in gvExam_RowDataBound to
    /// turn user ids into names.
    /// </summary>
    AuthorityServiceClient client = new AuthorityServiceClient();
    /// <summary>
    /// This is the one-based pager page. It starts at 1 on every request and is changed only by
    /// AspNetPager1_PageChanging.
    /// </summary>
    private int pageIndex = 1;
    #region 页面加载最开始执行的操作
    protected void Page_Load(object sender, EventArgs e)
    {
        // The check runs on every request, postbacks included. Response.Redirect ends the
        // response, so nothing below runs without the right.
        if (!CheckRight("MarkMessageSEE"))
        {
            Response.Redirect("~/Err_NoRight.aspx");
        }
        if (!IsPostBack)
        {
            this.ViewState["dex"] = 0;
            myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
            gvExam.DataSource = null;
            gvExam.DataBind();
            // examtype here is already a type code as passed to GetAbleExemUser, so it is used as
            // is rather than mapped like the dropdown value in BindDate. Both examid and examtype
            // must be present and numeric.
            if (Request.QueryString["back"] != null)
            {
                string tt = "";
                if (txtStartTime.Value != "")
                {
                    tt = DateTime.Parse(txtStartTime.Value).ToString("yyyy-MM-dd");
                }
                DataSet ds = ExemOptionsSettingBFL.Instance.GetAbleExemUser(int.Parse(Request.QueryString["examid"].ToString()), int.Parse(Request.QueryString["examtype"].ToString()), tt);
                gvExam.PageIndex = int.Parse(this.ViewState["dex"].ToString());
                myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
                myAspNetPager.CurrentPageIndex = pageIndex;
                myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
                gvExam.DataSource = ds;
                gvExam.DataBind();
            }
        }
    }
    #endregion

    #region 绑定考核信息

    private void BindDate()
    {
        // Both guards stop before the query and leave the grid as it was.
        if (ddlExamType.SelectedValue == "0")
        {
            Js.InfoArtMsg(this, "请选择考试类型！");
            return;
        }

        if (ddlSubject.SelectedValue == "0")
        {
            Js.InfoArtMsg(this, "请选择考试！");
            return;
        }
        int examType;
        // The dropdown value maps to a type code: "1" gives 3, "2" gives 2, "4" gives 1, and any
        // other value, such as "3", gives 4. ddlExamType_SelectedIndexChanged fills ddlSubject
        // from a different source for each of these values.
        if (ddlExamType.SelectedValue == "1")
        {
            examType = 3;
        }
        else if (ddlExamType.SelectedValue == "2")
        {
            examType = 2;
        }
        else if (ddlExamType.SelectedValue == "4")
        {
            examType = 1;
        }
        else
        {
            examType = 4;
        }

        // An empty date box passes an empty string. Otherwise the typed date is parsed and
        // reformatted as yyyy-MM-dd.
        string time = "";
        if (txtStartTime.Value != "")
        {
            time = DateTime.Parse(txtStartTime.Value).ToString("yyyy-MM-dd");
        }
        DataSet ds = ExemOptionsSettingBFL.Instance.GetAbleExemUser(int.Parse(ddlSubject.SelectedValue), examType, time);
        // The grid page comes from ViewState["dex"] and the pager count is the full row count, so
        // the grid pages through the whole result itself.
        gvExam.PageIndex = int.Parse(this.ViewState["dex"].ToString());
        myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
        myAspNetPager.CurrentPageIndex = pageIndex;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        gvExam.DataSource = ds;
        gvExam.DataBind();
    }
    #endregion
    #region 分页
    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // Pager page 4 stores 3 as the zero-based grid page and 4 as the pager page before
        // rebinding.
        this.ViewState["dex"] = e.NewPageIndex - 1;
        pageIndex = e.NewPageIndex;
        BindDate();
    }
    #endregion
    #region 考试类型选择
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        this.ViewState["dex"] = 0;
        BindDate();
    }

    /// <summary>
    /// Value "1" lists exams from GetEnableExem, "2" from GetPlanExem, "3" from GetAloneExem and
    /// "4" from GetElectiveExam. Any other value leaves ds null.
    /// </summary>
    protected void ddlExamType_SelectedIndexChanged(object sender, EventArgs e)
    {
        DataSet ds = null;
        if (ddlExamType.SelectedValue == "1")
        {
            ds = ExemOptionsSettingBFL.Instance.GetEnableExem();
        }
        if (ddlExamType.SelectedValue == "2")
        {
            ds = ExemOptionsSettingBFL.Instance.GetPlanExem();
        }
        if (ddlExamType.SelectedValue == "3")
        {
            ds = ExemOptionsSettingBFL.Instance.GetAloneExem();
        }
        if (ddlExamType.SelectedValue == "4")
        {
            ds = ExemOptionsSettingBFL.Instance.GetElectiveExam();
        }
        // The old exams are cleared so switching type never keeps exams of the previous type. The
        // placeholder value "0" is what BindDate and ddlSubject_SelectedIndexChanged test for.
        ddlSubject.Items.Clear();
        ddlSubject.Items.Add(new ListItem("请选择", "0"));
        ddlSubject.DataSource = ds;
        ddlSubject.DataValueField = "ExamID";
        ddlSubject.DataTextField = "ExamName";
        ddlSubject.DataBind();
    }

    #endregion

    #region 打分填分


    protected void gvExam_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            // Column 0 holds the user id. If the lookup yields no user, reading UserCName throws
            // and the id is kept as the text.
            if (e.Row.Cells[0].Text != "")
            {
                User user = client.GetUserById(e.Row.Cells[0].Text.Trim());
                try
                {
                    e.Row.Cells[0].Text = user.UserCName;
                }
                catch
                {
                    e.Row.Cells[0].Text = e.Row.Cells[0].Text;
                }
            }
            Label lbl = (Label)e.Row.FindControl("lblName");
            LinkButton beditor = (LinkButton)e.Row.FindControl("ibtnLock");
            // When no exam is chosen, as when returning through "back", the name comes from the
            // query string. In that path examtype "4" is read as a single exam, "1" as a course
            // exam through its CourseID, "2" as a plan exam, and any other value as an ability exam.
            if (ddlSubject.SelectedItem.ToString() != "请选择")
            {
                lbl.Text = ddlSubject.SelectedItem.ToString();
            }
            else
            {

                // The same exam name is looked up again for every data row, because the query
                // values do not change within a request.
                if (Request.QueryString["examtype"].ToString() == "4")
                {
                    AloneExamSet ae = ExemOptionsSettingBFL.Instance.GetAloneExamSet(int.Parse(Request.QueryString["examid"].ToString()));
                    lbl.Text = ae.ExamName;
                }
                else
                {
                    ExemOptionsSetting eos;
                    Course course;
                    AbilitiesExamSet abilities;
                    if (Request.QueryString["examtype"].ToString() == "1")
                    {
                        eos = ExemOptionsSettingBFL.Instance.GetExemOptionsSetting(int.Parse(Request.QueryString["examid"].ToString()));
                        // For a course exam the label shows the course name, which is found
                        // through the exam settings' CourseID.
                        course = CourseBFL.Instance.GetCourse(int.Parse(eos.CourseID.ToString()));
                        lbl.Text = course.Name;
                    }
                    else if (Request.QueryString["examtype"].ToString() == "2")
                    {
                        lbl.Text = PlanBFL.Instance.GetPlanExemSetName(int.Parse(Request.QueryString["examid"].ToString()));
                    }
                    else
                    {
                        abilities = ExemOptionsSettingBFL.Instance.GetAbilitiesExamSet(int.Parse(Request.QueryString["examid"].ToString()));
                        lbl.Text = abilities.ExamName;
                    }
                }

            }
            // Column 3 "1" means the submission has already been read, so the row's lock button is
            // disabled and cannot open it for marking again. Any other value shows as unread in
            // red.
            if (e.Row.Cells[3].Text == "1")
            {
                e.Row.Cells[3].Text = "已阅";
                beditor.Enabled = false;
            }
            else
            {
                e.Row.Cells[3].Text = "未阅";
                e.Row.Cells[3].ForeColor = Color.Red;
            }
        }
      
    }
    #endregion

    protected void gvExam_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // These are filled from the row's four data keys in the order user, exam, exam time and
        // mark. They stay empty when the command did not come from a data row.
        string UserId = string.Empty;
        string ExamID = string.Empty;
        string ExamTime = string.Empty;
        string ExamMark = string.Empty;

        try
        {
            Control ctl = e.CommandSource as Control;
            GridViewRow gvr = ctl.NamingContainer as GridViewRow;
            int selIndex = gvr.RowIndex;
            UserId = gvExam.DataKeys[selIndex].Values[0].ToString();
            ExamID = gvExam.DataKeys[selIndex].Values[1].ToString();
            ExamTime = gvExam.DataKeys[selIndex].Values[2].ToString();
            ExamMark = gvExam.DataKeys[selIndex].Values[3].ToString();
        }
        catch (Exception)
        {

        }
        // An empty user id means no row was resolved, so no redirect is made.
        if (string.IsNullOrEmpty(UserId))
        {
            Js.InfoArtMsg(this, "列表中没有数据！");
            return;
        }
        if (e.CommandName.ToLower().Equals("lock"))
        {
            int examType;
            // Same mapping as BindDate, so that MarkMessageLFRM gets the same exam type code the
            // list was queried with; a list reached back from marking has that code in examtype.
            if (ddlExamType.SelectedValue == "1")
            {
                examType = 3;
            }
            else if (ddlExamType.SelectedValue == "2")
            {
                examType = 2;
            }
            else if (ddlExamType.SelectedValue == "4")
            {
                examType = 1;
            }
            else if (ddlExamType.SelectedValue == "0" && Request.QueryString["examtype"] != null)
            {
                examType = int.Parse(Request.QueryString["examtype"].ToString());
            }
            else
            {
                examType = 4;
            }
            Response.Redirect("MarkMessageLFRM.aspx?UserID=" + UserId + "&Examid=" + ExamID + "&ExamTime=" + ExamTime + "&ExamMark=" + ExamMark + "&ExamType=" + examType);
        }
    }
    protected void ddlSubject_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Choosing the placeholder does nothing, while choosing an exam binds at once without
        // Search.
        if (ddlSubject.SelectedValue != "0")
        {
            BindDate();
        }
    }
}

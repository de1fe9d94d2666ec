/*
 * Lists the current user's courses in a grid with AspNetPager paging, filtered by three radio
 * buttons (all, self-chosen, organization-assigned) and a state list rbtlist. BindData queries
 * ApplyCourseBFL and, for the all view, merges both sources into one labelled list. As each row
 * binds, it looks up the user's exam mark and logged study time and renders a ten-segment progress
 * bar. Row commands check the course's state, exam or practice settings before redirecting to the
 * study, exam or practice pages. The small Get* helpers turn stored codes into display text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Text;

using LMS;
using LMS.BFL;
using LMS.Model;
using Image = System.Drawing.Image;

public partial class Course_LearnMyCourse : PageBase
{
    /// <summary>
    /// One-based pager page, set only by AspNetPager1_PageChanging during a request.
    /// </summary>
    private int pageIndex = 1;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Reset on every load, so a postback from a filter control binds page one; the
        // PageChanging handler runs after Page_Load and overwrites it.
        this.ViewState["pageIndex"] = 1;
        if (!IsPostBack)
        {
                // numfos picks the breadcrumb text; values other than 1 and 2 leave lblNum as it
                // is.
                if (Request.QueryString["numfos"] != null)
                {
                    if (Request.QueryString["numfos"] == "1")
                    {
                        lblNum.Text = "系统首页 > 参与课程";
                    }
                    else if (Request.QueryString["numfos"] == "2")
                    {
                        lblNum.Text = "我的学习 > 开始学习";
                    }
                }
                else
                {
                    lblNum.Text = "参与学习";
                }

            // Later rebinds come from the event handlers below.
            BindData();
        }
    }

    //转义SQL字符串中的单引号
    private static string SqlQuote(string value)
    {
        // Doubles single quotes so the value can sit inside a quoted SQL literal; null is returned
        // unchanged.
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Each checked radio branch rebinds gvCourse with its own source; the all view alone shows
    /// column 0.
    /// </summary>
    private void BindData()
    {
        if (rbtnAll.Checked)//选择显示全部课程
        {
            //自选课程
            string userid = SqlQuote(this.SysAccess.UserId);
            string strWhere;
            // A CourseID in the query string narrows the list to that one course; int.Parse throws
            // if it is not numeric.
            if (Request.QueryString["CourseID"] == null)
            {
                strWhere = "and b.ApplierID ='" + userid + "' and AuditID=1 and b.Deleted=0 and a.deleted=0 and a.State=" + rbtlist.SelectedValue;
            }
            else
            {
                int CourseID = int.Parse(Request.QueryString["CourseID"]);
                strWhere = "and b.ApplierID ='" + userid + "' and AuditID=1 and b.Deleted=0 and a.CourseID=" + CourseID + " and a.deleted=0 and a.State=" + rbtlist.SelectedValue;
            }
            var depVar = ApplyCourseBFL.Instance.GetCourseInfo(strWhere);
            // Projects to an anonymous type with the same members in the same order as deptlist2,
            // which Union needs to merge the two sequences; Leixing labels the source.
            var deptlist1 = depVar.AsEnumerable().Select(x => new
            {
                CourseID = x.Field<int?>("CourseID"),
                ExamID = x.Field<int?>("ExamID"),
                Name = x.Field<string>("Name"),
                photopath = x.Field<string>("photopath"),
                State = x.Field<int?>("State"),
                typeid = x.Field<int?>("typeid"),
                IsMustExam = x.Field<int?>("IsMustExam"),
                Minutes = x.Field<int?>("Minutes"),
                Leixing = "自选"

            });

            //所属组织课程

            string orgid = SqlQuote(this.SysAccess.Position);

            string strWhere1 = " and b.orgid = '" + orgid + "' and a.State=" + rbtlist.SelectedValue + " and a.deleted=0 ";
            var depVar1 = ApplyCourseBFL.Instance.GetUserOrgCourse(strWhere1);
            var deptlist2 = depVar1.AsEnumerable().Select(x => new
            {
                CourseID = x.Field<int?>("CourseID"),
                ExamID = x.Field<int?>("ExamID"),
                Name = x.Field<string>("Name"),
                photopath = x.Field<string>("photopath"),
                State = x.Field<int?>("State"),
                typeid = x.Field<int?>("typeid"),
                IsMustExam = x.Field<int?>("IsMustExam"),
                Minutes = x.Field<int?>("Minutes"),

                Leixing = "必修"

            });
            // Union drops only rows equal on every property, so a course that is both self-chosen
            // and assigned to the organization appears twice, once per label; sorting by Leixing
            // keeps each group together.
            var result = ((from depvar1 in deptlist2 select depvar1).Union(from depvar in deptlist1 select depvar).OrderBy(x => x.Leixing));

            // The grid index is zero-based while pageIndex is one-based, so page 1 maps to index
            // 0.
            gvCourse.PageIndex = int.Parse(this.ViewState["pageIndex"].ToString()) - 1;
            // The total row count lets the pager work out how many pages there are.
            myAspNetPager.RecordCount = result.Count();
            myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
            myAspNetPager.CurrentPageIndex = pageIndex;
            gvCourse.Columns[0].Visible = true;
            gvCourse.DataSource = result.ToList();
            gvCourse.DataBind();
        }
        if (rbtnNotMust.Checked)//选择显示选修课程
        {
            //自选课程
            string userid = SqlQuote(this.SysAccess.UserId);
            string strWhere;
            if (Request.QueryString["CourseID"] == null)
            {
                strWhere = "and b.ApplierID ='" + userid + "' and AuditID=1 and b.Deleted=0 and a.deleted=0 and a.State=" + rbtlist.SelectedValue;
            }
            else
            {
                int CourseID = int.Parse(Request.QueryString["CourseID"]);
                strWhere = "and b.ApplierID ='" + userid + "' and AuditID=1 and b.Deleted=0 and a.CourseID=" + CourseID + " and a.deleted=0 and a.State=" + rbtlist.SelectedValue;
            }
            DataTable dt = ApplyCourseBFL.Instance.GetCourseInfo(strWhere);

            gvCourse.PageIndex = int.Parse(this.ViewState["pageIndex"].ToString()) - 1;
            myAspNetPager.RecordCount = dt.Rows.Count;
            myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
            myAspNetPager.CurrentPageIndex = pageIndex;
            // Adds an empty Leixing column so the table has the same columns as the merged view.
            dt.Columns.Add("Leixing");
            gvCourse.Columns[0].Visible = false;
            gvCourse.DataSource = dt;
            gvCourse.DataBind();
        }
        if (rbtnMust.Checked)//选择显示必修课程
        {
            //所属组织课程
            string orgid = SqlQuote(this.SysAccess.Position);
            string strWhere = " and b.orgid = '" + orgid + "' and a.State=" + rbtlist.SelectedValue + " and a.deleted=0 ";
            DataTable dt = ApplyCourseBFL.Instance.GetUserOrgCourse(strWhere);

            gvCourse.PageIndex = int.Parse(this.ViewState["pageIndex"].ToString()) - 1;
            myAspNetPager.RecordCount = dt.Rows.Count;
            myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
            myAspNetPager.CurrentPageIndex = pageIndex;
            dt.Columns.Add("Leixing");
            // The source-label column is hidden because this view has a single source.
            gvCourse.Columns[0].Visible = false;
            gvCourse.DataSource = dt;
            gvCourse.DataBind();

        }

    }

    //是否包括测试
    public string GetExamCheck(string str)
    {
        // Only "0" maps to "否"; any other value, empty included, gives "是".
        if (str == "0")
        {
            return "否";
        }
        return "是";
    }
    /// <summary>
    /// Runs once per grid row and makes two BFL calls per data row, one for the mark and one for
    /// learn time.
    /// </summary>
    protected void gvCourse_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        string UserID = this.SysAccess.UserId;
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            Label lblCourseName = (Label)e.Row.FindControl("lblCourseName");
            lblCourseName.Text = Common.CutString(lblCourseName.Text, 15);

            Label lblState = (Label)e.Row.FindControl("lblState");
            //如果是不可用的话，按钮隐藏
            if (lblState.Text == "不可用")
            {
                ImageButton ibtnStudy = (ImageButton)e.Row.FindControl("ibtnStudy");
                ImageButton ibtnExam = (ImageButton)e.Row.FindControl("ibtnExam");
                ImageButton ibtnExam0 = (ImageButton)e.Row.FindControl("ibtnExam0");

                LinkButton lbtnStudy = (LinkButton)e.Row.FindControl("lbtnStudy");
                LinkButton lbtnExam = (LinkButton)e.Row.FindControl("lbtnExam");
                LinkButton lbtnPractice = (LinkButton)e.Row.FindControl("lbtnPractice");

                ibtnStudy.Visible = false;
                ibtnExam.Visible = false;
                ibtnExam0.Visible = false;

                lbtnStudy.Visible = false;
                lbtnExam.Visible = false;
                lbtnPractice.Visible = false;
            }
            // DataKeys value 0 is the CourseID; value 1 is read as ExamID in gvCourse_RowCommand.
            string CourseID = gvCourse.DataKeys[e.Row.RowIndex].Values[0].ToString();

            Button btnRemoveCourse = (Button)e.Row.FindControl("btnRemoveCourse");
            Label lblIsPause = (Label)e.Row.FindControl("lblIsPause");
            Label lblCourseTip = (Label)e.Row.FindControl("lblCourseTip");

            Label lblScore = (Label)e.Row.FindControl("lblScore");
            Label lblIsPass = (Label)e.Row.FindControl("lblIsPass");

            // Only the first returned row is read. An ExamMark of -1 shows "0分", -2 shows "未考试",
            // and any other value shows the mark with "分".
            DataTable dt = ApplyCourseBFL.Instance.SelectUserMarkElective(int.Parse(CourseID), UserID).Tables[0];
            if (dt.Rows.Count > 0)
            {
                if (dt.Rows[0]["ExamMark"].ToString() == "-1")
                {
                    lblScore.Text = "0分";
                }
                else if (dt.Rows[0]["ExamMark"].ToString() == "-2")
                {
                    lblScore.Text = "未考试";
                }
                else
                {
                    lblScore.Text = dt.Rows[0]["ExamMark"].ToString() + "分";
                }
                if (dt.Rows[0]["IsPass"].ToString() == "1")
                {
                    lblIsPass.Text = "通过考核";
                }
                else
                {
                    lblIsPass.Text = "未通过考核";
                }
            }
            else
            {
                // With no mark row only lblIsPass is set; lblScore keeps its bound text.
                lblIsPass.Text = "未考试";
            }

            if (e.Row.RowIndex != -1)
            {
                int index = e.Row.RowIndex;
                Label lblSortId = (Label)e.Row.FindControl("lblSortId");
            }

            Label lblMinutes = (Label)e.Row.FindControl("lblMinutes");
            // A blank standard time becomes "0", which GetStudyProgress renders as 0% without
            // dividing.
            if (lblMinutes.Text == "")
            {
                lblMinutes.Text = "0";
            }
            // Module=1 learn-time records for this course and user; only the first record's
            // TotalTime is used.
            IList<LearnTime> learnTimeList = LearnTimeBFL.Instance.GetLearnTimeList(" and courseid=" + CourseID + " and Module=1 and userid='" + SqlQuote(this.SysAccess.UserId) + "' ");

            Label lblProgress = (Label)e.Row.FindControl("lblProgress");

            if (learnTimeList.Count > 0)
            {
                lblProgress.Text = GetStudyProgress(lblMinutes.Text, learnTimeList[0].TotalTime.ToString());

            }
            else
            {
                lblProgress.Text = GetStudyProgress(lblMinutes.Text, "0");

            }



            // Hover highlight stores the current background in the page-global variable c and
            // restores it on mouseout.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3';");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c;");

        }

    }
    protected void gvCourse_RowCommand(object sender, GridViewCommandEventArgs e)
    {

        // Commands without a name are ignored.
        if (string.IsNullOrEmpty(e.CommandName))
        {
            return;
        }
        string CourseID = string.Empty, ExamID = string.Empty;

        Control ctl = e.CommandSource as Control;

        // The row is found through the NamingContainer of the control that raised the command.
        GridViewRow row = ctl.NamingContainer as GridViewRow;

        int rowIndex = row.RowIndex;

        CourseID = gvCourse.DataKeys[rowIndex].Values[0].ToString();
        if (e.CommandName.ToLower() == "study")
        {
            Course course = CourseBFL.Instance.GetCourse(int.Parse(CourseID));
            // State 0 blocks studying; any other state redirects to the learning page, passing the
            // course id as both Id and pid.
            if (course.State == 0)
            {
                Js.InfoArtMsg(this, "该课程已经被停用，不能学习！");
            }
            else
            {
                try
                {
                    Response.Redirect("../Learn/LearnCourse.aspx?Id=" + CourseID + "&type=1&pid=" + CourseID);
                }
                catch
                { }
            }
        }
        if (e.CommandName.ToLower() == "exam")
        {
            // A null second key means the row has no ExamID.
            if (gvCourse.DataKeys[rowIndex].Values[1] == null)
            {
                Js.InfoArtMsg(this, "该课程未设置有效考试！");
                return;
            }
            ExamID = gvCourse.DataKeys[rowIndex].Values[1].ToString();
            int IsMustExam = CourseBFL.Instance.GetCourse(int.Parse(CourseID.ToString())).IsMustExam.Value;
            // Only IsMustExam 1 opens the online exam; any other value shows a message.
            if (IsMustExam == 1)
            {
                Response.Redirect("../Exam/OnLineExam.aspx?ExamID=" + ExamID + "&&CourseID=" + CourseID);
            }
            else
            {
                Js.InfoArtMsg(this, "此门课程无需考试！");
                return;

            }
        }
        if (e.CommandName.ToLower() == "practice")
        {
            // With no settings row, practice is allowed; with a row, Exercise must be "1".
            DataSet ds0 = ExemOptionsSettingBFL.Instance.GetExemOptionsSettingDS(" Courseid=" + int.Parse(CourseID));//取得课程练习设置
            if (ds0.Tables[0].Rows.Count > 0)
            {
                if (ds0.Tables[0].Rows[0]["Exercise"].ToString() == "1")
                {
                    Response.Redirect("../Exam/OnLineExercise.aspx?CourseID=" + CourseID);
                }
                else
                {
                    Js.InfoArtMsg(this, "该课程不允许练习！");
                    return;
                }
            }
            else
            {
                Response.Redirect("../Exam/OnLineExercise.aspx?CourseID=" + CourseID);
            }

        }
    }
    //是否隐藏
    public string GetYesOrNo(string str)
    {
        // Only "1" maps to "是"; everything else gives "否".
        if (str == "1")
        {
            return "是";
        }
        return "否";
    }
    //是否启用
    public string GetState(string str)
    {
        if (str == "1")
        {
            return "启用";
        }
        return "停用";
    }
    public string GetCourseTypeName(string str)
    {
        // An unknown type id gives "未定义"; int.Parse throws on non-numeric input.
        CourseType ct = CourseTypeBFL.Instance.GetCourseType(int.Parse(str));
        if (ct != null)
        {
            return ct.Name;
        }
        return "未定义";
    }
    public string GetCourseSort(string str)
    {
        switch (str)
        {
            // Codes 1 to 3 have names; any other value gives "未定义".
            case "1": return "公开课";
            case "2": return "内部课";
            case "3": return "选修课";
        }
        return "未定义";
    }
    public string GetUnitName(string str)
    {
        switch (str)
        {
            // Only codes 1 and 2 have unit names.
            case "1": return "小时";
            case "2": return "天";
        }
        return "未定义";
    }
    public string GetCState(string str)
    {
        switch (str)
        {
            // Only "1" and "0" have labels; any other value gives "未定义".
            case "1": return "可用";
            case "0": return "不可用";
        }
        return "未定义";
    }
    //根据课程ID得到课程附件
    public DataView GetCourseOfAdjunctDS(string courseID)
    {
        // Module 5 is passed with the course filter; the DefaultView is returned so the markup can
        // bind it directly.
        int Module = 5;
        string strWhere = "and courseID=" + courseID;

        DataSet ds = ApplyCourseBFL.Instance.GetCourseOfAdjunct(strWhere, Module);
        return ds.Tables[0].DefaultView;
    }

    protected void AspNetPager1_PageChanging(Object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // Stored in both the field and ViewState before rebinding, because BindData reads the
        // field for the pager and ViewState for the grid index.
        this.pageIndex = e.NewPageIndex;
        this.ViewState["pageIndex"] = this.pageIndex;
        this.BindData();
    }
    protected void rbtListOne_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Rebinding after a filter change lands on page one, since Page_Load reset the page state.
        this.BindData();
    }
    protected void rbtlist_SelectedIndexChanged(object sender, EventArgs e)
    {
        this.BindData();
    }
    /// <summary>
    /// Builds a ten-segment bar: standard 60 and total 45 give 0.75, so num4 is 7 and the bar has 7
    /// blue bars, 3 gray bars and "70%". The ratio is truncated, so 0.99 shows 90%. Ratios above 1
    /// show a full bar with 100%, and exactly 1 reaches 100% through the loop. Non-numeric input
    /// makes double.Parse throw.
    /// </summary>
    public string GetStudyProgress(string strStandardTime, string strTotalTime)
    {

        string str = "";
        // A standard time of "0" always renders a gray bar at 0%.
        if (strStandardTime == "0")
        {
            if (strTotalTime == "")
            {
                strTotalTime = "0";
            }
            str = "<font color='gray'><b>||||||||||</b>0%</font>";
        }
        else
        {
            if (strTotalTime == "")
            {
                strTotalTime = "0";
            }
            double num = double.Parse(strTotalTime) / double.Parse(strStandardTime);
            if (num > 1)
            {
                str = "<font color='#0066A1'><b>||||||||||</b>100%</font>";
            }
            else
            {
                int num4 = (int)(num * 10.0);
                for (int i = 0; i < num4; i++)
                {
                    str += "<font color='#0066A1'><b>|</b></font>";
                }
                for (int j = 0; j < (10 - num4); j++)
                {
                    str += "<font color='gray'><b>|</b></font>";
                }
                // The percentage is appended outside the font tags, so it takes the surrounding
                // color.
                str += ((num4 * 10)).ToString() + "%";
            }
        }
        return str;
    }
    protected void rbtnMust_CheckedChanged(object sender, EventArgs e)
    {
        BindData();
    }
}

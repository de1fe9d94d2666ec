/*
 * Lists every learner with study records for the course named in a text box, optionally narrowed
 * to one learner. A search click runs BindData, which resolves the course, builds a table of user
 * and course ids, and binds it to the grid. Each bound row then loads that user's study time and
 * name and renders a progress bar through GetStudyProgress. Page_Load only sets the breadcrumb
 * text.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using LMS.Model;
using Wuqi.Webdiyer;
/// <summary>
/// Repoort_CourseStudyInfo 的摘要说明。
/// 用户的课程学习明细
/// </summary>
public partial class Repoort_CourseStudyInfo : System.Web.UI.Page
{
    private AuthorityServiceClient client = new AuthorityServiceClient();

    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {
            if (Request.QueryString["numfos"] != null && Request.QueryString["numfos"] != null)
            {
                // numfos 1 gives the learning-management breadcrumb and 2 the report breadcrumb.
                // Other values leave the label as it is, and a missing numfos shows the short
                // title.
                if (Request.QueryString["numfos"] == "1")
                {
                    lblnum.Text = "学习管理 > 学习成就管理 > 课程学习总揽";
                }
                else if (Request.QueryString["numfos"] == "2")
                {
                    lblnum.Text = "报表管理 > 明细报表 > 课程过程报表";
                }
            }
            else
            {
                lblnum.Text = "课程学习总揽";
            }
        }
    }

    private void BindData()
    {
        //判断当前选择的课程是否存在
        if (txtCourseName.Text.Trim().Length == 0)
        {
            Js.InfoMsg(this, "请准确填写课程名称！");
            return;
        }
        // Only an undeleted course with exactly this name is found. Single quotes are doubled so
        // the name stays inside the SQL string literal, and later code uses only the first match.
        IList<Course> courseList = LMS.BFL.CourseBFL.Instance.GetCourseList(" and deleted=0 and name='" + txtCourseName.Text.Trim().Replace("'", "''") + "'");

        if (courseList.Count == 0)
        {
            Js.InfoMsg(this, "请准确填写课程名称！");
            return;
        }
        //按登录名（身份证号）查询
        string LearnName = "";
        try
        {
            if (txtUserName.Text.Trim() != "")
            {
                // The user box is read as dash-separated text whose third part is the user ID,
                // e.g. a-b-c gives c. With fewer than three parts the index throws, the empty
                // catch absorbs it, LearnName stays empty, and all learners are listed.
                string[] arr = txtUserName.Text.Trim().Split('-');
                LearnName = arr[2].ToString();
                SMART_Authority.Model.User user = client.GetUserById(LearnName);
                if (user == null)
                {
                    LearnName = "";
                    Js.InfoMsg(this, "您查询的用户不存在！请准确填写用户姓名！");
                    return;
                }
               
            }
        }
        catch
        { }
        ArrayList strUserId = LMS.BFL.CourseBFL.Instance.GetCourseStudyUserId(courseList[0].CourseID.ToString());
        //构建一个table  放的是courserid  userid
        DataTable dts = new DataTable();
        // Each row holds user id, course id, course name and required minutes; the labels bound
        // from these columns feed gvAchievement_RowDataBound.
        dts.Columns.Add("userid");
        dts.Columns.Add("Courseid");
        dts.Columns.Add("CourseName");
        dts.Columns.Add("StandardTime");
        for (int i = 0; i < strUserId.Count; i++)
        {
            if (LearnName != "")
            {
                //如果输入了用户姓名，判断当前学习的人员是不是自己要查询的人
                if (strUserId[i].ToString() == LearnName)
                {

                    DataRow dr = dts.NewRow();
                    dr[0] = strUserId[i].ToString();
                    dr[1] = courseList[0].CourseID.ToString();
                    dr[2] = courseList[0].Name;
                    dr[3] = courseList[0].Minutes;
                    dts.Rows.Add(dr);
                }
            }
            else
            {
                DataRow dr = dts.NewRow();
                dr[0] = strUserId[i].ToString();
                dr[1] = courseList[0].CourseID.ToString();
                dr[2] = courseList[0].Name;
                dr[3] = courseList[0].Minutes;
                dts.Rows.Add(dr);
            }
        }
        // The pager counts every row and is hidden when there are none; the grid itself receives
        // all rows.
        myAspNetPager.RecordCount = dts.Rows.Count;// 设置数据源总长度。
        myAspNetPager.CurrentPageIndex = pageIndex;
        this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        if (myAspNetPager.RecordCount == 0)
        {
            myAspNetPager.Visible = false;
        }
        else
        {
            myAspNetPager.Visible = true;
        }
        gvAchievement.DataSource = dts;
        gvAchievement.DataBind();

    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        BindData();
    }
    protected void gvAchievement_RowCommand(object sender, GridViewCommandEventArgs e)
    {
    }


    protected void gvAchievement_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            Label lblUserId = (Label)e.Row.FindControl("lblUserId");
            Label lblCourseId = (Label)e.Row.FindControl("lblCourseId");
            Label lblProgress = (Label)e.Row.FindControl("lblProgress");
            Label lblLastLearnTime = (Label)e.Row.FindControl("lblLastLearnTime");
            Label lblStandardTime = (Label)e.Row.FindControl("lblStandardTime");
            Label lblTotalTime = (Label)e.Row.FindControl("lblTotalTime");//多少分钟
            Label lblUserName = (Label)e.Row.FindControl("lblUserName");
            // Study time is looked up per row by course and user id. With no record, the time,
            // last-study and progress labels keep their bound values.
            IList<LearnTime> lear = LearnTimeBFL.Instance.GetLearnTimeList(" and courseid=" + lblCourseId.Text + " and userid='" + lblUserId.Text.Replace("'", "''") + "'");
            if (lear.Count > 0)
            {
                lblTotalTime.Text = lear[0].TotalTime.ToString();
                lblLastLearnTime.Text = lear[0].LastWriteTime.ToString();
                lblProgress.Text = GetStudyProgress(lblStandardTime.Text, lear[0].TotalTime.ToString());
            }
            //绑定用户的姓名
            IList<SMART_Authority.Model.User> ulist;
            // The full user list is fetched once and cached under C_Userlist for 300 seconds with
            // no sliding expiry, so rows and requests within that window reuse it.
            if (Cache["C_Userlist"] == null)
            {
                AuthorityServiceClient tem = new AuthorityServiceClient();

                ulist = tem.GetUserByCon("", "", "");

                Cache.Insert("C_Userlist", ulist, null, DateTime.Now.AddSeconds(300), TimeSpan.Zero);
            }
            else
            {
                ulist = (IList<SMART_Authority.Model.User>)Cache["C_Userlist"];
            }

            // The shown name is the UserCName of the first user whose ID equals the row's user id.
            // With no match, the name label is left unchanged.
            IEnumerable<SMART_Authority.Model.User> sql = from u in ulist
                                 where u.ID == lblUserId.Text
                                 select u;
            if (sql.Count() != 0)
            {
                lblUserName.Text = sql.ToList()[0].UserCName;
            }
           

        }
    }
    protected void AspNetPager1_PageChanging(Object src, PageChangingEventArgs e)
    {
        this.gvAchievement.PageIndex = e.NewPageIndex - 1;
        // pageIndex starts at 1 on every request, so it must be set here before BindData for the
        // pager to show the chosen page.
        pageIndex = e.NewPageIndex;
        BindData();
    }
    private int pageIndex = 1;
    #region
    /// <summary>
    /// 计算学习进度
    /// </summary>
    /// <param name="strStandardTime">该课程所要求的最低学时</param>
    /// <param name="strTotalTime">某用户在该课程的学习时间</param>
    /// <returns></returns>
    public string GetStudyProgress(string strStandardTime, string strTotalTime)
    {
        string result = "";
        //没有学时要求
        if (strStandardTime == "0")
        {
            // With a standard of 0 the result is plain minutes, e.g. 45 gives 45分钟; an empty total
            // counts as 0.
            if (strTotalTime == "")
            {
                strTotalTime = "0";
            }
            result = strTotalTime + "分钟";
        }
        else
        {
            if (strTotalTime == "")
            {
                strTotalTime = "0";
            }
            // 45 of 60 minutes gives 0.75, which truncates to num 7: seven red bars, three gray
            // bars and 70%. Exactly 60 gives ten red bars and 100%, and anything above 60 gives
            // the fixed full bar.
            double percent = double.Parse(strTotalTime) / double.Parse(strStandardTime);
            if (percent > 1)
            {
                result = "<font color='red'><b>||||||||||</b>100%</font>";
            }
            else
            {
                int num = (int)(percent * 10);
                for (int i = 0; i < num; i++)
                {
                    result = result + "<font color='red'><b>|</b></font>";
                }
                for (int i = 0; i < 10 - num; i++)
                {
                    result = result + "<font color='gray'><b>|</b></font>";
                }
                result = result + (num * 10).ToString() + "%";
            }
        }
        return result;

    }
    #endregion 
}

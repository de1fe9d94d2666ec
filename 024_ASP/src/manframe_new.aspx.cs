/*
 * Builds the signed-in learner's home dashboard. On first load it fills the announcement,
 * recommended course, learning-time ranking and latest knowledge grids, and passes the user id to
 * the reminder controls. Further binders for training plans, course and points rankings and
 * pending exams sit in handlers of buttons that Page_Load hides. Each binder reads the user's id
 * or position from SysAccess, queries a BFL singleton and binds the result to one GridView. Row
 * commands read the clicked row's DataKeys value and redirect to the matching learning, plan or
 * exam page. Announcements and the user list are held in the application-wide Cache for 300
 * seconds and shared by all requests.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;
using System.Web.UI;
using LMS.BFL;
using LMS.Model;
using SMART_Authority.Model;

/// <summary>
/// 文件名：manframe_new.aspx.cs
/// 功能：管理后台框架首页
/// </summary>
public partial class manframe_new : LMS.PageBase
{
    /// <summary>
    /// 页面加载
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // All eight buttons are hidden on every request, postbacks included; their click handlers
        // still serve as the binding routines called below.
        btnAffiche.Style["display"] = "none";
        btnKnowledge.Style["display"] = "none";
        btnLearningCourse.Style["display"] = "none";
        btnLearnTime.Style["display"] = "none";
        btnPlan.Style["display"] = "none";
        btnTopCourse.Style["display"] = "none";
        btnTopRank.Style["display"] = "none";
        btnExam.Style["display"] = "none";

        // Binding runs only on the first request, and postbacks do not refill the grids here. Only
        // four of the eight binders are called, so Page_Load leaves the plan, top course, top rank
        // and exam grids unbound.
        if (!this.IsPostBack)
        {
            btnAffiche_Click(this, null);
            btnLearningCourse_Click(this, null);
            btnLearnTime_Click(this, null);
            btnKnowledge_Click(this, null);
            BindRemind();
        }

    }

    /// <summary>
    /// Gives each reminder control the current user id. Approval1's Course, License and Plan flags
    /// start at 1 and drop to 0 for each SEE right the user lacks, so only a failed CheckRight
    /// turns a section off.
    /// </summary>
    private void BindRemind()
    {
        //提醒信息
        SurveyMsInfo1.UserId = this.SysAccess.UserId;
        ScheduleInformation1.UserId = this.SysAccess.UserId;
        IssuesReminder1.UserId = this.SysAccess.UserId;
        ExaminationReminder1.UserId = this.SysAccess.UserId;
        LicenseUrges1.UserId = this.SysAccess.UserId;
        CourseLearnTime1.UserId = this.SysAccess.UserId;
        Approval1.Course = 1;
        Approval1.License = 1;
        Approval1.Plan = 1;

        if (!this.CheckRight("ApprovalCourseSEE"))
            Approval1.Course = 0;
        if (!this.CheckRight("ApprovalLicenseSEE"))
            Approval1.License = 0;
        if (!this.CheckRight("ApprovalPlanSEE"))
            Approval1.Plan = 0;

        IssuesReminder1.IDs = "1";
        ScheduleInformation1.IDs = "1";
        SurveyMsInfo1.IDs = "1";
        Approval1.IDs = "1";
        CourseLearnTime1.IDs = "1";

        tdone.Style.Add("display", "none");
    }

    //综合最新推荐课程绑定
    protected void btnLearningCourse_Click(object sender, EventArgs e)
    {
        //申报课程
        string userid = this.SysAccess.UserId;
        // Single quotes in the user id are doubled so the value stays inside the SQL string
        // literal it is joined into; a null id becomes an empty string.
        string sqlWhere = "and b.ApplierID ='" + (userid ?? string.Empty).Replace("'", "''") + "' and AuditID=1 and b.Deleted=0  and a.State=1 ";
        DataTable dataApply = ApplyCourseBFL.Instance.GetCourseInfo(sqlWhere);
        //课程映射表
        string experId = this.SysAccess.Position;
        // The position gets the same quote doubling and is matched against b.orgid to pick the
        // mapped courses.
        string strwhere = " and b.orgid = '" + (experId ?? string.Empty).Replace("'", "''") + "' and a.State=1 and a.deleted=0 ";
        DataTable dataCourse = ApplyCourseBFL.Instance.GetUserOrgCourse(strwhere);

        // Both tables are projected to one anonymous shape so Union can combine them. Field<int>
        // throws if courseid, Minutes or IsMustExam is DBNull, so those columns must be filled.
        var t = (from c in dataApply.AsEnumerable()
                 select new
                 {
                     courseid = c.Field<int>("courseid"),
                     name = c.Field<string>("name"),
                     minutes = c.Field<int>("Minutes"),
                     IsMustExam = c.Field<int>("IsMustExam"),
                     photopath = c.Field<string>("photopath"),
                     pushtype="自选"
                 });

        var m = (from c in dataCourse.AsEnumerable()
                 select new
                 {
                     courseid = c.Field<int>("courseid"),
                     name = c.Field<string>("name"),
                     minutes = c.Field<int>("Minutes"),
                     IsMustExam = c.Field<int>("IsMustExam"),
                     photopath = c.Field<string>("photopath"),
                     pushtype="必修"
                 });

        // Union compares every property, pushtype included, so a course that is both mapped and
        // applied for appears twice with different labels, while exact repeats within one list
        // collapse. Mapped courses come first: with 3 mapped and 4 applied courses, Take(5) shows
        // the 3 mapped ones and the first 2 applied ones.
        var s = m.Union(t).ToList().Take(5);

        gvLearningCourse.DataSource = s;
        gvLearningCourse.DataBind();
    }

    // <summary>
    /// 课程事件相应
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvCourse_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (string.IsNullOrEmpty(e.CommandName))
            return;

        string id = string.Empty;
        Control ct = e.CommandSource as Control;
        GridViewRow gr = ct.NamingContainer as GridViewRow;
        int row = gr.RowIndex;
        // The key comes from gvLearningCourse's DataKeys at the clicked row's index, so this
        // handler relies on being attached to that grid and on its first key field holding the
        // course id.
        id = gvLearningCourse.DataKeys[row].Values[0].ToString ();

        if (e.CommandName.ToLower() == "study")
        {
            Course cs = LMS.BFL.CourseBFL.Instance.GetCourse(int.Parse(id));
            // A course whose State is 0 is not opened and the click does nothing; a null State
            // passes the check and the redirect goes ahead.
            int? state = cs.State;
            //学习该课程
            if (state == 0 && state.HasValue)
                return;
            // The course id is sent as both Id and pid with type=1; any exception from the
            // redirect is swallowed by the empty catch.
            try
            {
                this.Response.Redirect("Learn/LearnCourse.aspx?Id=" + id + "&type=1&pid="+id);
            }
            catch { }
        }

    }

    protected void gvCourse_RowDataBound(object sender, GridViewRowEventArgs e)
    {
    }
    /// <summary> 
    /// 是否必须考试绑定
    /// </summary> 
    /// <param name="str">考试与否,否为0</param> 
    /// <returns>考试情况中文字符串</returns>
    public string GetExamCheck(string str)
    {
        // Only the exact string "0" yields "否" (no); null, empty or any other value yields "是"
        // (yes), so "1" and "2" both show yes.
        if (str == "0")
            return "否";
        return "是";
    }

    //公告绑定
    protected void btnAffiche_Click(object sender, EventArgs e)
    {
        // The DataSet is cached under C_LoginNews with a 300-second absolute expiry and no sliding
        // window, so every user shares one copy until it expires and is fetched again.
        if (Cache["C_LoginNews"] == null)
        {
            DataSet ds = AfficheBFL.Instance.GetAfficheName(6);
            gvAffiche.DataSource = ds.Tables[0];
            Cache.Insert("C_LoginNews", ds, null, DateTime.Now.AddSeconds(300), TimeSpan.Zero);
        }
        else
            gvAffiche.DataSource = ((DataSet)Cache["C_LoginNews"]).Tables[0];
        gvAffiche.DataBind();
    }

    /// <summary>
    /// 最新知识绑定
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnKnowledge_Click(object sender, EventArgs e)
    {
        // Requests page 0 with a page size of 5 and two empty filter strings; count and psum are
        // ref arguments that start at 0.
        int count = 0;
        int page = 0;
        int psum = 0;
        int pagzsize = 5;
        DataTable ld = Knowledge_PBFL.Instance.GetKnowledgeList("", "", pagzsize, page, ref count, ref psum);
        gvKnowledge_P.DataSource = ld;
        gvKnowledge_P.DataBind();
    }

    /// <summary>
    /// 本人训练计划绑定
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnPlan_Click(object sender, System.EventArgs e)
    {
        // Plans are fetched with the user id and position together. Plan types are loaded with an
        // empty filter so each plan row can be joined to its type.
        DataTable dt = PlanBFL.Instance.GetPlanOfUser(this.SysAccess.UserId, this.SysAccess.Position).Tables[0];
        IList<PlanType> typelist = PlanTypeBFL.Instance.GetPlanTypeList("");
        
        // The join is an inner join, so a plan whose TypeID has no entry in the type list is
        // dropped.
        var r = from c in dt.AsEnumerable()
                join p in typelist on c.Field<int>("TypeID") equals p.TypeID
                select new { c, p };

        // Keeps active plans (state 1) whose end time has not passed or equals the literal end
        // date that RowDataBound also rewrites. Take(5) runs before OrderBy, so the first five
        // matches in source order are kept and only those are sorted by ascending EndTime. With
        // seven matches, the last two are never shown, even if they end sooner.
        var result = r.Where(a => a.c.Field<int>("state").Equals(1) && (a.c.Field<DateTime>("EndTime") >= DateTime.Now || a.c.Field<DateTime>("EndTime").ToString("yyyyMMdd") == "21000101"))
            .Select(a => new { State = a.c.Field<int>("state"), PlanID = a.c.Field<int>("PlanID"), PlanName = a.c.Field<string>("PlanName"), a.p.Name, Descrip = a.c.Field<string>("Descrip"), BeginTime = a.c.Field<DateTime>("BeginTime"), EndTime = a.c.Field<DateTime>("EndTime") })
            .Take(5).Where(p => p.State == 1).OrderBy(p => p.EndTime);

        gvTrainingPlan.DataSource = result;
        gvTrainingPlan.DataBind();
    }

    /// <summary>
    /// 训练计划进入学习
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvTrainingPlan_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        Control ct = e.CommandSource as Control;
        GridViewRow gr = ct.NamingContainer as GridViewRow;
        int row = gr.RowIndex;
        // The key is read before the command name is checked, so any command from this grid needs
        // a data row as its source.
        string id = gvTrainingPlan.DataKeys[row].Value.ToString();
        if (e.CommandName.ToLower().Equals("enter"))
        {
            this.Response.Redirect("Plan/PersonalActivity.aspx?Id=" + id);
        }
    }

    protected void gvTrainingPlan_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Header, footer and pager rows are skipped; only data rows get hover colouring and the
        // date checks.
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            //鼠标经过时，行背景色变 
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            // onmouseout restores the colour that onmouseover saved in the page-global JavaScript
            // variable c, so the two handlers work as a pair.
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            // The cells are compared as rendered text, so these literal dates match only when the
            // grid formats dates in exactly this form; a match is shown as "无时效性" (no time limit).
            if (e.Row.Cells[2].Text == "2000年1月1日")
                e.Row.Cells[2].Text = "无时效性";
            if (e.Row.Cells[3].Text == "2100年1月1日")
                e.Row.Cells[3].Text = "无时效性";

            Label lblBeginTime = (Label)e.Row.FindControl("lblBeginTime");
            Label lblEndTime = (Label)e.Row.FindControl("lblEndTime");

            // Convert.ToDateTime parses the label text with the current culture and throws on text
            // it cannot read, such as an empty label.
            DateTime bt = Convert.ToDateTime(lblBeginTime.Text);
            DateTime et = Convert.ToDateTime(lblEndTime.Text);

            LinkButton ibtn = (LinkButton)e.Row.Cells[4].FindControl("ibtn");
            // The button stays enabled only inside the inclusive window from begin to end time. A
            // plan that starts tomorrow or ended yesterday shows "不可进入" (cannot enter) and cannot
            // be clicked.
            if(DateTime.Now < bt || DateTime.Now > et)
            {
                ibtn.Text = "不可进入";
                ibtn.Enabled = false;
            }
        }
    }

    //学习时间排名
    protected void btnLearnTime_Click(object sender, EventArgs e)
    {
        // The text " top 5" is passed unchanged to the data layer, and only the first returned
        // table is bound.
        DataSet ds = LearnTimeBFL.Instance.GetTotalLearnTimeDS(" top 5");
        gvTotal.DataSource = ds.Tables[0];
        gvTotal.DataBind();
    }

    /// <summary>
    /// 将用户编码转化为用户名
    /// </summary>
    /// <param name="strUserId">用户Id</param>
    /// <returns>返回用户名</returns>
    public string GetUserName(string strUserId)
    {
        // The full user list from the authority service is cached under C_Userlist for 300
        // seconds, so repeated lookups in that window reuse one service call.
        IList<User> userList;
        if (Cache["C_Userlist"] == null)
        {
            AuthorityServiceClient client = new AuthorityServiceClient();
            userList = client.GetUserByCon("", "", "");
            Cache.Insert("C_Userlist", userList, null, DateTime.Now.AddSeconds(300), TimeSpan.Zero);
        }
        else
        {
            userList = (IList<User>)Cache["C_Userlist"];
        }

        string userName = "";
        // Linear scan with an exact, case-sensitive comparison of ID. The first match wins, and an
        // unknown id returns an empty string rather than null.
        for (int i = 0; i < userList.Count; i++)
        {
            if (userList[i].ID == strUserId)
            {
                userName = userList[i].UserCName;
                break;
            }
        }
        return userName;
    }

    //课程学习排行
    protected void btnTopCourse_Click(object sender, EventArgs e)
    {
        // The ordering text is passed as a string, and the whole first table is bound with no row
        // limit in this code.
        DataTable dt = LicenseBFL.Instance.GetSurveyForCourse(" order by count desc").Tables[0];
        gvTopCourse.DataSource = dt;
        gvTopCourse.DataBind();
    }

    //积分排行
    protected void btnTopRank_Click(object sender, EventArgs e)
    {
        // The DataSet itself is bound; with no DataMember set in this code, the GridView shows its
        // first table.
        DataSet ds = PointsBFL.Instance.GetTop5Points(" top 5 ");
        gvAchievement.DataSource = ds;
        gvAchievement.DataBind();
    }
    //我的课程考试
    protected void btnExam_Click(object sender, EventArgs e)
    {
        // myc's rows and column layout form the base of the merged exam table built below.
        DataTable myc = AchievementBFL.Instance.GetCourseByUserID(this.SysAccess.UserId).Tables[0];

        string userid = this.SysAccess.UserId;
        string expert = this.SysAccess.Position;

        //GetCourseAndExam表里只有普通考试，单独考试，不包括课程考试
        DataTable myallExam = ApplyCourseBFL.Instance.GetCourseAndExam(userid, expert).Tables[0];

        // Clone copies only the schema. dataArray is sized to myc's columns and reused for every
        // row, which works because Rows.Add copies the array's values into a new row.
        DataTable examTable = myc.Clone();
        object[] dataArray = new object[examTable.Columns.Count];
        for (int i = 0; i < myc.Rows.Count; i++)
        {
            myc.Rows[i].ItemArray.CopyTo(dataArray, 0);
            examTable.Rows.Add(dataArray);
        }
        // A row from myallExam is appended only when its ExamID, compared as text, matches no row
        // of myc. ItemArray is copied by position, so myallExam's columns must line up with myc's
        // and not outnumber them. Example: myc exams 4 and 7 plus myallExam exams 7 and 9 give a
        // table holding 4, 7 and 9.
        for (int j = 0; j < myallExam.Rows.Count; j++)
        {
            bool is_istrue = false;
            for (int y = 0; y < myc.Rows.Count; y++)
            {
                if (myallExam.Rows[j]["ExamID"].ToString() == myc.Rows[y]["ExamID"].ToString())
                {
                    is_istrue = true;
                }
            }
            if (!is_istrue)
            {
                myallExam.Rows[j].ItemArray.CopyTo(dataArray, 0);
                examTable.Rows.Add(dataArray);
            }
        }

        // dt's rows are labelled below as standalone exams with examtype "3".
        DataTable dt = AchievementBFL.Instance.SelectExamMessage(this.SysAccess.UserId).Tables[0];

        //此处为合并（非统一类型不同结构）
        var zf = (from c in examTable.AsEnumerable()
                where c.Field<int?>("ispass") != 1 || c.Field<int?>("ispass") == null
                select new
                {
                    // The where clause keeps null and every ispass value except 1, because the
                    // int? comparison != 1 is already true for null. The examtype values "1" and
                    // "3" match the CommandArgument cases in gvExam_RowCommand.
                    ispass = c.Field<int?>("ispass"),
                    examid = c.Field<int>("ExamID"),
                    eaxmtype = "课程考试",
                    examname = c.Field<string>("Name"),
                    examtype = "1"
                });

        // Same filter as above; this table supplies its title from ExamName rather than Name.
        var pf = (from c in dt.AsEnumerable()
                 where c.Field<int?>("ispass") != 1 || c.Field<int?>("ispass") == null
                 select new
                 {
                     ispass = c.Field<int?>("ispass"),
                     examid = c.Field<int>("ExamID"),
                     eaxmtype = "单独考试",
                     examname = c.Field<string>("ExamName"),
                     examtype = "3"
                 });
        // Union removes rows equal in all five properties. OrderBy puts a null ispass ahead of any
        // number, so never-taken exams fill the five slots before failed ones: three null rows and
        // four 0 rows give the three null rows, then two 0 rows.
        var exams = zf.Union(pf).OrderBy(x =>x.ispass).Take(5);

        //待考列表
        gvExam.DataSource = exams;
        gvExam.DataBind();
    }

    /// <summary>
    /// 考试事件相应
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvExam_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string id = string.Empty;
        // If the source row cannot be resolved, the exception is swallowed and id stays empty.
        try
        {
            Control ct = e.CommandSource as Control;
            GridViewRow gr = ct.NamingContainer as GridViewRow;
            int row = gr.RowIndex;
            id = gvExam.DataKeys[row].Value.ToString();
        }
        catch { }

        if (e.CommandName.ToLower() == "exam")
        {
            // CommandArgument picks the exam page. "1" looks up an options setting for the id and
            // redirects only when one exists, adding its CourseID; "2" and "3" redirect at once;
            // any other value does nothing.
            if (e.CommandArgument.ToString() == "1")
            {
                //课程考试
                var examsetting = ExemOptionsSettingBFL.Instance.GetExemOptionsSetting(int.Parse(id));
                if (examsetting != null)
                    this.Response.Redirect("Exam/OnLineExam.aspx?ExamID=" + id + "&&CourseID=" + examsetting.CourseID.ToString());
            }
            if (e.CommandArgument.ToString() == "2")
            {
                //计划考试
                this.Response.Redirect("Exam/OnLineExamPlan.aspx?ExamID=" + id);
            }
            if (e.CommandArgument.ToString() == "3")
                //单独考试
                this.Response.Redirect("Exam/OnLineExamAlone.aspx?ExamID=" + id);
        }

    }

    /// <summary> 
    /// 考试状态绑定
    /// </summary> 
    /// <param name="obj">状态参数0为未考试，1为未通过</param> 
    /// <returns>考试状态中文字符串</returns>
    public string GetState(object obj)
    {
        // Only null maps to "未考试" (not taken); 0 or any other value maps to "未通过" (failed), which
        // fits the list built in btnExam_Click because it drops ispass 1.
        if (obj == null)
            return "未考试";
        else
            return "未通过";
    }
}

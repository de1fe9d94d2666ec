/*
 * Code-behind for a set of web pages. The login page checks a one-time verification code, a
 * configured expiry date, credentials from a login web service and an optional weekday time limit.
 * It then issues cookies and a forms-authentication ticket. Two admin dashboard pages fill labels
 * with counts from business-layer queries, and the remaining pages have empty load handlers. In
 * the login page, Page_Load sets the system id and prefills the user name; ibtnLogin_Click runs
 * the checks in order, calls initUserData for rights, token and ticket, logs the login and
 * redirects. Every page exposes Profile as the context profile cast to DefaultProfile.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;

/// <summary>
/// ibtnLogin_Click creates ws and Page_Load sets SysId, and initUserData reads both, so
/// initUserData only works when called after those two have run.
/// </summary>
public class elogin : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    /// <summary>
    /// Read from the SysId app setting on every load, postbacks included, and passed to the rights
    /// lookup and to the login log.
    /// </summary>
    private string SysId;
    /// <summary>
    /// Created in ibtnLogin_Click just before the credential check; initUserData calls GetUserRight
    /// on this same instance.
    /// </summary>
    private WebServiceLogin.WSLogin ws;
    protected System.Web.UI.HtmlControls.HtmlHead Head1;
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.LinkButton lbtnShortCut;
    protected System.Web.UI.WebControls.Label lblMsg;
    protected System.Web.UI.UpdatePanel upMsg;
    protected System.Web.UI.UpdateProgress UpdateProgress1;
    protected System.Web.UI.WebControls.TextBox txtUser;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.WebControls.TextBox txtPWD;
    protected System.Web.UI.UpdatePanel UpdatePanel2;
    protected System.Web.UI.WebControls.TextBox tbxCode;
    protected System.Web.UI.WebControls.Button ibtnLogin;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, System.EventArgs e) {
        SysId = System.Configuration.ConfigurationManager.AppSettings["SysId"];
        // Prefill happens only on the first load, so a postback keeps whatever the user has typed.
        if (!IsPostBack) {
            if (Request.QueryString["UserLoginName"] != null) {
                txtUser.Text = Request.QueryString["UserLoginName"].ToString();
            }
            // Runs after the query-string prefill, so a remembered-name cookie overrides
            // UserLoginName; a cookie that is not valid Base64 gives an empty name.
            if (Request.Cookies["LMSLogined_UserName"] != null) {
                txtUser.Text = FromBase64(Request.Cookies["LMSLogined_UserName"].Value);
                txtUser.Focus();
            }
            BindNews();
        }
    }

    /// <summary>
    /// Writes a .url shortcut pointing at the current page's absolute URL into the upload folder,
    /// then sends that file to the browser as a download under the same fixed name.
    /// </summary>
    private void CreateShortCut() {
        CreateShortcutLib CSL = new CreateShortcutLib();
        string url = Request.Url.AbsoluteUri;
        CSL.CreateShortcutFile("培训系统", url, Server.MapPath("upload"));
        DownLoadFileLib dlfl = new DownLoadFileLib();
        dlfl.DownLoadFile(this, Server.MapPath("upload") + "/培训系统.url", "培训系统.url");
    }

    private void BindNews() {
    }

    protected void ibtnLogin_Click(object sender, System.EventArgs e) {
        // A trimmed user name equal to this fixed value goes straight to the exam-entry page; the
        // single-argument Response.Redirect ends the response, so none of the checks below run for
        // it.
        if (txtUser.Text.Trim() == "mianshi") {
            Response.Redirect("Exam/AddJobExam.aspx");
        }
        // No session code means none was generated or it was already used; the message is shown
        // and client script reloads the code image.
        if (Session["VerifyCode"] == null) {
            txtUser.Focus();
            lblMsg.Text = "验证码失效";
            Js.RegisterStartupScript(this, "RefreshImage();");
            return;
        }

        string inputCode = tbxCode.Text.Trim();
        string sessionCode = Session["VerifyCode"].ToString();
        // The code is removed before comparing, so each one is single-use: a wrong entry or a
        // retry needs a fresh image. The comparison is exact and case-sensitive.
        Session.Remove("VerifyCode");

        if (sessionCode != inputCode) {
            txtUser.Focus();
            lblMsg.Text = "验证码填写错误";
            Js.RegisterStartupScript(this, "RefreshImage();");
            return;
        }
        // The Timelimit setting is decrypted and parsed as a date; once the current time passes
        // it, every attempt that got this far is sent to 404.aspx. A value that fails to decrypt
        // or parse throws here.
        string timelimit = System.Configuration.ConfigurationSettings.AppSettings["Timelimit"];
        DataCrypto.SymmetricMethod my = new DataCrypto.SymmetricMethod();
        DateTime EndTime = DateTime.Parse(my.Decrypto(timelimit));
        if (EndTime < DateTime.Now) {
            Response.Redirect("404.aspx");
            return;
        }
        // Holds the request thread for three seconds on every attempt that passes the code and
        // expiry checks, before credentials are looked up.
        System.Threading.Thread.Sleep(3000);
        // 判断登陆时间
        DateTime dtee = DateTime.Now;
        // Weekday numbered 1 for Monday through 7 for Sunday, passed with the current time to the
        // time-limit query below.
        int i = GetWeekDay();
        ws = new WebServiceLogin.WSLogin();
        // The user name is filtered by ProcessSqlStr and the password is trimmed and hashed by
        // Common.SetMD5 before the service sees them; any returned row counts as a match, and row
        // 0 is the user used from here on.
        DataTable dt = ws.CheckLogin(ProcessSqlStr(txtUser.Text.Trim()), Common.SetMD5(txtPWD.Text.Trim()));
        if (dt.Rows.Count != 0) {
            // 判断 用户 非限制登陆
            string userID = dt.Rows[0]["id"].ToString();
            // Users found in the unlimited table skip the time check. The check applies only when
            // the shijianxianzhi setting is exactly "1", and any returned limit row for this
            // weekday and time refuses the login before any cookie is written.
            DataTable dtUser = LMS.BFL.LoginTimeUserUnLimitBFL.Instance.GetLoginTimeUserUnLimitDS("UserID='" + userID + "'").Tables[0];
            string IsLoginTimeLimit = System.Configuration.ConfigurationSettings.AppSettings["shijianxianzhi"];
            if (IsLoginTimeLimit == "1" && dtUser.Rows.Count == 0) {
                DataTable dtTimeLimit = LMS.BFL.LoginTimeLimitBFL.Instance.SelectLoginTimeLimit(i, dtee).Tables[0];
                if (dtTimeLimit.Rows.Count > 0) {
                    lblMsg.Text = "当前时间禁止登陆！";
                    return;
                }
            }
        }
        // On failure the user name is cleared and the code image refreshed; the verification code
        // was already consumed above.
        if (dt.Rows.Count == 0) {
            txtUser.Text = "";
            txtUser.Focus();
            lblMsg.Text = "登陆失败！请检查用户名和密码！";
            Js.RegisterStartupScript(this, "RefreshImage();");
            return;
        }

        // 设置用户名到Cookies。
        HttpCookie cookie = new HttpCookie("LMSLogined_UserName", ToBase64(txtUser.Text.Trim()));
        cookie.Expires = DateTime.Now.AddDays(30.0);
        Response.Cookies.Add(cookie);
        initUserData(dt);
        // 写登陆日志
        string userId = dt.Rows[0]["id"].ToString();
        string loginTime = DateTime.Now.ToString();
        string sysId = SysId;
        string ip = SMART.Web.Lib.AgentInfo.IPAddress;
        string browser = SMART.Web.Lib.AgentInfo.Browser;
        ws.WriteLoginLog(loginTime, userId, sysId, browser, ip);
        // Only a gotourl that IsLocalUrl accepts is followed; any other value, or none, lands on
        // index.aspx.
        if (Request.QueryString["gotourl"] != null && IsLocalUrl(Request.QueryString["gotourl"])) {
            Response.Redirect(Request.QueryString["gotourl"]);
            return;
        }
        Response.Redirect("index.aspx");
    }

    private SMART.Web.Tool.str str = new SMART.Web.Tool.str();

    private static bool IsLocalUrl(string url) {
        if (string.IsNullOrEmpty(url)) {
            return false;
        }
        if (url.Any(c => char.IsControl(c) || c == '\\')) {
            return false;
        }
        if (url.StartsWith("//")) {
            return false;
        }
        Uri uri;
        return Uri.TryCreate(url, UriKind.Relative, out uri);
    }

    /// <summary>
    /// 查询出用户的权限，并把权限写到cookie
    /// </summary>
    private void initUserData(DataTable dt) {
        // The row is taken before dt is reassigned to the rights table below, so dr keeps pointing
        // at the user row.
        DataRow dr = dt.Rows[0];
        #region 权限
        string CodeString = "";
        dt = ws.GetUserRight(dr["id"].ToString(), SysId);
        // Joins every ActionFunCode with commas. For codes A01 and B02 the loop builds "A01,B02,"
        // and TrimEnd leaves "A01,B02"; a user with no rights gets an empty value.
        for (int i = 0; i < dt.Rows.Count; i++) {
            CodeString += dt.Rows[i]["ActionFunCode"] + ",";
        }
        // 去掉最后一个逗号
        CodeString = CodeString.TrimEnd(',');
        // The cookie name is the user id followed by "Right", so each user id gets its own rights
        // cookie, kept for 100 days.
        HttpCookie rightCookie = new HttpCookie(dr["id"] + "Right");
        rightCookie.Values.Clear();
        rightCookie.Expires = System.DateTime.Now.AddDays(100.0);
        rightCookie.Value = CodeString;
        Response.Cookies.Add(rightCookie);
        #endregion
        #region 创建 令牌
        AuthorityServiceClient client = new AuthorityServiceClient();
        SMART_Authority.Model.Organization org = client.GetUserPositionName(dr["id"].ToString(), System.Configuration.ConfigurationManager.AppSettings["TargetOrganization"]);
        string CName = org.CName;
        string Id = org.ID;
        StringBuilder sb = new StringBuilder(1000);
        int r = str.GetRandomInt(0, 999999);
        // The number from GetRandomInt is padded to six digits with leading zeros, for example
        // 4207 becomes "004207"; this value is the login token.
        string result = r.ToString("000000");
        // Twelve pipe-separated fields become the forms-ticket user name, in this order: id, login
        // name, cname, ename, sex, phone, tel, email, photo URL, organization id, organization
        // name and the token.
        sb.AppendFormat("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}|{11}", dr["id"], dr["loginname"], dr["cname"], dr["ename"], dr["sex"], dr["phone"], dr["tel"], dr["email"], dr["photourl"], Id, CName, result);

        // When Token is "1", the token is saved server-side against the user id and also sent in a
        // one-day Token cookie; the same value is the last field of the ticket name.
        if (System.Configuration.ConfigurationSettings.AppSettings["Token"].ToString() == "1") {
            //验证唯一登录，保存令牌
            LMS.BFL.OnlineCheckBFL.Instance.SaveOnlineCheck(dr["id"].ToString(), result);
            HttpCookie tokenCookie = new HttpCookie("Token", result);
            tokenCookie.Expires = System.DateTime.Now.AddDays(1.0);
            Response.Cookies.Add(tokenCookie);
        }
        //写登陆历史
        LMS.BFL.LicenseBFL.Instance.WritePostHistory(dr["id"].ToString(), Id);

        // Issues a non-persistent forms-authentication ticket whose name is the pipe-separated
        // string, then redirects to the return URL or the default page.
        System.Web.Security.FormsAuthentication.RedirectFromLoginPage(sb.ToString(), false);
        #endregion
    }


    /// <summary>
    /// Returns "" when the input contains any listed keyword as a whole word (ignoring case), or
    /// when the regex throws; otherwise it swaps single quotes for double quotes. Example: "tom or
    /// x" gives "", "Orlando" passes unchanged because \bor\b needs a boundary after "or", and
    /// o'neil becomes o"neil.
    /// </summary>
    public string ProcessSqlStr(string inputString) {  //过滤SQL通用方法
        string SqlStr = "and|or|exec|execute|insert|select|delete|update|alter|create|drop|count|\\*|chr|char|asc|mid|substring|master|truncate|declare|xp_cmdshell|restore|backup|net +user|net +localgroup +administrators";
        try {
            if (inputString != null && inputString != string.Empty) {
                string SqlRegStr = "\\b(" + SqlStr + ")\\b";
                System.Text.RegularExpressions.Regex Regex = new System.Text.RegularExpressions.Regex(SqlRegStr, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (Regex.IsMatch(inputString)) {
                    return "";
                }
            }
        }
        catch {
            return "";
        }

        return inputString.Replace("'", "\"");

    }

    /// <summary>
    /// DayOfWeek numbers Sunday 0 and Monday to Saturday 1 to 6, so this mapping changes only
    /// Sunday, which becomes 7.
    /// </summary>
    private int GetWeekDay() {
        int weekday = 0;
        DateTime DT = DateTime.Now;
        switch (DT.DayOfWeek) {
            case DayOfWeek.Sunday:
                weekday = 7;
                break;
            case DayOfWeek.Monday:
                weekday = 1;
                break;
            case DayOfWeek.Tuesday:
                weekday = 2;
                break;
            case DayOfWeek.Wednesday:
                weekday = 3;
                break;
            case DayOfWeek.Thursday:
                weekday = 4;
                break;
            case DayOfWeek.Friday:
                weekday = 5;
                break;
            case DayOfWeek.Saturday:
                weekday = 6;
                break;
        }
        return weekday;
    }

    protected void dlone_ItemCommand(object source, DataListCommandEventArgs e) {

    }

    /// <summary>
    /// Clears the code, user name and password boxes without touching session or cookies.
    /// </summary>
    protected void ImageButton1_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
        tbxCode.Text = "";
        txtUser.Text = "";
        txtPWD.Text = "";
    }

    /// <summary>
    /// Encoding.Default is the machine's ANSI code page, and FromBase64 decodes with the same
    /// encoding; non-ASCII names round-trip only when both run on the same code page.
    /// </summary>
    public string ToBase64(string str) {
        byte[] buffer1 = System.Text.Encoding.Default.GetBytes(str);
        string result = System.Convert.ToBase64String(buffer1);
        return result;
    }

    /// <summary>
    /// Input that is not valid Base64 returns an empty string instead of throwing.
    /// </summary>
    public string FromBase64(string str) {
        try {
            byte[] buffer1 = System.Convert.FromBase64String(str);
            string result = System.Text.Encoding.Default.GetString(buffer1);
            return result;
        }
        catch {
            return "";
        }
    }

    protected void lbtnShortCut_Click(object sender, System.EventArgs e) {
        CreateShortCut();
    }
    /// <summary>
    /// Each page in this file has this same accessor, which casts Context.Profile to
    /// DefaultProfile.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    AuthorityServiceClient client = new AuthorityServiceClient();
}

public class switchframe : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected new System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    protected void Page_Load(object sender, System.EventArgs e) {
    }
}

public class Blank : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, System.EventArgs e) {
    }
    protected new System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
}

public class mylearn : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.WebControls.RadioButton RadioButton1;
    protected System.Web.UI.WebControls.RadioButton RadioButton2;
    protected System.Web.UI.WebControls.TreeView TreeView1;
    protected System.Web.UI.WebControls.GridView GridView1;
    protected System.Web.UI.WebControls.Button Button1;
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.TextBox TextBox1;
    protected System.Web.UI.WebControls.TextBox TextBox2;
    protected System.Web.UI.WebControls.TextBox TextBox3;
    protected System.Web.UI.WebControls.Button Button2;
    protected System.Web.UI.WebControls.Button Button3;
    protected System.Web.UI.WebControls.RadioButton RadioButton3;
    protected System.Web.UI.WebControls.RadioButton RadioButton4;
    protected System.Web.UI.WebControls.TreeView TreeView2;
    protected System.Web.UI.WebControls.Label Label2;
    protected System.Web.UI.WebControls.TextBox TextBox4;
    protected System.Web.UI.WebControls.Label Label3;
    protected System.Web.UI.WebControls.TextBox TextBox5;
    protected System.Web.UI.WebControls.Button Button4;
    protected System.Web.UI.WebControls.GridView GridView2;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, System.EventArgs e) {
    }
    protected new System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
}

public class testJQuery : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.WebControls.Button Button1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, System.EventArgs e) {
    }

    protected void Button1_Click(object sender, System.EventArgs e) {
        // Registers a startup script so the client function aa() runs when the page comes back
        // from the postback.
        Js.RegisterStartupScript(this, "aa();");
    }
    protected new System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
}

public class adminframe : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.HtmlControls.HtmlGenericControl numOnes;
    protected System.Web.UI.WebControls.Label lblOne;
    protected System.Web.UI.WebControls.Label lblTwo;
    protected System.Web.UI.WebControls.Label lblThree;
    protected System.Web.UI.WebControls.Label lblFour;
    protected System.Web.UI.WebControls.Label lblFive;
    protected System.Web.UI.WebControls.Label lblSix;
    protected System.Web.UI.WebControls.Label lblSeven;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Public field holding the diaocha app setting, read when the page object is constructed.
    /// </summary>
    public string numOne = System.Configuration.ConfigurationSettings.AppSettings["diaocha"];

    protected void Page_Load(object sender, System.EventArgs e) {
        if (!IsPostBack) {
            // Labels map to fixed row positions of SysNum, so rows 0 to 6 must exist; for example,
            // row 3 feeds lblOne and row 0 feeds lblFive.
            DataTable dt = LMS.BFL.AfficheBFL.Instance.SysNum().Tables[0];
            lblOne.Text = dt.Rows[3]["cont"].ToString();
            lblTwo.Text = dt.Rows[4]["cont"].ToString();
            lblThree.Text = dt.Rows[6]["cont"].ToString();
            lblFour.Text = dt.Rows[5]["cont"].ToString();
            lblFive.Text = dt.Rows[0]["cont"].ToString();
            lblSix.Text = dt.Rows[1]["cont"].ToString();
            lblSeven.Text = dt.Rows[2]["cont"].ToString();
        }
    }
    protected new System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
}

public class adminframe_new : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.HtmlControls.HtmlLink artDialogSkin;
    protected System.Web.UI.WebControls.Image img;
    protected System.Web.UI.WebControls.Label lblExamNow;
    protected System.Web.UI.WebControls.Label lblPlanNow;
    protected System.Web.UI.WebControls.Label lblfo;
    protected System.Web.UI.WebControls.Label lblCheckExam;
    protected System.Web.UI.WebControls.Label lblApplyCouse;
    protected System.Web.UI.WebControls.Label lblApplyPlan;
    protected System.Web.UI.WebControls.GridView gvAffiche;
    protected System.Web.UI.WebControls.Label lblAllUser;
    protected System.Web.UI.WebControls.Label lblActiveUser;
    protected System.Web.UI.WebControls.Label lblAllCourse;
    protected System.Web.UI.WebControls.Label lblAddCourse;
    protected System.Web.UI.WebControls.Label lblAllQ;
    protected System.Web.UI.WebControls.Label lblAddQ;
    protected System.Web.UI.WebControls.Label lblAllKnowledge;
    protected System.Web.UI.WebControls.Label lblAddKnowledge;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected new System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected void Page_Load(object sender, System.EventArgs e) {
        if (!IsPostBack) {
            BindData();
        }
    }

    /// <summary>
    /// Each dashboard count comes from its own query on every first load; only the announcement
    /// list is cached.
    /// </summary>
    private void BindData() {
        DateTime begintime = new DateTime();
        DateTime endtime = new DateTime();
        System.Data.DataSet ds;
        int ExamCheck;
        string strApplyCouse;
        string strApplyPlan;
        AuthorityServiceClient asc = new AuthorityServiceClient();
        System.Collections.Generic.IList<SMART_Authority.Model.User> AllUserInfo;

        DateTime nowdate;

        System.Collections.Generic.IList<LMS.Model.Course> list;
        System.Collections.Generic.IList<LMS.Model.ExamQuestion> list2;
        System.Collections.Generic.IList<LMS.Model.Knowledge_E> list3;

        #region 正在进行的考试
        // Counts exams with state 1 whose start and end times enclose now; the times are compared
        // as DateTime.Now text in the server culture.
        ds = LMS.BFL.ExemOptionsSettingBFL.Instance.GetAloneExemSetDataSet(" state=1 and starttime<='" + System.DateTime.Now.ToString() + "' and endtime >='" + System.DateTime.Now.ToString() + "'");
        lblExamNow.Text = ds.Tables[0].Rows.Count.ToString();
        #endregion
        #region 正在进行的计划
        ds = LMS.BFL.PlanBFL.Instance.GetPlanDS(" state=1 and deleted=0 and begintime<='" + System.DateTime.Now.ToString() + "' and endtime >='" + System.DateTime.Now.ToString() + "' ");
        lblPlanNow.Text = ds.Tables[0].Rows.Count.ToString();
        #endregion
        #region 需要阅卷的的考试
        // Marking workload is the sum of three separate counts: elective, plan and standalone
        // exams.
        ExamCheck = LMS.BFL.ExemOptionsSettingBFL.Instance.GetElectiveExamNeedCheckNum()
                  + LMS.BFL.ExemOptionsSettingBFL.Instance.GetPlanExamNeedCheckNum()
                  + LMS.BFL.ExemOptionsSettingBFL.Instance.GetAloneExamNeedCheckNum();
        lblCheckExam.Text = ExamCheck.ToString();
        #endregion
        #region  待审核课程
        strApplyCouse = "a.Deleted=0 and a.AuditID=0 ";
        ds = LMS.BFL.ApplyCourseBFL.Instance.GetAppApplyCourse(strApplyCouse);
        lblApplyCouse.Text = ds.Tables[0].Rows.Count.ToString();
        #endregion
        #region 待审核计划
        strApplyPlan = LMS.BFL.ApplyPlanBFL.Instance.GetPlanNeedCheckNum().ToString();
        lblApplyPlan.Text = strApplyPlan;
        #endregion
        #region  用户总数：
        AllUserInfo = asc.GetUserByCondition("");
        lblAllUser.Text = AllUserInfo.Count.ToString();
        #endregion
        #region 激活用户数
        // Active means DeleteFlag false and IsActive true, counted over the same list that gave
        // the total.
        lblActiveUser.Text = AllUserInfo.Where(x => { return x.DeleteFlag == false && x.IsActive == true; }).Count().ToString();
        #endregion
        #region  时间
        nowdate = System.DateTime.Now;
        // Month window used by the three new-this-month counts. In March, begintime is 1 March
        // 00:00 and endtime is 31 March 00:00, and LastWriteTime is compared inclusively against
        // both.
        begintime = new DateTime(nowdate.Year, nowdate.Month, 1);
        endtime = begintime.AddMonths(1).AddDays(-1);
        #endregion
        #region  资源总数
        list = LMS.BFL.CourseBFL.Instance.GetCourseList(" and deleted=0");
        lblAllCourse.Text = list.Count.ToString();
        #endregion
        #region  本月新增资源
        lblAddCourse.Text = list.Where(x => { return x.LastWriteTime >= begintime && x.LastWriteTime <= endtime; }).Count().ToString();
        #endregion
        #region 试题总数
        list2 = LMS.BFL.ExamQuestionBFL.Instance.GetExamQuestionList(" and deleted=0");
        lblAllQ.Text = list2.Count.ToString();
        #endregion
        #region 本月新增试题
        lblAddQ.Text = list2.Where(x => { return x.LastWriteTime >= begintime && x.LastWriteTime <= endtime; }).Count().ToString();
        #endregion
        #region 议题总数
        list3 = LMS.BFL.Knowledge_EBFL.Instance.GetKnowledge_EList("");
        lblAllKnowledge.Text = list3.Count.ToString();
        #endregion
        #region  本月新增议题
        lblAddKnowledge.Text = list3.Where(x => { return x.LastWriteTime >= begintime && x.LastWriteTime <= endtime; }).Count().ToString();
        #endregion
        #region  最近公告
        // The DataSet from GetAfficheName(6) is cached under C_LoginNews for 300 seconds, absolute
        // with no sliding expiry; within that time every load binds the cached first table.
        if (Cache["C_LoginNews"] == null) {
            ds = LMS.BFL.AfficheBFL.Instance.GetAfficheName(6);
            gvAffiche.DataSource = ds.Tables[0];
            Cache.Insert("C_LoginNews", ds, null, DateTime.Now.AddSeconds(300), TimeSpan.Zero);
        }
        else {
            gvAffiche.DataSource = ((System.Data.DataSet)Cache["C_LoginNews"]).Tables[0];
        }
        gvAffiche.DataBind();
        #endregion
        #region 调查
        // Counts surveys with state 1 whose Maturity is later than the current time, formatted as
        // text.
        DataTable dtSurvey = LMS.BFL.SurveyBFL.Instance.GetSurveyDS(" State=1 and Maturity > '" + System.DateTime.Now.ToString() + "'").Tables[0];
        lblfo.Text = dtSurvey.Rows.Count.ToString();
        #endregion
    }
}

public class TestJQueryUpload : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.WebControls.HiddenField hideCourseId;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, System.EventArgs e) {
    }
    protected new System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
}

public class Err_NoRight : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected new System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected void Page_Load(object sender, System.EventArgs e) {
    }
}

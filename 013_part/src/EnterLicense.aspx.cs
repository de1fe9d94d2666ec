/*
 * Shows a user's licenses in dlLisence and, for the selected license, its courses and exams in
 * gvCourseAndExam. On the first request BindLicense binds the licenses for the userid and postid
 * query values. It also stores the user's issued licenses in ViewState for the check marks and
 * fills the grid for the first license. An Id query value then rebinds the grid for that license
 * instead. Clicking a license rebinds the grid. A grid row command records ability achievement,
 * then either redirects to study or exam pages or, for courses without an exam, counts qualifying
 * courses in the same course group.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using SMART.Web.Tool;
using System.Data.SqlClient;
using LMS.Model;

public partial class Career_EnterLicense : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding happens only on the first request; later postbacks rely on the view state of the
        // bound controls.
        if (!IsPostBack)
        {
            BindLicense();

            if (Request.QueryString["Id"] != null)
            {
                // Stores the LicenseInfo.aspx link for the same id in tye.Value.
                tye.Value = "LicenseInfo.aspx?id=" + Request.QueryString["Id"];
                // This overrides the license that BindLicense picked from the first row; int.Parse
                // throws if Id is not numeric.
                BindAbility(int.Parse(Request.QueryString["Id"].ToString()));
                if (!string.IsNullOrEmpty(Request.QueryString["Name"]))
                {
                    // The name comes from the query string, so it is HTML-encoded before it is put
                    // into the label.
                    lblA.Text = HttpUtility.HtmlEncode(Request.QueryString["Name"].ToString());
                }
            }
        }
    }

    private void BindLicense()
    {
        string MyLicense_UserID = Request.QueryString["userid"];
        string paramPostId = Request.QueryString["postid"];

        //与可考取证书关联
        //绑定证书
        DataTable dt = LicenseBFL.Instance.GetMyLicense(MyLicense_UserID, paramPostId).Tables[0];

        //获得已颁发的证书
        DataTable dt1 = LicenseBFL.Instance.GetMyLicenseY(MyLicense_UserID).Tables[0];
        // This must be set before DataBind, because dlLisence_ItemDataBound reads ViewState["ok"]
        // while the items are being bound.
        ViewState["ok"] = dt1;

        dlLisence.DataSource = dt;
        dlLisence.DataBind();
        if (dt.Rows.Count > 0)
        {
            // Column 1 of the first row is shown as the license name, and column 0 is parsed as
            // the license id for the course grid.
            lblA.Text = dt.Rows[0][1].ToString();
            BindAbility(int.Parse(dt.Rows[0][0].ToString()));
        }
        else
        {
            lblA.Text = "暂无数据";
            lblA.ForeColor = System.Drawing.Color.Black;
            // With no licenses the grid is still bound, using license id 0.
            BindAbility(0);
        }
    } 

    //绑定课程
    private void BindAbility(int licenseId)
    {
        //与可考取证书关联
        DataTable dt = LicenseBFL.Instance.GetLAC(Request.QueryString["userid"], licenseId.ToString()).Tables[0];
        // GetLAC is called with the userid query value and the license id; after binding,
        // Common.GroupRows works on column 0 of the grid.
        gvCourseAndExam.DataSource = dt;
        gvCourseAndExam.DataBind();

        //合并相同单元格
        Common.GroupRows(gvCourseAndExam, 0);
    }

    //开始学习
    protected void dlLisence_ItemCommand(object source, DataListCommandEventArgs e)
    {        
        string Id = string.Empty;
        try
        {
            // The clicked control's naming container gives the item index, and that index selects
            // the license key from DataKeys.
            Control c = e.CommandSource as Control;
            DataListItem item = c.NamingContainer as DataListItem;
            int index = item.ItemIndex;
            Id = dlLisence.DataKeys[index].ToString();

            LinkButton LB = (LinkButton)e.Item.FindControl("lbtnLicense");
            string lbText = LB.Text;

            // Only the "license" command, compared case-insensitively, changes the selection.
            if (e.CommandName.ToLower().Equals("license"))
            {
                lblA.Text = lbText;
                // Items are bolded by matching link text, so every item with the same name as the
                // clicked one becomes bold.
                for (int i = 0; i < dlLisence.Items.Count; i++)
                {
                    string lbt = ((LinkButton)dlLisence.Items[i].FindControl("lbtnLicense")).Text;
                    if (lbt == lbText)
                        ((LinkButton)dlLisence.Items[i].FindControl("lbtnLicense")).Font.Bold = true;
                    else
                        ((LinkButton)dlLisence.Items[i].FindControl("lbtnLicense")).Font.Bold = false;
                }

                BindAbility(int.Parse(Id));
            }

        }
        catch
        {

        }
    }

    //课程开始学习和考试
    protected void gvCourseAndExam_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string courseID = string.Empty;
        string examID = string.Empty;
        string abilityID = string.Empty;
        string paramPostId = string.Empty;

        //如果不判断SysAccess.UserId的话，那么第一次进来之后，由于没有登录SysAccess.UserId=""(空字符串)，这样就会保存为空的数据到数据库
        string achieveUserID = SysAccess.UserId;

            // The row's DataKeys hold, in order, course id, exam id, ability id and global post
            // id, so the row index read here selects all four.
            Control c = e.CommandSource as Control;
            GridViewRow item = c.NamingContainer as GridViewRow;
            int index = item.RowIndex;
            courseID = gvCourseAndExam.DataKeys[index].Values[0].ToString();
            examID = gvCourseAndExam.DataKeys[index].Values[1].ToString();
            abilityID = gvCourseAndExam.DataKeys[index].Values[2].ToString();
            //此处postid为GlobalPostID，非本表PostID
            paramPostId = gvCourseAndExam.DataKeys[index].Values[3].ToString();

            //插入能力达成表数据
            int totalCount = AbilityAchieveBFL.Instance.CheckA(achieveUserID, int.Parse(abilityID));
            //添加能力达成数据
            AbilityAchieve model = new AbilityAchieve();
            // The achievement record is built for every command but is only inserted by the
            // "study" branch.
            model.AbilityID = int.Parse(abilityID);
            model.Deleted = 0;
            model.Remark = "";
            model.State = 0;//默认0
            model.LastWriteTime = DateTime.Now;
            model.UserID = achieveUserID;//明确能力达成数据的用户

            // For "study", a record is added only when CheckA returned 0 for this user and
            // ability; then the page redirects to the course with type=2 and the post id.
            if (e.CommandName.ToLower().Equals("study"))
            {
                if (totalCount == 0)
                {
                    AbilityAchieveBFL.Instance.AddAbilityAchieve(model);
                }
                Response.Redirect("../Learn/LearnCourse.aspx?Id=" + courseID+"&type=2&pid="+paramPostId);
            }

            if (e.CommandName.ToLower().Equals("exam"))
            {
                //---------------------判断是否能参加考试开始-------------------------
                //标准时间
                Label lblStandardTime = (Label)item.FindControl("lblStandardTime");
                //总时间
                Label lblTotalTime = (Label)item.FindControl("lblTotalTime");
                //成绩
                Label lblExamMark = (Label)item.FindControl("lblExamMark");
                // These values are the texts already rendered into the row's labels, not fresh
                // data.
                string strStandardTime = lblStandardTime.Text;
                string strTotalTime = lblTotalTime.Text;
                string strExammark = lblExamMark.Text;

                //如果需要参加考试“标准时间”不为0，则进行学时和标准时间比较来判断是否允许参加考试
                if (strStandardTime != "0")
                {
                    // An empty total time counts as 0.
                    if (strTotalTime == "") strTotalTime = "0";
                    // For example, 40 minutes against a standard of 60 gives 0.667, and 6.67 < 8
                    // blocks the exam unless the mark is 60 or more. A standard time of "0" skips
                    // this check entirely.
                    double progress = double.Parse(strTotalTime) / double.Parse(strStandardTime);
                    //学习进度等于80%或者比例大于80%（8/10=0.8呀），允许参加考试
                    if (progress * 10 < 8)
                    {
                        // int.Parse runs only when the mark is neither of the two status texts,
                        // and it throws on any other non-numeric text. A numeric mark of 60 or
                        // more takes the else branch.
                        if (strExammark == "无需考试" || strExammark == "未考试" || !(int.Parse(strExammark) >= 60))
                        {
                            Js.InfoMsg(this, "您的学习进度未达到80%，请继续学习！");
                            return;
                        }
                        else
                        {
                            js.MessageBox(this, "该课程已经通过了考试！");

                            return;
                        }
                    }
                }

                //---------------------判断是否能参加考试结束-------------------------

                //OnLineExamAble-答题             
                //ShowExamSelectSetInfo-考试设定

                //获得当前考试的ID  
                string paramExamSteId=((Label)item.FindControl("lblExamSetId")).Text;
                // An exam set id of "-1" is the same value that gvCourseAndExam_RowDataBound uses
                // to label a row "无需考试".
                if(paramExamSteId=="-1")
                {
                    //无需考试

                    /**
                     * 1，无需考试时，则教育背景那一块的问题
                     * 2，要通过当前证书下的，所有课程的学时，都达到80%具备某个能力。按“课程分组”来判断“能力达成”
                     * 3，取出当前这个课程，所属的课程组的“课程总数”
                     * 4，在当前父页面中传入一个参数“课程组”，来遍历父页面GridView控件，统计该课程组中
                     * 
                     * */
                    string currentCourseGroup=item.Cells[0].Text;
                    // Counts the rows in the same course group (cell 0) that are labelled "无需考试"
                    // and whose progress is at least 80%. Rows with a standard time of "0" are
                    // never counted. For example, 50 of 60 minutes gives 8.33 ≥ 8, so that row
                    // adds 1.
                    int count = 0;
                    foreach (GridViewRow row in gvCourseAndExam.Rows)
                    {
                        //课程组要一样
                        //无需考试记录才有效
                        //累计所有符合条件的课程达标情况
                        if (currentCourseGroup == row.Cells[0].Text && ((Label)row.FindControl("lblExamMark")).Text == "无需考试")
                        {
                            //---------------------判断是否能参加考试开始-------------------------
                            //标准时间
                            strStandardTime = ((Label)row.FindControl("lblStandardTime")).Text;
                            //总时间
                            strTotalTime = ((Label)row.FindControl("lblTotalTime")).Text;

                            //如果需要参加考试“标准时间”不为0，则进行学时和标准时间比较来判断是否允许参加考试
                            if (strStandardTime != "0")
                            {
                                if (strTotalTime == "") strTotalTime = "0";
                                double progress = double.Parse(strTotalTime) / double.Parse(strStandardTime);
                                //学习进度等于80%或者比例大于80%（8/10=0.8呀），允许参加考试
                                if (progress * 10 >= 8)
                                {
                                    count++;//达标课程记录+1
                                }
                            }

                            
                        }
                    }
                    //判定无需考试记录的课程具备了该能力
                    AbilityAchieveBFL.Instance.CheckAndInsertAbilityWithoutExam(SysAccess.UserId, int.Parse(abilityID),count);

                    js.MessageBox(this, "此门课程无需考试，只要修满学时即可！");
                }
                else {
                    // Courses that have an exam set go to the online exam page with the ability,
                    // exam and course ids.
                    Response.Redirect("../Exam/OnLineExamAble.aspx?strAbleID=" + abilityID + "&ExamID=" + examID + "&CourseID=" + courseID);
                }
                
            }
    }

    //学习进度
    public string GetStudyProgress(string strStandardTime, string strTotalTime)
    {
        // A standard time of "0" yields the total minutes as text. Otherwise it yields a
        // ten-segment bar of red and gray marks followed by a percentage.
        string retValute = "";

        if (strStandardTime == "0")
        {
            if (strTotalTime == "") strTotalTime = "0";
            retValute = strTotalTime + "分钟";
        }
        else
        {
            //学习时长为空的话置“0”
            if (strTotalTime == "") strTotalTime = "0";
            double progress = double.Parse(strTotalTime) / double.Parse(strStandardTime);
            // Any ratio above 1 is shown as a full bar at 100%.
            if (progress > 1)
            {
                retValute = "<font color='red'><b>||||||||||</b>100%</font>";
            }
            else
            {
                //把百分比分为十份，转换为整数
                int progress_int = (int)(progress * 10);

                for (int i = 0; i < progress_int; i++)
                {
                    retValute += "<font color='red'><b>|</b></font>";
                }
                for (int i = 0; i < 10 - progress_int; i++)
                {
                    retValute += "<font color='gray'><b>|</b></font>";
                }
                retValute = retValute + (progress_int * 10).ToString() + "%";
            }
        }
        return retValute;
    }

    //成绩
    public string GetMark(string strMark)
    {
        // An empty mark shows "未考试", and "-1" is shown as "0"; any other value passes through
        // unchanged.
        if (strMark == "") return "未考试";
        if (strMark == "-1") return "0";
        return strMark;
    }

    //是否达到80%及以上
    public string GetIsYes(string strStandardTime, string strTotalTime,string strExammark)
    {
        // An empty mark returns "否" before any time is checked. The following comparison against
        // "60" is done on the text with CompareTo, not on a number.
        if (strExammark == "") return "否"; 
        else
        {
            if (strExammark.CompareTo("60") < 0) return "是";
        }
        // With a standard time of "0", any non-empty total time counts as "是".
        if (strStandardTime == "0")
        {
            if (strTotalTime == "") return "否";
            else return "是";
        }
        else
        {
            if (strTotalTime == "") return "否";
            // Otherwise the ratio must exceed 0.6. For example, 40/60 = 0.667 gives "是", while
            // 36/60 = 0.6 gives "否".
            double progress = double.Parse(strTotalTime) / double.Parse(strStandardTime);
            if (progress > 0.6) return "是";
            else return "否";
        }
    }

    //绑定所需数据
    protected void gvCourseAndExam_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // DataKeys value 2 is the ability id, the same position that
            // gvCourseAndExam_RowCommand reads.
            string abilityID = gvCourseAndExam.DataKeys[e.Row.RowIndex].Values[2].ToString();
            string paramExamSetId = ((Label)e.Row.FindControl("lblExamSetId")).Text;

            Label lblExamMark = (Label)e.Row.FindControl("lblExamMark");
            Label lblIsYN = (Label)e.Row.FindControl("lblIsYN");
            //对“是否需要考试”进行判断
            if (paramExamSetId == "-1")
            {
                lblExamMark.Text = "无需考试";
                e.Row.Cells[3].ForeColor = System.Drawing.Color.Red;

                //已通过考试的显示
                int hd=AbilityAchieveBFL.Instance.CheckAbilityYHD(Request.QueryString["userid"],int.Parse(abilityID));
                // Only a positive CheckAbilityYHD count overwrites lblIsYN; otherwise the label
                // keeps its bound text.
                if(hd>0)
                    lblIsYN.Text = "是";
            }
        }
    }
    //绑定已颁发证书
    protected void dlLisence_ItemDataBound(object sender, DataListItemEventArgs e)
    {
        // Header, footer and separator items are skipped.
        if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
        {
            #region 设置首行加粗变色 
            //设置第一行的颜色
            if (dlLisence.Items.Count > 0)
            {
                LinkButton lb = (LinkButton)dlLisence.Items[0].FindControl("lbtnLicense");
                LinkButton lb1 = (LinkButton)e.Item.FindControl("lbtnLicense");
                lb.Font.Bold = true;
                Image imgOk = (Image)e.Item.FindControl("ImageOK");
                //在已学到的证书后面打“√” 
                if (ViewState["ok"] != null)
                {
                    DataTable dtok = (DataTable)ViewState["ok"];
                    foreach (DataRow item in dtok.Rows)
                    {
                        if (item["Name"].ToString() == lb1.Text)
                        {
                            imgOk.Visible = true;
                        }
                    }
                }
            }
            #endregion
        }
    }
}

/*
 * Lets a marker score one user's essay answers for one exam and save the total. The query string
 * supplies ExamType (1 to 4, as the switch comments name them), Userid and ExamID. DataBind loads
 * the exam record, the user's answers and the per-question maximum mark, storing the record ID in
 * ViewState["id"] and the maximum in ViewState["Answer"]. Row binding copies hidden column values
 * into labels. Saving checks every entered mark, writes the total and each mark, then sends the
 * browser back to the marking list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LMS.BFL;
using SMART.Web.Tool;
using System.Text.RegularExpressions;

public partial class Exam_MarkMessageLFRM : LMS.PageBase
{
    AuthorityServiceClient client = new AuthorityServiceClient();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // All three values come straight from the query string, and ExamID must parse as an
            // int inside DataBind.
            DataBind(Request.QueryString["ExamType"], Request.QueryString["Userid"], Request.QueryString["ExamID"]);
        }
    }


    protected void gvShowWrongQuestion_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            Label lblCount = ((Label)e.Row.FindControl("lblCount"));
            // Shown question numbers start at 1, taken from the grid row index.
            lblCount.Text = (e.Row.RowIndex + 1).ToString();

            Label lblNumber = ((Label)e.Row.FindControl("lblNumber"));
            lblNumber.Text = "问答题";

            Label lblRAnswer = ((Label)e.Row.FindControl("lblRAnswer"));
            lblRAnswer.Text = e.Row.Cells[4].Text.Trim();

            Label lblTitle = ((Label)e.Row.FindControl("lblTitle"));
            lblTitle.Text = e.Row.Cells[1].Text.Trim();
            e.Row.Cells[1].Text = "";//题目

            // The row's first data key is the question key used to fetch the correct answer.
            int key = int.Parse(gvShowWrongQuestion.DataKeys[e.Row.RowIndex].Value.ToString());

            Label lblQuestionAnswer = ((Label)e.Row.FindControl("lblQuestionAnswer"));

            Label lblMark2 = ((Label)e.Row.FindControl("lblMark2"));

            // Only rows whose type cell is "4" get the fetched correct answer, the maximum mark
            // and the user's answer; lblMark2 is the maximum that saving compares each entered
            // mark against.
            if (e.Row.Cells[2].Text == "4")
            {
               

                DataSet ds = ExamQuestionBFL.Instance.SelectRightAnswer(key);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    lblRAnswer.Text = ds.Tables[0].Rows[0]["Content"].ToString();
                }

                lblMark2.Text = ViewState["Answer"].ToString();
                lblQuestionAnswer.Text = e.Row.Cells[3].Text.Trim();
            }
        }
    }



    /// <summary>
    /// Each of the three lookups switches on ExamType and passes its number on; the answers are
    /// fetched for the exam time stored on the user's exam record.
    /// </summary>
    protected void DataBind(string ExamType, string UserID,string ExamID)
    {
       
        DataSet ds = null;
        switch (ExamType)
        {
            case "1": //选修考试
                ds = AchievementBFL.Instance.SelectUserElectiveExamMark(UserID, int.Parse(ExamID),1); //得到该用户的考试信息
                break;
            case "3": //能力考试
                ds = AchievementBFL.Instance.SelectUserAbleExamMark(UserID, int.Parse(ExamID),3);
                break;
            case "2": //培训计划考试
                ds = AchievementBFL.Instance.SelectUserPlanExamMark(UserID, int.Parse(ExamID),2);
                break;
            case "4": //单独考试
                ds = AchievementBFL.Instance.SelectUserAloneExamMark(UserID, int.Parse(ExamID),4);
                break;
        }
        
        if (ds.Tables[0].Rows.Count > 0)
        {
            DataSet ds1 = null;
            switch (ExamType)
            {
                case "1"://选修考试
                    ds1 = ExamQuestionBFL.Instance.SelectUserAllResume(UserID, int.Parse(ExamID), DateTime.Parse(ds.Tables[0].Rows[0]["examtime"].ToString()),1);
                    break;
                case "3":
                    ds1 = ExamQuestionBFL.Instance.SelectUserAllResume(UserID, int.Parse(ExamID), DateTime.Parse(ds.Tables[0].Rows[0]["examtime"].ToString()),3);
                    break;
                case "2"://考试计划
                    ds1 = ExamQuestionBFL.Instance.SelectUserAllResume(UserID, int.Parse(ExamID), DateTime.Parse(ds.Tables[0].Rows[0]["examtime"].ToString()),2);
                    break;
                case "4":
                    ds1 = ExamQuestionBFL.Instance.SelectUserAllResume(UserID, int.Parse(ExamID), DateTime.Parse(ds.Tables[0].Rows[0]["examtime"].ToString()),4);
                    break;
            }
            
            // The record ID saved here is the one btnSave_Click updates with the new total.
            this.ViewState["id"] = ds.Tables[0].Rows[0]["ID"].ToString();//考试信息ID
            if (ds1.Tables[0].Rows.Count > 0)//查看该用户该考试是否有问答题
            {
                DataSet ds2 = null;
                switch (ExamType)
                {
                    case "1": //选修
                        ds2 = AchievementBFL.Instance.SelectExamMarkSet(int.Parse(ExamID), 1);//得到考试所设的问答题的分值信息
                        break;
                    case "3": //能力
                        ds2 = AchievementBFL.Instance.SelectExamMarkSet(int.Parse(ExamID), 3);
                        break;
                    case "2": //培训计划
                        ds2 = AchievementBFL.Instance.SelectExamMarkSet(int.Parse(ExamID), 2);
                        break;
                    case "4": //单独考试
                        ds2 = AchievementBFL.Instance.SelectExamMarkSet(int.Parse(ExamID), 4);
                        break;
                }

                // The per-question maximum is the exam's own "Answer" setting when one exists.
                // Otherwise it is 100 divided by the first setting column using integer division,
                // so 3 gives 33 and 8 gives 12.
                if (ds2.Tables[0].Rows.Count > 0)
                    this.ViewState["Answer"] = ds2.Tables[0].Rows[0]["Answer"].ToString();
                else
                {

                    DataSet ds3 = null;
                    switch (ExamType)
                    {
                        case "1": //选修
                            ds3 = AchievementBFL.Instance.GetExamSetElective(int.Parse(ExamID));//得到考试设置信息
                            break;
                        case "3": //能力
                            ds3 = AchievementBFL.Instance.GetExamSetAbility(int.Parse(ExamID));
                            break;
                        case "2": //培训计划
                            ds3 = AchievementBFL.Instance.GetExamSetPlan(int.Parse(ExamID));
                            break;
                        case "4": //单独考试
                            ds3 = AchievementBFL.Instance.GetExamSetAlone(int.Parse(ExamID));
                            break;
                    }

                    this.ViewState["Answer"] = (100 / int.Parse(ds3.Tables[0].Rows[0][0].ToString())).ToString();
                }
            }
           
            // Bound columns that are hidden during binding get no cell text, so columns 1 to 5 are
            // shown for the bind and hidden again afterwards; RowDataBound reads those cells.
            gvShowWrongQuestion.Columns[1].Visible = true;
            gvShowWrongQuestion.Columns[2].Visible = true;
            gvShowWrongQuestion.Columns[3].Visible = true;
            gvShowWrongQuestion.Columns[4].Visible = true;
            gvShowWrongQuestion.Columns[5].Visible = true;

            gvShowWrongQuestion.DataSource = ds1;
            gvShowWrongQuestion.DataBind();

            gvShowWrongQuestion.Columns[1].Visible = false;
            gvShowWrongQuestion.Columns[2].Visible = false;
            gvShowWrongQuestion.Columns[3].Visible = false;
            gvShowWrongQuestion.Columns[4].Visible = false;
            gvShowWrongQuestion.Columns[5].Visible = false;

            if (ds.Tables[0].Rows.Count > 0)
            {
                string mark = ds.Tables[0].Rows[0]["ExamMark"].ToString();
                string userid = ds.Tables[0].Rows[0]["Userid"].ToString();
                // If the service returns no user, the catch keeps the raw user ID in the message.
                SMART_Authority.Model.User u = client.GetUserById(userid);
                try
                {
                    userid = u.UserCName;
                }
                catch
                {
                }

                // A negative stored mark is shown as 0.
                if (int.Parse(ds.Tables[0].Rows[0]["ExamMark"].ToString()) < 0)
                {
                    mark = "0";
                }
                lblMessage.Text = "该考试为：" + ds.Tables[0].Rows[0]["ExamName"].ToString() + "；" + userid + "现成绩为：";
                // lblMessage2 holds the plain mark, which btnSave_Click parses and adds the new
                // essay total to.
                lblMessage2.Text = mark == null ? "" : mark;
            }
            else
            {
                lblMessage.Text = "该用户的成绩不存在！";
                lblMessage2.Text = "";
            }
        }
        else
        {
            // With no exam record for this user and exam, the grid and both labels are cleared.
            Js.InfoArtMsg(this, "没有此员工的该课程考试信息！");
            gvShowWrongQuestion.DataSource = null;
            gvShowWrongQuestion.DataBind();
            lblMessage.Text = "";
            lblMessage2.Text = "";
        }
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        Label lblMark2;
        TextBox mark;
        // sum collects the marks of all data rows and is written as one total.
        int sum = 0;
        foreach (GridViewRow gvr in this.gvShowWrongQuestion.Rows)
        {
             lblMark2 = ((Label)gvr.FindControl("lblMark2"));
             mark = ((TextBox)gvr.FindControl("txtMark"));
            if (gvr.RowType == DataControlRowType.DataRow)
            {
                string me = mark.Text.Trim();
                if (me == "")
                {
                    Js.InfoArtMsg(this, "分数不能为空！");
                    return;
                }
                // Each single digit is one match, so the match count equals the length only when
                // every character is a digit: "12" gives 2 of 2 and passes, while "1a" gives 1 of
                // 2 and fails.
                Regex r = new Regex("[0-9]", RegexOptions.IgnoreCase);
                if (r.Matches(me).Count != me.Length)
                {
                    Js.InfoArtMsg(this, "第" + (gvr.RowIndex + 1).ToString() + "题分数必须是数字！");
                    mark.Text = string.Empty;
                    return;
                }

                if (int.Parse(me) < 0)
                {
                    Js.InfoArtMsg(this, "分数不能为负数！");
                    return;
                }

                // Each mark must not exceed the row's maximum from lblMark2. A digit string too
                // long for int makes int.Parse throw OverflowException here, outside the try.
                if (int.Parse(mark.Text.Trim()) > int.Parse(lblMark2.Text))
                {
                    Js.InfoArtMsg(this, "第" + (gvr.RowIndex + 1).ToString() + "题的给分超过该题分数！");
                    return;
                }
                sum += int.Parse(mark.Text.Trim());
            }
        }

        try
        {
            // The total is written first, then one mark per row, keyed by the row's second data
            // key and the exam type; the catch shows the failure message whichever write throws.
            AchievementBFL.Instance.UpdateMark(int.Parse(this.ViewState["id"].ToString()), sum);

            foreach (GridViewRow gvr in gvShowWrongQuestion.Rows)
            {
                TextBox mark2 = ((TextBox)gvr.FindControl("txtMark"));

                if (gvr.RowType == DataControlRowType.DataRow)
                {
                    string id = mark2.Text.Trim();
                    int mainid = int.Parse(gvShowWrongQuestion.DataKeys[gvr.RowIndex].Values[1].ToString());
                    AchievementBFL.Instance.InsertIntoMark(int.Parse(id), mainid, int.Parse(Request.QueryString["ExamType"]));
                }
            }
            // For example, a shown mark of 60 plus 15 new points displays 75.
            lblMessage2.Text = (int.Parse(lblMessage2.Text) + sum).ToString();
            gvShowWrongQuestion.DataSource = null;
            gvShowWrongQuestion.DataBind();

            // The grid is then rebound for the first user this lookup returns for the same exam
            // and type, or cleared when there is none.
            DataSet ds = ExemOptionsSettingBFL.Instance.GetAbleExemUser(int.Parse(Request.QueryString["ExamID"]), int.Parse(Request.QueryString["ExamType"]));
            if (ds.Tables[0].Rows.Count > 0)
            {
                DataBind(Request.QueryString["ExamType"], ds.Tables[0].Rows[0]["Userid"].ToString(), Request.QueryString["ExamID"]);
            }
            else
            {
                gvShowWrongQuestion.DataSource = null;
                gvShowWrongQuestion.DataBind();
                lblMessage.Text = "";
                lblMessage2.Text = "";
            }
            // The startup script shows a success dialog, then moves the browser to the marking
            // list with back=1 and the same exam type and ID.
            Js.RegisterStartupScript(this, "art.dialog( {content:'阅卷成功！',lock:true,icon:'succeed',width:'200px'},function(){ return true; });window.location.href='ExamMarkLFRM.aspx?back=1&examtype=" + Request.QueryString["ExamType"].ToString() + "&examid=" + Request.QueryString["ExamID"].ToString() + "'");
           

        }
        catch
        {
            Js.InfoArtMsg(this, "阅卷保存失败！");
        }
    }
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        // Uses the same return address as a successful save.
        Response.Redirect("ExamMarkLFRM.aspx?back=1&examtype=" + Request.QueryString["ExamType"].ToString() + "&examid=" + Request.QueryString["ExamID"].ToString());
    }
}

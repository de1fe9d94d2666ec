/*
 * Shows one user's answers to a job interview exam in a paged grid and lets the reviewer mark the
 * attempt as passed. The user, job and exam time come from the UserID, JobID and ExamTime
 * query-string values. SelectDate loads the mark record and the question list, puts a string array
 * with one slot per question in Session["Question"] and binds the grid through BindDate.
 * RowDataBound then fills each row's title, type, answers and option labels, images or audio
 * buttons. ViewState["Num"] is a running row counter that SelectDate resets and RowDataBound
 * advances, and it also indexes the session array that RowCommand later reads audio paths back
 * from.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SMART.Web.Tool;
using LMS.BFL;





public partial class Exam_JobMarkMessageLFRM : LMS.PageBase 
{
    /// <summary>
    /// Current pager page, 1-based. It is not persisted, so it is 1 on every request unless the
    /// pager event sets it before calling SelectDate.
    /// </summary>
    private int pageIndex = 1;
    /// <summary>
    /// Maps the numeric question type read from grid cell 2 to its display label: 1 single choice,
    /// 2 multiple choice, 3 true/false. Any other value, including 0, falls to the essay label.
    /// RowDataBound later compares cell text against these exact strings, so the labels and those
    /// checks must stay in step.
    /// </summary>
    private string GetType(int ID)
    {
        switch (ID)
        {
            case 1:
                return "单选题";
            case 2:
                return "多选题";
            case 3:
                return "判断题";
            default:
                return "问答题";
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first request loads data; postbacks rely on the grid's view state and the
        // session array.
        if (!IsPostBack)
        {
            ViewState["dex"] = 0;
            ViewState["Num"] = 1;
            // Cleared here; SelectDate allocates a new array sized to the question count before
            // binding.
            Session["Question"] = null;
            SelectDate();
        }
    }
    /// <summary>
    /// Binds the question DataSet to both the grid and the pager, with the record count shown in
    /// the pager's info text.
    /// </summary>
    private void BindDate(DataSet ds)
    {
        // Hidden bound columns are not filled during binding. Columns 1 to 5 are therefore shown
        // first so RowDataBound can read the title, type, user answer and correct answer from
        // their cells, then hidden again after DataBind.
        gvShowWrongQuestion.Columns[1].Visible = true;
        gvShowWrongQuestion.Columns[2].Visible = true;
        gvShowWrongQuestion.Columns[3].Visible = true;
        gvShowWrongQuestion.Columns[4].Visible = true;
        gvShowWrongQuestion.Columns[5].Visible = true;
        // dex is the 0-based grid page derived from the 1-based pager page, e.g. pager page 3
        // gives grid page 2.
        gvShowWrongQuestion.PageIndex = int.Parse(ViewState["dex"].ToString());
        this.myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
        this.myAspNetPager.CurrentPageIndex = this.pageIndex;
        this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + this.myAspNetPager.RecordCount + "</font> 条记录";
        gvShowWrongQuestion.DataSource = ds;
        gvShowWrongQuestion.DataBind();
        gvShowWrongQuestion.Columns[1].Visible = false;
        gvShowWrongQuestion.Columns[2].Visible = false;
        gvShowWrongQuestion.Columns[3].Visible = false;
        gvShowWrongQuestion.Columns[4].Visible = false;
        gvShowWrongQuestion.Columns[5].Visible = false;
    }
    protected void AspNetPager1_PageChanging(Object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // Stores the pager's new page before reloading, so SelectDate and BindDate see it; the row
        // counter restarts at 1 for the new page.
        this.ViewState["dex"] = e.NewPageIndex - 1;
        this.pageIndex = e.NewPageIndex;
        ViewState["Num"] = 1;
        SelectDate();
    }
    /// <summary>
    /// Runs once per data row, in order, while the hidden columns still hold their bound values. It
    /// rewrites cell 2 to a label first, and every later type check depends on that.
    /// </summary>
    protected void gvShowWrongQuestion_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        { //鼠标滑动时改变颜色
            // Hover highlight; the row's original color is kept in the page-level script variable
            // c and restored on mouse out.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            // Array allocated by SelectDate; this row writes to slot k-1.
            string[,] question = (string[,])Session["Question"];
            //试题类型
            e.Row.Cells[2].Text = GetType(Convert.ToInt32(e.Row.Cells[2].Text.Trim()));
            Label lblNumber = (Label)(e.Row.FindControl("lblNumber"));
            lblNumber.Text = e.Row.Cells[2].Text.Trim();
            //正确答案
            Label lblRAnswer = (Label)(e.Row.FindControl("lblRAnswer"));
            // True/false answers are stored as letters: A is shown as right, any other letter as
            // wrong.
            if (e.Row.Cells[2].Text.Trim() == "判断题")
            {
                if (e.Row.Cells[4].Text.Trim() == "A")
                {
                    lblRAnswer.Text = "对";
                }
                else
                {
                    lblRAnswer.Text = "错";
                }
            }
            else
            {
                lblRAnswer.Text = e.Row.Cells[4].Text.Trim();
            }
            //用户答案
            Label lblUAnswer = (Label)(e.Row.FindControl("lblUAnswer"));
            // An empty bound value renders as &nbsp;, so both forms count as unanswered.
            if (e.Row.Cells[3].Text.Trim() == "" || e.Row.Cells[3].Text.Trim() == "&nbsp;" )
            {
                lblUAnswer.Text = "未做";
            }
            else if (e.Row.Cells[2].Text.Trim() == "判断题")
            {
                if (e.Row.Cells[3].Text.Trim() == "A")
                {
                    lblUAnswer.Text = "对";
                }
                else
                {
                    lblUAnswer.Text = "错";
                }
            }
            else
            {
                lblUAnswer.Text = e.Row.Cells[3].Text.Trim();
            }
            // Compares raw cell text, exact and case-sensitive, so a true/false answer of A
            // against A also turns green.
            if (e.Row.Cells[4].Text.Trim() == e.Row.Cells[3].Text.Trim())
            {
                lblUAnswer.ForeColor = System.Drawing.Color.Green;
            }
            //显示试题题目
            Label lblTitle = (Label)(e.Row.FindControl("lblTitle"));
            // k is 1 for the first data row of each bind, so title numbers restart on every page
            // and k-1 equals this row's RowIndex on the page, which RowCommand relies on.
            int k = (int)ViewState["Num"];
            lblTitle.Text = k.ToString() + "." + e.Row.Cells[1].Text.Trim();
            // Cleared so the title appears only once, through lblTitle.
            e.Row.Cells[1].Text = "";
            // The data key holds the question ID. FindQuestion returns one row per option, and
            // OptionType and Content are read from those rows.
            int qId = int.Parse(gvShowWrongQuestion.DataKeys[e.Row.RowIndex].Value.ToString());
            DataSet ds = ExamQuestionBFL.Instance.FindQuestion(qId);
            //声明试题的Label
            Label lblA = (Label)(e.Row.FindControl("lblA"));
            Label lblAnswerA = (Label)(e.Row.FindControl("lblAnswerA"));
            Label lblB = (Label)(e.Row.FindControl("lblB"));
            Label lblAnswerB = (Label)(e.Row.FindControl("lblAnswerB"));
            Label lblC = (Label)(e.Row.FindControl("lblC"));
            Label lblAnswerC = (Label)(e.Row.FindControl("lblAnswerC"));
            Label lblD = (Label)(e.Row.FindControl("lblD"));
            Label lblAnswerD = (Label)(e.Row.FindControl("lblAnswerD"));
            Label lblE = (Label)(e.Row.FindControl("lblE"));
            Label lblAnswerE = (Label)(e.Row.FindControl("lblAnswerE"));
            Label lblF = (Label)(e.Row.FindControl("lblF"));
            Label lblAnswerF = (Label)(e.Row.FindControl("lblAnswerF"));
            Label lblG = (Label)(e.Row.FindControl("lblG"));
            Label lblAnswerG = (Label)(e.Row.FindControl("lblAnswerG"));
            Label lblH = (Label)(e.Row.FindControl("lblH"));
            Label lblAnswerH = (Label)(e.Row.FindControl("lblAnswerH"));
            Label lblQuestionAnswer = (Label)(e.Row.FindControl("lblQuestionAnswer"));
            Label lblUserAnswer = (Label)(e.Row.FindControl("lblUserAnswer"));
            Image imgA = (Image)(e.Row.FindControl("imgA"));
            Image imgB = (Image)(e.Row.FindControl("imgB"));
            Image imgC = (Image)(e.Row.FindControl("imgC"));
            Image imgD = (Image)(e.Row.FindControl("imgD"));
            Image imgE = (Image)(e.Row.FindControl("imgE"));
            Image imgF = (Image)(e.Row.FindControl("imgF"));
            Image imgG = (Image)(e.Row.FindControl("imgG"));
            Image imgH = (Image)(e.Row.FindControl("imgH"));
            Button btnA = (Button)(e.Row.FindControl("btnA"));
            Button btnB = (Button)(e.Row.FindControl("btnB"));
            Button btnC = (Button)(e.Row.FindControl("btnC"));
            Button btnD = (Button)(e.Row.FindControl("btnD"));
            Button btnE = (Button)(e.Row.FindControl("btnE"));
            Button btnF = (Button)(e.Row.FindControl("btnF"));
            Button btnG = (Button)(e.Row.FindControl("btnG"));
            Button btnH = (Button)(e.Row.FindControl("btnH"));
            //判断是否是问答题
            if (e.Row.Cells[2].Text == "问答题")
            {
                // For essay questions the correct answer is replaced by the Content of the first
                // SelectRightAnswer row, if any. The user's text moves to lblQuestionAnswer, and
                // the short answer labels are hidden.
                DataSet ds1 = ExamQuestionBFL.Instance.SelectRightAnswer(qId);
                if (ds1.Tables[0].Rows.Count > 0)
                {
                    lblRAnswer.Text = ds1.Tables[0].Rows[0]["Content"].ToString();
                }
                lblUAnswer.Text = "";
                lblA.Visible = false;
                lblAnswerA.Visible = false;
                lblB.Visible = false;
                lblAnswerB.Visible = false;
                lblC.Visible = false;
                lblAnswerC.Visible = false;
                lblD.Visible = false;
                lblAnswerD.Visible = false;
                lblUserAnswer.Visible = false;
                lblUAnswer.Visible = false;
                // "1" only marks the slot as used; only audio questions store playable paths.
                question[k - 1, 0] = "1";
                lblQuestionAnswer.Text = e.Row.Cells[3].Text.Trim();
            }
            //判断是否是判断题
            else if (e.Row.Cells[2].Text == "判断题")
            {
                // True/false questions hide option labels A to D, since the answer is shown only
                // as right or wrong.
                lblA.Visible = false;
                lblAnswerA.Visible = false;
                lblB.Visible = false;
                lblAnswerB.Visible = false;
                lblC.Visible = false;
                lblAnswerC.Visible = false;
                lblD.Visible = false;
                lblAnswerD.Visible = false;
                question[k - 1, 0] = "1";
            }
            else
            {
                #region 显示单选、多选题目
                // OptionType comes from the first option row. Rows[0] and Rows[1] are read
                // unconditionally, so at least two option rows are expected. Further letters
                // appear as the row count allows, up to eight. Type "3" enters this block and also
                // the audio block below, so audio options get their text filled in as well.
                if (ds.Tables[0].Rows[0]["OptionType"].ToString() == "1" || ds.Tables[0].Rows[0]["OptionType"].ToString() == "3")
                {
                    question[k - 1, 0] = "1";
                    lblAnswerA.Text = ds.Tables[0].Rows[0]["Content"].ToString();
                    lblAnswerB.Text = ds.Tables[0].Rows[1]["Content"].ToString();
                    if (ds.Tables[0].Rows.Count >= 3)
                    {
                        lblAnswerC.Text = ds.Tables[0].Rows[2]["Content"].ToString();
                        lblC.Visible = true;
                        lblAnswerC.Visible = true;
                    }
                    if (ds.Tables[0].Rows.Count >= 4)
                    {
                        lblAnswerD.Text = ds.Tables[0].Rows[3]["Content"].ToString();
                        lblD.Visible = true;
                        lblAnswerD.Visible = true;
                    }
                    if (ds.Tables[0].Rows.Count >= 5)
                    {
                        lblAnswerE.Text = ds.Tables[0].Rows[4]["Content"].ToString();
                        lblE.Visible = true;
                        lblAnswerE.Visible = true;
                    }
                    if (ds.Tables[0].Rows.Count >= 6)
                    {
                        lblAnswerF.Text = ds.Tables[0].Rows[5]["Content"].ToString();
                        lblF.Visible = true;
                        lblAnswerF.Visible = true;
                    }
                    if (ds.Tables[0].Rows.Count >= 7)
                    {
                        lblAnswerG.Text = ds.Tables[0].Rows[6]["Content"].ToString();
                        lblG.Visible = true;
                        lblAnswerG.Visible = true;
                    }
                    if (ds.Tables[0].Rows.Count == 8)
                    {
                        lblAnswerH.Text = ds.Tables[0].Rows[7]["Content"].ToString();
                        lblH.Visible = true;
                        lblAnswerH.Visible = true;
                    }
                }
                #endregion
                #region 图片
                // Image options use each Content value as the image URL and show only the letter
                // labels; the text answer labels are hidden.
                if (ds.Tables[0].Rows[0]["OptionType"].ToString() == "2")
                {
                    question[k - 1, 0] = "1";
                    imgA.ImageUrl = ds.Tables[0].Rows[0]["Content"].ToString();
                    imgB.ImageUrl = ds.Tables[0].Rows[1]["Content"].ToString();
                    imgA.Visible = true;
                    imgB.Visible = true;
                    if (ds.Tables[0].Rows.Count >= 3)
                    {
                        imgC.ImageUrl = ds.Tables[0].Rows[2]["Content"].ToString();
                        imgC.Visible = true;
                        lblC.Visible = true;
                    }
                    if (ds.Tables[0].Rows.Count >= 4)
                    {
                        imgD.ImageUrl = ds.Tables[0].Rows[3]["Content"].ToString();
                        imgD.Visible = true;
                        lblD.Visible = true;
                    }
                    if (ds.Tables[0].Rows.Count >= 5)
                    {
                        imgE.ImageUrl = ds.Tables[0].Rows[4]["Content"].ToString();
                        imgE.Visible = true;
                        lblE.Visible = true;
                    }
                    if (ds.Tables[0].Rows.Count >= 6)
                    {
                        imgF.ImageUrl = ds.Tables[0].Rows[5]["Content"].ToString();
                        imgF.Visible = true;
                        lblF.Visible = true;
                    }
                    if (ds.Tables[0].Rows.Count >= 7)
                    {
                        imgG.ImageUrl = ds.Tables[0].Rows[6]["Content"].ToString();
                        imgG.Visible = true;
                        lblG.Visible = true;
                    }
                    if (ds.Tables[0].Rows.Count >= 8)
                    {
                        imgH.ImageUrl = ds.Tables[0].Rows[7]["Content"].ToString();
                        imgH.Visible = true;
                        lblH.Visible = true;
                    }
                    lblAnswerA.Visible = false;
                    lblAnswerB.Visible = false;
                    lblAnswerC.Visible = false;
                    lblAnswerD.Visible = false;
                    lblAnswerE.Visible = false;
                    lblAnswerF.Visible = false;
                    lblAnswerG.Visible = false;
                    lblAnswerH.Visible = false;
                }
                #endregion
                #region 音频
                // Audio options save each Content value into columns 0 to 7 of slot k-1,
                // overwriting the "1" in column 0, and show one replay button per option plus the
                // shared player.
                if (ds.Tables[0].Rows[0]["OptionType"].ToString() == "3")
                {
                    question[k - 1, 0] = ds.Tables[0].Rows[0]["Content"].ToString();
                    question[k - 1, 1] = ds.Tables[0].Rows[1]["Content"].ToString();
                    btnA.Visible = true;
                    btnB.Visible = true;
                    if (ds.Tables[0].Rows.Count >= 3)
                    {
                        btnC.Visible = true;
                        lblC.Visible = true;
                        question[k - 1, 2] = ds.Tables[0].Rows[2]["Content"].ToString();
                    }
                    if (ds.Tables[0].Rows.Count >= 4)
                    {
                        btnD.Visible = true;
                        lblD.Visible = true;
                        question[k - 1, 3] = ds.Tables[0].Rows[3]["Content"].ToString();
                    }
                    if (ds.Tables[0].Rows.Count >= 5)
                    {
                        btnE.Visible = true;
                        lblE.Visible = true;
                        question[k - 1, 4] = ds.Tables[0].Rows[4]["Content"].ToString();
                    }
                    if (ds.Tables[0].Rows.Count >= 6)
                    {
                        btnF.Visible = true;
                        lblF.Visible = true;
                        question[k - 1, 5] = ds.Tables[0].Rows[5]["Content"].ToString();
                    }
                    if (ds.Tables[0].Rows.Count >= 7)
                    {
                        btnG.Visible = true;
                        lblG.Visible = true;
                        question[k - 1, 6] = ds.Tables[0].Rows[6]["Content"].ToString();
                    }
                    if (ds.Tables[0].Rows.Count >= 8)
                    {
                        lblH.Visible = true;
                        btnH.Visible = true;
                        question[k - 1, 7] = ds.Tables[0].Rows[7]["Content"].ToString();
                    }
                    WinMediaPlayer.Visible = true;
                    lblAnswerA.Visible = false;
                    lblAnswerB.Visible = false;
                    lblAnswerC.Visible = false;
                    lblAnswerD.Visible = false;
                }
                #endregion
            }
            // The counter and array are written back so the next row uses the next slot.
            k++;
            ViewState["Num"] = k;
            Session["Question"] = question;
        }
    }
    /// <summary>
    /// Handles the per-option replay buttons by pointing the shared player at the path stored for
    /// that row and letter.
    /// </summary>
    protected void gvShowWrongQuestion_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Sentinel row index. If the command source is not inside a grid row, i stays -5, the
        // array access below throws, and the second catch leaves the player unchanged.
        int i = -5;
        try
        {
            Control ctl = e.CommandSource as Control;
            GridViewRow gvRow = ctl.NamingContainer as GridViewRow;
            i = gvRow.RowIndex;
            int qId = int.Parse(gvShowWrongQuestion.DataKeys[i].Values[1].ToString());
        }
        catch { }
        try
        {
            // Command names a to h, compared after lower-casing, select columns 0 to 7 of the
            // row's slot. For example, command B on row 2 plays question[2,1].
            string[,] question = (string[,])Session["Question"];
            //重放A音频
            if (e.CommandName.ToLower().Equals("a"))
            {
                WinMediaPlayer.MovePath = question[i, 0];
            }
            //重放B音频
            if (e.CommandName.ToLower().Equals("b"))
            {
                WinMediaPlayer.MovePath = question[i, 1];
            }
            //重放C音频
            if (e.CommandName.ToLower().Equals("c"))
            {
                WinMediaPlayer.MovePath = question[i, 2];
            }
            //重放D音频
            if (e.CommandName.ToLower().Equals("d"))
            {
                WinMediaPlayer.MovePath = question[i, 3];
            }
            //重放E音频
            if (e.CommandName.ToLower().Equals("e"))
            {
                WinMediaPlayer.MovePath = question[i, 4];
            }
            //重放F音频
            if (e.CommandName.ToLower().Equals("f"))
            {
                WinMediaPlayer.MovePath = question[i, 5];
            }
            //重放G音频
            if (e.CommandName.ToLower().Equals("g"))
            {
                WinMediaPlayer.MovePath = question[i, 6];
            }
            //重放H音频
            if (e.CommandName.ToLower().Equals("h"))
            {
                WinMediaPlayer.MovePath = question[i, 7];
            }
        }
        catch { }
    }

    /// <summary>
    /// Loads the mark record and the question list for the query-string user, job and exam time,
    /// then binds them or clears the page.
    /// </summary>
    private void SelectDate()
    {
        // Resets the row counter and derives the grid page from pageIndex; both must be set before
        // BindDate and RowDataBound run.
        ViewState["Num"] = 1;
        ViewState["dex"] = this.pageIndex - 1;
        // JobID must parse as an int, or int.Parse throws. ExamTime is passed here as the raw
        // string, but below it is parsed to a DateTime.
        DataSet ds = JobInterviewSetBFL.Instance.SelectUserHomeWorkMark(Request.QueryString["UserID"], int.Parse(Request.QueryString["JobID"]), Request.QueryString["ExamTime"]);
        ViewState["ds"] = ds;
        if (ds.Tables[0].Rows.Count > 0)
        {
            DataSet questiondse = JobInterviewSetBFL.Instance.SelectJobExam(Request.QueryString["UserID"], int.Parse(Request.QueryString["JobID"]),DateTime.Parse(Request.QueryString["ExamTime"]));
            // The record ID is kept for rbtnPass_CheckedChanged; it is set only when a mark record
            // exists.
            ViewState["markid"] = ds.Tables[0].Rows[0]["ID"].ToString();
            rbtnPass.Enabled = true;
            ViewState["Date"] = DateTime.Parse(ds.Tables[0].Rows[0]["ExamTime"].ToString());
            if (questiondse.Tables[0].Rows.Count > 0)
            {
                // One array row per question in the full result set, with eight columns for
                // options A to H.
                string[,] question = new string[questiondse.Tables[0].Rows.Count, 8];
                Session["Question"] = question;
                BindDate(questiondse);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    string i=ds.Tables[0].Rows[0]["ExamMark"].ToString();
                    // A negative mark is shown as 0; ExamMark must parse as an int.
                    if (int.Parse(ds.Tables[0].Rows[0]["ExamMark"].ToString()) < 0)
                    {
                        i = "0";
                    }
                    // The message names the job and labels the count that follows as correct
                    // objective answers.
                    lblMessage.Text = "该面试为："+ds.Tables[0].Rows[0]["JobName"].ToString()+"；客观题正确题数为：";
                    lblMessage2.Text = i + "";
                }
                else
                {
                    lblMessage.Text = "该用户的成绩不存在！";
                    lblMessage2.Text = "";
                }
            }
        }
        else
        {
            // With no mark record, the grid is emptied, the messages are cleared and passing is
            // disabled, so markid is never needed in that state.
            SMART.Web.Tool.js.MessageBox(this, "没有此人面试信息！");
            gvShowWrongQuestion.DataSource = null;
            gvShowWrongQuestion.DataBind();
            this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + this.myAspNetPager.RecordCount + "</font> 条记录";
            lblMessage.Text = "";
            lblMessage2.Text = "";
            rbtnPass.Enabled = false;
        }
    }
    /// <summary>
    /// Writes the pass result for the mark ID stored by SelectDate, then confirms with a script
    /// message box.
    /// </summary>
    protected void rbtnPass_CheckedChanged(object sender, EventArgs e)
    {
        JobInterviewSetBFL.Instance.UpDateJobMork(int.Parse(ViewState["markid"].ToString()));
        SMART.Web.Tool.js.MessageBox(this,"通过成功！");
    }
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        // Returns to the job user list page.
        Response.Redirect("ShowJobUserLFRM.aspx");
    }
}

/*
 * Shows one question, chosen by the "id" query value, together with its answers, best answer, true
 * answers and additions. It also handles posting answers, choosing best and true answers, adding
 * additions and starting a transfer. Page_Load runs on every request: the first request fills the
 * question labels, stores the Questions object in ViewState and adds one to the click count. Every
 * request rebinds the answer list, best answer, additions and true answers. The button handlers
 * run after Page_Load, so their own rebinds and visibility changes win for that response. The
 * question author's id is kept in the hidden txtUserID, and item binding compares it with the
 * signed-in user.
 */
using System;
using System.Data;
using SMART.Web.Tool;
using LMS.BFL;
using LMS.Model;
using System.Data.SqlClient;
using LMS.BSL;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class Questions_QuestionsInfo : LMS.PageBase
{
    int id;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Re-read on every request; a missing or non-numeric id makes Parse throw.
        id = int.Parse(Request["id"].ToString());
        ViewState["questionID"] = id;
        this.txtUserID.Visible = false;
        if (!this.IsPostBack)
        {
            Questions questionInfo = QuestionsBFL.Instance.GetQuestions(id);
            // Kept in ViewState so that btnSubmit_Click can build the notification on a postback
            // without reloading the question.
            ViewState["questionInfo"] = questionInfo;

            lblTitle.Text = questionInfo.Title;
            lblSortName.Text = questionInfo.ClassName;
            lblAuthor.Text = questionInfo.UserName;
            // Stores the question author's id in the session under "UserID".
            Session["UserID"] = questionInfo.UserID;
            this.txtUserID.Text = questionInfo.UserID;

            lblPublishTime.Text = questionInfo.CreateTime.ToString();
            lblContent.Text = questionInfo.Content;
            this.lblIsEnd.Text = Convert.ToBoolean(questionInfo.IsEnd) ? "已解决" : "未解决";

            // Leaves out the best answer and any true answers, because those are shown in their
            // own panels.
            string condition = "QuestionID=" + id.ToString();
            condition += " and IsBestAnswer<>1 and TrueAnswer=0";

            ViewState["condition"] = condition;

            // The addition link shows only to the question's author, and only while the question
            // is neither transferred nor ended.
            if (Convert.ToBoolean(questionInfo.IsTransfer) || questionInfo.UserID != this.SysAccess.UserId || Convert.ToBoolean(questionInfo.IsEnd))
            {
                questionsAttatch.Visible = false;
            }
            else
            {
                questionsAttatch.Visible = true;
            }
            // The transfer button shows only to the author, only once the question has ended and
            // has not been transferred.
            if (Convert.ToBoolean(questionInfo.IsTransfer) || questionInfo.UserID != this.SysAccess.UserId || !Convert.ToBoolean(questionInfo.IsEnd))
            {
                btnTransferQuestions.Visible = false;
            }
            else
            {
                btnTransferQuestions.Visible = true;
            }

            //增加问题的查看量
            QuestionsBFL.Instance.AddQuestionClickRate(id);
        }
        GetAnswersList();

        // Called on every request, after the answer list is bound and before the best answer is
        // read.
        QuestionsBFL.Instance.QuestionIsEnd(id);

        GetBestAnser();

        GetQuestionAdditionList(id);
        // Hidden on every load; lkbQuestionsAttatch_Click runs after Page_Load and shows it again
        // for that response.
        panelQuestionsAttatch.Visible = false;

        DataSet ds_TrueAnswer = AnswersBFL.Instance.GetTrueAnswer(id);
        rptTrueAnswer.DataSource = ds_TrueAnswer;
        rptTrueAnswer.DataBind();
        // The true-answer panel shows only when the first table has at least one row.
        if (ds_TrueAnswer.Tables[0].Rows.Count > 0)
        {
            panelTrueAnswer.Visible = true;
        }
        else
        {
            panelTrueAnswer.Visible = false;
        }
    }

    protected void GetQuestionAdditionList(int id)
    {
        string condition = string.Format("QuestionID={0}", id);
        this.rptQuestionAddition.DataSource = QuestionAdditionBFL.Instance.GetQuestionAdditionDS(condition);
        this.rptQuestionAddition.DataBind();
    }

    /// <summary>
    /// 绑定最佳答案
    /// </summary>
    protected void GetBestAnser()
    {
        // A null row means no best answer has been chosen yet, and the panel is hidden.
        DataRow rowBestAnswer = AnswersBFL.Instance.GetBestAnswerInfo(id.ToString());

        if (rowBestAnswer != null)
        {
            this.lblBestAnswer.Text = rowBestAnswer["Content"].ToString();
            this.lblUser_B.Text = rowBestAnswer["UserName"].ToString();
            this.lblQuestionTime_B.Text = rowBestAnswer["CommentTime"].ToString();
            panelBestAnswer.Visible = true;
        }
        else
        {
            panelBestAnswer.Visible = false;
        }
    }

    /// <summary>
    /// 绑定答案
    /// </summary>
    protected void GetAnswersList()
    {
        // Uses the filter saved on the first request, so the best answer and true answers stay out
        // of this list.
        string strWhere = ViewState["condition"].ToString();
        dlAnswerList.DataSource = AnswersBSL.Instance.GetAnswersDS(strWhere);
        dlAnswerList.DataBind();
    }

    /// <summary>
    /// 添加对该问题的回答
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        string content = txtContent.Value;
        string UserName = this.SysAccess.CName;
        string UserID = this.SysAccess.UserId;
        // Checks run in order: empty content, more than 2000 characters after trimming (2001 is
        // rejected), missing code, then an exact match with the session's "VerifyCode". The first
        // check that fails shows its message and stops.
        if (content.Trim().Length == 0)
        {
            SMART.Web.Tool.js.MessageBox(this, "请输入评论内容。");
            return;
        }
        if (content.Trim().Length > 2000)
        {
            SMART.Web.Tool.js.MessageBox(this, "评论内容超过最大字数范围。");
            return;
        }

        string code = tbxCode.Text.Trim();
        if (string.IsNullOrEmpty(code))
        {
            SMART.Web.Tool.js.MessageBox(this, "请填写验证码。");
            return;
        }
        if (Session["VerifyCode"] == null || Session["VerifyCode"].ToString() != code)
        {
            SMART.Web.Tool.js.MessageBox(this, "验证码填写错误。");
            return;
        }


        content = Common.ReplaceBadChar(content);

        Answers answer = new Answers();
        answer.QuestionID = id;
        answer.UserID = UserID;
        answer.UserName = UserName;
        answer.Content = content;
        try
        {
            // Adds the answer, rebinds the list and then sends a message from "sys" to the
            // question's author. An exception at any of these steps shows the same failure
            // message, even if the answer was already added.
            LMS.BSL.AnswersBSL.Instance.AddAnswers(answer);
            GetAnswersList();
            this.txtContent.Value = "";
            Questions question = (Questions)ViewState["questionInfo"];

            SMessage message = new SMessage();
            message.ReadState = 0;
            message.SMSState = "0";
            message.Title = question.Title;
            message.SenderID = "sys";
            message.URL = string.Format("Knowledge/QuestionInfo.aspx?id={0}", question.ID);
            message.URL2 = question.ID.ToString();
            message.Comefrom = 3;
            message.LastWriteTime = DateTime.Now;
            message.RecID = question.UserID;

            SMessageBSL.Instance.AddByFilterSMessage(message);
        }
        catch
        {
            SMART.Web.Tool.js.MessageBox(this, "添加评论失败，请稍后再试。");
            return;
        }
        // Appends "#txtContent" to the address, so the browser scrolls to the answer box.
        ClientScript.RegisterStartupScript(typeof(string), "", "window.location.href+='#txtContent'", true);
    }

    protected void btn_returnList_Click(object sender, EventArgs e)
    {
        Response.Redirect("QuestionsManage.aspx", true);
    }

    protected void dlAnswerList_ItemDataBound(object sender, DataListItemEventArgs e)
    {
        Label lblComment = e.Item.FindControl("lblComment") as Label;
        Label id = e.Item.FindControl("lblUserID") as Label;
        string userID = txtUserID.Text.Trim();
        // Answers written by the question's author get the "commentContent_self" style.
        if (userID == id.Text)
        {
            lblComment.CssClass = "commentContent_self";
        }
        LinkButton lkbtnBestAnswer = e.Item.FindControl("lkbtnBestAnswer") as LinkButton;

        LinkButton lkbTrueAnswer = e.Item.FindControl("lkbTrueAnswer") as LinkButton;
        // Both lookups run again for every bound item.
        DataRow rowBestAnswer = AnswersBFL.Instance.GetBestAnswerInfo(this.id.ToString());

        int num = QuestionsBFL.Instance.GetQuestionTrueAnswerCount(this.id);


        if (rowBestAnswer != null)
        {
            lkbtnBestAnswer.Visible = false;
        }
        else
        {
            lkbtnBestAnswer.Visible = true;
        }
        // The best-answer link ends up visible only when the signed-in user wrote the question and
        // no best answer exists yet.
        if (this.SysAccess.UserId == txtUserID.Text && rowBestAnswer == null)
        {
            lkbtnBestAnswer.Visible = true;
        }
        else
        {
            lkbtnBestAnswer.Visible = false;
        }

        // The true-answer link needs a best answer to exist, the author to be viewing, and fewer
        // than two true answers. A count of 1 shows the link; a count of 2 hides it.
        if (rowBestAnswer != null && this.SysAccess.UserId == txtUserID.Text && num < 2)
        {
            lkbTrueAnswer.Visible = true;
        }
        else
        {
            lkbTrueAnswer.Visible = false;
        }

    }
    protected void dlAnswerList_ItemCommand(object source, DataListCommandEventArgs e)
    {
        // The answer id comes from the list's DataKeys at the clicked item's index.
        string answerID = this.dlAnswerList.DataKeys[e.Item.ItemIndex].ToString();

        Label userID = e.Item.FindControl("lblUserID") as Label;
        Label userName = e.Item.FindControl("lblUser") as Label;
        // Choosing a best answer marks it, updates the question state, gives the answer's writer 2
        // points and rebinds. The question then shows as solved and can be transferred.
        if (e.CommandName == "bestAnswer")
        {
            try
            {
                int qid = ((int)ViewState["questionID"]);
                AnswersBFL.Instance.SetBestAnswer(answerID);
                QuestionsBFL.Instance.UpdateQuestionState(id);

                Points point = new Points();
                point.UserID = userID.Text;
                point.UserName = userName.Text;
                point.Point = 2;
                PointsBSL.Instance.AddPoints(point);

                GetBestAnser();
                GetAnswersList();
                questionsAttatch.Visible = false;
                btnTransferQuestions.Visible = true;
                lblIsEnd.Text = "已解决";
                SMART.Web.Tool.js.MessageBox(this, "最佳答案设置成功。");
            }
            catch
            {
                SMART.Web.Tool.js.MessageBox(this, "操作错误。");
            }
        }
        else if (e.CommandName.ToLower() == "trueanswe")
        {
            try
            {
                AnswersBFL.Instance.SetTrueAnswer(int.Parse(answerID));
                this.rptTrueAnswer.DataSource = AnswersBFL.Instance.GetTrueAnswer(this.id);
                this.rptTrueAnswer.DataBind();

                Points point = new Points();
                point.UserID = userID.Text;
                point.UserName = userName.Text;
                point.Point = 1;
                PointsBSL.Instance.AddPoints(point);


                GetAnswersList();

                this.panelTrueAnswer.Visible = true;
            }
            catch
            {
                SMART.Web.Tool.js.MessageBox(this, "操作错误。");
            }
        }
    }

    protected void lkbQuestionsAttatch_Click(object sender, EventArgs e)
    {
        this.panelQuestionsAttatch.Visible = true;
        this.lkbQuestionsAttatch.Style.Add("onclick", "");
    }

    protected void btnOK_Click(object sender, EventArgs e)
    {
        // Bad characters are replaced before the empty check, so input that becomes empty after
        // replacement is rejected.
        string questionContent = Common.ReplaceBadChar(txtContentQA.Value);
        if (string.IsNullOrEmpty(questionContent))
        {
            js.MessageBox(this, "请输入问题补充");
            return;
        }
        QuestionAddition questionAddition = new QuestionAddition();
        // Reads the question id from ViewState, where Page_Load stores it on every request.
        int qid = int.Parse(ViewState["questionID"].ToString());
        questionAddition.QuestionID = qid;
        questionAddition.Content = questionContent;
        try
        {
            QuestionAdditionBFL.Instance.AddQuestionAddition(questionAddition);
            GetQuestionAdditionList(qid);
            this.panelQuestionsAttatch.Visible = false;
        }
        catch
        {
            js.MessageBox(this, "操作错误");
            return;
        }
    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {
        this.panelQuestionsAttatch.Visible = false;
    }

    protected void btnTransferQuestions_Click(object sender, EventArgs e)
    {
        Response.Redirect(string.Format("KnowledgeTransfer_P.aspx?id={0}", id));
    }
}

/*
 * Shows one question with its additions, best answer, true answers and the remaining answers.
 * Page_Load reads id, source and optional user info on every request. On the first load it fills
 * the labels and sets button visibility from the question's owner and state, and on every request
 * it rebinds the answer lists. The asker can choose a best answer, which closes the question and
 * awards points, and then mark true answers while fewer than two exist. Other users post answers
 * after a session verification code check, and each post queues a message to the asker. The source
 * parameter decides where the return button goes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.SessionState;
using SMART.Web.Tool;
using LMS.Model;
using LMS.BFL;

public partial class Questions_QuestionsInfo : LMS.PageBase
{
    /// <summary>
    /// These are set in Page_Load on every request, before any event handler runs.
    /// </summary>
    int id;
    string source;
    string userID;
    string userName;
    /// <summary>
    /// One client serves all user-name lookups on the page, including one for each bound answer
    /// row.
    /// </summary>
    AuthorityServiceClient client = new AuthorityServiceClient();
    protected void Page_Load(object sender, EventArgs e)
    {
        // id is required; Request["id"].ToString() throws when it is missing, and int.Parse throws
        // when it is not a number.
        id = int.Parse(Request["id"].ToString());
        if (Request["source"] != null)
        {
            source = Request["source"].ToString();
        }
        ViewState["questionID"] = id;
        // Hidden, but it carries the asker's id across postbacks for the row comparisons in
        // dlAnswerList_ItemDataBound.
        txtUserID.Visible = false;
        if (Request["userid"] != null && Request["username"] != null )
        {
            userID = Request["userid"].ToString();
            userName = Request["username"].ToString();
        }
        if (!IsPostBack)
        {
            Questions questions = QuestionsBFL.Instance.GetQuestions(id);
            // Kept so btnSubmit_Click can build the notification without reloading the question;
            // the object has to be serializable to sit in ViewState.
            ViewState["questionInfo"] = questions;
            lblTitle.Text = questions.Title;
            lblSortName.Text = questions.ClassName;
            SMART_Authority.Model.User user = client.GetUserById(questions.UserID);
            hlkUserName.Text = user.UserCName;
            hlkUserName.Attributes.Add("target", "_blank");
            hlkUserName.NavigateUrl = string.Format("PersonalInfo.aspx?userid={0}&username={1}", questions.UserID, HttpUtility.UrlEncode(user.UserCName));
            hlkUserName.ToolTip = "点击进入微博";
            ViewState["UserID"] = questions.UserID;
            txtUserID.Text = questions.UserID;
            lblPublishTime.Text = questions.CreateTime.ToString();
            lblContent.Text = questions.Content;
            lblIsEnd.Text = Convert.ToBoolean(questions.IsEnd) ? "已解决" : "未解决";
            // Leaves out the best answer and true answers, which have their own panels. For id 5
            // this gives QuestionID=5 and IsBestAnswer<>1 and TrueAnswer=0.
            string condition = "QuestionID=" + id.ToString() + " and IsBestAnswer<>1 and TrueAnswer=0";
            ViewState["condition"] = condition;
            // The supplement link shows only to the asker, and only while the question is open and
            // not transferred.
            if (Convert.ToBoolean(questions.IsTransfer) || questions.UserID != SysAccess.UserId || Convert.ToBoolean(questions.IsEnd))
            {
                questionsAttatch.Visible = false;
            }
            else
            {
                questionsAttatch.Visible = true;
            }
            // The transfer button shows only to the asker, and only once the question is closed
            // and not transferred.
            if (Convert.ToBoolean(questions.IsTransfer) || questions.UserID != SysAccess.UserId || !Convert.ToBoolean(questions.IsEnd))
            {
                btnTransferQuestions.Visible = false;
            }
            else
            {
                btnTransferQuestions.Visible = true;
            }
            // The click count rises only on the first load, not on postbacks.
            QuestionsBFL.Instance.AddQuestionClickRate(id);
            // Non-askers lose both asker controls; the asker instead loses the answer panel.
            bool b = questions.UserID != SysAccess.UserId;
            if (b)
            {
                btnTransferQuestions.Visible = false;
                questionsAttatch.Visible = false;
            }
            else
            {
                PanelAnswer.Visible = false;//出题者不可回答。
            }
        }

        // Runs on every request. On postbacks it relies on ViewState["condition"], which is
        // restored before Page_Load.
        GetAnswersList();
        QuestionsBFL.Instance.QuestionIsEnd(id);
        GetBestAnser();
        GetQuestionAdditionList(id);
        // Closed on each load; lkbQuestionsAttatch_Click runs after Page_Load and can reopen it.
        panelQuestionsAttatch.Visible = false;//问题补充。
        DataSet ds = AnswersBFL.Instance.GetTrueAnswer(id);
        rptTrueAnswer.DataSource = ds;
        rptTrueAnswer.DataBind();
        // The true-answer panel shows only when at least one row exists.
        if (ds.Tables[0].Rows.Count > 0)
        {
            panelTrueAnswer.Visible = true;
        }
        else
        {
            panelTrueAnswer.Visible = false;
        }
    }
    /// <summary>
    /// 问题补充
    /// </summary>
    /// <param name="id"></param>
    protected void GetQuestionAdditionList(int id)
    {
        string condition = string.Format("QuestionID={0}", id);
        rptQuestionAddition.DataSource = QuestionAdditionBFL.Instance.GetQuestionAdditionDS(condition);
        rptQuestionAddition.DataBind();
    }
    /// <summary>
    /// 获取最佳答案
    /// </summary>
    protected void GetBestAnser()
    {
        // A null row means no best answer yet, and the panel is hidden.
        DataRow _Dr = AnswersBFL.Instance.GetBestAnswerInfo(id.ToString());
        if (_Dr != null)
        {
            lblBestAnswer.Text = _Dr["Content"].ToString();
            SMART_Authority.Model.User user = client.GetUserById(_Dr["UserID"].ToString());
            lblUser_B.Text = user.UserCName;
            lblQuestionTime_B.Text = _Dr["CommentTime"].ToString();
            panelBestAnswer.Visible = true;
        }
        else
        {
            panelBestAnswer.Visible = false;
        }
    }
    /// <summary>
    /// 获取答案列表
    /// </summary>
    protected void GetAnswersList()
    {
        string condition = ViewState["condition"].ToString();
        dlAnswerList.DataSource = AnswersBFL.Instance.GetAnswersDS(condition);
        dlAnswerList.DataBind();
    }

    /// <summary>
    /// 提交答案
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        string content = txtContent.Value;
        // The trimmed answer must be 1 to 2000 characters long.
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
        // The code must equal the session value exactly, including letter case.
        if (Session["VerifyCode"] == null || Session["VerifyCode"].ToString() != code)
        {
            SMART.Web.Tool.js.MessageBox(this, "验证码填写错误。");
            return;
        }
        // Filtering happens after the length checks, so the limit applies to the raw text.
        content = Common.ReplaceBadChar(content);
        Answers answers = new Answers();
        answers.QuestionID = id;
        answers.UserID = SysAccess.UserId;
        answers.UserName = SysAccess.CName;
        answers.Content = content;
        try
        {
            AnswersBFL.Instance.AddAnswers(answers);
            GetAnswersList();
            txtContent.Value = "";
            tbxCode.Text = "";
            #region 添加短消息
            // The notification is built from the question saved on the first load and addressed to
            // the asker.
            Questions questions = (Questions)ViewState["questionInfo"];
            SMessage sms = new SMessage();
            sms.ReadState = 0;
            sms.SMSState = "0";
            sms.Title = questions.Title;
            sms.SenderID = "sys";
            sms.URL = string.Format("Knowledge/QuestionInfo.aspx?id={0}", questions.ID);
            sms.URL2 = questions.ID.ToString();
            sms.Comefrom = 3;
            sms.LastWriteTime = DateTime.Now;
            sms.RecID = questions.UserID;
            SMessageBFL.Instance.AddByFilterSMessage(sms);
            #endregion

        }
        catch
        {
            // The return skips the scroll script below.
            SMART.Web.Tool.js.MessageBox(this, "添加评论失败，请稍后再试。");
            return;
        }
        // Appends #txtContent to the URL so the browser scrolls back to the answer box.
        this.ClientScript.RegisterStartupScript(typeof(string), "", "window.location.href+='#txtContent'", true);//回复后定位页面位置。
    }
    /// <summary>
    /// 返回
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btn_returnList_Click(object sender, EventArgs e)
    {
        // Maps source values ql, qm, qma, qp and rp to target pages; any other value, or none,
        // leaves the user on this page.
        if (source == "ql")
        {
            Response.Redirect("QuestionsList.aspx",true);
        }
        else if (source =="qm")
        {
            Response.Redirect("QuestionsManage.aspx", true);
        }
        else if (source == "qma")
        {
            Response.Redirect("QuestionsManage_Admin.aspx", true);
        }
        else if (source == "qp")
        {
            if (!string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(userName))
            {
                Response.Redirect(string.Format("PersonalInfo.aspx?userid={0}&username={1}", userID, userName));
            }
            else
            {
                Response.Redirect("PersonalInfo.aspx", true);
            }
        }
        else if (source == "rp")
        {
            Response.Redirect("~/Repoort/GeneralStatistics.aspx", true);
        }
    }
    /// <summary>
    /// 设置最佳问题、采纳答案
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void dlAnswerList_ItemDataBound(object sender, DataListItemEventArgs e)
    {
        // Runs once for each answer row. It shows the answerer's name, highlights the asker's own
        // rows and sets the two link visibilities. Each row costs a user lookup, a best-answer
        // query and a true-answer count query.
        Label lblComment =
              e.Item.FindControl("lblComment") as Label;
        Label lblUserID =
             e.Item.FindControl("lblUserID") as Label;
        Label lblUser =
              e.Item.FindControl("lblUser") as Label;
        SMART_Authority.Model.User user = client.GetUserById(lblUserID.Text);
        lblUser.Text = user.UserCName;
        string userid = txtUserID.Text.Trim();
        if (userid == lblUserID.Text)
        {
            lblComment.CssClass = "commentContent_self";
        }
        LinkButton lkbtnBestAnswer =
          e.Item.FindControl("lkbtnBestAnswer") as LinkButton;
        LinkButton lkbTrueAnswer =
          e.Item.FindControl("lkbTrueAnswer") as LinkButton;
        //判断实际是否已经设定最佳答案。
        DataRow _dr = AnswersBFL.Instance.GetBestAnswerInfo(id.ToString());
        if (_dr != null)
        {
            lkbtnBestAnswer.Visible = false;
        }
        else
        {
            lkbtnBestAnswer.Visible = true;
        }

        // The best-answer link is shown only to the asker, and only while no best answer exists.
        if (SysAccess.UserId == txtUserID.Text && _dr == null)
        {
            lkbtnBestAnswer.Visible = true;
        }
        else
        {
            lkbtnBestAnswer.Visible = false;
        }
        int count = QuestionsBFL.Instance.GetQuestionTrueAnswerCount(id);
        // The true-answer link needs the asker, an existing best answer and fewer than two true
        // answers: a count of 1 shows it, a count of 2 hides it.
        if (_dr != null && SysAccess.UserId == txtUserID.Text && count < 2)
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
        // DataKeys gives the answer id of the clicked row.
        string answerid = dlAnswerList.DataKeys[e.Item.ItemIndex].ToString();
        Label lblUserID =
                e.Item.FindControl("lblUserID") as Label;
        Label lblUser =
             e.Item.FindControl("lblUser") as Label;
        // Marks the best answer, updates the question state and gives the answerer 2 points. It
        // then refreshes the panels and switches the buttons to the closed-question layout.
        if (e.CommandName == "bestAnswer")
        {
            try
            {
                int qDataKey = (int)ViewState["questionID"];
                AnswersBFL.Instance.SetBestAnswer(answerid);
                QuestionsBFL.Instance.UpdateQuestionState(id);
                Points points = new Points();
                points.UserID = lblUserID.Text;
                points.UserName = lblUser.Text;
                points.Point = 2;
                PointsBFL.Instance.AddPoints(points);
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
                // Marks a true answer and gives the answerer 1 point.
                AnswersBFL.Instance.SetTrueAnswer(int.Parse(answerid));
                rptTrueAnswer.DataSource = AnswersBFL.Instance.GetTrueAnswer(id);
                rptTrueAnswer.DataBind();

                Points points = new Points();
                points.UserID = lblUserID.Text;
                points.UserName = lblUser.Text;
                points.Point = 1;
                PointsBFL.Instance.AddPoints(points);

                GetAnswersList();
                panelTrueAnswer.Visible = true;
            }
            catch
            {
                SMART.Web.Tool.js.MessageBox(this, "操作错误。");
            }


        }
    }
    /// <summary>
    /// 问题补充
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>

    protected void lkbQuestionsAttatch_Click(object sender, EventArgs e)
    {
        // Opens after Page_Load has closed it for this request.
        panelQuestionsAttatch.Visible = true;
        lkbQuestionsAttatch.Style.Add("onclick", "");
    }
    protected void btnOK_Click(object sender, EventArgs e)
    {
        // The emptiness check runs on the filtered text.
        string content = Common.ReplaceBadChar(txtContentQA.Value);
        if (string.IsNullOrEmpty(content))
        {
            SMART.Web.Tool.js.MessageBox(this, "请输入问题补充");
            return;
        }
        QuestionAddition qaModel = new QuestionAddition();
        int questionID = int.Parse(ViewState["questionID"].ToString());
        qaModel.QuestionID = questionID;
        qaModel.Content = content;
        try
        {
            QuestionAdditionBFL.Instance.AddQuestionAddition(qaModel);
            GetQuestionAdditionList(questionID);
            panelQuestionsAttatch.Visible = false;
        }
        catch
        {
            SMART.Web.Tool.js.MessageBox(this, "操作错误");
        }
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        panelQuestionsAttatch.Visible = false;
    }

    /// <summary>
    /// 问题转交
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnTransferQuestions_Click(object sender, EventArgs e)
    {
        // Passes id and source along, so the transfer page gets the same context.
        Response.Redirect(string.Format("KnowledgeTransfer_P.aspx?id={0}&source={1}", id, source));
    }
    protected void rptTrueAnswer_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        // A hidden text box in each row carries the answerer's id for the name lookup.
        Label lblUserName = (Label)e.Item.FindControl("lblUserName");
        TextBox txtUserID_NI = (TextBox)e.Item.FindControl("txtUserID");
        SMART_Authority.Model.User user = client.GetUserById(txtUserID_NI.Text);
        lblUserName.Text = user.UserCName;
    }
}

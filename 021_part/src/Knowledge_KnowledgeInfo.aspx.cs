/*
 * Shows one knowledge item of one of two kinds, picked by the "type" query value, together with
 * its author link, click count, attachments and comments, and lets the viewer add comments or the
 * owner reply to them. Page_Load reads id, type and source from the request on every hit and, on
 * first load only, fills the labels, raises the click count and binds both lists. The comment
 * filter and the owner's user ID are kept in ViewState so that postback handlers can rebind
 * without reloading the item. Comment replies rely on session state: dlCommentList_ItemCommand
 * sets Session["isCommentReply"] and Session["CommentID"], and the next btnSubmit_Click then
 * updates that comment instead of adding a new one.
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
using LMS.Model;
using SMART.Web.Tool;


public partial class Knowledge_KnowledgeInfo : LMS.PageBase,System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.WebControls.Label lblTitle;
    protected System.Web.UI.WebControls.Label lblSortName;
    protected System.Web.UI.WebControls.HyperLink hlkUserName;
    protected System.Web.UI.WebControls.Label lblPublishTime;
    protected System.Web.UI.WebControls.Label lblClickRate;
    protected System.Web.UI.WebControls.Label lblContent;
    protected System.Web.UI.WebControls.Repeater rptAttachmentList;
    protected System.Web.UI.WebControls.Panel panelAttachmentList;
    protected System.Web.UI.WebControls.Button btnReturn;
    protected System.Web.UI.WebControls.Button btnTransfer;
    protected System.Web.UI.WebControls.DataList dlCommentList;
    protected System.Web.UI.HtmlControls.HtmlTextArea txtContent;
    protected System.Web.UI.WebControls.TextBox tbxCode;
    protected System.Web.UI.WebControls.Button btnSubmit;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Read from the query string on every request, so a missing or non-numeric "id" throws before
    /// any handler runs.
    /// </summary>
    private int id;
    private string source;
    /// <summary>
    /// A value of 1 selects the Knowledge_E data, and any other value selects the Knowledge_P data.
    /// </summary>
    private int type;    
    /// <summary>
    /// Set only when both "userid" and "username" are in the query string, and used by
    /// btnReturn_Click for the "kp" source.
    /// </summary>
    string userID;
    string userName;
    /// <summary>
    /// Used on load and for every comment row to turn user IDs into display names.
    /// </summary>
    private AuthorityServiceClient client = new AuthorityServiceClient();
    protected new System.Web.Profile.DefaultProfile Profile { get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; } }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Page_Load runs before the postback event handlers, so btnReturn_Click and
        // btnSubmit_Click see these fields filled in on postbacks too.
        id = int.Parse(Request["id"].ToString());
        if (Request["source"] != null) source = Request["source"].ToString();
        this.ViewState["id"] = id;
        type = int.Parse(Request["type"].ToString());
        this.ViewState["Type"] = type;
        if (Request["userid"] != null && Request["username"] != null)
        {
            userID = Request["userid"].ToString();
            userName = Request["username"].ToString();
        }
       
        if (!IsPostBack)
        {
            // Starts each fresh view in new-comment mode, so a reply selected earlier in the
            // session does not carry over.
            Session["isCommentReply"] = false;
            btnTransfer.Visible = false;
            if (type == 1)
            {
                Knowledge_E knowledge = Knowledge_EBFL.Instance.GetKnowledge_E(id);
                lblTitle.Text = knowledge.Title;
                lblSortName.Text = knowledge.ClassName;
                SMART_Authority.Model.User user = client.GetUserById(knowledge.UserID);                
                hlkUserName.Text = user.UserCName;
                hlkUserName.Attributes.Add("target", "_blank");
                hlkUserName.NavigateUrl = string.Format("PersonalInfo.aspx?userid={0}&username={1}", knowledge.UserID, user.UserCName);
                hlkUserName.ToolTip = "点击进入微博";
                lblPublishTime.Text = knowledge.CreateTime.ToString();
                lblClickRate.Text = knowledge.ClickRate.ToString();
                lblContent.Text = knowledge.Content;
                // For id 5 and type 1 this gives "KnowledgeID=5 and Type=1". It is kept in
                // ViewState because GetCommentList also runs on postbacks, when this block is
                // skipped.
                string condition = string.Format("KnowledgeID={0} and Type={1}", id, type);
                ViewState["condition"] = condition;
                ViewState["UserID"] = knowledge.UserID;
                // The owner's own views add a click at most once while this one-hour cookie
                // exists. Any other viewer adds a click on every first load. The cookie name does
                // not include the id, so it covers all items of this kind.
                HttpCookie cook = Request.Cookies["SelfClick_E"];
                if (knowledge.UserID == SysAccess.UserId)
                {
                    if (cook == null)
                    {
                        cook = new HttpCookie("SelfClick_E");
                        cook.Value = "1";
                        cook.Expires = System.DateTime.Now.AddHours(1);
                        Response.Cookies.Add(cook);
                        Knowledge_EBFL.Instance.AddKnowledge_EClickRate(id);
                    }
                }
                else
                {
                    Knowledge_EBFL.Instance.AddKnowledge_EClickRate(id);
                }
            }
            else
            {
                Knowledge_P knowledge = Knowledge_PBFL.Instance.GetKnowledge_P(id);
                lblTitle.Text = knowledge.Title;
                lblSortName.Text = knowledge.ClassName;
                SMART_Authority.Model.User user = client.GetUserById(knowledge.UserID);
                hlkUserName.Text = user.UserCName;
                hlkUserName.Attributes.Add("target", "_blank");
                hlkUserName.NavigateUrl = string.Format("PersonalInfo.aspx?userid={0}&username={1}", knowledge.UserID, HttpUtility.UrlEncode(user.UserCName));
                hlkUserName.ToolTip = "点击进入微博";
                lblPublishTime.Text = knowledge.CreateTime.ToString();
                lblClickRate.Text = knowledge.ClickRate.ToString();
                lblContent.Text = knowledge.Content;
                string condition = string.Format("KnowledgeID={0} and Type={1}", id, type);
                ViewState["condition"] = condition;
                ViewState["UserID"] = knowledge.UserID;
                int i = Convert.ToInt32(knowledge.Status);
                if (i == 0 || i == 3)
                {
                    btnTransfer.Visible = true;
                }
                HttpCookie cook = Request.Cookies["SelfClick_P"];
                if (knowledge.UserID == SysAccess.UserId)
                {
                    if (cook == null)
                    {
                        cook = new HttpCookie("SelfClick_P");
                        cook.Value = "1";
                        cook.Expires = System.DateTime.Now.AddHours(1);
                        Response.Cookies.Add(cook);
                        Knowledge_PBFL.Instance.AddKnowledge_PClickRate(id);
                    }
                }
                else
                {
                    Knowledge_PBFL.Instance.AddKnowledge_PClickRate(id);
                }
                if (knowledge.UserID != SysAccess.UserId)
                {
                    btnTransfer.Visible = false;
                }
            }
            GetCommentList();
            GetAttachmentList(id);
        }
    }
    /// <summary>
    /// Rebinds the comments from the stored filter. It is called on first load and after each
    /// successful comment or reply.
    /// </summary>
    protected void GetCommentList()
    {
        string condition = ViewState["condition"].ToString();
        dlCommentList.DataSource = CommentBFL.Instance.GetCommentDS(condition);
        dlCommentList.DataBind();
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // Registered before validation, so after every submit the browser jumps back to the
        // comment box, whether or not the submit succeeded.
        this.ClientScript.RegisterStartupScript(typeof(string), "", "window.location.href+='#txtContent'", true);
        string str = txtContent.Value;
        // Both length limits are checked on the trimmed text, while the text passed on keeps its
        // surrounding spaces.
        if(str.Trim().Length == 0)
        {
            js.MessageBox(this, "请输入评论内容。");
            return;
        }
        if (str.Trim().Length > 2000)
        {
            js.MessageBox(this, "评论内容超过最大字数范围。");
            return;
        }


        string Verify = this.tbxCode.Text.Trim();
        if (string.IsNullOrEmpty(Verify))
        {
            js.MessageBox(this, "请填写验证码。");
            return;
        }
        // The code must exactly match the value held in session. A missing session value counts as
        // a mismatch.
        if (Session["VerifyCode"] == null || Session["VerifyCode"].ToString() != Verify)
        {
            js.MessageBox(this, "验证码填写错误。");
            return;
        }

        str = Common.ReplaceBadChar(str);
        // Reply mode is switched on by dlCommentList_ItemCommand. A reply writes only the Reply
        // field of the comment whose ID is in Session["CommentID"].
        if (Convert.ToBoolean(Session["isCommentReply"]))//回复
        {
            Comment comment = new Comment();
            comment.Reply = str;
            comment.ID = new int?(int.Parse(Session["CommentID"].ToString()));

            try
            {
                CommentBFL.Instance.UpdateComment(comment);
                GetCommentList();
                // Clearing the flag sends the next submit back to adding a new comment.
                Session["isCommentReply"] = false;
                txtContent.Value = "";
                tbxCode.Text = "";
            }
            catch
            {
                js.MessageBox(this, "添加回复失败，请稍后再试。");
            }
            return;
        }
        else
        {
            Comment comment = new Comment();
            comment.KnowledgeID = new int?(id);
            comment.UserID = SysAccess.UserId;
            comment.UserName = SysAccess.CName;
            comment.Content = str;
            comment.Type = new int?(int.Parse(ViewState["Type"].ToString()));
            try
            {
                CommentBFL.Instance.AddComment(comment);
                GetCommentList();
                Session["isCommentReply"] = false;
                txtContent.Value = "";
            }
            catch
            {
                js.MessageBox(this, "添加评论失败，请稍后再试。");
            }
        }
    }
    /// <summary>
    /// Stores the DataKey of the row picked with the "select" command. Any command switches the
    /// next submit into reply mode.
    /// </summary>
    protected void dlCommentList_ItemCommand(object source, DataListCommandEventArgs e)
    {
        if (e.CommandName == "select")
        {
            string id = dlCommentList.DataKeys[e.Item.ItemIndex].ToString();
            Session["CommentID"] = id;
        }

        Session["isCommentReply"] = true;
    }
    /// <summary>
    /// Fetches each comment author's display name from the authority service through the hidden
    /// user-ID label. The reply link appears only to the item's owner and only while the comment
    /// has no reply yet.
    /// </summary>
    protected void dlCommentList_ItemDataBound(object sender, DataListItemEventArgs e)
    {
        LinkButton ibtnReply = e.Item.FindControl("lkbtnReply") as LinkButton;
        TextBox reply = e.Item.FindControl("txtReply") as TextBox;
        Label lalUserID = (Label)e.Item.FindControl("lblUserID");
        Label lblUserName = (Label)e.Item.FindControl("lblUser");
        SMART_Authority.Model.User user3 = client.GetUserById(lalUserID.Text);
        lblUserName.Text = user3.UserCName;
        if (ViewState["UserID"].ToString() == SysAccess.UserId && string.IsNullOrEmpty(reply.Text))
        {
            ibtnReply.Visible = true;
        }
        else
        {
            ibtnReply.Visible = false;
        }
    }
    /// <summary>
    /// Sets the item whose id is in ViewState to status 1. The button is hidden after success so it
    /// cannot be pressed again in the returned page.
    /// </summary>
    protected void btnTransfer_Click(object sender, EventArgs e)
    {
        Knowledge_P knowledge = new Knowledge_P();
        knowledge.ID = new int?(Convert.ToInt32(ViewState["id"]));
        knowledge.Status = 1;
        try
        {
            Knowledge_PBFL.Instance.UpdateKnowledge_PStatus(knowledge);
            btnTransfer.Visible = false;
            js.MessageBox(this, "提交申请成功。");
            return;
        }
        catch
        {
            js.MessageBox(this, "申请失败。");
            return;
        }
    }

    /// <summary>
    /// Navigates by the "source" query value. A missing or unknown value leaves the user on this
    /// page.
    /// </summary>
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        if (source == "km")
        {
            Response.Redirect("KnowledgeManage_P.aspx");
            return;
        }
        else if (source == "kl")
        {
            Response.Redirect(string.Format("KnowledgeList.aspx?type={0}", type));
            return;
        }
        else if (source == "kp")
        {
            if (!string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(userName))
            {
                Response.Redirect(string.Format("PersonalInfo.aspx?userid={0}&username={1}", userID, userName));
                return;
            }
            else
            {
                Response.Redirect("PersonalInfo.aspx");
                return;
            }
        }
        else if (source == "ke")
        {
            Response.Redirect("KnowledgeManage_E.aspx");
            return;
        }
        else if(source == "rp")
        {
           // The second argument ends the response right after the redirect.
           Response.Redirect("~/Repoort/GeneralStatistics.aspx", true);
           return;
        }
    }
    /// <summary>
    /// Attachments are matched by KnowledgeID alone, and the panel is hidden when no rows come
    /// back.
    /// </summary>
    protected void GetAttachmentList(int id)
    {
        string condition = string.Format(" KnowledgeID={0}", id);
        DataSet dataSet = AttachmentBFL.Instance.GetAttachmentDS(condition);
        if (dataSet.Tables[0].Rows.Count > 0)
        {
            panelAttachmentList.Visible = true;
            rptAttachmentList.DataSource = dataSet;
            rptAttachmentList.DataBind();
        }
        else
        {
            panelAttachmentList.Visible = false;
        }
    }
}

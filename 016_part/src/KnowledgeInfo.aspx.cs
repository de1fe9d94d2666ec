/*
 * Shows one knowledge entry with its comments and attachments, and handles new comments, author
 * replies and transfer requests. Page_Load reads id and type on every request; on first load type
 * 1 fills the labels from a Knowledge_E and any other type from a Knowledge_P. It keeps a comment
 * filter in Session and the author's user ID in ViewState for later handlers. A "select" command
 * on a comment stores its ID and turns on reply mode, so the next submit saves a reply on that
 * comment instead of adding a new one.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.Model;
using LMS.BFL;
using LMS.BSL;
using SMART.Web.Tool;

public partial class Knowledge_KnowledgeInfo : LMS.PageBase
{
    int id;
    protected void Page_Load(object sender, EventArgs e)
    {
        // The id field is set on every request, including postbacks, because btnSubmit_Click reads
        // it; a missing or non-numeric id throws here.
        id = int.Parse(Request["id"].ToString());
        this.ViewState["id"] = id;
        int type = int.Parse(Request["type"].ToString());
        this.ViewState["Type"] = type;
        if (!IsPostBack)
        {
            // Hidden by default; it is shown below only for non-type-1 entries with status 0 or 3
            // whose author is the current user.
            btnTransfer.Visible = false;
            if (type == 1)
            {
                Knowledge_E entity = Knowledge_EBFL.Instance.GetKnowledge_E(id);
                lblTitle.Text = entity.Title;
                lblSortName.Text = entity.ClassName;
                lblAuthor.Text = entity.UserName;
                lblPublishTime.Text = entity.CreateTime.ToString();
                lblClickRate.Text = entity.ClickRate.ToString();
                lblContent.Text = entity.Content;
                // For example, id 7 and type 2 give "KnowledgeID=7 and Type=2"; GetCommentList
                // reads this back from Session.
                string condition = string.Format("KnowledgeID={0} and Type={1}", id, type);
                Session["condition"] = condition;
                // dlCommentList_ItemDataBound compares this with the current user to decide who
                // sees reply links.
                this.ViewState["UserID"] = entity.UserID;
            }
            else
            {
                Knowledge_P entity = Knowledge_PBFL.Instance.GetKnowledge_P(id);
                lblTitle.Text = entity.Title;
                lblSortName.Text = entity.ClassName;
                lblAuthor.Text = entity.UserName;
                lblPublishTime.Text = entity.CreateTime.ToString();
                lblClickRate.Text = entity.ClickRate.ToString();
                lblContent.Text = entity.Content;
                string condition = string.Format("KnowledgeID={0} and Type={1}", id, type);
                Session["condition"] = condition;
                this.ViewState["UserID"] = entity.UserID;
                int status = Convert.ToInt32(entity.Status);
                if ((status == 0 || status == 3) && entity.UserID == SysAccess.UserId)
                {
                    btnTransfer.Visible = true;
                }
            }
            //读取评论         
            GetCommentList();
            //更新点击量
            Knowledge_PBFL.Instance.AddKnowledge_PClickRate(id);
            //读取附件信息
            GetAttachmentList(id);
        }
    }

    /// <summary>
    /// 读取评论列表
    /// </summary>
    protected void GetCommentList()
    {
        //读取评论
        string condition = Session["condition"].ToString();
        dlCommentList.DataSource = CommentBFL.Instance.GetCommentDS(condition);
        dlCommentList.DataBind();
    }

    /// <summary>
    /// 提交评论或回复
    /// </summary>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // The startup script adds the anchor so the browser scrolls back to the comment box after
        // the postback.
        ClientScript.RegisterStartupScript(typeof(string), "", "window.location.href+='#txtContent'", true);
        string txt = txtContent.Value;
        // The length checks use the trimmed text, but the untrimmed text is what gets saved.
        if (txt.Trim().Length == 0)
        {
            js.MessageBox(this, "请输入评论内容。");
            return;
        }
        if (txt.Trim().Length > 2000)
        {
            js.MessageBox(this, "评论内容超过最大字数范围。");
            return ;
        }
        string code = tbxCode.Text.Trim();
        if (string.IsNullOrEmpty(code))
        {
            js.MessageBox(this, "请填写验证码。");
            return ;
        }
        // The entered code must match the session value exactly, including case.
        if (Session["VerifyCode"] == null || Session["VerifyCode"].ToString() != code)
        {
            js.MessageBox(this, "验证码填写错误。");
            return;
        }
        txt=Common.ReplaceBadChar(txt);
        // dlCommentList_ItemCommand sets this flag; Convert.ToBoolean returns false for null, so a
        // new comment is added by default.
        if (Convert.ToBoolean(Session["isCommentReply"]))
        {
            Comment c = new Comment();
            c.Reply =txt;
            // This relies on Session["CommentID"] having been stored by an earlier "select"
            // command.
            c.ID = int.Parse(Session["CommentID"].ToString());
            try
            {
                CommentBFL.Instance.UpdateComment(c);
                GetCommentList();
                Session["isCommentReply"] = false;
                txtContent.Value = "";
            }
            catch
            {
                js.MessageBox(this, "添加回复失败，请稍后再试。");
            }
        }
        else
        {
            Comment c = new Comment();
            c.KnowledgeID = id;
            c.UserID = SysAccess.UserId;
            c.UserName = SysAccess.CName;
            c.Content = txt;
            c.Type = int.Parse(ViewState["Type"].ToString());
            try
            {
                CommentBFL.Instance.AddComment(c);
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
    /// Any command turns on reply mode, but only "select" stores the comment ID.
    /// </summary>
    protected void dlCommentList_ItemCommand(object source, DataListCommandEventArgs e)
    {
        if (e.CommandName == "select")
        {
            //得到评论ID

            string Cid = dlCommentList.DataKeys[e.Item.ItemIndex].ToString();
            Session["CommentID"] = Cid;
        }
        Session["isCommentReply"] = true;
    }
    protected void dlCommentList_ItemDataBound(object sender, DataListItemEventArgs e)
    {
        LinkButton lkb = (LinkButton)e.Item.FindControl("lkbtnReply");
        TextBox replytxt = (TextBox)e.Item.FindControl("txtReply");
        // The reply link is shown only to the entry's author, and only while the item's reply box
        // is still empty.
        if (ViewState["UserID"].ToString() == SysAccess.UserId&&string.IsNullOrEmpty(replytxt.Text))
        {
            lkb.Visible = true;
        }
        else
        {
            lkb.Visible = false;
        }
    }
    protected void btnTransfer_Click(object sender, EventArgs e)
    {
        Knowledge_P entity = new Knowledge_P();
        entity.ID = Convert.ToInt32(ViewState["id"]);
        // Status 1 records the transfer request; Page_Load shows the button only for status 0 or
        // 3.
        entity.Status = 1;
        try
        {
            Knowledge_PBSL.Instance.UpdateKnowledge_PStatus(entity);
            btnTransfer.Visible = false;
            js.MessageBox(this, "申请知识转化成功。");
        }
        catch
        {
            js.MessageBox(this, "申请失败。");
        }
    }
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("PersonalInfo.aspx");
    }
    protected void GetAttachmentList(int id)
    {
        // Attachments are filtered by KnowledgeID alone, not by type.
        string condition = string.Format(" KnowledgeID={0}", id);
        rptAttachmentList.DataSource = AttachmentBSL.Instance.GetAttachmentDS(condition);
        rptAttachmentList.DataBind();
    }
}

/*
 * Turns a user's study notes into one personal knowledge entry. On first load it fills the
 * category list with the user's personal classes and joins the text of the requested notes that
 * the user owns; on save it checks the title and category, builds a Knowledge_P from the form and
 * the signed-in user, stores it, and returns the user to the notes page.
 */
using System;
using System.Web.UI.WebControls;
using LMS.BFL;
using LMS.Model;

/// <summary>
/// 笔记转为知识（?ids=笔记ID，以 | 相隔）：StudyNotesInfo 的“转为知识”把勾选的笔记送来，
/// 其内容合为一条个人知识的内容，标题与分类在此填选，如个人知识页（KnowledgeManage_P）一样保存；完成后回到笔记。
/// </summary>
public class Learn_ConversionKnowledge : LMS.PageBase
{
    protected TextBox txtTitle;
    protected DropDownList ddlClass;
    protected TextBox txtContent;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Bound only on first load; on postbacks ViewState keeps the items and the selection
            // that btnSave_Click reads.
            ddlClass.DataSource = KnowledgeClass_PBFL.Instance.GetKnowledgeClass_PDS(SysAccess.UserId);
            ddlClass.DataValueField = "ID";
            ddlClass.DataTextField = "ClassName";
            ddlClass.DataBind();
            // ids must be present and every piece must be an integer: a missing parameter throws,
            // and an empty piece, as after a trailing |, makes int.Parse throw.
            foreach (string id in Request.QueryString["ids"].Split('|'))
            {
                LearnNote note = LearnNoteBFL.Instance.GetLearnNote(int.Parse(id));
                // Missing notes and notes owned by another user are skipped without a message, so
                // only the signed-in user's text is copied.
                if (note != null && note.UserID == SysAccess.UserId)
                {
                    // A line break goes only between notes: ids 3|5 gives note 3, CRLF, note 5,
                    // with no leading break.
                    txtContent.Text += (txtContent.Text == "" ? "" : "\r\n") + note.Contents;
                }
            }
        }
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Checked after trimming and the same ReplaceBadChar call used for the stored Title, so
        // the check and the saved value agree.
        if (string.IsNullOrEmpty(Common.ReplaceBadChar(txtTitle.Text.Trim())))
        {
            Js.InfoArtMsg(this, "请输入标题。");
            return;
        }
        // The list holds only the user's personal classes, so an empty selection means none exist
        // yet; without this check Convert.ToInt32 below would fail.
        if (ddlClass.SelectedValue == "")
        {
            Js.InfoArtMsg(this, "请先添加个人知识分类。");
            return;
        }
        Knowledge_P knowledge = new Knowledge_P();
        knowledge.ClassID = Convert.ToInt32(ddlClass.SelectedValue);
        knowledge.Title = Common.ReplaceBadChar(txtTitle.Text.Trim());
        // Content comes from the textbox, so edits made after loading are kept; it is trimmed but
        // not passed through ReplaceBadChar as Title is.
        knowledge.Content = txtContent.Text.Trim();
        knowledge.Keyword = "";
        knowledge.UserID = SysAccess.UserId;
        knowledge.UserName = SysAccess.CName;
        Knowledge_PBFL.Instance.AddKnowledge_P(knowledge);
        SMART.Web.Tool.js.MessageBox(this, "转换成功！", "StudyNotesInfo.aspx");
    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("StudyNotesInfo.aspx");
    }
}

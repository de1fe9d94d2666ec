/*
 * Saves a learning note for a course: the first page load keeps the course and user IDs in
 * ViewState, and the OK button builds a note from them and the text box and passes it to the
 * business layer.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS;

public partial class Learn_QuestionAdd : LMS.PageBase
{
    string userid;
    int courseid;
    protected void Page_Load(object sender, EventArgs e)
    {
        userid = SysAccess.UserId;
        // A missing courseid converts to 0, which skips storing the IDs below.
        courseid = Convert.ToInt32(Request.QueryString["courseid"]);
        if (!IsPostBack)
        {
            if (courseid != 0)
            {
                this.ViewState["CourseId"] = courseid;
                this.ViewState["UserId"] = userid;
            }
        }

    }
    #region 按钮
    protected void btnOk_Click(object sender, EventArgs e)
    {
        // Whitespace-only input counts as empty, but the untrimmed text is what gets saved.
        if (this.tbxMess.Text.Trim() == "")
        {
            Js.InfoArtMsg(this, "请填写笔记内容！");
            return;
        }
        // Any exception while building or saving, such as absent ViewState entries, shows the
        // failure message instead.
        try
        {
            LMS.Model.LearnNote learnnote = new LMS.Model.LearnNote();
            learnnote.CourseID = int.Parse(this.ViewState["CourseId"].ToString());
            learnnote.UserID = this.ViewState["UserId"].ToString();
            learnnote.Contents = this.tbxMess.Text;
            learnnote.LastWriteTime = System.DateTime.Now;
            LMS.BFL.LearnNoteBFL.Instance.AddLearnNote(learnnote);
            Js.InfoArtMsg(this, "添加成功!", "succeed");
            this.tbxMess.Text = "";
        }
        catch
        {
            Js.InfoArtMsg(this, "添加失败！");
        }
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
        this.tbxMess.Text = "";
    }
    #endregion
}

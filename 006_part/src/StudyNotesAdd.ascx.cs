/*
 * Saves a study note for a course and user, then asks the hosting page to close the note form.
 * CourseId and UserId are copied to ViewState on the first request, and only when CourseId is
 * nonzero. The save handler reads them back from ViewState.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SMART.Web.Tool;

using LMS.Model;
using LMS.BFL;

public partial class UserControls_StudyNotesAdd : System.Web.UI.UserControl
{
    //课程ID
    private int courseid;
    public int CourseId
    {
        get { return courseid; }
        set { courseid = value; }
    }

    private string panelID;
    public string PanelID
    {
        get { return panelID; }
        set { panelID = value; }
    }

    private string userid;
    public string UserId
    {
        get { return userid; }
        set { userid = value; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (courseid != 0)
            {
                ViewState["CourseId"] = this.courseid;
                ViewState["UserId"] = this.userid;
            }
        }
    }

    protected void btnOk_Click(object sender, EventArgs e)
    {
        if (tbxMess.Text.Trim() == "")
        {
            js.MessageBox(this.Parent.Page, "请填写笔记内容！");
            return;
        }
        // Every exception lands in this one catch and shows the same message, including missing
        // ViewState entries when the first render had CourseId 0. The blank check trims the text,
        // but the stored text is untrimmed.
        try
        {
            LearnNote learn = new LearnNote();
            learn.CourseID = int.Parse(this.ViewState["CourseId"].ToString());
            learn.UserID = this.ViewState["UserId"].ToString();
            learn.Contents = this.tbxMess.Text;
            learn.LastWriteTime = DateTime.Now;

            LearnNoteBFL.Instance.AddLearnNote(learn);

            js.MessageBox(this.Parent.Page, "添加成功！");
            this.tbxMess.Text = "";
            Page p = this.Parent.Page;
            System.Type type = p.GetType();
            // The host page must declare a public parameterless hideNoteDiv, which is found by
            // reflection. The reset handler calls it too, outside any try.
            System.Reflection.MethodInfo method = type.GetMethod("hideNoteDiv");
            method.Invoke(p, null); //调用方法
        }
        catch { js.MessageBox(this.Parent.Page, "添加失败，字数不能超过400字！"); }
    }

    protected void btnReset_Click(object sender, EventArgs e)
    {
        this.tbxMess.Text = "";
        Page p = this.Parent.Page;
        System.Type type = p.GetType();
        System.Reflection.MethodInfo method = type.GetMethod("hideNoteDiv");
        method.Invoke(p, null); //调用方法
    }
}

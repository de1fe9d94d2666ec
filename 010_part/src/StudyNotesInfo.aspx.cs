/*
 * Lists the signed-in user's study notes in a paged grid, optionally filtered by course, and lets
 * the user edit or delete a note. Page_Load fills the course list on the first request and calls
 * BindData, which reads the filter and the page number in ViewState["page"], fetches one page of
 * notes and joins each row to a user from the authority service to get a display name. The "ed"
 * row command loads a note into the edit panel and stores its id, course and user in ViewState.
 * btnt_Click saves from those ViewState values, so an edit must come before a save.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LMS.BFL;
using Wuqi.Webdiyer;
using SMART.Web;
using SMART.Web.Tool;
using LMS.Model;
using SMART_Authority.Model;

public partial class StudyNotesInfo : LMS.PageBase
{
    /// <summary>
    /// Authority service client that BindData queries for the user list on every rebind.
    /// </summary>
    AuthorityServiceClient client = new AuthorityServiceClient();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // A page number left in Session is carried into ViewState; otherwise paging starts at
            // page 1.
            if (Session["page"] != null)
            {
                ViewState["page"] = Session["page"];
            }
            else
            {
                ViewState["page"] = 1;
            }
            string Id = this.SysAccess.UserId;
            ArrayList list = new ArrayList();
            DataTable dt = LearnNoteBFL.Instance.SelectLearnfo(Id).Tables[0];
            // The -1 entry stands for all courses; BindData checks for "-1" to leave out the
            // course condition.
            list.Add(new DictionaryEntry("--请选择--", -1));
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                int ID = int.Parse(dt.Rows[i]["CourseID"].ToString());
                string Txt = dt.Rows[i]["Name"].ToString();
                list.Add(new DictionaryEntry(Txt, ID));
            }
            ddlCourse.DataSource = list;
            ddlCourse.DataTextField = "Key";
            ddlCourse.DataValueField = "Value";
            ddlCourse.DataBind();
            BindData();
            // Session["page"] is set back to 1 after the first bind, so a later first request
            // without a stored page starts at page 1.
            this.Session["page"] = 1;
        }
    }

    public void BindData()
    {
        string UserID = this.SysAccess.UserId;
        // Doubling single quotes keeps the user id inside the quoted literal of the where-clause
        // built below.
        string safeUserID = UserID == null ? null : UserID.Replace("'", "''");
        string WhereCon = "";
        if (ddlCourse.SelectedValue == "-1")
        {
            WhereCon = " and UserID='" + safeUserID + "' ";
        }
        else
        {
            WhereCon = " and UserID='" + safeUserID + "' and CourseID=" + int.Parse(ddlCourse.SelectedValue) + " ";
        }
        int pageCount;
        int counts;
        int pageSize = 10;
        // The page number in ViewState is 1-based; the total row count comes back through counts
        // and is shown by the pager.
        var dtt = LearnNoteBFL.Instance.GetLearnList(WhereCon, pageSize, int.Parse(this.ViewState["page"].ToString()), out counts, out pageCount);
        // The join is an inner join, so a note whose UserID matches no returned user's ID is left
        // out of the grid.
        var user= client.GetUserByCon("","","");
        var tt = from c in dtt.AsEnumerable()
                 join u in user on c.Field<string>("UserID") equals u.ID
                 select new{ID=c.Field<int>("ID"),Name=u.UserCName,CourseName=c.Field<string>("Name"),Contents = c.Field<string>("Contents") };
        gvLernlist.DataSource = tt.ToList();
        gvLernlist.DataBind();
        myAspNetPager.RecordCount = counts;
        myAspNetPager.PageSize = pageSize;
        // The grid index is 0-based and the pager index 1-based, so page 3 gives PageIndex 2.
        gvLernlist.PageIndex = int.Parse(this.ViewState["page"].ToString()) - 1;
        myAspNetPager.CurrentPageIndex = int.Parse(this.ViewState["page"].ToString());
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        this.ViewState["page"] = int.Parse(this.ViewState["page"].ToString());
    }

    protected void AspNetPager1_PageChanging(object src, PageChangingEventArgs e)
    {
        // The new page is stored before rebinding, since BindData reads the page only from
        // ViewState.
        ViewState["page"] = e.NewPageIndex;
        BindData();
    }

    protected void btnOK_Click(object sender, EventArgs e)
    {
        BindData();
    }

    protected void gvLernlist_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string id = string.Empty;
        try
        {
            // The note id comes from the grid's DataKeys for the clicked row; if that lookup
            // throws, id stays empty.
            Control ct = e.CommandSource as Control;
            GridViewRow curRow = ct.NamingContainer as GridViewRow;
            int rowIndex = curRow.RowIndex;
            id = gvLernlist.DataKeys[rowIndex].Value.ToString();
        }
        catch
        {
        }

        if (e.CommandName.ToLower().Equals("ed"))
        {
            LearnNote note = LearnNoteBFL.Instance.GetLearnNote(int.Parse(id));
            ViewState["id"] = id;
            ViewState["CourseId"] = note.CourseID.Value;
            ViewState["UserId"] = note.UserID;
            // The length test runs on the text box's current text, before the note's contents are
            // loaded into it.
            if (tbxMess.Text.Length > 400)
            {
                js.MessageBox(this, "笔记内容不得超过450字！");
                return;
            }
            tbxMess.Text = note.Contents;
            // Showing the panel and overlay opens the editor; btnt_Click and btnReset_Click hide
            // them again.
            this.right.Style.Add("display", "block");
            this.LayerAll.Style.Add("display", "block");
        }
        if (e.CommandName.ToLower().Equals("de"))
        {
            try
            {
                // On success the grid is rebound; any exception in the delete shows the failure
                // message instead.
                LearnNoteBFL.Instance.DeleteLearnNote(int.Parse(id));
                js.MessageBox(this, "删除成功！");
                BindData();
            }
            catch
            {
                js.MessageBox(this, "删除失败！");
            }

        }
    }

    protected void gvLernlist_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            LinkButton lb = (LinkButton)e.Row.FindControl("ibtnDelete");
           
            // When the confirm dialog returns false, the delete postback is cancelled.
            lb.Attributes.Add("onclick", "return confirm('确认要删除吗?')");
            Label lbl = (Label)e.Row.FindControl("lblcontes");
            // Note text is cut for display: 15 characters become the first 10 plus "...".
            if (lbl.Text.Length > 10)
            {
                lbl.Text = lbl.Text.Substring(0, 10) + "...";
            }
            // The old background colour is kept in the script variable c so that onmouseout can
            // restore it.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c;");
        }
    }
    protected void btnt_Click(object sender, EventArgs e)
    {
        try
        {
            LearnNote note = new LearnNote();
            // These ViewState values are set by the "ed" row command; if they are absent, the
            // exception is caught and the failure message is shown.
            note.CourseID = int.Parse(this.ViewState["CourseId"].ToString());
            note.ID = int.Parse(this.ViewState["id"].ToString());
            note.UserID = this.ViewState["UserId"].ToString();
            note.Contents = tbxMess.Text;
            note.LastWriteTime = DateTime.Now;
            LearnNoteBFL.Instance.UpdateLearnNote(note);
            js.MessageBox(this, "修改成功！");
            BindData();
            this.right.Style.Add("display", "none");
            this.LayerAll.Style.Add("display", "none");
        }
        catch
        {
            js.MessageBox(this, "修改失败！");
        }
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
        // Hides the editor without saving; the id, course and user stay in ViewState.
        this.right.Style.Add("display", "none");
        this.LayerAll.Style.Add("display", "none");
    }
}

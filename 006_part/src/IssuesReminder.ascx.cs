/*
 * Lists the current user's unread messages with Comefrom=3 in dlistone and, when one is opened,
 * marks it read and redirects to the related question. Count and the tab's visibility show whether
 * any such message exists. UserId and IDs are read on the first load, and IDs is copied into
 * ViewState so the ItemCommand handler can still choose the redirect target on a later postback.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
public partial class UserControls_IssuesReminder : System.Web.UI.UserControl
{
    private int count;
    public int Count
    {
        get { return count; }
        set { count = value; }
    }
    private string userid ;
    public string UserId
    {
        get { return userid; }
        set { userid = value; }
    }
    private string ids; 
    public string IDs
    {
        get { return ids; }
        set { ids = value; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.ViewState["ids"] = ids;
            BindData();
        }
    }

    private void BindData() 
    {
        // Single quotes in the user id are doubled so the id stays inside the SQL string literal,
        // and a null id becomes an empty string.
        DataTable dt = LMS.BFL.SMessageBFL.Instance.GetSMessageTOP(" Comefrom=3 and ReadState=0 and RecID='" + (userid ?? "").Replace("'", "''") + "'").Tables[0];
        if (dt.Rows.Count > 0)
        {
            count = 1;
            tab.Style.Add("display", "block");
            dlistone.DataSource = dt;
            dlistone.DataBind();
        }
        else
        {
            count = 0;
            tab.Style.Add("display", "none");
        }
    }
    protected void dlistone_ItemCommand(object source, DataListCommandEventArgs e)
    {
        // Both labels come from the item template and must hold integers, or int.Parse throws
        // before anything is updated.
        Label lbnid = ((Label)e.Item.FindControl("LabelNid"));
        LMS.Model.SMessage smsg = LMS.BFL.SMessageBFL.Instance.GetSMessage(int.Parse(lbnid.Text));
        Label lbid = ((Label)e.Item.FindControl("LabelID"));
        int qid = int.Parse(lbid.Text);
        if (e.CommandName.ToLower().Equals("ed"))
        {
            smsg.ReadState = 1;
            smsg.SendTime = DateTime.Now;
            smsg.RecTime = DateTime.Now;
            LMS.BFL.SMessageBFL.Instance.UpdateSMessage(smsg);
            // The message is already saved as read at this point. An IDs value of "1" goes to the
            // question page, "0" or unset goes to index.aspx, and any other value stays on the
            // current page.
            if (Convert.ToString(this.ViewState["ids"])=="1")
	        {
        	     Response.Redirect("Knowledge/QuestionInfo.aspx?id=" + qid + "&source=ql");
	        }else if(Convert.ToString(this.ViewState["ids"])=="0")
            {
                Response.Redirect("index.aspx?comid=3&id=" + qid);
            }else if(this.ViewState["ids"]==null)
            {
                Response.Redirect("index.aspx?comid=3&id=" + qid);
            }

        }
    }
}

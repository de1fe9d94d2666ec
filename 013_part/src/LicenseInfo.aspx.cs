/*
 * Lists the licenses issued to the user given by the id query value in dlMyLicense, and shows p1
 * when there are none. Clicking an item redirects to LicenseStatisticsInfo.aspx with that user,
 * sta=1 and the license key. GetCut shortens long names for display.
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
using LMS.Model;

public partial class Repoort_LicenseInfo : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Request.QueryString["id"] != null)
            {
                BindData();
            }
        }
    }

    //绑定证书信息
    private void BindData()
    {
        DataTable MyLicense = LicenseBFL.Instance.GetMyLicenseY(Request.QueryString["id"]).Tables[0];  
        //获得已颁发的证书

        dlMyLicense.DataSource = MyLicense;
        dlMyLicense.DataBind();
        // p1 is made visible only for an empty result; nothing here hides it.
        if (MyLicense.Rows.Count == 0)
            p1.Visible = true;
    }

    //行颜色
    protected void gvMyLicense_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The current background is saved in a page-global script variable c so that mouseout
            // can restore it.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#BED4E9'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
        }
    }

    //单击
    protected void dlMyLicense_ItemCommand(object source, DataListCommandEventArgs e)
    {
        string Id = string.Empty;
        try
        {
            Control c = e.CommandSource as Control;
            DataListItem item = c.NamingContainer as DataListItem;
            int index = item.ItemIndex;
            Id = dlMyLicense.DataKeys[index].ToString();
            if (e.CommandName.ToLower().Equals("license"))
            {
                // Only the "license" command, compared case-insensitively, redirects.
                Response.Redirect("LicenseStatisticsInfo.aspx?uID=" + Request.QueryString["id"] + "&sta=1&Id=" + Id); 
            }
        }
        catch { }
    }

    /// <summary>
    /// Names of 15 characters or fewer are returned unchanged; longer ones go through
    /// Common.CutString with a length of 15.
    /// </summary>
    public string GetCut(string name)
    {
        //截取证书名称
        return name.Length <= 15 ? name : Common.CutString(name, 15);
    }
}

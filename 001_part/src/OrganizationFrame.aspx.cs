/*
 * Frame page: on first load it redirects users without LMSOrgSEE and sets the public sUrl to the
 * left-hand organization page; on postbacks sUrl stays null.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using SMART.Web.Tool;
using SMART.Web.Lib;
using SMART_Authority.Model;

public partial class Authority_OrganizationFrame : LMS.PageBase
{
    public string sUrl;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (!CheckRight("LMSOrgSEE"))
                Response.Redirect("~/Err_NoRight.aspx");

            sUrl = "OrganizationLeft.aspx";
        }
    }
}

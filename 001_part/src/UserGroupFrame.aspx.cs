/*
 * Runs a right check on the first request and sends users without the LMSUserGroupRightSEE right
 * to the no-right page, otherwise setting sUrl to UserGroupLeft.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LMS;

public partial class Authority_UserGroupFrame : PageBase
{
    /// <summary>
    /// Assigned only on the first request, so on a postback it stays null.
    /// </summary>
    public string sUrl;
    protected void Page_Load(object sender, EventArgs e)
    {
        
        if (!IsPostBack)
        {
            if (!CheckRight("LMSUserGroupRightSEE"))
                Response.Redirect("~/Err_NoRight.aspx");

            sUrl = "UserGroupLeft.aspx";
        }
    }
}

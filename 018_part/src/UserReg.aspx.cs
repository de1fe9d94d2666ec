/*
 * Code-behind for the user registration page; its load handler is empty, so all behaviour comes
 * from the markup.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using LMS;
using LMS.BFL;
using LMS.Model;
using SMART.Web.Tool;
using MD5;


public partial class UserInfo_UserReg : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}

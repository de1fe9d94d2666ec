/*
 * Page class with an empty Page_Load, so requesting it runs no custom server-side code.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class TimeOut : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}

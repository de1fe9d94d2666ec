/*
 * Page class with an empty Page_Load; it defines no server-side behaviour.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class testFlydiv : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}

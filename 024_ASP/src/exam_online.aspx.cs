/*
 * Code-behind for a page; its load handler is empty.
 */
using System;

using LMS.BFL;




using System.Web;

using System.Web.UI;

using System.Web.UI.WebControls;

public partial class exam_online : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}

/*
 * Empty load handler; this code-behind adds no server-side behaviour.
 */
using System;

public partial class testArtDialog3 : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}

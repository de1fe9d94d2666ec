/*
 * User control holding an integer Type in a private field; its page load does nothing, and the
 * File1 input is not read in this code.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Drawing.Imaging;
using System.Drawing.Design;


using System.Data.SqlClient;
using LMS.Model;
using LMS.BFL;
using SMART.Web.Tool;

public partial class Knowledge_MultipleUpload : System.Web.UI.UserControl
{
    private int type;

    public int Type
    {
        get { return type; }
        set { type = value; }
    }


    protected void Page_Load(object sender, EventArgs e)
    { }
}

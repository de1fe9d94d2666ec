/*
 * Copies the id and type query-string values into hidden fields on every request, postbacks
 * included, so both keys must be present.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using LMS.Model;
using LMS.BFL;
using LMS;

public partial class Knowledge_JqueryAdjunctUpload : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        hideId.Value = Request.QueryString["id"].ToString();
        hideTypeId.Value = Request.QueryString["type"].ToString();
    }
}

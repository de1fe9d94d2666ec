/*
 * Copies the courseid query value into the hideCourseId hidden field on every load. If courseid is
 * missing, ToString throws.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using LMS.Model;

using SMART.Web.Tool;
using SCORMLib;

public partial class Course_JqueryUpload : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        hideCourseId.Value = Request.QueryString["courseid"].ToString();
    }
 
}

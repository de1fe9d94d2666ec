/*
 * Declares a public sUrl string field and an empty load handler, so the page runs no server logic.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SMART.Web.Tool;

public partial class Exam_JobExamInToLFRM : System.Web.UI.Page
{
    public string sUrl;
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}

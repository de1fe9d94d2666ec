/*
 * Hands this page to the SetPlanExam1 control and fixes its ExamID at 16 on every load, postbacks
 * included.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Exam_TextPlan1 : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
           SetPlanExam1.Count = Page;
           SetPlanExam1.ExamID = 16;
    }
}

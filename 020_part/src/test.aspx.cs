/*
 * On every request, gives the SetAbilityExam1 control the page object as its Count and a fixed
 * exam ID of 5.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LMS.BFL;
using SMART.Web.Tool;

public partial class Exam_test : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        this.SetAbilityExam1.Count = this.Page;

        this.SetAbilityExam1.ExamID = 5;
    }
}

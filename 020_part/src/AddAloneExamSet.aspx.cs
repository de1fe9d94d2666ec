/*
 * Sets up the SetAloneExam1 control on every load with this page and the current user id, then
 * takes ExamID from the id query value, or 0 when there is none.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

public partial class Exam_AddAloneExamSet : LMS.PageBase
{

    protected void Page_Load(object sender, EventArgs e)
    {
        SetAloneExam1.Count = Page;
        SetAloneExam1.UserId = SysAccess.UserId;
        SetAloneExam1.ExamID = 4;
        if (Request.QueryString["id"] == null)
        {
            SetAloneExam1.ExamID = 0;
        }
        else
            SetAloneExam1.ExamID = int.Parse(Request.QueryString["id"]);
    }
}

/*
 * Gives the SetJobExam1 control the current page and an exam ID taken from the query string: 0
 * when there is no id parameter, otherwise that parameter parsed as an integer.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SMART.Web.Tool;
using LMS.BFL;
using LMS.Model;
public partial class Exam_AddJobExamSet : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Page count = this.Page;
        SetJobExam1.Count = count;
        this.SetJobExam1.ExamID = 4;
        if (Request.QueryString["id"] == null)
        {
            this.SetJobExam1.ExamID = 0;
        }
        else
            SetJobExam1.ExamID = int.Parse(Request.QueryString["id"]);
    }
}

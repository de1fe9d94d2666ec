/*
 * Answers a check request with plain text. It reads Num, CourseID, Type and Difficult from
 * Request.Params, counts the matching questions, and writes Num back when enough exist or -1 when
 * not.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

public partial class Exam_QuestionNumCheck : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string Num = Request.Params["Num"].ToString().Trim();
        string CourseID = Request.Params["CourseID"].ToString().Trim();
        string Type = Request.Params["Type"].ToString().Trim();
        string Difficult = Request.Params["Difficult"].ToString().Trim();
        int count = -1;
        // A negative Difficult counts the questions of the course and type at any difficulty.
        if (int.Parse(Difficult) < 0)
        {
            count = LMS.BFL.ExemOptionsSettingBFL.Instance.SelectQustionNum(int.Parse(CourseID), int.Parse(Type));
        }
        else
        {
            count = LMS.BFL.ExemOptionsSettingBFL.Instance.SelectQustionNum(int.Parse(CourseID), int.Parse(Type), int.Parse(Difficult));
        
        }
        // With 5 questions available, Num 8 writes -1 and Num 3 writes 3.
        if (count < int.Parse(Request.Params["Num"].ToString().Trim()))
        {
            Response.Write("-1");
            return;
        }

        Response.Write(Num);

    }
}

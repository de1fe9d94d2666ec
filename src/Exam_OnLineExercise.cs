/*
 * Exercise page for one course. On first load it gathers the ThemaIDs of the course's enabled,
 * undeleted questions, ordered by type then ThemaID, and binds them into the ExamPaper control.
 * The check button asks that control to show the results. Nothing is written to the database.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using LMS.BFL;
using LMS.Model;

/// <summary>
/// 练习（?CourseID=）：OnLineExerciseAbleLFRM 与 LearnMyCourse 的“练习”由此进入。列出课程题库中启用的试题，
/// 考生作答后逐题注明对错及正确答案；练习不记成绩。
/// </summary>
public class Exam_OnLineExercise : LMS.PageBase
{
    protected Label lblCourseName;
    protected UserControls_ExamPaper ExamPaper1;
    protected HyperLink hlReturn;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // A browser that sends no referrer leaves the return link at whatever URL the markup
            // gives it.
            if (Request.UrlReferrer != null)
            {
                hlReturn.NavigateUrl = Request.UrlReferrer.ToString();
            }
            // A missing or non-numeric CourseID throws here.
            int courseId = int.Parse(Request.QueryString["CourseID"]);
            Course course = CourseBFL.Instance.GetCourse(courseId);
            // An unknown course leaves the name blank, but its questions are still listed.
            lblCourseName.Text = course == null ? "" : course.Name;
            List<int> questions = new List<int>();
            foreach (ExamQuestion question in ExamQuestionBFL.Instance.GetExamQuestionList(" and a.CourseID=" + courseId + " and a.State=1 and a.Deleted=0 order by a.Type, a.ThemaID"))
            {
                questions.Add(question.ThemaID.Value);
            }
            ExamPaper1.BindQuestions(questions.ToArray());
        }
    }

    protected void btnCheck_Click(object sender, EventArgs e)
    {
        ExamPaper1.ShowResults();
    }
}

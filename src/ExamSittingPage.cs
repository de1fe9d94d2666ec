/*
 * Runs one online exam sitting for the current user, with subclasses supplying the exam type, the
 * settings row and the per-course question counts. Page_Load shows the settings and hides the
 * start button when CanStart gives a reason. btnStart_Click checks again, creates or reuses the
 * user's mark row, resumes the saved paper or draws a new one with blank answer rows, and sets a
 * timer. btnEnd_Click saves each answer, scores the paper and records pass or fail. The mark row's
 * ID passes from start to end in ViewState["MarkID"], so ending depends on a start earlier in the
 * same page's postbacks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI.WebControls;
using LMS.BFL;
using LMS.Model;

/// <summary>
/// 参加考试（?ExamID=）：计划考试（Exam_OnLineExamPlan，考试类别 2）与能力考试（Exam_OnLineExamAble，类别 3）共用。
/// 开始考试时按考试设置出题：统一考题取 SameQuestion，随机出题按各科目各题型各难度的题数从题库抽取；未交卷的继续原卷。
/// 交卷后判分：按题型设分（SetMarkType 2）时答对的题按各题型分数（ExamQuestionMark）计分，否则每题按 100/题数计分；
/// 成绩写入 UserExamMark，答案写入 UserAnswer；问答题不在此计分，由 MarkMessageLFRM 阅卷给分。
/// </summary>
public abstract class ExamSittingPage : LMS.PageBase
{
    protected UserControls_ExamPaper ExamPaper1;
    protected Label lblExamName;
    protected Label lblExamInfo;
    protected Label lblMark;
    protected Button btnStart;
    protected Button btnEnd;
    protected HyperLink hlReturn;

    /// <summary>
    /// 考试类别：2 计划考试，3 能力考试
    /// </summary>
    protected abstract int ExamType { get; }

    /// <summary>
    /// 考试设置（ExamName、ExamTime、PassMark、IsCanRetry、ReExam、SetType、SetMarkType），没有则为 null
    /// </summary>
    protected abstract DataRow Setting(int examId);

    /// <summary>
    /// 随机出题时各科目的题数行：CourseID、RadioEasy … ClozeHard
    /// </summary>
    protected abstract DataRowCollection CourseCounts(int examId, DataRow setting);

    /// <summary>
    /// 交卷判分之后
    /// </summary>
    protected virtual void Finished(bool passed)
    {
    }

    /// <summary>
    /// 考试设置本身不能开考的原因（空则可以）
    /// </summary>
    protected virtual string Refusal(DataRow setting)
    {
        return "";
    }

    /// <summary>
    /// Read on every request; int.Parse throws when ExamID is missing or not a number.
    /// </summary>
    protected int ExamId
    {
        get { return int.Parse(Request.QueryString["ExamID"]); }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Request.UrlReferrer != null)
            {
                hlReturn.NavigateUrl = Request.UrlReferrer.ToString();
            }
            DataRow setting = Setting(ExamId);
            if (setting == null)
            {
                lblExamInfo.Text = "没有该考试的设置，无法进行考试！";
                btnStart.Visible = false;
                return;
            }
            lblExamName.Text = setting["ExamName"].ToString();
            lblExamInfo.Text = "及格分数：" + setting["PassMark"] + "  考试时长：" + setting["ExamTime"] + "分钟"
                + (setting["IsCanRetry"].ToString() == "1" ? "  该考试允许重考" + setting["ReExam"] + "次" : "  该考试不允许重考");
            string refusal = CanStart(setting, AchievementBFL.Instance.FindExamMsg(SysAccess.UserId, ExamId, ExamType).Tables[0]);
            if (refusal != "")
            {
                lblMark.Text = refusal;
                btnStart.Visible = false;
            }
        }
    }

    /// <summary>
    /// 不能开考的原因：设置本身、已通过、不许重考或重考次数已满（空则可以）；marks 为考生在该考试中的成绩行（FindExamMsg）
    /// </summary>
    private string CanStart(DataRow setting, DataTable marks)
    {
        string refusal = Refusal(setting);
        // Any refusal from the subclass wins. With no mark row, or with the last sitting
        // unfinished (IsCurrentFinish not "1"), no further limit applies, so the user may start or
        // resume.
        if (refusal != "" || marks.Rows.Count == 0 || marks.Rows[0]["IsCurrentFinish"].ToString() != "1")
        {
            return refusal;
        }
        if (marks.Rows[0]["IsPass"].ToString() == "1")
        {
            return "该考试您已通过！不能再次参加考试！";
        }
        if (setting["IsCanRetry"].ToString() != "1")
        {
            return "该考试不允许重复考试！您已经考过试了！";
        }
        // Example: with ReExam 2, a ReExamTime of 2 is refused. A ReExamTime of 1 allows one more
        // sitting, after which btnStart_Click raises it to 2.
        if (int.Parse(marks.Rows[0]["ReExamTime"].ToString()) >= int.Parse(setting["ReExam"].ToString()))
        {
            return "该考试允许重复考试的次数是" + setting["ReExam"] + "次！您已经考过试了！";
        }
        return "";
    }

    protected void btnStart_Click(object sender, EventArgs e)
    {
        DataRow setting = Setting(ExamId);
        DataTable marks = AchievementBFL.Instance.FindExamMsg(SysAccess.UserId, ExamId, ExamType).Tables[0];
        // Repeats the Page_Load check against freshly read mark rows, so a start is refused even
        // when the button was rendered earlier.
        string refusal = CanStart(setting, marks);
        if (refusal != "")
        {
            Js.InfoArtMsg(this, refusal);
            return;
        }
        UserExamMark em = new UserExamMark();
        em.UserID = SysAccess.UserId;
        em.ExamID = ExamId;
        em.Type = ExamType;
        // The mark stays -1 until btnEnd_Click writes the real score. IsPass starts at 2, the same
        // value btnEnd_Click writes for a failed sitting.
        em.ExamMark = -1;
        em.ExamTime = DateTime.Now;
        em.IsPass = 2;
        em.LastWriteTime = DateTime.Now;
        UserAnswer ua = new UserAnswer();
        ua.UserID = SysAccess.UserId;
        ua.ExamNameID = ExamId;
        ua.Type = ExamType;
        ua.Answer = "";
        List<int> questions = new List<int>();
        if (marks.Rows.Count > 0)
        {
            // Carries over the existing row's ID, state and retake count, so UpdateAchievement
            // rewrites that row instead of adding a second one.
            em.ID = Convert.ToInt32(marks.Rows[0]["ID"]);
            em.state = Convert.ToInt32(marks.Rows[0]["state"]);
            em.ReExamTime = Convert.ToInt32(marks.Rows[0]["ReExamTime"]);
            if (marks.Rows[0]["IsCurrentFinish"].ToString() == "1")
            {
                // 重考：清除上次的答卷
                em.ReExamTime++;
                // The previous paper's answers are removed, and questions stays empty, so a fresh
                // paper is drawn below.
                AchievementBFL.Instance.DeleteAchievement(ua);
            }
            else
            {
                // 继续未交卷的考试
                foreach (DataRow row in AchievementBFL.Instance.GetExamAnswerThemaId(ExamId, SysAccess.UserId, ExamType).Tables[0].Rows)
                {
                    // Resuming keeps the saved question IDs in the order the answer rows return,
                    // and no new answer rows are inserted for them.
                    questions.Add(Convert.ToInt32(row["ThemaID"]));
                }
            }
            AchievementBFL.Instance.UpdateAchievement(em);
        }
        else
        {
            // A first sitting adds a mark row and keeps the ID it returns.
            em.ID = AchievementBFL.Instance.AddAchievement(em);
        }
        if (questions.Count == 0)
        {
            // Reached on a first sitting, on a retake, or on a resume that found no answer rows.
            questions = Draw(setting);
            if (questions.Count == 0)
            {
                Js.InfoArtMsg(this, "该考试没有试题，无法进行考试！");
                return;
            }
            foreach (int themaId in questions)
            {
                ua.ThemaID = themaId;
                // Adds one blank answer row per drawn question; btnEnd_Click later fills these
                // rows through ModifyAnswer.
                AchievementBFL.Instance.InsertAnswer(ua);
            }
        }
        // btnEnd_Click passes this ID to Modify as the row to score.
        ViewState["MarkID"] = em.ID;
        ExamPaper1.BindQuestions(questions.ToArray());
        btnStart.Visible = false;
        btnEnd.Visible = true;
        int minutes = Convert.ToInt32(setting["ExamTime"]);
        // Example: ExamTime 90 schedules a click on the end button after 5,400,000 ms. Clearing
        // onclick first drops the button's client handler, so the click posts back at once. A time
        // of zero or less sets no timer.
        if (minutes > 0)
        {
            // 考试时间到即交卷
            Js.RegisterStartupScript(this, "setTimeout(function(){var b=document.getElementById('" + btnEnd.ClientID + "');b.onclick=null;b.click();}, " + minutes * 60000 + ");");
        }
    }

    /// <summary>
    /// 出题：统一考题（SetType 2）取 SameQuestion，否则按各科目各题型各难度的题数随机抽取
    /// </summary>
    private List<int> Draw(DataRow setting)
    {
        List<int> ids = new List<int>();
        // With SetType "2", every taker gets the same stored question list, and CourseCounts is
        // not called.
        if (setting["SetType"].ToString() == "2")
        {
            foreach (DataRow row in AchievementBFL.Instance.GetSameQuestionDataSet("Type=" + ExamType + " and ExamNameID=" + ExamId).Tables[0].Rows)
            {
                ids.Add(Convert.ToInt32(row["ThemaID"]));
            }
            return ids;
        }
        string[] types = { "Radio", "Check", "Opinions", "Answer", "Cloze" };
        string[] levels = { "Easy", "Commonly", "Hard" };
        foreach (DataRow row in CourseCounts(ExamId, setting))
        {
            for (int t = 0; t < types.Length; t++)
            {
                for (int d = 0; d < levels.Length; d++)
                {
                    // Each column name joins a type and a level, for example "CheckHard". With a
                    // value of 4, ExamMessage is asked for 4 questions of type code 2 and
                    // difficulty code 3 from that row's course.
                    int count = Convert.ToInt32(row[types[t] + levels[d]]);
                    if (count > 0)
                    {
                        ids.AddRange(AchievementBFL.Instance.ExamMessage(Convert.ToInt32(row["CourseID"]), count, t + 1, d + 1));
                    }
                }
            }
        }
        return ids;
    }

    protected void btnEnd_Click(object sender, EventArgs e)
    {
        DataRow setting = Setting(ExamId);
        bool byType = setting["SetMarkType"].ToString() == "2";
        DataTable typeMarks = AchievementBFL.Instance.SelectSetMark(ExamId, ExamType).Tables[0];
        int right = 0, mark = 0;
        bool essay = false;
        UserAnswer ua = new UserAnswer();
        ua.UserID = SysAccess.UserId;
        ua.ExamNameID = ExamId;
        ua.Type = ExamType;
        // The three arrays are read by the same index, so they must have equal length and the same
        // order.
        int[] questions = ExamPaper1.Questions, types = ExamPaper1.Types;
        string[] answers = ExamPaper1.Answers;
        for (int i = 0; i < questions.Length; i++)
        {
            ua.ThemaID = questions[i];
            ua.Answer = answers[i];
            AchievementBFL.Instance.ModifyAnswer(ua);
            // Essay answers (type 4) are saved but never counted as right. The essay flag only
            // changes the closing message.
            essay |= types[i] == 4;
            if (types[i] != 4 && UserControls_ExamPaper.IsRight(ua.ThemaID, ua.Answer))
            {
                right++;
                if (byType)
                {
                    // Only the first row of typeMarks is used, with one column per type in type
                    // order. A right answer of type 3 therefore adds the value in column 2.
                    mark += Convert.ToInt32(typeMarks.Rows[0][types[i] - 1]);
                }
            }
        }
        if (!byType)
        {
            // Example: 7 right out of 12 questions gives 700 / 12 = 58 by integer division. Essay
            // questions count in the divisor even though they can never be right.
            mark = right * 100 / questions.Length;
        }
        bool passed = mark >= Convert.ToInt32(setting["PassMark"]);
        // Writes the score to the row started in btnStart_Click, with 1 for a pass and 2
        // otherwise.
        AchievementBFL.Instance.Modify((int)ViewState["MarkID"], mark, passed ? 1 : 2);
        lblMark.Text = "考试结束！您的得分：" + mark + (essay ? "（不包括问答题）" : "");
        ExamPaper1.Visible = false;
        btnEnd.Visible = false;
        // Subclass hook, called only after the mark has been stored.
        Finished(passed);
    }
}

/*
 * Plan exam page, built on the ExamSittingPage hooks. It reads the plan exam setting, takes
 * per-subject question counts from the plan rows keyed by ExamNameID, stores marks as type 2 and
 * refuses entry unless State is 1.
 */
using System.Data;
using LMS.BFL;

/// <summary>
/// 参加计划考试（?ExamID=计划考试设置 PlanExamSet 的 ExamID，即计划中考试活动的 ActivityID）：计划活动页（PersonalActivity）的考试活动由此进入。
/// 随机出题按计划考试各科目的题数（PlanExamJoinTable），成绩为考试类别 2。
/// </summary>
public class Exam_OnLineExamPlan : ExamSittingPage
{
    protected override int ExamType
    {
        get { return 2; }
    }

    protected override DataRow Setting(int examId)
    {
        DataTable dt = ExemOptionsSettingBFL.Instance.GetPlanExamSetDS("ExamID=" + examId).Tables[0];
        return dt.Rows.Count > 0 ? dt.Rows[0] : null;
    }

    protected override DataRowCollection CourseCounts(int examId, DataRow setting)
    {
        return ExemOptionsSettingBFL.Instance.GetPlanExemSetDS("ExamNameID=" + examId).Tables[0].Rows;
    }

    protected override string Refusal(DataRow setting)
    {
        // An empty string lets the candidate in. Any other State, including an empty one, gives
        // the refusal text.
        return setting["State"].ToString() == "1" ? "" : "对不起！目前考试停用！";
    }
}

/*
 * Ability exam page, built on the ExamSittingPage hooks. The setting row doubles as the source of
 * question counts, and marks are stored as type 3. A pass with strAbleID asks AbilityAchieveBFL
 * whether the whole ability is now reached.
 */
using System.Data;
using LMS.BFL;

/// <summary>
/// 参加能力考试（?ExamID=能力考试设置 AbilitiesExamSet 的 ExamID&amp;strAbleID=能力&amp;CourseID=）：JoinAbleExamLFRM 与 EnterLicense 由此进入。
/// 随机出题按考试设置本身的课程与题数，成绩为考试类别 3；通过后该能力的各门考试都已通过时，记为已达到该能力（AbilityAchieve）。
/// </summary>
public class Exam_OnLineExamAble : ExamSittingPage
{
    protected override int ExamType
    {
        get { return 3; }
    }

    protected override DataRow Setting(int examId)
    {
        DataTable dt = ExemOptionsSettingBFL.Instance.GetEnableExemSetDS("ExamID=" + examId).Tables[0];
        // Returns null when no enabled setting has this ExamID; if several match, the first row
        // wins.
        return dt.Rows.Count > 0 ? dt.Rows[0] : null;
    }

    protected override DataRowCollection CourseCounts(int examId, DataRow setting)
    {
        return setting.Table.Rows;
    }

    protected override void Finished(bool passed)
    {
        // Without strAbleID, a pass records only the mark. A non-numeric strAbleID makes int.Parse
        // throw.
        if (passed && Request.QueryString["strAbleID"] != null)
        {
            AbilityAchieveBFL.Instance.CheckAndInsertAbilityByExam(SysAccess.UserId, int.Parse(Request.QueryString["strAbleID"]));
        }
    }
}

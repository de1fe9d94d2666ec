/*
 * Records in AbilityAchieve whether a user has reached an ability. State 1 means reached, and rows
 * with Deleted set are ignored. Two checks lead to the same Achieve step. One compares a
 * caller-supplied count of finished courses with the ability's undeleted courses. The other looks
 * for any ability exam of the ability's courses that the user has not passed as a type 3 mark.
 */
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 能力达成
    /// </summary>
    public class AbilityAchieveBFL
    {
        public static readonly AbilityAchieveBFL Instance = new AbilityAchieveBFL();

        /// <summary>
        /// 用户该能力的达成记录条数
        /// </summary>
        public int CheckA(string userId, int abilityId)
        {
            return SqlHelper.Count("SELECT COUNT(*) FROM AbilityAchieve WHERE UserID=@u AND AbilityID=@a AND Deleted=0",
                SqlHelper.P("@u", userId), SqlHelper.P("@a", abilityId));
        }

        /// <summary>
        /// 添加能力达成记录
        /// </summary>
        public void AddAbilityAchieve(AbilityAchieve model)
        {
            // Every column comes from the model, including LastWriteTime, so the caller must fill
            // it.
            SqlHelper.Execute("INSERT INTO AbilityAchieve (UserID, AbilityID, State, Deleted, Remark, LastWriteTime) VALUES (@u, @a, @s, @d, @r, @t)",
                SqlHelper.P("@u", model.UserID), SqlHelper.P("@a", model.AbilityID), SqlHelper.P("@s", model.State),
                SqlHelper.P("@d", model.Deleted), SqlHelper.P("@r", model.Remark), SqlHelper.P("@t", model.LastWriteTime));
        }

        /// <summary>
        /// 用户已达到该能力的记录条数（大于 0 为已获得）
        /// </summary>
        public int CheckAbilityYHD(string userId, int abilityId)
        {
            return SqlHelper.Count("SELECT COUNT(*) FROM AbilityAchieve WHERE UserID=@u AND AbilityID=@a AND State=1 AND Deleted=0",
                SqlHelper.P("@u", userId), SqlHelper.P("@a", abilityId));
        }

        /// <summary>
        /// 无需考试的课程：修满学时的课程数达到该能力（课程组）的课程总数时，记为已达到该能力
        /// </summary>
        public void CheckAndInsertAbilityWithoutExam(string userId, int abilityId, int qualifiedCourseCount)
        {
            // Counts the ability's courses through AbilityCourse, skipping deleted courses.
            int total = SqlHelper.Count("SELECT COUNT(*) FROM AbilityCourse ac INNER JOIN Course c ON c.CourseID=ac.CourseID WHERE ac.AbilityID=@a AND c.Deleted=0",
                SqlHelper.P("@a", abilityId));
            // Reached once the caller's count reaches the total; for example, 3 qualified of 3
            // courses achieves, 2 of 3 returns. An ability with no undeleted course gives a total
            // of 0, so any count achieves.
            if (qualifiedCourseCount < total)
            {
                return;
            }
            Achieve(userId, abilityId);
        }

        /// <summary>
        /// 通过能力考试后：该能力各课程的能力考试都已通过时，记为已达到该能力
        /// </summary>
        public void CheckAndInsertAbilityByExam(string userId, int abilityId)
        {
            // Counts the ability's exams that have no passing type 3 mark for this user; 0 means
            // all are passed. An ability whose courses have no ability exam also gives 0 and is
            // recorded as reached.
            if (SqlHelper.Count("SELECT COUNT(*) FROM AbilityCourse ac INNER JOIN AbilitiesExamSet s ON s.CourseID=ac.CourseID WHERE ac.AbilityID=@a"
                + " AND NOT EXISTS (SELECT 1 FROM UserExamMark m WHERE m.ExamID=s.ExamID AND m.Type=3 AND m.UserID=@u AND m.IsPass=1)",
                SqlHelper.P("@u", userId), SqlHelper.P("@a", abilityId)) == 0)
            {
                Achieve(userId, abilityId);
            }
        }

        /// <summary>
        /// 记用户已达到该能力（State 1）：改写已有的达成记录，没有则新增
        /// </summary>
        private void Achieve(string userId, int abilityId)
        {
            // Tries the update first. A count of 0 from Execute leads to inserting a new live row
            // with State 1 and an empty Remark.
            if (SqlHelper.Execute("UPDATE AbilityAchieve SET State=1, LastWriteTime=NOW() WHERE UserID=@u AND AbilityID=@a AND Deleted=0",
                SqlHelper.P("@u", userId), SqlHelper.P("@a", abilityId)) == 0)
            {
                SqlHelper.Execute("INSERT INTO AbilityAchieve (UserID, AbilityID, State, Deleted, Remark) VALUES (@u, @a, 1, 0, '')",
                    SqlHelper.P("@u", userId), SqlHelper.P("@a", abilityId));
            }
        }
    }
}

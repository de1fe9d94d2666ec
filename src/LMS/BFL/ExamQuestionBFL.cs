/*
 * Works with the question bank: questions live in ExamQuestion, their options in ExamOptions
 * linked by ThemaID, and examinees' answers in UserAnswer. Adding a question inserts it first and
 * uses the returned ThemaID for each option row. Updating uses option IDs read by
 * GetExamQuestionAnswer in OptionID order and matches them to the new options by position. The
 * answer-review queries share one private join of UserAnswer with ExamQuestion and differ only in
 * an extra filter, while SelectUserResume goes through the course-exam settings to find answers by
 * course.
 */
using System;
using System.Collections.Generic;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 题库
    /// </summary>
    public class ExamQuestionBFL
    {
        public static readonly ExamQuestionBFL Instance = new ExamQuestionBFL();

        /// <summary>
        /// 试题列表：表别名 a，strWhere 以 " and ..." 接在最后（可带 order by）
        /// </summary>
        public IList<ExamQuestion> GetExamQuestionList(string strWhere)
        {
            // Conditions in strWhere must refer to columns through the alias a. Any ORDER BY it
            // carries comes after the 1=1 condition.
            return SqlHelper.List<ExamQuestion>("SELECT a.* FROM ExamQuestion a WHERE 1=1" + strWhere);
        }

        /// <summary>
        /// 课程（CourseID、Name、State），strWhere 为条件本身（空则全部）
        /// </summary>
        public System.Data.DataSet GetCourseID(string strWhere)
        {
            string sql = "SELECT CourseID, Name, State FROM Course";
            // A whitespace-only filter counts as empty and returns every course.
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("Course", sql);
        }

        /// <summary>
        /// 新增试题及其选项，返回新试题的 ThemaID
        /// </summary>
        public int AddExamQuestion(ExamQuestion model, ExamOptions[] options)
        {
            // model.ThemaID is not used here. The ID the insert returns is what the option rows
            // below are keyed on, so options cannot be written before this statement.
            int themaId = SqlHelper.Insert("INSERT INTO ExamQuestion (CourseID, Type, Question, Answer, Difficulty, State, Mark, Parse, Remark, CreateTime, LastWriteTime)"
                + " VALUES (@CourseID, @Type, @Question, @Answer, @Difficulty, @State, @Mark, @Parse, @Remark, @CreateTime, @LastWriteTime)",
                SqlHelper.P("@CourseID", model.CourseID), SqlHelper.P("@Type", model.Type), SqlHelper.P("@Question", model.Question),
                SqlHelper.P("@Answer", model.Answer), SqlHelper.P("@Difficulty", model.Difficulty), SqlHelper.P("@State", model.State),
                SqlHelper.P("@Mark", model.Mark), SqlHelper.P("@Parse", model.Parse), SqlHelper.P("@Remark", model.Remark),
                SqlHelper.P("@CreateTime", model.CreateTime), SqlHelper.P("@LastWriteTime", model.LastWriteTime));
            // An empty array adds the question with no option rows. Each option's own ThemaID is
            // ignored in favour of the new one.
            foreach (ExamOptions option in options)
            {
                SqlHelper.Execute("INSERT INTO ExamOptions (ThemaID, Content, OptionType, LastWriteTime) VALUES (@ThemaID, @Content, @OptionType, @LastWriteTime)",
                    SqlHelper.P("@ThemaID", themaId), SqlHelper.P("@Content", option.Content), SqlHelper.P("@OptionType", option.OptionType),
                    SqlHelper.P("@LastWriteTime", option.LastWriteTime));
            }
            return themaId;
        }

        /// <summary>
        /// 修改试题及其选项，optionIds 为 GetExamQuestionAnswer 读出的 OptionID（与选项同序）
        /// </summary>
        public void UpdateExamQuestion(ExamQuestion model, ExamOptions[] options, int[] optionIds)
        {
            SqlHelper.Execute("UPDATE ExamQuestion SET CourseID=@CourseID, Type=@Type, Question=@Question, Answer=@Answer, Difficulty=@Difficulty,"
                + " State=@State, Mark=@Mark, Parse=@Parse, Remark=@Remark, LastWriteTime=@LastWriteTime WHERE ThemaID=@ThemaID",
                SqlHelper.P("@CourseID", model.CourseID), SqlHelper.P("@Type", model.Type), SqlHelper.P("@Question", model.Question),
                SqlHelper.P("@Answer", model.Answer), SqlHelper.P("@Difficulty", model.Difficulty), SqlHelper.P("@State", model.State),
                SqlHelper.P("@Mark", model.Mark), SqlHelper.P("@Parse", model.Parse), SqlHelper.P("@Remark", model.Remark),
                SqlHelper.P("@LastWriteTime", model.LastWriteTime), SqlHelper.P("@ThemaID", model.ThemaID));
            // Options and IDs are paired by index, and the loop stops at the shorter array. With 4
            // options and 3 IDs, only the first 3 options are written and the fourth is dropped.
            // No option rows are ever added or removed here.
            for (int i = 0; i < options.Length && i < optionIds.Length; i++)
            {
                SqlHelper.Execute("UPDATE ExamOptions SET Content=@Content, OptionType=@OptionType, LastWriteTime=@LastWriteTime WHERE OptionID=@OptionID",
                    SqlHelper.P("@Content", options[i].Content), SqlHelper.P("@OptionType", options[i].OptionType),
                    SqlHelper.P("@LastWriteTime", options[i].LastWriteTime), SqlHelper.P("@OptionID", optionIds[i]));
            }
        }

        /// <summary>
        /// 试题连同选项，每个选项一行（按 OptionID）
        /// </summary>
        public System.Data.DataSet GetExamQuestionAnswer(int themaId)
        {
            // The INNER JOIN means a question with no option rows yields no rows at all. Ordering
            // by OptionID gives the order UpdateExamQuestion expects for its optionIds.
            return SqlHelper.Query("ExamQuestion", "SELECT o.OptionID, q.ThemaID, q.CourseID, q.Type, q.Question, q.Difficulty, q.State, q.Mark, q.Parse, q.Remark, q.Answer,"
                + " o.Content, o.OptionType FROM ExamQuestion q INNER JOIN ExamOptions o ON o.ThemaID=q.ThemaID WHERE q.ThemaID=@ThemaID ORDER BY o.OptionID",
                SqlHelper.P("@ThemaID", themaId));
        }

        /// <summary>
        /// 考生在单独考试（类别 4）中对一道题的答案，没有则为 null
        /// </summary>
        public UserAnswer GetUserAnswer(string examId, string themaId, string userId)
        {
            // Type=4 fixes the exam category, so answers given in other kinds of exam are never
            // returned here.
            return SqlHelper.Model<UserAnswer>("SELECT * FROM UserAnswer WHERE ExamNameID=@e AND ThemaID=@q AND UserID=@u AND Type=4",
                SqlHelper.P("@e", examId), SqlHelper.P("@q", themaId), SqlHelper.P("@u", userId));
        }

        /// <summary>
        /// 删除试题及其选项
        /// </summary>
        public void DeleteExamQuestion(int themaId)
        {
            // The options are deleted first, while the question row they refer to still exists.
            SqlHelper.Execute("DELETE FROM ExamOptions WHERE ThemaID=@ThemaID", SqlHelper.P("@ThemaID", themaId));
            SqlHelper.Execute("DELETE FROM ExamQuestion WHERE ThemaID=@ThemaID", SqlHelper.P("@ThemaID", themaId));
        }

        /// <summary>
        /// 做错的试题（ThemaID 以逗号分隔），按所给顺序：ThemaID、Question、Type、CourseID
        /// </summary>
        public System.Data.DataSet SelectUserCourse(string themaIds)
        {
            // FIND_IN_SET both filters and orders: for "12,5,9" the rows come back as 12, 5, 9.
            // The whole list is bound as one string, so the entries must be separated by bare
            // commas; an entry with a space, such as " 5", matches nothing.
            return SqlHelper.Query("ExamQuestion", "SELECT ThemaID, Question, Type, CourseID FROM ExamQuestion WHERE FIND_IN_SET(ThemaID, @q) ORDER BY FIND_IN_SET(ThemaID, @q)",
                SqlHelper.P("@q", themaIds));
        }

        /// <summary>
        /// 答卷复查行，按出题顺序：ThemaID、ID（答案行）、Question、Type、UserAnswer、RightAnswer、Mark（问答题得分）、CourseID、ExamNameID；
        /// filter 以 " AND ..." 接在条件后。每次开考都删去上次的答案，答案表只有最近一场的，开考时间（examTime）不必再筛
        /// </summary>
        private static System.Data.DataSet Resume(string userId, int examId, int type, string filter)
        {
            // filter goes after the type condition and before ORDER BY a.ID, so it must start with
            // " AND". The INNER JOIN drops answers whose question no longer exists in
            // ExamQuestion.
            return SqlHelper.Query("UserAnswer", "SELECT a.ThemaID, a.ID, q.Question, q.Type, a.Answer AS UserAnswer, q.Answer AS RightAnswer, a.Mark, q.CourseID, a.ExamNameID"
                + " FROM UserAnswer a INNER JOIN ExamQuestion q ON q.ThemaID=a.ThemaID"
                + " WHERE a.UserID=@u AND a.ExamNameID=@e AND a.Type=@t" + filter + " ORDER BY a.ID",
                SqlHelper.P("@u", userId), SqlHelper.P("@e", examId), SqlHelper.P("@t", type));
        }

        /// <summary>
        /// 计划、能力、单独考试（type 2|3|4）的答卷复查行
        /// </summary>
        public System.Data.DataSet SelectUserAloneResume(string userId, int examId, DateTime examTime, int type)
        {
            // examTime is not used; the rows depend only on the user, the exam and the category.
            return Resume(userId, examId, type, "");
        }

        /// <summary>
        /// 课程考试（type 1）的答卷复查行
        /// </summary>
        public System.Data.DataSet SelectUserElectiveResume(string userId, int examId, DateTime examTime, int type)
        {
            // This is identical to SelectUserAloneResume: both pass no extra filter, and both
            // ignore examTime.
            return Resume(userId, examId, type, "");
        }

        /// <summary>
        /// 答卷中的问答题（阅卷用）
        /// </summary>
        public System.Data.DataSet SelectUserAllResume(string userId, int examId, DateTime examTime, int type)
        {
            // The filter is on q.Type, which is the question's type, not on a.Type, which is the
            // exam category.
            return Resume(userId, examId, type, " AND q.Type=4");
        }

        /// <summary>
        /// 考生在课程考试中的单选、多选、判断题答卷（复查页只显示这三种题型），列同 Resume
        /// </summary>
        public System.Data.DataSet SelectUserResume(string userId, int courseId)
        {
            // Unlike Resume, this is not limited to one exam. It matches the answers of every
            // course exam (a.Type=1) whose setting names courseId. q.Type<=3 keeps only question
            // types 1 to 3.
            return SqlHelper.Query("UserAnswer", "SELECT a.ThemaID, a.ID, q.Question, q.Type, a.Answer AS UserAnswer, q.Answer AS RightAnswer, a.Mark, q.CourseID, a.ExamNameID"
                + " FROM UserAnswer a INNER JOIN ExamQuestion q ON q.ThemaID=a.ThemaID INNER JOIN ExemOptionsSetting s ON s.ExamID=a.ExamNameID"
                + " WHERE a.UserID=@u AND a.Type=1 AND s.CourseID=@c AND q.Type<=3 ORDER BY a.ID",
                SqlHelper.P("@u", userId), SqlHelper.P("@c", courseId));
        }

        /// <summary>
        /// 试题及其选项，每个选项一行（A..H）：ThemaID、Question、Type、Answer、Content、OptionType
        /// </summary>
        public System.Data.DataSet FindQuestion(int themaId)
        {
            // This delegates to AchievementBFL, so the columns and the option order are decided
            // there.
            return AchievementBFL.Instance.FindQuestion(themaId);
        }

        /// <summary>
        /// 问答题的参考答案：其选项行的 Content
        /// </summary>
        public System.Data.DataSet SelectRightAnswer(int themaId)
        {
            // The question's type is not checked, so the options of any question are returned.
            return SqlHelper.Query("ExamOptions", "SELECT Content FROM ExamOptions WHERE ThemaID=@ThemaID ORDER BY OptionID", SqlHelper.P("@ThemaID", themaId));
        }
    }
}

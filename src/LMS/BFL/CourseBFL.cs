/*
 * Handles Course rows: lookups, filtered lists, paging, insert and update through one parameter
 * builder, soft delete, and state changes. It also counts a course's courseware and exam settings,
 * lists its attachments and the users who logged study time, and passes course type requests on to
 * CourseTypeBFL. Delete and state changes stamp LastWriteTime with the database clock, while
 * insert and update write the model's own value.
 */
using System.Collections.Generic;
using System.Data;
using LMS.DAL;
using LMS.Model;
using MySqlConnector;

namespace LMS.BFL
{
    /// <summary>
    /// 课程
    /// </summary>
    public class CourseBFL
    {
        public static readonly CourseBFL Instance = new CourseBFL();

        public Course GetCourse(int courseId)
        {
            return SqlHelper.Model<Course>("SELECT * FROM Course WHERE CourseID=@id", SqlHelper.P("@id", courseId));
        }

        /// <summary>
        /// 课程列表，strWhere 以 " and ..." 接在条件后
        /// </summary>
        public IList<Course> GetCourseList(string strWhere)
        {
            // No space follows 1=1, so strWhere must begin with one; no ORDER BY is applied.
            return SqlHelper.List<Course>("SELECT * FROM Course WHERE 1=1" + strWhere);
        }

        /// <summary>
        /// strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetCourseDS(string strWhere)
        {
            string sql = "SELECT * FROM Course";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("Course", sql);
        }

        /// <summary>
        /// 分页的课程（新的在前）：total 为符合条件的数目，totalNotDeleted 为未删除课程的总数
        /// </summary>
        public DataTable GetCoursePageList(string strWhere, int pageSize, int pageIndex, out int total, out int totalNotDeleted)
        {
            // A page index below 1 is treated as page 1, so the LIMIT offset starts at 0 instead
            // of going negative.
            if (pageIndex < 1)
            {
                pageIndex = 1;
            }
            // Uses the same filter as the page query, so total matches the rows being paged.
            total = SqlHelper.Count("SELECT COUNT(*) FROM Course WHERE 1=1" + strWhere);
            // Ignores strWhere and counts every course with Deleted=0.
            totalNotDeleted = SqlHelper.Count("SELECT COUNT(*) FROM Course WHERE Deleted=0");
            // The offset is (pageIndex - 1) * pageSize. For example, page 3 with 20 rows per page
            // skips 40 rows and returns rows 41 to 60, ordered by descending CourseID.
            return SqlHelper.Query("Course", "SELECT * FROM Course WHERE 1=1" + strWhere + " ORDER BY CourseID DESC LIMIT @skip, @size",
                SqlHelper.P("@skip", (pageIndex - 1) * pageSize), SqlHelper.P("@size", pageSize)).Tables[0];
        }

        public int AddCourseReturnId(Course model)
        {
            return SqlHelper.Insert("INSERT INTO Course (TypeID, Name, Descrip, Minutes, Cost, Point, Credit, IsCanApply, IsMustExam, State, Remark, PhotoPath, Deleted, LastWriteTime)"
                + " VALUES (@TypeID, @Name, @Descrip, @Minutes, @Cost, @Point, @Credit, @IsCanApply, @IsMustExam, @State, @Remark, @PhotoPath, @Deleted, @LastWriteTime)",
                Params(model));
        }

        public void UpdateCourse(Course model)
        {
            // Copies the shared parameters into a list, so @CourseID can be added for the WHERE
            // clause without changing Params.
            List<MySqlParameter> ps = new List<MySqlParameter>(Params(model));
            ps.Add(SqlHelper.P("@CourseID", model.CourseID));
            SqlHelper.Execute("UPDATE Course SET TypeID=@TypeID, Name=@Name, Descrip=@Descrip, Minutes=@Minutes, Cost=@Cost, Point=@Point, Credit=@Credit,"
                + " IsCanApply=@IsCanApply, IsMustExam=@IsMustExam, State=@State, Remark=@Remark, PhotoPath=@PhotoPath, Deleted=@Deleted, LastWriteTime=@LastWriteTime"
                + " WHERE CourseID=@CourseID", ps.ToArray());
        }

        private static MySqlParameter[] Params(Course model)
        {
            // Null numeric fields become 0, so a course with no Minutes stores 0 and a null State
            // stores 0, the stopped state. LastWriteTime is passed through unchanged.
            return new MySqlParameter[]
            {
                SqlHelper.P("@TypeID", model.TypeID), SqlHelper.P("@Name", model.Name), SqlHelper.P("@Descrip", model.Descrip),
                SqlHelper.P("@Minutes", model.Minutes ?? 0), SqlHelper.P("@Cost", model.Cost ?? 0), SqlHelper.P("@Point", model.Point ?? 0),
                SqlHelper.P("@Credit", model.Credit ?? 0), SqlHelper.P("@IsCanApply", model.IsCanApply ?? 0), SqlHelper.P("@IsMustExam", model.IsMustExam ?? 0),
                SqlHelper.P("@State", model.State ?? 0), SqlHelper.P("@Remark", model.Remark), SqlHelper.P("@PhotoPath", model.PhotoPath),
                SqlHelper.P("@Deleted", model.Deleted ?? 0), SqlHelper.P("@LastWriteTime", model.LastWriteTime)
            };
        }

        /// <summary>
        /// 删除只置 Deleted=1
        /// </summary>
        public void DeleteCourse(int courseId)
        {
            // The row stays in the table, so lists that must hide it filter on Deleted=0.
            SqlHelper.Execute("UPDATE Course SET Deleted=1, LastWriteTime=NOW() WHERE CourseID=@id", SqlHelper.P("@id", courseId));
        }

        /// <summary>
        /// 1 启用，0 停用
        /// </summary>
        public void UpdateCourseState(int courseId, int state)
        {
            // Only State and LastWriteTime change; state is written as given.
            SqlHelper.Execute("UPDATE Course SET State=@State, LastWriteTime=NOW() WHERE CourseID=@id", SqlHelper.P("@State", state), SqlHelper.P("@id", courseId));
        }

        /// <summary>
        /// 课程的附件（课件）数
        /// </summary>
        public int GetAdjunctCountByCourseID(string courseId)
        {
            return SqlHelper.Count("SELECT COUNT(*) FROM CourseAdjunct WHERE CourseID=@id", SqlHelper.P("@id", courseId));
        }

        /// <summary>
        /// 课程的考试设置数
        /// </summary>
        public int CheckExamSetExist(int courseId)
        {
            // A value above 0 means at least one exam setting exists; ApplyCourseBFL's ExamID
            // column picks the smallest one.
            return SqlHelper.Count("SELECT COUNT(*) FROM ExemOptionsSetting WHERE CourseID=@id", SqlHelper.P("@id", courseId));
        }

        /// <summary>
        /// 未删除的课程类别（条件只以 "" 调用）
        /// </summary>
        public DataSet GetCourseTypeDS(string strWhere)
        {
            // Forwards to CourseTypeBFL, so that class decides how strWhere is applied.
            return CourseTypeBFL.Instance.GetCourseTypeDS(strWhere);
        }

        public IList<CourseType> GetCourseTypeList(string strWhere)
        {
            return CourseTypeBFL.Instance.GetCourseTypeList(strWhere);
        }

        /// <summary>
        /// 课程的附件
        /// </summary>
        public DataSet GetCourseAdjunct(string courseId)
        {
            // Reads the same table as CourseAdjunctBFL, but orders by ID only and ignores Sort.
            return SqlHelper.Query("CourseAdjunct", "SELECT * FROM CourseAdjunct WHERE CourseID=@id ORDER BY ID", SqlHelper.P("@id", courseId));
        }

        /// <summary>
        /// 学习过该课程（有学习时间）的用户，按首次学习的先后
        /// </summary>
        public System.Collections.ArrayList GetCourseStudyUserId(string courseId)
        {
            System.Collections.ArrayList list = new System.Collections.ArrayList();
            // GROUP BY gives one entry per user, and ORDER BY MIN(ID) sorts users by their
            // earliest LearnTime row. For example, rows 5 for A, 3 for B and 9 for A give B, then
            // A.
            foreach (DataRow r in SqlHelper.Query("LearnTime", "SELECT UserID FROM LearnTime WHERE CourseID=@c GROUP BY UserID ORDER BY MIN(ID)", SqlHelper.P("@c", courseId)).Tables[0].Rows)
            {
                list.Add(r["UserID"].ToString());
            }
            return list;
        }
    }
}

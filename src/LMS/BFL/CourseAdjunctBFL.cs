/*
 * Maintains course courseware rows in CourseAdjunct. Lists come back ordered by Sort and then ID,
 * either as a DataSet with a bare condition or as typed objects with an AND-prefixed condition.
 * The insert takes its text from Columns and its values from Parameters, which defaults Sort to 1
 * and LastWriteTime to now. The update binds the model's values without those defaults.
 */
using System.Collections.Generic;
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 课件
    /// </summary>
    public class CourseAdjunctBFL
    {
        public static readonly CourseAdjunctBFL Instance = new CourseAdjunctBFL();

        /// <summary>
        /// This holds the column list and the VALUES clause for the insert. FIleSize is spelled as
        /// the table column and the model property are.
        /// </summary>
        private const string Columns = "(CourseID, Sort, FileType, FileName, FilePath, FIleSize, LastWriteTime)"
            + " VALUES (@CourseID, @Sort, @FileType, @FileName, @FilePath, @FIleSize, @LastWriteTime)";

        public CourseAdjunct GetCourseAdjunct(int id)
        {
            return SqlHelper.Model<CourseAdjunct>("SELECT * FROM CourseAdjunct WHERE ID=@ID", SqlHelper.P("@ID", id));
        }

        /// <summary>
        /// strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetCourseAdjunctDS(string strWhere)
        {
            string sql = "SELECT * FROM CourseAdjunct";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            // Files are sorted by Sort; ID breaks ties between equal Sort values.
            return SqlHelper.Query("CourseAdjunct", sql + " ORDER BY Sort, ID");
        }

        /// <summary>
        /// strWhere 以 " and ..." 接在条件后
        /// </summary>
        public IList<CourseAdjunct> GetCourseAdjunctList(string strWhere)
        {
            // strWhere follows "1=1 ", so it starts with AND.
            return SqlHelper.List<CourseAdjunct>("SELECT * FROM CourseAdjunct WHERE 1=1 " + strWhere + " ORDER BY Sort, ID");
        }

        public void AddCourseAdjunct(CourseAdjunct model)
        {
            AddCourseAdjunctReturnID(model);
        }

        public int AddCourseAdjunctReturnID(CourseAdjunct model)
        {
            // Columns and Parameters must use the same parameter names, because one supplies the
            // text and the other the values.
            return SqlHelper.Insert("INSERT INTO CourseAdjunct " + Columns, Parameters(model));
        }

        public void UpdateCourseAdjunct(CourseAdjunct model)
        {
            // Unlike the insert, a null Sort or LastWriteTime is passed on as it is rather than
            // replaced with a default.
            SqlHelper.Execute("UPDATE CourseAdjunct SET CourseID=@CourseID, Sort=@Sort, FileType=@FileType, FileName=@FileName,"
                + " FilePath=@FilePath, FIleSize=@FIleSize, LastWriteTime=@LastWriteTime WHERE ID=@ID",
                SqlHelper.P("@ID", model.ID), SqlHelper.P("@CourseID", model.CourseID), SqlHelper.P("@Sort", model.Sort),
                SqlHelper.P("@FileType", model.FileType), SqlHelper.P("@FileName", model.FileName), SqlHelper.P("@FilePath", model.FilePath),
                SqlHelper.P("@FIleSize", model.FIleSize), SqlHelper.P("@LastWriteTime", model.LastWriteTime));
        }

        public void DeleteCourseAdjunct(int id)
        {
            SqlHelper.Execute("DELETE FROM CourseAdjunct WHERE ID=@ID", SqlHelper.P("@ID", id));
        }

        private static MySqlConnector.MySqlParameter[] Parameters(CourseAdjunct model)
        {
            return new MySqlConnector.MySqlParameter[]
            {
                SqlHelper.P("@CourseID", model.CourseID), SqlHelper.P("@Sort", model.Sort ?? 1), SqlHelper.P("@FileType", model.FileType),
                SqlHelper.P("@FileName", model.FileName), SqlHelper.P("@FilePath", model.FilePath), SqlHelper.P("@FIleSize", model.FIleSize),
                SqlHelper.P("@LastWriteTime", model.LastWriteTime ?? System.DateTime.Now)
            };
        }
    }
}

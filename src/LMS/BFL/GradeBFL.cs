/*
 * Reads and writes point levels in the Grade table, each method issuing one SQL statement through
 * SqlHelper. Lists come back ordered by Rank. The two "latest" queries give the highest Rank and
 * that level's HighLimit, and return 0 on an empty table. A caller can use these two values to
 * place a new level after the last one.
 */
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 积分等级：等级 Rank 从 1 起逐级加一，积分范围首尾相接
    /// </summary>
    public class GradeBFL
    {
        public static readonly GradeBFL Instance = new GradeBFL();

        public int AddGrade(Grade model)
        {
            return SqlHelper.Insert("INSERT INTO Grade (Name, ImageUrl, Rank, LowLimit, HighLimit) VALUES (@name, @img, @rank, @low, @high)",
                SqlHelper.P("@name", model.Name), SqlHelper.P("@img", model.ImageUrl), SqlHelper.P("@rank", model.Rank),
                SqlHelper.P("@low", model.LowLimit), SqlHelper.P("@high", model.HighLimit));
        }

        public void UpdateGrade(Grade model)
        {
            // Also stamps LastWriteTime from the database clock; rows are matched by ID, so an
            // unknown ID changes nothing.
            SqlHelper.Execute("UPDATE Grade SET Name=@name, ImageUrl=@img, Rank=@rank, LowLimit=@low, HighLimit=@high, LastWriteTime=NOW() WHERE ID=@id",
                SqlHelper.P("@name", model.Name), SqlHelper.P("@img", model.ImageUrl), SqlHelper.P("@rank", model.Rank),
                SqlHelper.P("@low", model.LowLimit), SqlHelper.P("@high", model.HighLimit), SqlHelper.P("@id", model.ID));
        }

        public void DeleteGrade(int id)
        {
            SqlHelper.Execute("DELETE FROM Grade WHERE ID=@id", SqlHelper.P("@id", id));
        }

        public Grade GetGrade(int id)
        {
            return SqlHelper.Model<Grade>("SELECT * FROM Grade WHERE ID=@id", SqlHelper.P("@id", id));
        }

        /// <summary>
        /// strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetGradeDS(string strWhere)
        {
            string sql = "SELECT * FROM Grade";
            // A null strWhere throws here; a blank or whitespace-only value returns every level.
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("Grade", sql + " ORDER BY Rank");
        }

        /// <summary>
        /// 按等级排列的分页列表：strWhere 以 " and ..." 接在条件后；recordCount 为总条数，pageCount 为页数
        /// </summary>
        public DataTable GetGradeList(string strWhere, int pageSize, int pageIndex, out int recordCount, out int pageCount)
        {
            // Unlike GetGradeDS, strWhere is appended straight after "WHERE 1=1", so it must start
            // with " and " or be empty; paging and both counts come from Knowledge_EBFL.PageList.
            return Knowledge_EBFL.PageList("Grade", "SELECT * FROM Grade WHERE 1=1" + strWhere + " ORDER BY Rank", pageSize, pageIndex, out recordCount, out pageCount);
        }

        /// <summary>
        /// 最高的等级，没有则为 0
        /// </summary>
        public int GetLatestGrade()
        {
            // MAX over an empty table gives NULL, which IFNULL turns into 0.
            return SqlHelper.Count("SELECT IFNULL(MAX(Rank), 0) FROM Grade");
        }

        /// <summary>
        /// 最高等级的积分上限，没有则为 0
        /// </summary>
        public int GetLatestGradeHighLimit()
        {
            // Takes HighLimit from the row with the largest Rank, and the outer IFNULL gives 0
            // when the subquery finds no row; for example, ranks 1..3 with level 3 spanning
            // 200..500 return 500.
            return SqlHelper.Count("SELECT IFNULL((SELECT HighLimit FROM Grade ORDER BY Rank DESC LIMIT 1), 0)");
        }
    }
}

/*
 * Reads and writes announcements in the Affiche table and also runs standalone summary queries
 * over courses, plans, licenses, exams, surveys, abilities and points. Each method sends one SQL
 * statement to static SqlHelper calls, binding values as parameters except strWhere, which is
 * appended as text. Announcement visibility turns on MatureTime: null means no expiry, the browse
 * queries hide rows whose MatureTime has passed, and the management queries show all of them.
 */
using System.Collections.Generic;
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 公告，以及管理首页的统计
    /// </summary>
    public class AfficheBFL
    {
        public static readonly AfficheBFL Instance = new AfficheBFL();

        /// <summary>
        /// 管理首页的七个统计数，每行一个，列 cont：
        /// 0 待审核课程申请，1 待审核计划申请，2 待审核执照申请，3 正在进行的考试，
        /// 4 正在进行的计划，5 需要阅卷的考试，6 正在进行的调查
        /// </summary>
        public DataSet SysNum()
        {
            // COUNT(*) without GROUP BY always yields a row, so the union gives seven rows keyed 0
            // to 6 even when counts are 0, and the final ORDER BY sorts the whole union. Row 1
            // counts only applications whose plan has State=1, is not deleted and has not ended.
            // Row 5 adds three subquery counts for mark Type 1, 2 and 4, each joined to its own
            // settings table and requiring ExamMark>=0, state=0 and Answer>0.
            string sql = "SELECT 0 AS n, COUNT(*) AS cont FROM ApplyCourse a INNER JOIN Course b ON b.CourseID=a.ApplyCourseID"
                + " WHERE a.Deleted=0 AND a.AuditID=0"
                + " UNION ALL SELECT 1, COUNT(*) FROM ApplyPlan a INNER JOIN Plan c ON c.PlanID=a.PlanID"
                + " WHERE a.Deleted=0 AND c.Deleted=0 AND c.State=1 AND c.EndTime>=NOW() AND a.IsPass=0"
                + " UNION ALL SELECT 2, COUNT(*) FROM ApplyLicense a INNER JOIN License b ON b.ID=a.LicenseID"
                + " WHERE a.states=0 AND b.Deleted=0"
                + " UNION ALL SELECT 3, COUNT(*) FROM AloneExamSet WHERE state=1 AND StartTime<=NOW() AND EndTime>=NOW()"
                + " UNION ALL SELECT 4, COUNT(*) FROM Plan WHERE State=1 AND Deleted=0 AND BeginTime<=NOW() AND EndTime>=NOW()"
                + " UNION ALL SELECT 5,"
                + " (SELECT COUNT(*) FROM UserExamMark m INNER JOIN ExemOptionsSetting s ON s.ExamID=m.ExamID"
                + " WHERE m.Type=1 AND m.ExamMark>=0 AND m.state=0 AND s.Answer>0)"
                + " + (SELECT COUNT(*) FROM UserExamMark m INNER JOIN PlanExamSet s ON s.ExamID=m.ExamID"
                + " WHERE m.Type=2 AND m.ExamMark>=0 AND m.state=0 AND s.Answer>0)"
                + " + (SELECT COUNT(*) FROM UserExamMark m INNER JOIN AloneExamSet s ON s.ExamID=m.ExamID"
                + " WHERE m.Type=4 AND m.ExamMark>=0 AND m.state=0 AND s.Answer>0)"
                + " UNION ALL SELECT 6, COUNT(*) FROM Survey WHERE State=1 AND Maturity>NOW()"
                + " ORDER BY n";
            return SqlHelper.Query("SysNum", sql);
        }

        /// <summary>
        /// 最新的 top 条未到期公告
        /// </summary>
        public DataSet GetAfficheName(int top)
        {
            // Comparing with NOW() means a date-only MatureTime of today already drops out once
            // the day has begun, whereas GetAfficheFind compares with CURDATE() and keeps it to
            // the end of the day; top is bound into LIMIT, so 0 returns no rows.
            return SqlHelper.Query("Affiche",
                "SELECT AfficheID, Title, Publisher, PublishTime FROM Affiche"
                + " WHERE MatureTime IS NULL OR MatureTime>=NOW() ORDER BY PublishTime DESC LIMIT @top",
                SqlHelper.P("@top", top));
        }
    

        public Affiche GetAffiche(int afficheId)
        {
            return SqlHelper.Model<Affiche>("SELECT * FROM Affiche WHERE AfficheID=@id", SqlHelper.P("@id", afficheId));
        }

        public void AddAffiche(Affiche model)
        {
            // A null LastWriteTime falls back to the application server's clock; a null MatureTime
            // keeps the announcement from ever expiring in the browse queries.
            SqlHelper.Execute("INSERT INTO Affiche (Title, Contents, Publisher, PublishTime, MatureTime, Remark, LastWriteTime)"
                + " VALUES (@Title, @Contents, @Publisher, @PublishTime, @MatureTime, @Remark, @LastWriteTime)",
                SqlHelper.P("@Title", model.Title), SqlHelper.P("@Contents", model.Contents), SqlHelper.P("@Publisher", model.Publisher),
                SqlHelper.P("@PublishTime", model.PublishTime), SqlHelper.P("@MatureTime", model.MatureTime), SqlHelper.P("@Remark", model.Remark),
                SqlHelper.P("@LastWriteTime", model.LastWriteTime ?? System.DateTime.Now));
        }

        public void UpdateAffiche(Affiche model)
        {
            // Unlike AddAffiche, LastWriteTime is set by the database with NOW() and
            // model.LastWriteTime is ignored; every other column takes the model's value as given.
            SqlHelper.Execute("UPDATE Affiche SET Title=@Title, Contents=@Contents, Publisher=@Publisher, PublishTime=@PublishTime,"
                + " MatureTime=@MatureTime, Remark=@Remark, LastWriteTime=NOW() WHERE AfficheID=@id",
                SqlHelper.P("@Title", model.Title), SqlHelper.P("@Contents", model.Contents), SqlHelper.P("@Publisher", model.Publisher),
                SqlHelper.P("@PublishTime", model.PublishTime), SqlHelper.P("@MatureTime", model.MatureTime), SqlHelper.P("@Remark", model.Remark),
                SqlHelper.P("@id", model.AfficheID));
        }

        public void DeleteAffiche(int afficheId)
        {
            // This is a hard delete, unlike the soft delete used for activities, so the row
            // vanishes from every query.
            SqlHelper.Execute("DELETE FROM Affiche WHERE AfficheID=@id", SqlHelper.P("@id", afficheId));
        }

        /// <summary>
        /// strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetAfficheDS(string strWhere)
        {
            string sql = "SELECT * FROM Affiche";
            // Same contract as GetActivityDS: strWhere must be non-null and blank means all rows;
            // there is no ORDER BY, so row order is left to the database.
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("Affiche", sql);
        }

        /// <summary>
        /// 管理列表：标题含关键字的全部公告，新的在前
        /// </summary>
        public IList<Affiche> GetAfficheFindName(string keyword)
        {
            // The keyword is wrapped in % on the database side, so an empty keyword matches every
            // title and any % or _ it contains still acts as a wildcard; AfficheID breaks
            // PublishTime ties so the order is repeatable.
            return SqlHelper.List<Affiche>("SELECT * FROM Affiche WHERE Title LIKE CONCAT('%', @k, '%') ORDER BY PublishTime DESC, AfficheID DESC",
                SqlHelper.P("@k", keyword));
        }

        /// <summary>
        /// 浏览列表：标题含关键字且未到期的公告，新的在前
        /// </summary>
        public IList<Affiche> GetAfficheFind(string keyword)
        {
            // Same search as GetAfficheFindName plus the expiry filter; CURDATE() keeps an
            // announcement listed throughout its MatureTime day.
            return SqlHelper.List<Affiche>("SELECT * FROM Affiche WHERE Title LIKE CONCAT('%', @k, '%') AND (MatureTime IS NULL OR MatureTime>=CURDATE())"
                + " ORDER BY PublishTime DESC, AfficheID DESC", SqlHelper.P("@k", keyword));
        }

        /// <summary>
        /// 用户已获得的执照：Name, LicenseID
        /// </summary>
        public DataSet GetMyLicenseY(string userId)
        {
            // Deleted licenses are left out even when the user holds them; IssueTime lists them in
            // the order granted, with l.ID breaking ties.
            return SqlHelper.Query("License", "SELECT l.Name, l.ID AS LicenseID FROM UserLicense u INNER JOIN License l ON l.ID=u.LicenseID"
                + " WHERE u.UserID=@u AND l.Deleted=0 ORDER BY u.IssueTime, l.ID", SqlHelper.P("@u", userId));
        }

        /// <summary>
        /// 用户已达到的能力：Name
        /// </summary>
        public DataSet GetAbilityAlready(string userId)
        {
            // Only achievements with State=1 count, and both the achievement row and the ability
            // itself must be undeleted.
            return SqlHelper.Query("Ability", "SELECT a.Name FROM AbilityAchieve aa INNER JOIN Ability a ON a.ID=aa.AbilityID"
                + " WHERE aa.UserID=@u AND aa.State=1 AND aa.Deleted=0 AND a.Deleted=0 ORDER BY a.ID", SqlHelper.P("@u", userId));
        }

        /// <summary>
        /// 执照对应的岗位：PostID
        /// </summary>
        public DataSet GetPostIDByLicenseID(int licenseId)
        {
            return SqlHelper.Query("LicensePost", "SELECT PostID FROM LicensePost WHERE LicenseID=@id", SqlHelper.P("@id", licenseId));
        }

        /// <summary>
        /// 积分最高的用户：UserID, Point
        /// </summary>
        public DataSet GetTop1Points()
        {
            // Sums every Points row per user; an empty table gives no row, and which of several
            // tied users comes back is up to the database.
            return SqlHelper.Query("Points", "SELECT UserID, SUM(Point) AS Point FROM Points GROUP BY UserID ORDER BY SUM(Point) DESC LIMIT 1");
        }

        /// <summary>
        /// 达到能力最多的用户：UserID, Num
        /// </summary>
        public DataSet GetMaxAbility()
        {
            // Same empty and tie behaviour as GetTop1Points; unlike GetAbilityAlready, it does not
            // check whether the ability itself is deleted.
            return SqlHelper.Query("AbilityAchieve", "SELECT UserID, COUNT(*) AS Num FROM AbilityAchieve WHERE State=1 AND Deleted=0 GROUP BY UserID ORDER BY COUNT(*) DESC LIMIT 1");
        }
    }
}

/*
 * Records a user's time on an exam. The exam id and either an elapsed increment or a full time
 * come from the query string, one UPDATE on UserExamMark runs through db, and the reply is the
 * plain text "true" or "false".
 */
using System;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using SMART.Web.Data;

public partial class Exam_SaveUseTime : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            string userid = SysAccess.UserId.Replace("'", "''");
            // Parsing to int and back makes the exam id purely numeric; a non-numeric or missing
            // value throws and yields "false".
            string examid = int.Parse(Request.QueryString["examid"].ToString()).ToString();
            // Required in both branches: if it is absent, ToString throws before either update
            // runs.
            string passtime = Request.QueryString["passtime"].ToString();
            if (Request.QueryString["fulltime"] == null)
            {
                // Invariant culture fixes "." as the decimal separator, so passtime "12.5" adds
                // 12.5 to the stored usetime.
                string SQL = "update UserExamMark set usetime=usetime +" + decimal.Parse(passtime, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + " where userid='" + userid + "' and examid=" + examid;
                db SQLAccess = new db();
                SQLAccess.RunNonQuery(SQL);
                Response.Write("true");
            }
            else 
            {
                // With fulltime present, usetime is overwritten rather than incremented.
                string SQL = "update UserExamMark set usetime=" + decimal.Parse(Request.QueryString["fulltime"].ToString(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + " where userid='" + userid + "' and examid=" + examid;
                db SQLAccess = new db();
                SQLAccess.RunNonQuery(SQL);
                Response.Write("true");
            }
           
        }
        catch {
            // Any failure, whether parsing or the database call, is reported only as "false".
            Response.Write("false");
        }
    }
}

/*
 * Shows a user's profile summary: statistics, grade, rank, points, photo, and top-five knowledge
 * and question lists. The user shown is the one named by the userid and username request values
 * when both are given, and otherwise the signed-in user from SysAccess. userID stays null in the
 * second case, and each later branch tests it to pick between the two identities. The
 * AnsweredQuestion control gets its UserID on every request, but the lists and labels are filled
 * only on the first load.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using LMS.BFL;
using LMS;
using LMS.Model;

public partial class Knowledge_PersonalInfo : LMS.PageBase
{
    string userID = null;
    string userName = null;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Both values must be present; if either is missing, the page falls back to the signed-in
        // user.
        if (Request["userid"] != null && Request["username"] != null)
        {
            userID = Request["userid"].ToString();
            userName = HttpUtility.UrlDecode(Request["username"].ToString());
            long parsedID;
            // A non-numeric userid becomes "0". For example, "12a" gives "0" and "007" gives "7",
            // so only an integer string reaches the URLs and filter strings built below.
            userID = long.TryParse(userID, out parsedID) ? parsedID.ToString() : "0";
        }
        // After the parse above, userID is either null or a number string, so this test picks the
        // signed-in user only when no userid was supplied.
        if (String.IsNullOrEmpty(userID))
        {
            this.AnsweredQuestion.UserID = SysAccess.UserId;
        }
        else
        {
            this.AnsweredQuestion.UserID = userID;
        }
        if (!IsPostBack)
        {
            hlkMore_KP.Target = "_blank";
            hlkMore_PQ.Target = "_blank";
            if (!String.IsNullOrEmpty(userID))
            {
                hlkMore_KP.NavigateUrl = string.Format("PersonalKnowledgeList.aspx?userid={0}", userID);
                hlkMore_PQ.NavigateUrl = string.Format("PersonalQuestionsList.aspx?userid={0}", userID);
            }
            else
            {
                hlkMore_KP.NavigateUrl = string.Format("PersonalKnowledgeList.aspx?userid={0}", SysAccess.UserId);
                hlkMore_PQ.NavigateUrl = string.Format("PersonalQuestionsList.aspx?userid={0}", SysAccess.UserId);
            }

            DataTable dt;
            if (String.IsNullOrEmpty(userID))
            {
                dt = Knowledge_PBFL.Instance.GetUserStatisticsInfo(SysAccess.UserId).Tables[0];
            }
            else
            {
                dt = Knowledge_PBFL.Instance.GetUserStatisticsInfo(userID).Tables[0];
            }
            rptPersonalStatistic.DataSource = dt;
            rptPersonalStatistic.DataBind();

            // userName is set together with userID, so this is the signed-in-user branch.
            if (String.IsNullOrEmpty(userID) && String.IsNullOrEmpty(userName))
            {
                lblUserName.Text = SysAccess.CName;
                lblUserCName.Text = SysAccess.CName;
                // The photo is looked up by user id as a .jpg file, and imgGrade keeps its markup
                // image when no file exists.
                string photopath = Server.MapPath("~") + "/Upload/UserPhoto/" + SysAccess.UserId + ".jpg";
                {
                    if (File.Exists(photopath))
                    {
                         imgGrade.ImageUrl = "~/Upload/UserPhoto/" + SysAccess.UserId + ".jpg";
                    }
                }
                hlkMore_KP.Target = "_blank";
            }
            else
            {
                // The name comes from the request, so it is HTML-encoded before it is shown.
                lblUserName.Text = HttpUtility.HtmlEncode(userName);
                lblUserCName.Text = HttpUtility.HtmlEncode(userName);
                string photopath = Server.MapPath("~") + "/Upload/UserPhoto/" + userID + ".jpg";
                {
                    if (File.Exists(photopath))
                    {
                        imgGrade.ImageUrl = "~/Upload/UserPhoto/" + userID + ".jpg";
                    }
                }
            }
            // The first statistics row supplies the grade, rank and points.
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                // An empty grade name shows nothing; otherwise it is wrapped in brackets, so
                // "Gold" shows as "[Gold]".
                lblGradeName.Text = string.IsNullOrEmpty(dr["GradeName"].ToString()) ? "" : "[" + dr["GradeName"].ToString() + "]";
                lblRank.Text = dr["Rank"].ToString() + " 级";
                lblPoint.Text = dr["Points"].ToString();
            }
            else
            {
                // With no statistics row, the rank-1 grade is shown with zero points.
                DataSet grade = GradeBFL.Instance.GetGradeDS(" Rank=1");
                if (grade.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = grade.Tables[0].Rows[0];
                    lblGradeName.Text = dr["Name"] == null ? "" : "[" + dr["Name"].ToString() + "]";
                    lblRank.Text = dr["Rank"].ToString() + " 级";
                    lblPoint.Text = "0";
                }
            }

            string strWhere;
            if (String.IsNullOrEmpty(userID))
            {
                strWhere = string.Format(" k.UserID={0}", SysAccess.UserId);
            }
            else
            {
                // For another user, only published knowledge items are listed; the user's own list
                // also includes unpublished ones.
                strWhere = string.Format(" k.UserID={0} and k.Publish=1", userID);
            }
            gvKnowledge.DataSource = Knowledge_PBFL.Instance.GetKnowledge_PTop5DS(strWhere);
            gvKnowledge.DataBind();

            // The question filter is the same for both users and has no publish condition.
            string strsql;
            if (String.IsNullOrEmpty(userID))
            {
                strsql = string.Format(" q.UserID={0}", SysAccess.UserId);
            }
            else
            {
                strsql = string.Format(" q.UserID={0}", userID);
            }
            gvPersonalQuestions.DataSource = QuestionsBFL.Instance.GetQuestionsTop5DS(strsql);
            gvPersonalQuestions.DataBind();
        }
    }

    protected void gvKnowledge_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // On hover, the row's background colour is saved in the script variable c, and
            // mouseout puts it back.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#BED4E9'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
        }
    }
    /// <summary>
    /// Maps a status code to its display label; 0 and any code outside 0–3 give an empty string.
    /// </summary>
    protected string TransferStatus(int status)
    {
        string rs = string.Empty;
        switch (status)
        {
            case 0: rs = ""; break;
            case 1: rs = "申请中"; break;
            case 2: rs = "同意"; break;
            case 3: rs = "不同意"; break;
        }
        return rs;
    }
    protected void btnQuestionCenter_Click(object sender, EventArgs e)
    {
        Response.Redirect("QuestionIntro.aspx");
    }
}

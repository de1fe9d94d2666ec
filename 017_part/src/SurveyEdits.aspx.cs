/*
 * Shows a survey's questions read-only, together with the answers the current user has already
 * stored. Page_Load builds and binds the same question table as the answering page.
 * dataListOne_ItemDataBound loads each question's options and the user's answer record. For choice
 * questions it writes the option list into lbldan and the chosen answer into lblXuan. For
 * free-text questions it puts the stored answer into lbldan itself.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.Model;
using LMS.BFL;
public partial class Survey_SurveyEdits : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["id"] != null)
        {
            int newId = int.Parse(Request.QueryString["id"]);
            DataTable dt = SurveyBFL.Instance.GetSurveyDS("ID="+newId).Tables[0];
            if (dt.Rows.Count > 0)
            {
                lblTheme.Text = dt.Rows[0]["Theme"].ToString();
                lblTime.Text = dt.Rows[0]["Maturity"].ToString();
                DataTable dt2 = SurveySubjectBFL.Instance.GetSurveySubjectDS("SurveyID=" + newId).Tables[0];
                if (dt2.Rows.Count > 0)
                {
                    DataTable DtNew = new DataTable();
                    DtNew.Columns.Add("lblName", System.Type.GetType("System.String"));
                    DtNew.Columns.Add("lblType", System.Type.GetType("System.String"));
                    DtNew.Columns.Add("id", System.Type.GetType("System.String"));
                    DtNew.Columns.Add("number", System.Type.GetType("System.String"));
                    for (int i = 0; i < dt2.Rows.Count; i++)
                    {
                        DataRow drNew = DtNew.NewRow();
                        drNew["number"] = i + 1;
                        drNew["id"] = dt2.Rows[i]["ID"].ToString();
                        drNew["lblName"] = dt2.Rows[i]["Questions"].ToString();
                        if (int.Parse(dt2.Rows[i]["InvestigationTypes"].ToString()) == 0)
                        {
                            drNew["lblType"] = "问答题";
                        }
                        else if (int.Parse(dt2.Rows[i]["InvestigationTypes"].ToString()) == 1)
                        {
                            drNew["lblType"] = "单选题";
                        }

                        else if (int.Parse(dt2.Rows[i]["InvestigationTypes"].ToString()) == 2)
                        {
                            drNew["lblType"] = "多选题";
                        }
                        DtNew.Rows.Add(drNew);
                    }
                    dataListOne.DataSource = DtNew;
                    dataListOne.DataBind();
                }
            }
        }
        else
        {
            // Without an id, a message is shown and SurveyAnswers.aspx is passed as the target
            // page.
            SMART.Web.Tool.js.MessageBox(this, "你加载的页面可能过期！", "SurveyAnswers.aspx");
        }
    }
    protected void btnfan_Click(object sender, EventArgs e)
    {
        Response.Redirect("SurveyAnswers.aspx");
    }
    protected void dataListOne_ItemDataBound(object sender, DataListItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
        {
            Label lblda = (Label)e.Item.FindControl("lbldan");
            Label lblXuan = (Label)e.Item.FindControl("lblXuan");
            ViewState["index"] = e.Item.ItemIndex;
            // The row at ItemIndex is taken as this item's question, so this query must return
            // subjects in the same order as the one in Page_Load.
            int newId = int.Parse(Request.QueryString["id"]);
            DataTable dt2 = SurveySubjectBFL.Instance.GetSurveySubjectDS("SurveyID=" + newId).Tables[0];
            DataTable dtSh = SurveyOptionBFL.Instance.GetSurveyOptionDS("SubjectID=" + int.Parse(dt2.Rows[e.Item.ItemIndex]["ID"].ToString())).Tables[0];
            // Single quotes in the user id are doubled because the id is placed inside a quoted
            // literal in the filter string.
            string userId = ("" + SysAccess.UserId).Replace("'", "''");
            DataTable dtAnswers = SurveyAnswersBFL.Instance.GetSurveyAnswersDS("userid='" + userId + "' and "+"SubjectID=" + int.Parse(dt2.Rows[e.Item.ItemIndex]["ID"].ToString())).Tables[0];
            string dan = "";
            // Only the first matching answer row is used. lbly is a single page label, so each
            // bound item overwrites it and the last question decides what it shows.
            if (dtAnswers.Rows.Count > 0)
            {
                dan = dtAnswers.Rows[0]["Answers"].ToString();
                lbly.Text = "（已经回答）";
            }
            else
            {
                lbly.Text = "（未回答）";
            }

            if (int.Parse(dt2.Rows[e.Item.ItemIndex]["InvestigationTypes"].ToString()) == 1 || int.Parse(dt2.Rows[e.Item.ItemIndex]["InvestigationTypes"].ToString()) == 2)
            {
                // Uses the same "letter&text|" format as the answering page: the trailing "|" is
                // cut, and each "A&Yes" is shown as "A:Yes" followed by spacing.
                string shStr = dtSh.Rows[0]["Contents"].ToString().Substring(0, dtSh.Rows[0]["Contents"].ToString().Length - 1);
                string[] shStrArr = shStr.Split('|');
                for (int j = 0; j < shStrArr.Length; j++)
                {
                    if (dt2.Rows[e.Item.ItemIndex]["InvestigationTypes"].ToString() == "1")
                    {
                        lblda.Text += shStrArr[j].Replace("&", ":")+"      ";
                        if (dtAnswers.Rows.Count > 0)
                        {
                            lblXuan.Visible =true;
                            // The stored answer is HTML-encoded because it is placed inside label
                            // markup; for multiple choice it shows the saved comma list, such as
                            // "A,C".
                            lblXuan.Text = "<font style='color:Red' >选择的答案：" + HttpUtility.HtmlEncode(dan) + "</font>";
                        }
                    }
                    else if (dt2.Rows[e.Item.ItemIndex]["InvestigationTypes"].ToString() == "2")
                    {
                        lblda.Text += shStrArr[j].Replace("&", ":")+"     ";
                        if (dtAnswers.Rows.Count > 0)
                        {
                            lblXuan.Visible = true;
                            lblXuan.Text = "<font style='color:Red' >选择的答案：" + HttpUtility.HtmlEncode(dan) + "</font>";
                        }
                    }
                }
            }
            else
            {

              // Free-text questions show the stored answer in lbldan with lblXuan hidden; with no
              // answer, lbldan is left unchanged.
              if (dtAnswers.Rows.Count > 0)
                {
                    lblXuan.Visible = false;
                  lblda.Text =HttpUtility.HtmlEncode(dan);

              }
            }
        }
    }
}

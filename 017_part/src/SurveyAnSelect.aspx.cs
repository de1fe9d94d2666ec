/*
 * Shows one user's answers to one survey, taking the survey id and user id from the query string.
 * Page_Load lists every question of the survey in dataListOne. dataListOne_ItemDataBound then
 * fills each item with that question's options and the user's stored answer. The item handler
 * loads the survey's questions again and picks one by item index, so it depends on both queries
 * returning the questions in the same order. Page_Load is not limited to the first request, so the
 * list is rebuilt and rebound on postbacks too.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Survey_SurveyAnSelect : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without an id the else branch shows an expired-page message and sends the browser to
        // SurveyAnswers.aspx; a non-numeric id makes int.Parse throw instead.
        if (Request.QueryString["id"] != null)
        {
            int surveyID = int.Parse(Request.QueryString["id"]);
            //绑定投调查主题及时间
            DataTable dtSurveyMain = LMS.BFL.SurveyBFL.Instance.GetSurveyDS("ID=" + surveyID).Tables[0];
            // An unknown survey id leaves the labels and the question list unbound.
            if (dtSurveyMain.Rows.Count > 0)
            {
                lblTheme.Text = dtSurveyMain.Rows[0]["Theme"].ToString();
                lblTime.Text = dtSurveyMain.Rows[0]["Maturity"].ToString();
                //绑定调查题
                DataTable dtSur = LMS.BFL.SurveySubjectBFL.Instance.GetSurveySubjectDS("SurveyID=" + surveyID).Tables[0];
                if (dtSur.Rows.Count > 0)
                {
                    // Rows of this table feed the DataList template; every column is typed as
                    // string, so the position number is stored as text.
                    DataTable dt = new DataTable();
                    dt.Columns.Add("lblName", Type.GetType("System.String"));
                    dt.Columns.Add("lblType", Type.GetType("System.String"));
                    dt.Columns.Add("id", Type.GetType("System.String"));
                    dt.Columns.Add("number", Type.GetType("System.String"));

                    for (int i =0; i < dtSur.Rows.Count; i++)
                    {
                        DataRow dr = dt.NewRow();
                        // One-based position, so the third question shows 3.
                        dr["number"] = i+1;
                        dr["id"] = dtSur.Rows[i]["ID"].ToString();
                        dr["lblName"] = dtSur.Rows[i]["Questions"].ToString();
                        // InvestigationTypes 0, 1 and 2 map to the open, single-choice and
                        // multiple-choice labels; any other value leaves lblType empty.
                        if (int.Parse(dtSur.Rows[i]["InvestigationTypes"].ToString()) == 0)
                        {
                            dr["lblType"] = "问答题";
                        }
                        else if (int.Parse(dtSur.Rows[i]["InvestigationTypes"].ToString()) == 1)
                        {
                            dr["lblType"] = "单选题";
                        }
                        else if (int.Parse(dtSur.Rows[i]["InvestigationTypes"].ToString()) == 2)
                        {
                            dr["lblType"] = "多选题";
                        }
                        dt.Rows.Add(dr);
                    }
                    dataListOne.DataSource = dt;
                    dataListOne.DataBind();
                }
            }
        }
        else
        {
            SMART.Web.Tool.js.MessageBox(this, "你加载的页面可能过期！", "SurveyAnswers.aspx");
        }
    }
    //返回
    protected void btnfan_Click(object sender, EventArgs e)
    {
        Response.Redirect("SurveyUsera.aspx?id=" + Request.QueryString["id"]);
    }
    /// <summary>
    /// Runs once per bound item; the type check skips header, footer and separator items.
    /// </summary>
    protected void dataListOne_ItemDataBound(object sender, DataListItemEventArgs e)
    { 
      if (e.Item.ItemType == ListItemType.Item||e.Item.ItemType==ListItemType.AlternatingItem)
            {
                Label lblddan = (Label)e.Item.FindControl("lbldan");
                Label lblXuan = (Label)e.Item.FindControl("lblXuan");

                ViewState["index"] = e.Item.ItemIndex;
                // The question row is taken by e.Item.ItemIndex from a fresh copy of the question
                // list, so item 0 is the first question Page_Load bound.
                int surveyID = int.Parse(Request.QueryString["id"]);
                //绑定调查题
                DataTable dtSur = LMS.BFL.SurveySubjectBFL.Instance.GetSurveySubjectDS("SurveyID=" + surveyID).Tables[0];

                //查找选项
                DataTable dtOption = LMS.BFL.SurveyOptionBFL.Instance.GetSurveyOptionDS("SubjectID=" + int.Parse(dtSur.Rows[e.Item.ItemIndex]["ID"].ToString())).Tables[0];
                // Loads the answer of the user named in the query string for this question; single
                // quotes in the user id are doubled so they stay inside the quoted literal, and a
                // missing userid becomes an empty string. Only the first answer row is used.
                DataTable dtTable = LMS.BFL.SurveyAnswersBFL.Instance.GetSurveyAnswersDS("userid='" + (Request.QueryString["userid"] ?? "").Replace("'", "''") + "' and SubjectID=" + int.Parse(dtSur.Rows[e.Item.ItemIndex]["ID"].ToString())).Tables[0];
                string Answers = "";
                if (dtTable.Rows.Count > 0)
                {
                    // HTML-encoded because the answer is later placed into label Text and into
                    // literal markup.
                    Answers = HttpUtility.HtmlEncode(dtTable.Rows[0]["Answers"].ToString());
                    // lbly is a page member rather than a control found in the item, so each item
                    // overwrites it and the last bound question decides whether it reads answered
                    // or not answered.
                    lbly.Text = "（已经回答）";
                }
                else
                {
                    lbly.Text = "（未回答）";
                }

                //绑定1,2的调查子项
                if (int.Parse(dtSur.Rows[e.Item.ItemIndex]["InvestigationTypes"].ToString()) == 1 || int.Parse(dtSur.Rows[e.Item.ItemIndex]["InvestigationTypes"].ToString()) == 2)
                {
                    DataTable dtLet = new DataTable();
                    dtLet.Columns.Add("Letters", Type.GetType("System.String"));
                    dtLet.Columns.Add("txtinfo", Type.GetType("System.String"));
                    // The option string ends with one trailing separator, which is cut off before
                    // splitting: "A&Yes|B&No|" becomes "A&Yes|B&No" and splits into two options;
                    // an empty string makes Substring throw.
                    string contents = dtOption.Rows[0]["Contents"].ToString().Substring(0, dtOption.Rows[0]["Contents"].ToString().Length - 1);
                    string[] c = contents.Split('|');
                    for (int i = 0; i < c.Length; i++)
                    {
                        DataRow dr = dtLet.NewRow();
                        // Each option is letter&text, so "A&Yes" gives Letters "A:Yes" and txtinfo
                        // "A".
                        string[] s = c[i].Split('&');
                        dr["Letters"] = s[0] + ":" + s[1];
                        dr["txtinfo"] = s[0];
                        dtLet.Rows.Add(dr);
                        // The single-choice and multiple-choice branches differ only in how many
                        // spaces separate the options.
                        if (dtSur.Rows[e.Item.ItemIndex]["InvestigationTypes"].ToString() == "1")
                        {
                            // Appends the option with & turned into a colon, for example "A:Yes",
                            // followed by spaces.
                            lblddan.Text = lblddan.Text + c[i].Replace("&", ":") + "      ";
                            if (dtTable.Rows.Count > 0)
                            {
                                lblXuan.Visible = true;
                                // The stored answer is shown in red only when the user has
                                // answered; otherwise lblXuan keeps the visibility set in the
                                // markup.
                                lblXuan.Text = "<font style='color:Red' >选择的答案：" + Answers + "</font>";
                            }
                        }
                        else if (dtSur.Rows[e.Item.ItemIndex]["InvestigationTypes"].ToString() == "2")
                        {
                            lblddan.Text = lblddan.Text + c[i].Replace("&", ":") + "     ";
                            if (dtTable.Rows.Count > 0)
                            {
                                lblXuan.Visible = true;
                                lblXuan.Text = "<font style='color:Red' >选择的答案：" + Answers + "</font>";
                            }
                        }
                    }
                }
                else if (dtTable.Rows.Count > 0)
                {
                    // Open questions show the answer text itself in lblddan and hide the
                    // selected-answer label; an unanswered open question leaves both labels as the
                    // markup set them.
                    lblXuan.Visible = false;
                    lblddan.Text = Answers;
                }
            }
    }

   
}

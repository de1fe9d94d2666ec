/*
 * Shows one survey's theme, deadline and questions, together with the option list of each choice
 * question, for the survey whose id is in the query string. Everything is bound on the first
 * request only; postbacks keep the bound list without reloading it. The back button returns to
 * SurveyManagement.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Survey_SurveyInfo : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Request.QueryString["id"] != null)
            {
                // A non-numeric id makes int.Parse throw; an unknown id leaves the labels and the
                // list unbound.
                int surveyID = int.Parse(Request.QueryString["id"]);
                //绑定投调查主题及时间
                DataTable dtSurveyMain = LMS.BFL.SurveyBFL.Instance.GetSurveyDS("ID=" + surveyID).Tables[0];
                if (dtSurveyMain.Rows.Count > 0)
                {
                    lblTheme.Text = dtSurveyMain.Rows[0]["Theme"].ToString();
                    lbltime.Text = dtSurveyMain.Rows[0]["Maturity"].ToString();
                    //绑定调查题
                    DataTable dtSur = LMS.BFL.SurveySubjectBFL.Instance.GetSurveySubjectDS("SurveyID=" + surveyID).Tables[0];
                    if (dtSur.Rows.Count > 0)
                    {
                        DataTable dt = new DataTable();
                        dt.Columns.Add("lblName", Type.GetType("System.String"));
                        dt.Columns.Add("lblType", Type.GetType("System.String"));
                        // lblCount holds the none marker for open questions and the option text
                        // for choice questions.
                        dt.Columns.Add("lblCount", Type.GetType("System.String"));

                        for (int i = 0; i < dtSur.Rows.Count; i++)
                        {
                            DataRow dr = dt.NewRow();
                            dr["lblName"] = dtSur.Rows[i]["Questions"].ToString();
                            // InvestigationTypes 0, 1 and 2 map to the open, single-choice and
                            // multiple-choice labels; any other value leaves both lblType and
                            // lblCount empty.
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
                            //绑定1,2的调查子项
                            if (int.Parse(dtSur.Rows[i]["InvestigationTypes"].ToString()) == 0)
                            {
                                dr["lblCount"] = "无";
                            }
                            else if (int.Parse(dtSur.Rows[i]["InvestigationTypes"].ToString()) == 1 || int.Parse(dtSur.Rows[i]["InvestigationTypes"].ToString()) == 2)
                            {
                                //查找选项
                                DataTable dtOption = LMS.BFL.SurveyOptionBFL.Instance.GetSurveyOptionDS("SubjectID=" + int.Parse(dtSur.Rows[i]["ID"].ToString())).Tables[0];
                                // A choice question without an option row leaves lblCount empty.
                                if (dtOption.Rows.Count > 0)
                                {
                                    // & becomes a full-width colon and | a space, both one
                                    // character, so the original length minus one still drops only
                                    // the trailing separator: "A&Yes|B&No|" gives "A：Yes B：No".
                                    dr["lblCount"] = dtOption.Rows[0]["Contents"].ToString().Replace("&", "：").Replace("|"," ").Substring(0,dtOption.Rows[0]["Contents"].ToString().Length - 1);
                                }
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
                // A missing id shows an expired-page message without redirecting.
                SMART.Web.Tool.js.MessageBox(this, "你加载的页面可能过期！");
            }
        }
    }
    //返回
    protected void btnfan_Click(object sender, EventArgs e)
    {
        Response.Redirect("SurveyManagement.aspx");
    }
}

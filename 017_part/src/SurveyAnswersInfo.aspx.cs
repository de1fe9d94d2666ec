/*
 * Shows the survey named by the "id" query string and collects one user's answers to it. Page_Load
 * turns the survey's questions into a string table bound to dataListOne. dataListOne_ItemDataBound
 * then adds one input control to each item's plText panel, chosen by question type. btnti_Click
 * tells question kinds apart only by each item's lblType text. It first checks that every question
 * is answered, then raises the option counts stored with each choice question and saves one
 * SurveyAnswers record per question.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LMS.BFL;
using LMS.Model;

public partial class Survey_SurveyAnswersInfo : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["id"] != null)
        {
            // int.Parse throws on a non-numeric id; the same query value is parsed again in
            // ItemDataBound and on submit.
            int newId = int.Parse(Request.QueryString["id"]);
            DataTable dt = SurveyBFL.Instance.GetSurveyDS("ID=" + newId).Tables[0];
            if (dt.Rows.Count > 0)
            {
                lblTheme.Text = dt.Rows[0]["Theme"].ToString();
                lblTime.Text = dt.Rows[0]["Maturity"].ToString();
                DataTable dt2 = SurveySubjectBFL.Instance.GetSurveySubjectDS("SurveyID=" + newId).Tables[0];
                if (dt2.Rows.Count > 0)
                {
                    // The list is bound to a table of strings: "number" is the 1-based position,
                    // "id" the subject key, "lblName" the question text and "lblType" a label
                    // derived from InvestigationTypes.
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
                        // Type 0 maps to the free-text label, 1 to single choice and 2 to multiple
                        // choice; any other value leaves lblType unset. The submit handler uses
                        // only these label texts to tell question kinds apart.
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
            Js.InfoArtMsg(this, "你加载的页面可能过期！", "SurveyAnswers.aspx");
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
            // Only one of these three controls is added to the panel, chosen by the question type.
            RadioButtonList rblsssSectors = new RadioButtonList();
            CheckBoxList chklstIntellectuals = new CheckBoxList();
            TextBox txtinfo = new TextBox();
            Panel plText = (Panel)e.Item.FindControl("plText");
            ViewState["index"] = e.Item.ItemIndex;
            int newId = int.Parse(Request.QueryString["id"]);
            // This repeats Page_Load's subject query with the same filter and takes the row at
            // ItemIndex as this item's question, so both queries must return rows in the same
            // order.
            DataTable dt2 = SurveySubjectBFL.Instance.GetSurveySubjectDS("SurveyID=" + newId).Tables[0];
            if (int.Parse(dt2.Rows[e.Item.ItemIndex]["InvestigationTypes"].ToString()) == 1 || int.Parse(dt2.Rows[e.Item.ItemIndex]["InvestigationTypes"].ToString()) == 2)
            {
                DataTable dtSh = SurveyOptionBFL.Instance.GetSurveyOptionDS("SubjectID=" + int.Parse(dt2.Rows[e.Item.ItemIndex]["ID"].ToString())).Tables[0];
                DataTable dtList = new DataTable();
                dtList.Columns.Add("Letters", System.Type.GetType("System.String"));
                dtList.Columns.Add("txtinfo", System.Type.GetType("System.String"));
                // Contents holds options as "letter&text|" pairs ending in "|". The last character
                // is dropped before splitting so no empty entry results. For "A&Yes|B&No|" this
                // gives "A&Yes" and "B&No", and the first is shown as "A:Yes" with value "A".
                string shStr = dtSh.Rows[0]["Contents"].ToString().Substring(0, dtSh.Rows[0]["Contents"].ToString().Length - 1);
                string[] shStrArr = shStr.Split('|');
                for (int i = 0; i < shStrArr.Length; i++)
                {
                    DataRow dr = dtList.NewRow();
                    string[] strShStrArr = shStrArr[i].Split('&');
                    dr["Letters"] = strShStrArr[0] + ":" + strShStrArr[1];
                    dr["txtinfo"] = strShStrArr[0];
                    dtList.Rows.Add(dr);

                    // Binding happens inside the loop, so the list is rebound each time a row is
                    // added; after the last option it holds every option.
                    if (dt2.Rows[e.Item.ItemIndex]["InvestigationTypes"].ToString() == "1")
                    {
                        rblsssSectors.ID = "rbt" + i;
                        rblsssSectors.DataSource = dtList;
                        rblsssSectors.DataTextField = "Letters";
                        rblsssSectors.DataValueField = "txtinfo";
                        rblsssSectors.DataBind();
                        plText.Controls.Add(rblsssSectors);
                    }
                    else if (dt2.Rows[e.Item.ItemIndex]["InvestigationTypes"].ToString() == "2")
                    {
                        chklstIntellectuals.DataSource = dtList;
                        chklstIntellectuals.DataTextField = "Letters";
                        chklstIntellectuals.DataValueField = "txtinfo";
                        chklstIntellectuals.DataBind();
                        plText.Controls.Add(chklstIntellectuals);
                    }
                }
            }
            else
            {
                // Any type other than 1 or 2 gets a 300 by 100 multi-line text box.
                txtinfo.TextMode = TextBoxMode.MultiLine;
                txtinfo.Width = 300;
                txtinfo.Height = 100;
                plText.Controls.Add(txtinfo);
            }
        }
    }
    /// <summary>
    /// Submit makes two passes over the list items. The first only checks that each question has an
    /// answer and returns at the first blank one, so nothing is written unless every question is
    /// answered. The second updates option tallies and saves one answer record per question.
    /// </summary>
    protected void btnti_Click(object sender, EventArgs e)
    {
        RadioButtonList rblsssSectors = new RadioButtonList();
        CheckBoxList chklstIntellectuals = new CheckBoxList();
        TextBox txtinfo = new TextBox();
        int countdl = dataListOne.Items.Count;
        for (int j = 0; j < countdl; j++)
        {
            Label lblType = (Label)dataListOne.Items[j].FindControl("lblType");
            Panel plText = (Panel)dataListOne.Items[j].FindControl("plText");
            string str = "";

            if (lblType.Text == "问答题")
            {
                // Each input is read from the panel's second child, Controls[1], so the added
                // control must sit at that position.
                txtinfo = plText.Controls[1] as TextBox;
                str = txtinfo.Text;
            }
            else if (lblType.Text == "单选题")
            {
                rblsssSectors = plText.Controls[1] as RadioButtonList;
                str = rblsssSectors.SelectedValue;

            }
            else if (lblType.Text == "多选题")
            {
                chklstIntellectuals = plText.Controls[1] as CheckBoxList;
                for (int i = 0; i < chklstIntellectuals.Items.Count; i++)
                {
                    if (chklstIntellectuals.Items[i].Selected)
                    {
                        // A multiple-choice answer is the selected values joined with commas; with
                        // nothing selected str stays empty and fails the check below.
                        str += chklstIntellectuals.Items[i].Value + ",";
                    }
                }
            }

            if (str == "")
            {
                Js.InfoArtMsg(this, "你还有未完成的题目！");
                return;


            }
        }

        for (int j = 0; j < countdl; j++)
        {
            Label lblId = (Label)dataListOne.Items[j].FindControl("lblId");
            Label lblType = (Label)dataListOne.Items[j].FindControl("lblType");
            Panel plText = (Panel)dataListOne.Items[j].FindControl("plText");
            string str = "";
            if (lblType.Text == "问答题")
            {
                txtinfo = plText.Controls[1] as TextBox;
                str = txtinfo.Text;
            }
            else if (lblType.Text == "单选题")
            {
                rblsssSectors = plText.Controls[1] as RadioButtonList;
                str = rblsssSectors.SelectedValue;
                DataTable dt = SurveyOptionBFL.Instance.GetSurveyOptionDS("SubjectID=" + int.Parse(lblId.Text)).Tables[0];
                // The times column keeps per-option counts as "letter&count|". With "A&3|B&5|" and
                // the chosen value "A", the loop rebuilds "A&4|B&5|". It restores the trailing "|"
                // so the next update can strip it again.
                string contents = dt.Rows[0]["times"].ToString().Substring(0, dt.Rows[0]["times"].ToString().Length - 1);
                string newSu = "";
                foreach (string resultStr in contents.Split('|'))
                {
                    string[] it1 = resultStr.Split('&');
                    int cou = int.Parse(it1[1]);
                    if (str == it1[0])
                    {
                        cou++;
                    }
                    newSu += it1[0] + "&" + cou + "|";


                }
                SurveyOptionBFL.Instance.UpdateSurevyZo(int.Parse(lblId.Text), newSu);

            }
            else if (lblType.Text == "多选题")
            {
                chklstIntellectuals = plText.Controls[1] as CheckBoxList;
                for (int i = 0; i < chklstIntellectuals.Items.Count; i++)
                {
                    if (chklstIntellectuals.Items[i].Selected)
                    {
                        str += chklstIntellectuals.Items[i].Value + ",";
                        string contentvalue = chklstIntellectuals.Items[i].Value;
                        // The tally is re-read from the store for each selected option, so each
                        // update for this subject builds on the count written by the previous one.
                        DataTable dt = SurveyOptionBFL.Instance.GetSurveyOptionDS("SubjectID=" + int.Parse(lblId.Text)).Tables[0];
                        string contents = dt.Rows[0]["times"].ToString().Substring(0, dt.Rows[0]["times"].ToString().Length - 1);
                        string newSu = "";
                        foreach (string resultStr in contents.Split('|'))
                        {
                            string[] it1 = resultStr.Split('&');
                            int cou = int.Parse(it1[1]);
                            if (contentvalue == it1[0])
                            {
                                cou++;
                            }
                            newSu += it1[0] + "&" + cou + "|";


                        }
                        SurveyOptionBFL.Instance.UpdateSurevyZo(int.Parse(lblId.Text), newSu);

                    }
                }
            }

            SurveyAnswers mod = new SurveyAnswers();
            mod.SubjectID = int.Parse(lblId.Text);
            mod.userid = SysAccess.UserId;
            if (lblType.Text == "多选题")
            {
                // Drops the trailing comma, turning "A,C," into "A,C".
                str = str.Substring(0, str.Length - 1);
            }
            mod.SurveyID = int.Parse(Request.QueryString["id"]);
            mod.Answers = str;
            mod.LastWriteTime = DateTime.Now;

            // Each question is saved in its own try, so a failure on one shows the failure message
            // and the loop goes on to the next question.
            try
            {

                SurveyAnswersBFL.Instance.AddSurveyAnswers(mod);
                Js.InfoArtMsg(this, "提交成功！", "succeed");

            }

            catch
            {
                Js.InfoArtMsg(this, "提交失败！");
            }


        }

    }
}

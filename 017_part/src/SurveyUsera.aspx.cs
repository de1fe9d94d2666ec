/*
 * Shows response statistics for one survey and the list of users who answered it. For each
 * question it shows the option texts, an image bar with a count per option, and a pie chart.
 * Page_Load builds the question table and binds dataListOne, whose ItemDataBound builds each
 * item's chart, then calls BindData for the respondent list. Option data come from the first
 * option row of a question: Contents holds letter&text pairs and times holds letter&count pairs,
 * each pair ending in |. Choosing a respondent opens SurveyAnSelect.aspx for that user and survey.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.DataVisualization.Charting;
using System.Drawing;
using LMS.BFL;
using LMS.Model;

public partial class Survey_SurveyUsera : LMS.PageBase
{
    /// <summary>
    /// Used only by BindData to fetch users for the respondent-name join.
    /// </summary>
    private readonly AuthorityServiceClient client = new AuthorityServiceClient();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Without an id the page shows an expired message and redirects to
            // SurveyManagement.aspx.
            if (Request.QueryString["id"] != null)
            {

                //绑定投调查主题及时间
                DataTable dtSurveyMain = LMS.BFL.SurveyBFL.Instance.GetSurveyDS("ID=" + int.Parse(Request.QueryString["id"])).Tables[0];
                if (dtSurveyMain.Rows.Count > 0)
                {
                    lblzhu.Text = dtSurveyMain.Rows[0]["Theme"].ToString();
                    lblTime.Text = dtSurveyMain.Rows[0]["Maturity"].ToString();
                    //绑定调查题
                    DataTable dtSur = LMS.BFL.SurveySubjectBFL.Instance.GetSurveySubjectDS("SurveyID=" + int.Parse(Request.QueryString["id"])).Tables[0];
                    // A survey without questions binds nothing to dataListOne, but BindData still
                    // runs.
                    if (dtSur.Rows.Count > 0)
                    {
                        DataTable dt = new DataTable();
                        dt.Columns.Add("ID", Type.GetType("System.String"));
                        dt.Columns.Add("lblName", Type.GetType("System.String"));
                        dt.Columns.Add("lblType", Type.GetType("System.String"));
                        dt.Columns.Add("lblCount", Type.GetType("System.String"));
                        // count collects the HTML bar text of all options, and text keeps the raw
                        // times string.
                        dt.Columns.Add("count", Type.GetType("System.String"));
                        dt.Columns.Add("text", Type.GetType("System.String"));

                        for (int i = 0; i < dtSur.Rows.Count; i++)
                        {
                            DataRow dr = dt.NewRow();
                            // Each row carries the question ID so dataListOne_ItemDataBound can
                            // load the question again for its item.
                            dr["ID"] = dtSur.Rows[i]["ID"].ToString();
                            dr["lblName"] = dtSur.Rows[i]["Questions"].ToString();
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
                                // Open questions show the none marker in both the option and the
                                // count columns.
                                dr["count"] = "无";
                            }
                            else if (int.Parse(dtSur.Rows[i]["InvestigationTypes"].ToString()) == 1 || int.Parse(dtSur.Rows[i]["InvestigationTypes"].ToString()) == 2)
                            {
                                //查找选项
                                DataTable dtOption = LMS.BFL.SurveyOptionBFL.Instance.GetSurveyOptionDS("SubjectID=" + int.Parse(dtSur.Rows[i]["ID"].ToString())).Tables[0];
                                if (dtOption.Rows.Count > 0)
                                {
                                    // times looks like "A&3|B&5|": the trailing | is cut off, then
                                    // each pair is split on &, so "A&3" gives letter A and count
                                    // 3.
                                    string[] a = dtOption.Rows[0]["times"].ToString().Substring(0, dtOption.Rows[0]["times"].ToString().Length - 1).Split('|');
                                    int count = 0;
                                    for (int j = 0; j < a.Length; j++)
                                    {
                                        string[] s = a[j].Split('&');
                                        count = int.Parse(s[1]);
                                        // Each option adds its letter in bold, a bar from C1 and
                                        // the number with the times label, so count 3 adds three
                                        // images followed by 3.
                                        dr["count"] = dr["count"] + "<b>" + s[0] + "</b>  " + C1(count) + count + " 次<br /><br />";
                                    }

                                    // Same length-preserving replacement as on the info page:
                                    // "A&Yes|B&No|" gives "A：Yes B：No".
                                    dr["lblCount"] = dtOption.Rows[0]["Contents"].ToString().Replace("&", "：").Replace("|", " ").Substring(0, dtOption.Rows[0]["Contents"].ToString().Length - 1);
                                    dr["text"] = dtOption.Rows[0]["times"].ToString();
                                }
                            }
                            dt.Rows.Add(dr);
                        }
                        dataListOne.DataSource = dt;
                        dataListOne.DataBind();
                    } 
                }
                // Runs whenever an id was given, even if the survey or its questions were not
                // found.
                BindData();
            }
            else
            {
                SMART.Web.Tool.js.MessageBox(this, "页面过期！", "SurveyManagement.aspx");
            }
        }
    }
    /// <summary>
    /// Returns one image tag per counted answer inside a font element, so the bar grows with the
    /// count; C1(2) returns two img tags, counts above 400 draw 400 images, and zero or negative
    /// counts give an empty element.
    /// </summary>
    private string C1(int count)
    {
        if (count > 400)
        {
            count = 400;
        }
        string sel = "<font>";
        for (int i = 0; i < count; i++)
        {
            sel += "<img  src='../Images/processcontentBg.gif' />";
        }
        sel += "</font>";
        return sel;
    } 

    #region 绑定数据
    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData()
    {
        // One row per respondent of this survey; lblnum shows this row count, taken before the
        // join with users.
        DataTable dt = SurveyAnswersBFL.Instance.GetSurveyUserid("SurveyID=" + int.Parse(Request.QueryString["id"])).Tables[0];
        lblnum.Text = dt.Rows.Count.ToString();

        IList<SMART_Authority.Model.User> user = client.GetUserByCon("", "", "");
        // Inner join on userid: respondents without a matching user are not listed, although
        // lblnum counts them.
        var list = from Ba in dt.AsEnumerable()
                   join Ka in user on Ba.Field<string>("userid") equals Ka.ID
                   select new
                   {
                       userid = Ba.Field<string>("userid"),
                       PublisherName1 = Ka.UserCName
                   };

        gvAsan.DataSource = list.ToList();
        gvAsan.DataBind();

        // divt is shown only when nobody has answered.
        if (dt.Rows.Count <= 0)
        {
            divt.Style.Add("display", "block");
        }
        else
        {
            divt.Style.Add("display", "none");
        }
    }
    #endregion

    #region DataList绑定数据
    /// <summary>
    /// DataList绑定数据
    /// </summary>
    protected void gvAsan_ItemCommand(object source, DataListCommandEventArgs e)
    {
        string id = string.Empty;
        // The DataList key of the clicked item is passed on as the userid, and the survey id is
        // taken over from the current query string.
        id = gvAsan.DataKeys[e.Item.ItemIndex].ToString();
        //查询
        if (e.CommandName == "views")
        {
            Response.Redirect("SurveyAnSelect.aspx?id=" + Request.QueryString["id"] + "&userid=" + id);
        }
    }
    #endregion

    //返回
    protected void btnfan_Click(object sender, EventArgs e)
    {
        // Back returns to the survey management list.
        Response.Redirect("SurveyManagement.aspx");
    }
    protected void dataListOne_ItemDataBound(object sender, DataListItemEventArgs e)
    {
        // Runs per question item; lblID holds the question ID bound from the ID column, and
        // int.Parse throws if it is empty.
        Chart ChartCourseType = (Chart)e.Item.FindControl("ChartCourseType");
        Label lblID = (Label)e.Item.FindControl("lblID");
        //绑定调查题
        DataTable dtSur = LMS.BFL.SurveySubjectBFL.Instance.GetSurveySubjectDS("ID=" + int.Parse(lblID.Text)).Tables[0];
        if (dtSur.Rows.Count > 0)
        {
            // One pie series per item; each option becomes a point whose x is its one-based
            // position and whose y is its count.
            Series series1 = new Series("1");
            series1.ChartType = SeriesChartType.Pie;
            series1.IsVisibleInLegend = false;
            series1.IsValueShownAsLabel = true;
            series1.MarkerStyle = MarkerStyle.Diamond;
            series1.MarkerSize = 4;
            series1.CustomProperties = "DrawingStyle=Cylinder";
            series1.BorderColor = Color.FromArgb(180, 2, 2, 2);
            series1.BorderWidth = 1;

            series1.ShadowOffset = 1;

            // Legend entries are custom, one per option, and are cleared first so the chart lists
            // only this question's options.
            ChartCourseType.Legends[0].CustomItems.Clear();
            for (int i = 0; i < dtSur.Rows.Count; i++)
            {
                if (int.Parse(dtSur.Rows[i]["InvestigationTypes"].ToString()) == 0)
                {
                    // An open question hides the chart, though the empty series is still added
                    // below.
                    ChartCourseType.Visible = false;
                }
                else if (int.Parse(dtSur.Rows[i]["InvestigationTypes"].ToString()) == 1 || int.Parse(dtSur.Rows[i]["InvestigationTypes"].ToString()) == 2)
                {
                    //查找选项
                    DataTable dtOption = LMS.BFL.SurveyOptionBFL.Instance.GetSurveyOptionDS("SubjectID=" + int.Parse(dtSur.Rows[i]["ID"].ToString())).Tables[0];
                    if (dtOption.Rows.Count > 0)
                    {
                        // times and Contents are split the same way, so times[j] and letter[j]
                        // match only if both strings list the options in the same order; letter[j]
                        // reads like "A：Yes".
                        string[] times = dtOption.Rows[0]["times"].ToString().Substring(0, dtOption.Rows[0]["times"].ToString().Length - 1).Split('|');
                        string[] letter = dtOption.Rows[0]["Contents"].ToString().Replace("&","：").Substring(0,dtOption.Rows[0]["Contents"].ToString().Length - 1).Split('|');
                        int count = 0;
                        for (int j = 0; j < times.Length; j++)
                        {
                            string[] s = times[j].Split('&');
                            count = int.Parse(s[1]);
                            // Option j takes palette entry j modulo 10, so the legend swatch and
                            // the pie slice share one color.
                            int[,] co = GetColor(j);

                            string y = count.ToString();
                            ChartCourseType.Legends[0].CustomItems.Add(new LegendItem(letter[j], Color.FromArgb(co[0,0],co[0,1],co[0,2]), ""));
                            if (y == "")
                            {
                                y = "0";
                            }
                            // The point value is the parsed count, so "B&5" at j = 1 gives the
                            // point (2, 5).
                            DataPoint dp = new DataPoint(j + 1, double.Parse(y));
                            dp.Font = new Font("微软雅黑", 9f, FontStyle.Regular);
                            dp.Color = Color.FromArgb(co[0,0], co[0,1], co[0,2]);
                            series1.Points.Add(dp);
                            series1.Color = Color.Blue;
                        }
                    }
                }
            }
            // Grid lines are turned off on both axes, and 3D is switched on through the area
            // looked up by the name ChartArea1.
            ChartCourseType.ChartAreas[0].AxisY.MajorGrid.LineDashStyle = ChartDashStyle.NotSet;
            ChartCourseType.ChartAreas[0].AxisX.MajorGrid.LineDashStyle = ChartDashStyle.NotSet;
            ChartCourseType.Series.Add(series1);
            ChartCourseType.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = true;
        }


    }
    /// <summary>
    /// Returns one RGB triple from a fixed table of ten as a 1x3 array, picked by intCount modulo
    /// 10. The loop overwrites the result on each pass, so only the last pass, where i equals
    /// intCount, counts: intCount 12 ends on row 12 % 10 = 2, and a negative intCount returns all
    /// zeros.
    /// </summary>
    private int[,] GetColor(int intCount)
    {

        int[,] defaultColors = new int[10, 3];
        defaultColors[0, 0] = 0;
        defaultColors[0, 1] = 85;
        defaultColors[0, 2] = 205;

        defaultColors[4, 0] = 255;
        defaultColors[4, 1] = 0;
        defaultColors[4, 2] = 0;

        defaultColors[2, 0] = 255;
        defaultColors[2, 1] = 153;
        defaultColors[2, 2] = 0;

        defaultColors[3, 0] = 255;
        defaultColors[3, 1] = 255;
        defaultColors[3, 2] = 0;

        defaultColors[1, 0] = 172;
        defaultColors[1, 1] = 230;
        defaultColors[1, 2] = 0;

        defaultColors[5, 0] = 0;
        defaultColors[5, 1] = 153;
        defaultColors[5, 2] = 204;

        defaultColors[6, 0] = 136;
        defaultColors[6, 1] = 0;
        defaultColors[6, 2] = 204;

        defaultColors[7, 0] = 255;
        defaultColors[7, 1] = 102;
        defaultColors[7, 2] = 0;

        defaultColors[8, 0] = 0;
        defaultColors[8, 1] = 204;
        defaultColors[8, 2] = 0;

        defaultColors[9, 0] = 217;
        defaultColors[9, 1] = 0;
        defaultColors[9, 2] = 126;
        //采取按取模的方法取出固定的色值
        int[,] seriesColor = new int[1, 3];
        for (int i = 0; i <= intCount; i++)
        {
            if (i < 10)
            {
                seriesColor[0,0] = defaultColors[i,0];
                seriesColor[0,1] = defaultColors[i,1];
                seriesColor[0,2] = defaultColors[i,2];
            }
            else
            {
                seriesColor[0,0] = defaultColors[i % 10,0];
                seriesColor[0,1] = defaultColors[i % 10,1];
                seriesColor[0,2] = defaultColors[i % 10,2];
            }
        }

        return seriesColor;
    }

}

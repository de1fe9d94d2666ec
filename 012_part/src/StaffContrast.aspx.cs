/*
 * Compares two or three chosen staff members side by side. btnXuser_Click shows a multi-select
 * user picker as a popup layer, and its confirm event keeps the chosen comma-separated IDs and
 * names in ViewState and shows the names as icons in lblusers. BindData builds one DataTable row
 * per person, filling license, ability, learning-time and points text for whichever of the four
 * cbltype options are checked, and binds the table to dlInfo. For each item, dlInfo_ItemDataBound
 * fills the license list and ability radar chart and hides unchecked sections. It also records in
 * ViewState["nums"] the largest license count seen, which lbt_Click uses to size every item's
 * panel.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;

using SMART.Web.Tool;
using System.Data;
using LMS.BFL;
using SMART_Authority.Model;
using LMS.Model;
using System.Configuration;
using System.Web.UI.DataVisualization.Charting; 

public partial class SysManage_StaffContrast : System.Web.UI.Page
{
    /// <summary>
    /// Service client shared by the per-person lookups in BindData and dlInfo_ItemDataBound, which
    /// pass the TargetOrganization app setting.
    /// </summary>
    private AuthorityServiceClient client = new AuthorityServiceClient();

    /// <summary>
    /// The picker's handlers are attached on every request, postbacks included, because event
    /// subscriptions are not kept between requests; without this the confirm and cancel events
    /// would not fire.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        ChooseUserAdvance1.MutiChoose = true;
        this.ChooseUserAdvance1.CancelValueEvent += new CancelChooseHandler(ChooseUserAdvance1_CancelValueEvent);
        this.ChooseUserAdvance1.ConfirmValueEvent += new ConfirmChooseHandler(ChooseUserAdvance1_ConfirmValueEvent);
    }
    protected void btnXuser_Click(object sender, EventArgs e)
    {
        LayerShow.Style.Add("display", "block");
        LayerAll.Style.Add("display", "block");
    }

    /// <summary>
    /// Hides the popup, then accepts the selection only if it holds two or three names. With fewer
    /// or more it shows a message and returns before touching lblusers or ViewState, so the
    /// previous selection stays in effect. An empty name string sets the placeholder that BindData
    /// checks for.
    /// </summary>
    private void ChooseUserAdvance1_ConfirmValueEvent(object sender, string userID, string userName)
    {
        LayerShow.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");
        string names = "";
        if (userName != "")
        {
            // Names arrive comma-separated in the same order as the IDs in userID; BindData relies
            // on that positional match.
            string[] admins = userName.Split(',');
            if (admins.Length < 2)
            {
                js.MessageBox(this, "至少选择两个人比较！");
                return;
            }
            if (admins.Length > 3)
            {
                js.MessageBox(this, "比较最多3个人比较！");
                return;
            }
            if (admins.Length <= 6 && admins.Length > 0)
            {
                for (int i = 0; i < admins.Length; i++)
                {
                    names += "<img src='../images/people.gif'/>" + admins[i] + "";
                }
                lblusers.Text = names ;
            }
            else if (admins.Length < 0)
            {
                names = "暂无";
                lblusers.Text = names;
            }
            // Kept in ViewState so BindData can read the selection on later postbacks.
            ViewState["id"] = userID;
            ViewState["names"] = userName;
        }
        else
        {
            names = "暂无";
            lblusers.Text = names;
            return;
        }
    }


    private void ChooseUserAdvance1_CancelValueEvent(object sender, System.EventArgs e)
    {

        LayerShow.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");
    }
    protected void btnDui_Click(object sender, EventArgs e)
    {
        BindData();


    }
    /// <summary>
    /// Stops with a message if lblusers still shows the placeholder or if none of the first four
    /// cbltype options is checked; otherwise it makes the result area visible and binds one row per
    /// selected ID.
    /// </summary>
    public void BindData()
    {
        if (lblusers.Text == "暂无")
        {
            js.MessageBox(this, "请选择对比的人员！");
            return;
        }
        divfo.Style.Add("display", "block");
        int count = 0;
        // Only the first four options are counted; each maps to one column and one template row
        // below, in the order license, ability, time, points.
        for (int j = 0; j < 4; j++)
        {
            if (cbltype.Items[j].Selected)
            {
                count++;
            }
        }
        if (count == 0)
        {
            js.MessageBox(this, "请选择对比项！");
            return;
        }
        DataTable dt = new DataTable();
        dt.Columns.Add("Userid", Type.GetType("System.String"));
        dt.Columns.Add("UserName", Type.GetType("System.String"));
        dt.Columns.Add("LicenseInfo", Type.GetType("System.String"));
        dt.Columns.Add("AbilityInfo", Type.GetType("System.String"));
        dt.Columns.Add("TimeStatistics", Type.GetType("System.String"));
        dt.Columns.Add("PointsInfo", Type.GetType("System.String"));
        // Both values come from the picker's confirm event; the name at index i belongs to the ID
        // at index i.
        string names = ViewState["names"].ToString();
        string[] allname = names.Split(',');
        string ids = ViewState["id"].ToString();
        string[] allid = ids.Split(',');
        for (int i = 0; i < allid.Length; i++)
        {
            DataRow dr = dt.NewRow();
            dr["UserName"] = allname[i];
            dr["Userid"] = allid[i];
            #region 证书信息
            // Each section writes an empty string when its option is unchecked, so every column is
            // set on every row. License names are joined with a trailing space, e.g. licenses A
            // and B give "A B ".
            if (cbltype.Items[0].Selected)
            {
                Organization search = client.GetUserPositionName(allid[i], ConfigurationManager.AppSettings["TargetOrganization"]);
                var positionid = search.ID;
                DataTable AfficheDT = AfficheBFL.Instance.GetMyLicenseY(allid[i]).Tables[0];
                if (AfficheDT.Rows.Count > 0)
                {
                    for (int j = 0; j < AfficheDT.Rows.Count; j++)
                    {
                        // The cell starts as DBNull, whose string form is empty, so the first
                        // append yields just the name and space.
                        dr["LicenseInfo"] += AfficheDT.Rows[j]["Name"] + " ";
                    }
                }
                else
                {
                    dr["LicenseInfo"] = "暂无";
                }
            }
            else
            {
                dr["LicenseInfo"] = "";
            }
            #endregion
            #region 能力信息
            if (cbltype.Items[1].Selected)
            {
                DataTable AbilityDT = new DataTable();
                AbilityDT = AfficheBFL.Instance.GetAbilityAlready(allid[i]).Tables[0];
                if (AbilityDT.Rows.Count > 0)
                {
                    for (int j = 0; j < AbilityDT.Rows.Count; j++)
                    {
                        dr["AbilityInfo"] += AbilityDT.Rows[j]["Name"] + " ";
                    }
                }
                else
                {
                    dr["AbilityInfo"] = "暂无";
                }
            }
            else
            {
                dr["AbilityInfo"] = "";
            }
            #endregion
            #region 学时信息
            if (cbltype.Items[2].Selected)
            {
                int time = 0;
                // The integer is stored in a string column; the DataTable converts it to text.
                time = LearnTimeBFL.Instance.TimeStatistics(allid[i]);

                dr["TimeStatistics"] = time;
            }
            else
            {
                dr["TimeStatistics"] = "";
            }
            #endregion
            #region 积分
            if (cbltype.Items[3].Selected)
            {
                // Only the first row's Points value is used; with no rows the person is shown as
                // having 0 points.
                DataTable dtp = LMS.BFL.Knowledge_PBFL.Instance.GetUserStatisticsInfo(allid[i]).Tables[0];
                if (dtp.Rows.Count > 0)
                {
                    dr["PointsInfo"] = dtp.Rows[0]["Points"].ToString();
                }
                else
                {
                    dr["PointsInfo"] = "0";
                }
            }
            else
            {
                dr["PointsInfo"] = "";
            }
            #endregion


            dt.Rows.Add(dr);
        }
        dlInfo.DataSource = dt;
        dlInfo.DataBind();


    }
    /// <summary>
    /// Runs once per person bound to dlInfo. It reads the user ID back from the item's lblUserid
    /// label and queries licenses and abilities again for that user, separately from the text
    /// columns built in BindData.
    /// </summary>
    protected void dlInfo_ItemDataBound(object sender, DataListItemEventArgs e)
    {
        DataList dlLic = (DataList)e.Item.FindControl("dlMyLicense");
        Chart ChartAbility = (Chart)e.Item.FindControl("ChartAbility");
        Label lblUserid = (Label)e.Item.FindControl("lblUserid");
        Label num = (Label)e.Item.FindControl("num");
        Label lblnum = (Label)e.Item.FindControl("lblnum");
        Label lblnumOne = (Label)e.Item.FindControl("lblnumOne");

        Organization search = client.GetUserPositionName(lblUserid.Text, ConfigurationManager.AppSettings["TargetOrganization"]);
        var positionid = search.ID;

        DataTable dtt = AbilityBFL.Instance.GetAbilityDT(lblUserid.Text);
        DataTable AfficheDT = AfficheBFL.Instance.GetMyLicenseY(lblUserid.Text).Tables[0];
        DataTable dt = new DataTable();
        dt.Columns.Add("Name", Type.GetType("System.String"));
        dt.Columns.Add("LicenseID", Type.GetType("System.String"));
        lblnum.Text = AfficheDT.Rows.Count.ToString();
        // ViewState["nums"] holds the largest license count over all items bound so far: the first
        // item seeds it and it only grows, e.g. counts 2, 5, 3 leave 5. Nothing here resets it
        // between binds.
        if (ViewState["nums"] == null)
        {
            ViewState["nums"] = AfficheDT.Rows.Count;
        }
        if (AfficheDT.Rows.Count > int.Parse(ViewState["nums"].ToString()))
        {
            ViewState["nums"] = AfficheDT.Rows.Count;
        }
        // With no licenses a single placeholder row is bound so the inner list still renders an
        // entry.
        if (AfficheDT.Rows.Count == 0)
        {
            DataRow drr = dt.NewRow();
            drr["Name"] = "<span style='color:Red'><b>暂无!</b></span>";
            drr["LicenseID"] = "无数据";
            dt.Rows.Add(drr);
            dlLic.DataSource = dt;
            dlLic.DataBind();

        }
        else
        {
            dlLic.DataSource = AfficheDT;
            dlLic.DataBind();
        }


        List<int> values = new List<int>();



        List<string> valuesX = new List<string>();
        // Each ability becomes one radar spoke labelled by its 1-based position. State "1" plots
        // at the axis maximum of 10 and is listed in red; any other state plots at 3. The num
        // label gives the position-to-name key, e.g. "1-Name".
        if (dtt.Rows.Count > 0)
        {
            for (int i = 0; i < dtt.Rows.Count; i++)
            {
                if (dtt.Rows[i]["states"].ToString() == "1")
                {
                    values.Add(10);
                    num.Text += "<span style='color:Red'>" + (i + 1) + "-" + dtt.Rows[i]["Name"] + "</span>" + "<br />";
                }
                else
                {
                    values.Add(3);
                    num.Text += "" + (i + 1) + "-" + dtt.Rows[i]["Name"] + "<br />";
                }
                valuesX.Add((i + 1).ToString());
            }
        }
        else
        {
            // With no abilities the chart and key are hidden and lblnumOne shows a red
            // placeholder; the series below is still configured, with empty point lists.
            num.Text = "";
            ChartAbility.Visible = false;
            num.Visible = false;
            lblnumOne.Visible = true;
            lblnumOne.Text = "<span style='color:Red'>暂无！</span>";
        }



        ChartAbility.Series["Series1"].ChartType = SeriesChartType.Radar;
        ChartAbility.Series["Series1"].Points.DataBindXY(valuesX, values);
        ChartAbility.Series["Series1"]["RadarDrawingStyle"] = "Area";
        ChartAbility.Series["Series1"].BorderColor = System.Drawing.Color.FromArgb(80, 173, 227);
        ChartAbility.Series["Series1"].BorderWidth = 1;
        ChartAbility.Series["Series1"].Color = System.Drawing.Color.FromArgb(168, 214, 241);//填充内部颜色
        //Y轴
        ChartAbility.ChartAreas["ChartArea1"].AxisY.Interval = 10;//Y分割区间
        ChartAbility.ChartAreas["ChartArea1"].AxisY.LineWidth = 1;
        ChartAbility.ChartAreas["ChartArea1"].AxisY.LineColor = System.Drawing.Color.FromArgb(239, 239, 239);
        ChartAbility.ChartAreas["ChartArea1"].AxisY.LabelStyle.Font = new System.Drawing.Font("微软雅黑", 1);//字体
        ChartAbility.Series["Series1"]["AreaDrawingStyle"] = "Circle";//环线
        ChartAbility.Series["Series1"]["CircularLabelsStyle"] = "Horizontal";//一直向上
        ChartAbility.ChartAreas["ChartArea1"].AxisY.Maximum = 10;//最大值
        ChartAbility.ChartAreas["ChartArea1"].AxisX.LabelStyle.Font = new System.Drawing.Font("微软雅黑", 10);

        // Hides the template rows for unchecked options. FindControl returns null when an id is
        // absent, so trLicense, trAbility, trTime and trPoint must exist in the item template.
        if (!cbltype.Items[0].Selected)
        {
            Control trLic = e.Item.FindControl("trLicense");
            trLic.Visible = false;
        }

        if (!cbltype.Items[1].Selected)
        {
            Control trAbility = e.Item.FindControl("trAbility");
            trAbility.Visible = false;
        }

        if (!cbltype.Items[2].Selected)
        {
            Control trlctime = e.Item.FindControl("trTime");
            trlctime.Visible = false;
        }

        if (!cbltype.Items[3].Selected)
        {
            Control trlc = e.Item.FindControl("trPoint");
            trlc.Visible = false;
        }


    }
    /// <summary>
    /// Rebinds first so ViewState["nums"] is current. maxnum is that largest license count halved
    /// and rounded up: 5 gives 3 and a height of 50 + 2*70 = 190; 4 gives 2 and 120; 0, 1 or 2 give
    /// 50.
    /// </summary>
    protected void lbt_Click(object sender, EventArgs e)
    {
        BindData();
        int count = dlInfo.Items.Count;
        int num = int.Parse(ViewState["nums"].ToString());
        int maxnum;
        if (cheak(num))
        {
            maxnum = num / 2;
        }
        else
        {
            maxnum = (num + 1) / 2;
        }

        for (int i = 0; i < count; i++)
        {
            Panel pls = (Panel)dlInfo.Items[i].FindControl("pls");
            pls.Visible = true;

            if (maxnum > 1)
            {
                pls.Height = 50 + (maxnum - 1) * 70;
            }
            else
            {
                pls.Height = 50;
            }
        }
    }

    /// <summary>
    /// Shortens text longer than four characters to its first three plus "...", e.g. "ABCDEF"
    /// becomes "ABC..."; four or fewer characters are returned unchanged. A null argument throws on
    /// the Length check.
    /// </summary>
    public string Change(string num)
    {
        string numc = "";
        if (num.Length > 4)
        {
            numc = num.Substring(0, 3) + "...";
        }
        else
        {
            numc = num;
        }
        return numc;
    }
    /// <summary>
    /// True for even numbers, zero included; lbt_Click uses it to choose between num/2 and
    /// (num+1)/2.
    /// </summary>
    public bool cheak(int i)
    {
        if (i % 2 == 0)
        {
            return true;
        }
        return false;

    }
}

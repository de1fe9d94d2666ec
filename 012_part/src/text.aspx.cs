/*
 * Compares two or three users picked through a multi-select user chooser. The confirm event stores
 * the chosen ids and names in ViewState and shows the names in lblusers. The compare button then
 * builds one row per user with license, ability and points text, each filled only when its box in
 * cbltype is ticked, and binds the rows to dlInfo. As each dlInfo item binds, it loads that user's
 * own license list and draws a radar chart of the user's abilities; lblusers holding "暂无" marks
 * that no one is selected.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SMART.Web.Tool;
using LMS.BFL;
using LMS.Model;
using System.Web.UI.DataVisualization.Charting;
using System.Drawing;

public partial class SysManage_text : System.Web.UI.Page
{
    /// <summary>
    /// Authority service client used for the position lookups in BindData and in item binding.
    /// </summary>
    AuthorityServiceClient client = new AuthorityServiceClient();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Event subscriptions are not kept across postbacks, so they are made on every load;
        // without them the chooser's confirm and cancel events would not reach this page on the
        // postback that raises them.
        this.ChooseUserAdvance1.MutiChoose = true;
        //基本用户控件的“取消”操作
        this.ChooseUserAdvance1.CancelValueEvent += new CancelChooseHandler(ChooseUserAdvance1_CancelValueEvent);
        // 基本用户控件的“确定”操作
        this.ChooseUserAdvance1.ConfirmValueEvent += new ConfirmChooseHandler(ChooseUserAdvance1_ConfirmValueEvent);
    }

    //选人页面
    protected void btnXuser_Click(object sender, EventArgs e)
    {
        // divNum and LayerAll together show the chooser popup; the confirm and cancel handlers
        // hide both.
        this.divNum.Style.Add("display", "block");
        this.LayerAll.Style.Add("display", "block");
    }


    #region 选择人员
    private void ChooseUserAdvance1_ConfirmValueEvent(object sender, string userID, string userName)
    {
        // ViewState is written before the names are counted, so a rejected selection still
        // replaces the stored ids and names while lblusers keeps its earlier text.
        this.ViewState["id"] = userID;
        this.ViewState["names"] = userName;

        this.divNum.Style.Add("display", "none");
        this.LayerAll.Style.Add("display", "none");

        string value = "";
       
        if (userName!="")
        {
            // Names arrive comma-separated: "A,B" gives two and passes, while one name, or four or
            // more, is rejected.
            string[] names = userName.Split(new char[] { ',' });
            if (names.Length < 2)
            {
                js.MessageBox(this,"至少选择两个人比较！");
                return;
            }
            if (names.Length > 3)
            {
                js.MessageBox(this,"比较最多3个人比较！");
                return;
            }
            // Reached only with two or three names; each one is shown after a people icon, so
            // "A,B" gives two icon-and-name pairs.
            if (names.Length <= 6 && names.Length > 0)
            {
                for (int i = 0; i < names.Length; i++)
                {
                    value += "<img src='../images/people.gif'/>" + names[i];
                }
                this.lblusers.Text = value;

            }
            if (names.Length < 0)
            {
                value = "暂无";
                this.lblusers.Text = value;
            }

        }
        else
        {
            // An empty name string shows "暂无", which BindData treats as no one selected.
            value = "暂无";
            this.lblusers.Text = value;
        }

    }

    //取消选人
    private void ChooseUserAdvance1_CancelValueEvent(object sender, EventArgs e)
    {
        this.divNum.Style.Add("display", "none");
        this.LayerAll.Style.Add("display", "none");
    }

    #endregion

    protected void btnDui_Click(object sender, EventArgs e)
    {
        BindData();
    }

    public void BindData()
    {
        if (this.lblusers.Text == "暂无")
        {
            js.MessageBox(this, "请选择对比的人员！");
            return;
        }
        else
        {
            this.divfo.Style.Add("display", "block");
        }
        int value = 0;
        // Only the first three items are read, in the order license, ability and points, matching
        // the checks below; at least one must be ticked.
        for (int i = 0; i < 3; i++)
        {
            if (this.cbltype.Items[i].Selected)
            {
                value++;
            }
        }
        if (value == 0)
        {
            js.MessageBox(this, "请选择对比项！");
            return;
        }


        DataTable dt = new DataTable();
        dt.Columns.Add("Userid", Type.GetType("System.String"));
        dt.Columns.Add("UserName", Type.GetType("System.String"));
        dt.Columns.Add("LicenseInfo", Type.GetType("System.String"));
        dt.Columns.Add("AbilityInfo", Type.GetType("System.String"));
        dt.Columns.Add("PointsInfo", Type.GetType("System.String"));
        string names = this.ViewState["names"].ToString();
        // Ids and names are split on their own and paired by position, so the names must have at
        // least as many entries as the ids.
        string[] name = names.Split(new char[] { ',' });
        string ids = this.ViewState["id"].ToString();
        string[] id = ids.Split(new char[] { ',' });

        for (int i = 0; i < id.Length; i++)
        {
            DataRow dr = dt.NewRow();
            dr["UserName"] = name[i];
            dr["Userid"] = id[i];

            //证书
            if (this.cbltype.Items[0].Selected)
            {

                SMART_Authority.Model.Organization OrganizationEntity = client.GetUserPositionName(id[i], ConfigurationManager.AppSettings["TargetOrganization"].ToString());
                var OrganizationID = OrganizationEntity.ID;

                DataTable dt_License = AfficheBFL.Instance.GetMyLicenseY(id[i]).Tables[0];
                if (dt_License.Rows.Count > 0)
                {
                    for (int il = 0; il < dt_License.Rows.Count; il++)
                    {
                        // A new row's column starts as DBNull, which concatenation with a string
                        // treats as empty text, so licenses A and B give "A B " with a trailing
                        // space.
                        dr["LicenseInfo"] += dt_License.Rows[il]["Name"].ToString() + " ";
                    }
                }
                else
                {
                    dr["LicenseInfo"] = "暂无";

                }
            }


            else
            {
                // Unticked categories get an empty string, so the column exists but shows nothing.
                dr["LicenseInfo"] = "";
            }
            //能力
            if (this.cbltype.Items[1].Selected)
            {
                DataTable dt_Ability = AfficheBFL.Instance.GetAbilityAlready(id[i]).Tables[0];
                if (dt_Ability.Rows.Count > 0)
                {
                    for (int ia = 0; ia < dt_Ability.Rows.Count; ia++)
                    {
                       
                        // Ability names pile up the same way as license names, each followed by a
                        // space.
                        dr["AbilityInfo"] += dt_Ability.Rows[ia]["Name"].ToString() + " ";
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
            //积分
            if (this.cbltype.Items[2].Selected)
            {
                DataTable dt_Points = Knowledge_PBFL.Instance.GetUserStatisticsInfo(id[i]).Tables[0];
                if (dt_Points.Rows.Count > 0)
                {
                    // Only the first statistics row is used, so 120 points shows as "120分"; a user
                    // with no row gets "0分".
                    dr["PointsInfo"] = dt_Points.Rows[0]["Points"].ToString() + "分";
                }
                else
                {
                   
                    dr["PointsInfo"] = "0分";
                }
            }
            else
            {
                dr["PointsInfo"] = "";
            }
            dt.Rows.Add(dr);
        }
        this.dlInfo.DataSource = dt;
        this.dlInfo.DataBind();
    }

    protected void dlInfo_ItemDataBound(object sender, DataListItemEventArgs e)
    {
        // Each item finds its nested controls by ID, and the user id comes from its lblUserid
        // label, filled from the row bound in BindData.
        DataList DataListOne = (DataList)e.Item.FindControl("dlMyLicense");
        Chart Chartle = (Chart)e.Item.FindControl("ChartAbility");
        Panel P1 = (Panel)e.Item.FindControl("p1");
        Label label00 = (Label)e.Item.FindControl("lblUserid");
        SMART_Authority.Model.Organization OrganizationEntity = client.GetUserPositionName(label00.Text, ConfigurationManager.AppSettings["TargetOrganization"].ToString());
        var OrganizationID = OrganizationEntity.ID;
        // dtOne holds this user's ability rows; dt_one holds the abilities with states=1, which
        // set the chart's axes and their labels.
        DataTable dtOne = LMS.BFL.AbilityBFL.Instance.GetAbilityDT(label00.Text);
        DataTable dt_one = LMS.BFL.AbilityBFL.Instance.GetAbilityDS(" states=1 ").Tables[0];

        DataTable dt = AfficheBFL.Instance.GetMyLicenseY(label00.Text).Tables[0];
        DataListOne.DataSource = dt;
        DataListOne.DataBind();
        // The nested license list is always bound; panel P1 is shown only when the user has no
        // licenses.
        if (dt.Rows.Count==0)
        {
            P1.Visible = true;
        }
       
        // FirstList holds the radar values and FirstListOne the axis labels; every branch adds to
        // both together, so they stay the same length.
        List<int> FirstList = new List<int>();
        List<string> FirstListOne = new List<string>();

        if (dtOne.Rows.Count > 0)
        {
            // Rows are paired by position, not by name: the i-th active ability is matched with
            // the user's i-th row, giving 10 when its states is "1" and 3 otherwise. An index past
            // the user's rows throws and is caught as 3, so four abilities against user rows with
            // states 1 and 0 give 10, 3, 3, 3.
            for (int i = 0; i < dt_one.Rows.Count; i++)
            {
                
                try
                {

                    if (dtOne.Rows[i]["states"].ToString() == "1")
                    {
                        FirstList.Add(10);
                    }
                    else
                    {
                        FirstList.Add(3);
                    }
                    FirstListOne.Add(dt_one.Rows[i]["Name"].ToString());
                }
                catch
                {
                    FirstList.Add(3);
                    FirstListOne.Add(dt_one.Rows[i]["Name"].ToString());
                }
            }
        }
        else
        {

            // A user with no ability rows gets 3 on every axis, a flat, even shape.
            for (int i = 0; i < dt_one.Rows.Count; i++)
            {
                FirstList.Add(3);
                FirstListOne.Add(dt_one.Rows[i]["Name"].ToString());
            }
        }

        Chartle.Series["Series1"].ChartType = SeriesChartType.Radar;
        // DataBindXY uses the ability names as X labels and the scores as Y values.
        Chartle.Series["Series1"].Points.DataBindXY(FirstListOne, FirstList);
        Chartle.Series["Series1"]["RadarDrawingStyle"] = "Area";
        Chartle.Series["Series1"].BorderColor = System.Drawing.Color.FromArgb(80, 173, 227);
        Chartle.Series["Series1"].BorderWidth = 1;
        Chartle.Series["Series1"].Color = System.Drawing.Color.FromArgb(168, 214, 241);
        // With the Y maximum at 10 and an interval of 10, a score of 10 reaches the outer ring and
        // a 3 sits at 30% of the radius.
        Chartle.ChartAreas["ChartArea1"].AxisY.Interval = 10;
        Chartle.ChartAreas["ChartArea1"].AxisY.LineWidth = 1;
        Chartle.ChartAreas["ChartArea1"].AxisY.LineColor = System.Drawing.Color.FromArgb(239, 239, 239);
        // Y-axis labels get a 1-point font, while X-axis ability names use a 10-point font.
        Chartle.ChartAreas["ChartArea1"].AxisY.LabelStyle.Font = new Font("微软雅黑", 1);

        Chartle.Series["Series1"]["AreaDrawingStyle"] = "Circle";
        Chartle.Series["Series1"]["CircularLabelsStyle"] = "Horizontal";
        Chartle.ChartAreas["ChartArea1"].AxisY.Maximum = 10;


        Chartle.ChartAreas["ChartArea1"].AxisX.LabelStyle.Font = new Font("微软雅黑", 10);
    }
    }

/*
 * Shows the user's scheduled items that fall on tomorrow and lets the user open an item's details
 * in a popup. BindData queries the user's arrangements that start or end after now. It copies the
 * matching ones into an in-memory table bound to the DataList and toggles the list and the
 * empty-state block. Count becomes 1 once the query returns any row, however many match tomorrow.
 * IDs is kept in ViewState so the link handler can choose the target page on postbacks.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class UserControls_ScheduleInformation : System.Web.UI.UserControl
{
    /// <summary>
    /// 用户ID
    /// </summary>
    private string userid;
    public string UserId
    {
        get { return userid; }
        set { userid = value; }
    }

    /// <summary>
    /// 共几个问题
    /// </summary>
    private int count;
    public int Count
    {
        get { return count; }
        set { count = value; }
    }

    /// <summary>
    /// 页面类型ID
    /// </summary>
    private string ids;
    public string IDs
    {
        get { return ids; }
        set { ids = value; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            ViewState["ids"] = ids;
            this.BindData();
        }
    }

    private void BindData()
    {
        System.Data.DataTable gTable = new System.Data.DataTable();
        gTable.Columns.Add("EventId", Type.GetType("System.String"));
        gTable.Columns.Add("EventDate", Type.GetType("System.DateTime"));
        gTable.Columns.Add("EventDescription", Type.GetType("System.String"));

        // Single quotes in the user ID are doubled so it stays within the quoted literal. The
        // current time is written in its default string form.
        string strWhere = " UserID='" + (userid ?? "").Replace("'", "''") + "' and (StartTime > '" + DateTime.Now + "' or  EndTime > '" + DateTime.Now + "')";
        DataTable dt = LMS.BFL.DailyArrangeBFL.Instance.GetDailyArrangeDS(strWhere).Tables[0];

        DataRow dr;
        if (dt.Rows.Count > 0)
        {
            tab.Style.Add("display", "block");
            divt.Style.Add("display", "none");
            int mun = 0;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                count = 1;
                // Type 1 is a span. The loop steps one day at a time from start to end inclusive,
                // keeping the start's time of day, and adds a row for the day whose previous day
                // is today. Example: today is day D and the span runs from D-1 08:00 to D+3 08:00.
                // Of the five days visited, only D+1 matches, adding one row dated D+1 08:00.
                if (dt.Rows[i]["Type"].ToString() == "1")
                {
                    string sss = dt.Rows[i]["StartTime"].ToString();
                    string eee = dt.Rows[i]["EndTime"].ToString();
                    DateTime aaa = System.Convert.ToDateTime(sss);
                    DateTime a = System.Convert.ToDateTime(aaa.ToString());
                    DateTime bbb = System.Convert.ToDateTime(eee);
                    DateTime e = System.Convert.ToDateTime(bbb.ToString());
                    for (; e >= a; a = a.AddDays(1))
                    {

                        DateTime stime = a.AddDays(-1);
                        if (stime.ToString("yyyy-MM-dd") == DateTime.Now.ToString("yyyy-MM-dd"))
                        {
                            dr = gTable.NewRow();
                            dr["EventDate"] = a;
                            dr["EventId"] = dt.Rows[i]["ID"].ToString();
                            dr["EventDescription"] = dt.Rows[i]["Title"].ToString();
                            gTable.Rows.Add(dr);
                            mun++;
                        }
                    }


                }
                else if (dt.Rows[i]["Type"].ToString() == "2")
                {
                    string sss = dt.Rows[i]["StartTime"].ToString();
                    DateTime sttt = System.Convert.ToDateTime(sss);
                    DateTime aaa = System.Convert.ToDateTime(sttt.ToString());
                    DateTime stime = aaa.AddDays(-1);
                    if (stime.ToString("yyyy-MM-dd") == DateTime.Now.ToString("yyyy-MM-dd"))
                    {
                        dr = gTable.NewRow();
                        dr["EventDate"] = dt.Rows[i]["StartTime"].ToString();
                        dr["EventId"] = dt.Rows[i]["ID"].ToString();
                        dr["EventDescription"] = dt.Rows[i]["Title"].ToString();
                        gTable.Rows.Add(dr);
                        mun++;
                    }
                }
            }
            // Rows came back but none fall on tomorrow, so the table is hidden while the
            // empty-state block also stays hidden.
            if (mun == 0)
            {
                tab.Style.Add("display", "none");
            }
            this.dlone.DataSource = gTable;
            this.dlone.DataBind();
        }
        else
        {
            tab.Style.Add("display", "none");
            count = 0;
            divt.Style.Add("display", "block");
        }
    }

    /// <summary>
    /// Maps type code 1 or 2 to its label; any other code gives an empty string.
    /// </summary>
    public string zhuan(string id)
    {
        string aa = "";
        if (id == "1")
        {
            aa = "时间段";
        }
        else if (id == "2")
        {
            aa = "时间点";
        }
        return aa;
    }

    protected void dlone_ItemCommand(object source, DataListCommandEventArgs e)
    {
        // The item's data key is parsed as the arrangement ID, so a non-numeric key throws. The
        // detail text goes into the popup, and btngan_Click hides the popup and its overlay again.
        string id = dlone.DataKeys[e.Item.ItemIndex].ToString();
        if (e.CommandName.ToLower().Equals("can"))
        {
            LMS.Model.DailyArrange arr = LMS.BFL.DailyArrangeBFL.Instance.GetDailyArrange(int.Parse(id));
            tbxcoten.Text = arr.Detail;
            divNum.Style.Add("display", "block");
            LayerAll.Style.Add("display", "block");
        }
    }

    protected void btngan_Click(object sender, EventArgs e)
    {
        divNum.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");
    }

    protected void lbtcom_Click(object sender, EventArgs e)
    {
        if (Convert.ToString(ViewState["ids"]) == "1")
        {
            Response.Redirect("Remind/RemindInfo.aspx");
        }
        else if (Convert.ToString(ViewState["ids"]) == "0")
        {
            Response.Redirect("index.aspx?comid=6");
        }
        else if (ViewState["ids"] == null)
        {
            Response.Redirect("index.aspx?comid=6");
        }
    }
}

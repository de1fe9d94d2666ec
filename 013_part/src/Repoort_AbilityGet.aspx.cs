/*
 * Charts a user's ability score records. It reads the records for the userID query value, copies
 * each date into a new table with a running sequence number, and binds that table to Chart1. It
 * also switches between an empty-state panel and the chart panel.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;

/// <summary>
/// Repoort_AbilityGet 的摘要说明
/// 用户的能力得分报表
/// </summary>
public partial class Repoort_AbilityGet : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }

    public void BindData()
    {
        DataSet ds = AbilityBFL.Instance.SelectAbilityGetByID(Request.QueryString["userID"]);
       
        DataTable mydt=new DataTable();
        mydt.Columns.Add(new DataColumn("date",typeof(string)));
        mydt.Columns.Add(new DataColumn("id", typeof(string)));
        // With rows, divs is hidden and divone is shown. With none, the reverse happens and the
        // chart is bound to an empty table.
        if (ds.Tables[0].Rows.Count > 0)
        {
            divs.Style.Add("display", "none");
            divone.Style.Add("display", "block");
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                DataRow dr = mydt.NewRow();
                dr["date"] = ds.Tables[0].Rows[i]["date"].ToString();
                // id is the 1-based position, so three records get 1, 2 and 3 in the order the
                // query returns them.
                dr["id"] = (i+1).ToString();
                
                mydt.Rows.Add(dr);
            }
        }
        else
        {
            divs.Style.Add("display", "block");
            divone.Style.Add("display", "none");
        }
        Chart1.DataSource = mydt;
        Chart1.DataBind();
    }
}

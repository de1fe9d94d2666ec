/*
 * Fetches ability trend data for the user named by the "userID" query string and binds it to
 * Chart1 on the first request only. When rows come back, divone is shown and divs is hidden; when
 * none come back, the two swap.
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
using System.Web.UI.DataVisualization.Charting;
public partial class Repoort_AbilityTrend : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.BindData();
        }
    }

    public void BindData()
    {
            DataSet ds = AbilityBFL.Instance.SelectAbilityTrendByID(Request.QueryString["userID"]);
            if (ds.Tables[0].Rows.Count > 0)
            {
                divs.Style.Add("display", "none");
                divone.Style.Add("display", "block");
            }
            else
            {
                divs.Style.Add("display", "block");
                divone.Style.Add("display", "none");
            }
            // The chart is bound even when the table is empty, so an empty result still clears any
            // earlier points.
            Chart1.DataSource = ds.Tables[0];
            Chart1.DataBind();
    }
}

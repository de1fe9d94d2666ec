/*
 * Shows two learner rankings, one from recent and one from total learning-time data, each limited
 * by the " top 50 " text on first load. The button rebinds both grids with a blank fragment
 * instead. While each data row binds, it gets a hover highlight and a photo path built from the
 * user id in its second cell. That id is then replaced with the user's name from the authority
 * service.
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
/// 用户的学习时间累计排名
/// </summary>

public partial class Repoort_LearnTimeLFRM : LMS.PageBase
{
    /// <summary>
    /// One client per page instance, shared by both row handlers.
    /// </summary>
    private readonly AuthorityServiceClient client = new AuthorityServiceClient();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Bound only on the first request; postbacks don't rebind here.
            BindData(" top 50 ");
        }
    }
    private void BindData(string top)
    {
        DataSet ds = LearnTimeBFL.Instance.GetTotalLearnTimeDS(top);
        // Recent data goes to gvAchievement, total data to gvTotal.
        DataSet ds1 = LearnTimeBFL.Instance.GetRecrentLearnTimeDS(top);
        gvAchievement.DataSource = ds1;
        gvAchievement.DataBind();
        gvTotal.DataSource = ds;
        gvTotal.DataBind();
    }

    protected void gvAchievement_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Saves the old background in a page-global script variable c, which onmouseout
            // restores.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            System.Web.UI.WebControls.Image img = (System.Web.UI.WebControls.Image)(e.Row.FindControl("imgPhoto"));
            img.ImageUrl = "~/Upload/UserPhoto/" + e.Row.Cells[1].Text.ToString() + ".jpg";
            // One service call per data row.
            var user = client.GetUserById(e.Row.Cells[1].Text.ToString());
            // With no user found, the cell keeps showing the id.
            if (user != null)
            {
                string url = user.PhotoURL;
                e.Row.Cells[1].Text = user.UserCName;
            }
        }

    }
    protected void gvTotal_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            System.Web.UI.WebControls.Image img = (System.Web.UI.WebControls.Image)(e.Row.FindControl("imgPhoto"));
            img.ImageUrl = "~/Upload/UserPhoto/" + e.Row.Cells[1].Text.ToString() + ".jpg";
            // Same order as the other grid: the photo path must be built before the id is
            // replaced.
            var user = client.GetUserById(e.Row.Cells[1].Text.ToString());
            if (user != null)
            {
                e.Row.Cells[1].Text = user.UserCName;
            }
        }
    }
    protected void brnAll_Click(object sender, EventArgs e)
    {
        // Both grids are rebound, differing from the first load only in this fragment.
        BindData(" ");
    }
}

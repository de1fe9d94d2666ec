/*
 * Shows the accounts with the most points in a grid, the top 50 on first load or the full list
 * from the all button. For each data row, the grid event builds the photo path from the user ID in
 * cell 1. It then replaces that ID with the user's display name from the authority service.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using LMS.BFL;
using LMS.Model;
using SMART.Web.Tool;
using Label = System.Web.UI.WebControls.Label;
using SMART_Authority.Model;

public partial class Repoort_MostKnowLedgeLFRM : System.Web.UI.Page
{
    private readonly AuthorityServiceClient client = new AuthorityServiceClient();
    /// <summary>
    /// top is passed as text to GetTop5Points; the first load passes " top 50 " and brnAll passes a
    /// single space.
    /// </summary>
    private void BindData(string top)
    {
        //获取知识分享数最多的top个帐号(USERID)
        DataSet ds = LMS.BFL.PointsBFL.Instance.GetTop5Points(top);

        this.gvAchievement.DataSource = ds;
        this.gvAchievement.DataBind();

    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData(" top 50 ");
        }
    }
    protected void gvAchievement_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            System.Web.UI.WebControls.Image img = (System.Web.UI.WebControls.Image)e.Row.FindControl("imgPhoto");
            // This has to run before cell 1 is overwritten below, because it reads the raw user
            // ID.
            img.ImageUrl = "~/Upload/UserPhoto/" + e.Row.Cells[1].Text.ToString() + ".jpg";


            var pic = client.GetUserById(e.Row.Cells[1].Text.ToString()).PhotoURL;
            //id设置成name
            e.Row.Cells[1].Text = client.GetUserById(e.Row.Cells[1].Text.ToString()).UserCName;
        }

    }

    protected void brnAll_Click(object sender, EventArgs e)
    {
        this.BindData(" ");
    }
}

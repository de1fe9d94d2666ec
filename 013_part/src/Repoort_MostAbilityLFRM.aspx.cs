/*
 * Ranks abilities from AbilityBFL.SelectAbilityGetTop5, which receives a text fragment. The first
 * load passes " top 50 " and brnAll passes " ". Each bound row gets a photo path built from the
 * user id in cell 1, and that cell's text is then replaced with the user's name from
 * AuthorityServiceClient.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using LMS.BFL;

public partial class Repoort_MostAbilityLFRM : LMS.PageBase
{

    private void BindData(string top)
    {
        
        DataSet ds = AbilityBFL.Instance.SelectAbilityGetTop5(top);
        gvAchievement.DataSource = ds;
        gvAchievement.DataBind();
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
            Image img = (Image)e.Row.FindControl("imgPhoto");

            // The photo path must be built before cell 1 is overwritten with the user's name on
            // the lines below.
            img.ImageUrl = "~/Upload/UserPhoto/" + e.Row.Cells[1].Text.ToString() + ".jpg";
          
           string str=client.GetUserById(e.Row.Cells[1].Text.ToString()).PhotoURL;
           e.Row.Cells[1].Text = client.GetUserById(e.Row.Cells[1].Text.ToString()).UserCName;
        }
    }

    /// <summary>
    /// One service client is created for each page instance and shared by every row binding.
    /// </summary>
    readonly AuthorityServiceClient client = new AuthorityServiceClient();
    protected void brnAll_Click(object sender, EventArgs e)
    {
        BindData(" ");
    }
}

/*
 * Shows the user's chosen career plan with its name, its description and its licenses,
 * highlighting the licenses the user already holds. Page_Load reads userID and postID on every
 * request but queries only on the first load. dlLicense_ItemDataBound then runs once for each
 * bound license item.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Career_CareerIntro : LMS.PageBase
{
    /// <summary>
    /// Refilled from the query string on every request, so they hold values on postbacks too.
    /// </summary>
    string userID; string postID;

    protected void Page_Load(object sender, EventArgs e)
    {
        userID = Request.QueryString["userID"];
        postID = Request.QueryString["postID"];
        if (!IsPostBack)
        {
            // The first row is taken as the user's plan: column 0 holds its numeric ID and column
            // 1 its name.
            DataTable dt = LMS.BFL.ProgrammingBFL.Instance.GetPro(userID).Tables[0];
            if (dt.Rows.Count != 0)
            {
                lblName.Text = dt.Rows[0][1].ToString();
                // The plan ID, post and user together select the licenses bound to the list.
                DataTable dtl = LMS.BFL.ProgrammingBFL.Instance.GetLicenseForProgramming(int.Parse(dt.Rows[0][0].ToString()), postID, userID);
                dlLicense.DataSource = dtl;
                dlLicense.DataBind();
                lblIntro.Text = dt.Rows[0]["Descrip"].ToString();
            }
            else
            {
                lblName.Text = "您尚未选择职业规划！";
                // With no plan row, a notice replaces the name and the divLJ block is shown.
                divLJ.Style.Add("display", "block");
        }
        }
    }

    protected void dlLicense_ItemDataBound(object sender, DataListItemEventArgs e)
    {
        // Header, footer and separator items have no license controls, so only data items are
        // handled.
        if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
        {
            //label bind name of license
            System.Web.UI.WebControls.Label LabelName = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbtnName");
            //link button bind state of license
            LinkButton id = (LinkButton)e.Item.FindControl("lbtnState");
            ImageButton img = (ImageButton)e.Item.FindControl("ImgRight");
            string strid = id.Text;
            // The hidden state text "1" turns the name green and shows the check image; any other
            // value keeps the defaults.
            if (strid == "1") //已经获得当前证书
            {
                LabelName.ForeColor = System.Drawing.Color.Green;
                img.Visible = true; 
            }
       
           
        }
    }
}

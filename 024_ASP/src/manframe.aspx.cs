/*
 * On first load, fills three leaderboard slots, one each for the top user by points, by ability
 * and by learning time, with a display name and photo. Each slot uses only the first row of its
 * query and looks up the name through client. numOne and numTwo are public strings read from app
 * settings.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using LMS.Model;
using LMS.DAL;
using System.Data.SqlClient;
public partial class manframe : System.Web.UI.Page
{
    private readonly AuthorityServiceClient client = new AuthorityServiceClient();
    /// <summary>
    /// These are read when the page object is created and are null if the key is absent.
    /// </summary>
    public string numOne=System.Configuration.ConfigurationSettings.AppSettings["diaocha"];
    public string numTwo = System.Configuration.ConfigurationSettings.AppSettings["zuoye"];
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            #region 英雄榜
            DataTable dt1 = AfficheBFL.Instance.GetTop1Points().Tables[0];
            if (dt1.Rows.Count > 0)
            {
                lblUserOne.Text = client.GetUserById(dt1.Rows[0]["UserID"].ToString()).UserCName;
                ImageOne.ImageUrl = "~/Upload/UserPhoto/" + dt1.Rows[0]["UserID"] + ".jpg";
            }
            DataTable dt2 = AfficheBFL.Instance.GetMaxAbility().Tables[0];
            if (dt2.Rows.Count > 0)
            {
                lblUserTwo.Text = client.GetUserById(dt2.Rows[0]["UserID"].ToString()).UserCName;
                ImageTwo.ImageUrl = "~/Upload/UserPhoto/" + dt2.Rows[0]["UserID"] + ".jpg";
            }
            // The filter string is empty; the first row is taken as the leader.
            DataTable dt3 = LearnTimeBFL.Instance.GetLearnTimeDSS("").Tables[0];
            if (dt3.Rows.Count > 0)
            {
                var user = client.GetUserById(dt3.Rows[0]["UserID"].ToString());
                // Only this slot allows an unknown user: the name is left unset, but the photo URL
                // is still built from the id.
                if (user != null)
                {
                    lblUserThree.Text = user.UserCName;
                }
                ImageThree.ImageUrl = "~/Upload/UserPhoto/" + dt3.Rows[0]["UserID"] + ".jpg";
            }
            #endregion
        }
    }
}

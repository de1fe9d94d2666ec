/*
 * Binds a repeater to a user's knowledge statistics from the business layer, once on the first
 * request, for the UserID the host set.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using LMS.BFL;

public partial class UserControls_MyKnowledge : System.Web.UI.UserControl
{
    private string userID;
    public string UserID
    {
        set { userID = value; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.BindData();
        }
    }

    public void BindData()
    {
        // Without a user ID no query runs and the repeater is left unbound.
        if (string.IsNullOrEmpty(userID))
        {
            return;
        }
        rptUserStatistics.DataSource = Knowledge_PBFL.Instance.GetUserStatisticsInfo(userID);
        rptUserStatistics.DataBind();
    }
}

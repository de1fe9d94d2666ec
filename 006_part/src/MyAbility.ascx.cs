/*
 * Shows how many abilities a user has and lists their names in lAbility. Both are built on the
 * first load from the AbilityBFL rows for UserID.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BSL;
using SMART;
using LMS.BFL;
using LMS.Model;


public partial class UserControls_MyAbility : System.Web.UI.UserControl
{
    private string _userID = "";
    public string UserID
    {
        get { return _userID; }
        set { _userID = value; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }

    private void BindData()
    {
        DataTable dataTableSource = AbilityBFL.Instance.GetAllAbilityByUserID(UserID).Tables[0];

        lblAbilityCount.Text = dataTableSource.Rows.Count.ToString();
        for (int i = 0; i < dataTableSource.Rows.Count; i++)
        {
            // Names longer than ten characters go through Common.CutString with a limit of 10, and
            // the result is written back into the row before it is appended.
            if (dataTableSource.Rows[i]["name"].ToString().Length > 10)
            {
                dataTableSource.Rows[i]["name"] = Common.CutString(dataTableSource.Rows[i]["name"].ToString(), 10);
            }
            // Each name is added after any text the label already has, followed by a line break
            // and four non-breaking spaces as an indent.
            lAbility.Text = lAbility.Text + dataTableSource.Rows[i]["name"].ToString() + "</br>&nbsp;&nbsp;&nbsp;&nbsp;";
            
        }

        lAbility.Font.Bold = false;
        // With six or more rows an ellipsis follows the list, and every name is still appended
        // above it.
        if (dataTableSource.Rows.Count >5)
        {
            lAbility.Text += "......";
        }
        
    }

}

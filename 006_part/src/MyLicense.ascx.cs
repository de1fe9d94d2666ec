/*
 * Shows up to three of a user's licences in a data list on the first load, and shows an image
 * message when the user has none. Rows are read for whatever UserID holds when Page_Load runs.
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
using SMART.Web.Tool;
using LMS.Model;

public partial class UserControls_MyLicense : System.Web.UI.UserControl
{
    string _userID = "";
    string _postID = "";
    /// <summary>
    /// 人员编号
    /// </summary>
    public string UserID
    {
        get { return _userID; }
        set { _userID = value; }
    }
    /// <summary>
    /// 岗位编号
    /// </summary>
    public string PostID
    {
        get { return _postID; }
        set { _postID = value; }
    }

    #region Event
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            DataTable dt = LicenseBFL.Instance.GetMyLicenseY(UserID).Tables[0];
            DataView dv = dt.DefaultView;
            // Removes the last row until three remain, e.g. with 5 rows it deletes index 4, then
            // 3; fewer than four rows are left as they are.
            while (dv.Count > 3)
            {
                dv.Delete(dv.Count - 1);
            }
            dlLicense.DataSource = dv;
            dlLicense.DataBind();
            if (dv.Count == 0)
            {
                this.imgMsg.Visible = true;
            }
        }
    }
    #endregion
}

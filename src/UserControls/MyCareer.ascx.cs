/*
 * Shows the name of the career plan that ProgrammingBFL returns for UserID, and binds that plan's
 * licences, looked up with PostID and UserID, to a DataList. When no plan row comes back, the
 * label shows a "no plan chosen" message and the list stays unbound. Set both properties before
 * Page_Load on the first request; they default to empty strings.
 */
using System;
using System.Data;
using LMS.BFL;

/// <summary>
/// 我的职业规划：用户选择的职业规划及其中的执照（已获得的注明）
/// </summary>
public partial class UserControls_MyCareer : System.Web.UI.UserControl
{
    protected global::System.Web.UI.WebControls.Label lblName;
    protected global::System.Web.UI.WebControls.DataList dlLicense;

    private string userID = "";
    private string postID = "";
    /// <summary>
    /// 人员编号
    /// </summary>
    public string UserID
    {
        get { return userID; }
        set { userID = value; }
    }
    /// <summary>
    /// 岗位编号
    /// </summary>
    public string PostID
    {
        get { return postID; }
        set { postID = value; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            DataTable dt = ProgrammingBFL.Instance.GetPro(userID).Tables[0];
            if (dt.Rows.Count != 0)
            {
                lblName.Text = dt.Rows[0]["Name"].ToString();
                // Only the first returned plan is used. int.Parse throws if that row's ID is not
                // an integer.
                dlLicense.DataSource = ProgrammingBFL.Instance.GetLicenseForProgramming(int.Parse(dt.Rows[0]["ID"].ToString()), postID, userID);
                dlLicense.DataBind();
            }
            else
            {
                lblName.Text = "您尚未选择职业规划！";
            }
        }
    }
}

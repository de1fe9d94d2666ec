/*
 * Shows the user's unread urge messages whose Comefrom is 1 in a DataList, and hides the tab
 * element when the query returns no rows. UserId must be set before Page_Load or any read of
 * Count, because both query through GetUrges with it, and each read of Count runs the query again.
 */
using System;
using System.Data;
using LMS.BFL;

/// <summary>
/// 资格证书催办提醒：发给用户的未读催办消息（Comefrom 1）
/// </summary>
public partial class UserControls_LicenseUrges : System.Web.UI.UserControl
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl tab;
    protected global::System.Web.UI.WebControls.DataList dlone;

    private string userid;
    public string UserId
    {
        get { return userid; }
        set { userid = value; }
    }

    /// <summary>
    /// 未读催办消息数（读时按 UserId 统计，宿主页在本控件加载前也可读）
    /// </summary>
    public int Count
    {
        get { return GetUrges().Rows.Count; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            DataTable dt = GetUrges();
            tab.Style.Add("display", dt.Rows.Count > 0 ? "block" : "none");
            dlone.DataSource = dt;
            dlone.DataBind();
        }
    }

    private DataTable GetUrges()
    {
        // Single quotes in the id are doubled so that it stays inside the SQL string literal. A
        // null UserId becomes an empty RecID and does not throw.
        return SMessageBFL.Instance.GetSMessageTOPOne(" Comefrom=1 and ReadState=0 and RecID='" + (userid ?? "").Replace("'", "''") + "'").Tables[0];
    }
}

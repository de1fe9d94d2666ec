/*
 * Shows one announcement picked by the numeric "id" query value, and only on the first request. It
 * fills the time, title, content and publisher labels from the first matching row. A missing id,
 * or a lookup that returns no rows, pops a message and sends the user to another page instead.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SMART.Web.Tool;
using LMS.BFL;

public partial class SysManage_AfficheInfo :  System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Request.QueryString["id"] != null)
            {
                // Convert.ToInt32 turns the value into an integer before it is appended to the
                // filter, so the filter reads like "AfficheID=7".
                int id = Convert.ToInt32(Request.QueryString["id"]);
                DataSet da = AfficheBFL.Instance.GetAfficheDS("AfficheID=" + id);
                if (da.Tables[0].Rows.Count > 0)
                {
                    // PublishTime is parsed back into a DateTime, so only its date part is shown.
                    lblTime.Text = DateTime.Parse(da.Tables[0].Rows[0]["PublishTime"].ToString()).ToShortDateString();
                    lblName.Text = da.Tables[0].Rows[0]["Title"].ToString();
                    lbltext.Text = da.Tables[0].Rows[0]["Contents"].ToString();
                    lblUser.Text = da.Tables[0].Rows[0]["Publisher"].ToString();
                }
                else
                {
                    js.MessageBox(this, "该公告可能已经被删除！", "../elogin.aspx");
                }
            }
            else
            {
                js.MessageBox(this, "页面出错了！", "AfficheSelect.aspx");
            }
        }
    }
 
}

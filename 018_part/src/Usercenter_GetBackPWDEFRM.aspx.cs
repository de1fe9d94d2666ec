/*
 * Lets the signed-in user set a password-recovery question and answer once. On first load the
 * controls start disabled and are enabled only when the lookup finds no stored answers for
 * SysAccess.UserId. Otherwise a message box sends the user back to UserInfoUpdata.aspx. Saving
 * stores the chosen question, the trimmed answer and the current time for that user, and reports
 * success or failure.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using LMS.Model;
using SMART.Web.Tool;

public partial class Usercenter_GetBackPWDEFRM : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            ddlIssue.Enabled = false;
            txtAnswer.Enabled = false;
            btnSave.Enabled = false;
    
            // Returning false from the client-side Determine() cancels the submit, so the server
            // click handler runs only when it returns true.
            btnSave.Attributes.Add("onclick","return  Determine();");
 
            hfo.Value = SysAccess.UserId;//读取用户ID
            DataTable dtpp = GetBackPWDBFL.Instance.GetAnswerCountByID(SysAccess.UserId).Tables[0];
            if (dtpp.Rows.Count == 0)//新建问题
            {

                ddlIssue.Enabled = true;
                txtAnswer.Enabled = true;
                btnSave.Enabled = true;

            }
            // Any existing row blocks a second question, so the controls stay disabled even though
            // they were already disabled above.
            if (dtpp.Rows.Count > 0)//如果有问题就不让用户设置了
            {
                ddlIssue.Enabled = false;
                txtAnswer.Enabled = false;
                btnSave.Enabled = false;
                SMART.Web.Tool.js.MessageBox(this, "你已经设置过提问了！", "UserInfoUpdata.aspx");
            }

        }
    }
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("UserInfoUpdata.aspx");
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {

        string UserId = SysAccess.UserId;

        // For a DropDownList, Text returns the selected item's value.
        string issue = ddlIssue.Text;

        string answer = txtAnswer.Text.Trim();

        LMS.Model.GetBackPWD gbp = new LMS.Model.GetBackPWD();
        gbp.UserID = UserId;
        gbp.Question = issue;
        gbp.Answer = answer;
        gbp.LastWriteTime = DateTime.Now;
        // Any exception from the add is caught and reported only as a generic failure message; the
        // user stays on the page.
        try
        {
            LMS.BFL.GetBackPWDBFL.Instance.AddGetBackPWD(gbp);
            SMART.Web.Tool.js.MessageBox(this, "新增成功！", "UserInfoUpdata.aspx");
        }
        catch
        {
            SMART.Web.Tool.js.MessageBox(this, "新增失败！");
        }

    }
}

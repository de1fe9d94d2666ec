/*
 * Lets a user reset a forgotten password. The entered account name is looked up through the
 * authority service, and each matching user's ID is checked against the chosen security question
 * and answer. On a match, the stored password is replaced by the hash of a fixed default and saved
 * back. A failed check or an unknown name clears both inputs and shows a message on lblTeext.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SMART.Web.Tool;
using SMART_Authority.Model;
using LMS.BFL;

public partial class Usercenter_UserFP : System.Web.UI.Page
{
    private AuthorityServiceClient client = new AuthorityServiceClient();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The button's postback only goes ahead when the client-side Determine() returns true.
            btnOK.Attributes.Add("onclick", "return  Determine();");
        }
    }

    protected void btnOK_Click(object sender, EventArgs e)
    {
        string userAN = this.userName.Value;
        string issue = this.ddlIssue.Text;
        string answer = this.userPassword.Value;

        IList<User> list = client.GetUserByCon("", "", userAN);
        if (list.Count > 0)
        {
            // Each matching user must pass the question check; the first failure returns at once,
            // so users earlier in the list may already have been reset.
            foreach (User u in list)
            {
                string AN = u.ID;
                IList<LMS.Model.GetBackPWD> r = GetBackPWDBFL.Instance.GetUserInfo(AN, issue, answer);
                if (r.Count > 0)
                {
                    this.lblTeext.Visible = false;

                    User u1 = client.GetUserById(AN);

                    string pwd = Common.SetMD5("123456");
                    u1.Password = pwd;

                    try
                    {
                        client.UpdateUser(u1);
                        js.MessageBox(this, "密码已经初始化”123456“请登陆后修改！");
                    }
                    catch
                    {
                        js.MessageBox(this, "修改失败！");
                        return;
                    }


                }
                else
                {
                    this.lblTeext.Text = "密保错误！";
                    userName.Value = "";
                    userPassword.Value = "";
                    return;
                }
            }

        }
        else
        {
            this.lblTeext.Text = "用户名不存在！";
            userName.Value = "";
            userPassword.Value = "";
        }
    }

    protected void btnc_Click(object sender, EventArgs e)
    {
        userName.Value = "";
        userPassword.Value = "";
        userName.Focus();
    }
}

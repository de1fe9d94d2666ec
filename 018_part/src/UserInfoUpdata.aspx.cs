/*
 * Changes the signed-in user's password. The old password typed is hashed with Common.SetMD5 and
 * must equal the stored value, and the new and confirm fields must match. The hashed new value is
 * then saved through the authority service.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SMART.Web.Tool;
using SMART_Authority.Model;

public partial class UserInfo_UserInfoUpdata : LMS.PageBase
{
    private AuthorityServiceClient client = new AuthorityServiceClient();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            btnOk.Attributes.Add("onclick", "return  Determine();");
        }
    }
    /// <summary>
    /// 密码修改
    /// </summary>
    protected void btnOk_Click(object sender, EventArgs e)
    {
        string id = SysAccess.UserId;

        this.lblinfo.Text = "";

        User u = client.GetUserById(id);

        string password = Common.SetMD5(this.txtPasswordOne.Text);
        if (u.Password != password)
        {
            this.lblinfo.Text = "旧密码输入错误！";
            return;
        }
        if (txtPasswordTwo.Value != txtPasswordThree.Text)
        {
            this.lblinfo.Text = "两次密码不一致！";
            return;
        }

        string pawTwo = Common.SetMD5(txtPasswordTwo.Value);
        u.Password = pawTwo;

        // Any exception from the update shows a failure dialog instead of propagating.
        try
        {
            client.UpdateUser(u);
            Js.InfoArtMsg(this, "修改成功");
        }
        catch
        {
            Js.InfoArtMsg(this, "修改失败", "error");
        }
    }
}

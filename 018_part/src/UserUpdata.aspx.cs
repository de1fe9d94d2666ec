/*
 * Edits the signed-in user's own profile. First load copies the user's fields from the authority
 * service into the form and points imgInfo at Upload/UserPhoto/{user id}.jpg. Submit re-reads the
 * user, overwrites the fields from the form and saves with UpdateUser. An optional uploaded photo
 * is redrawn to 95x121 and written to that same path, so it replaces the shown picture.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SMART.Web.Tool;
using SMART_Authority.Model;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;

public partial class UserInfo_UserUpdata : LMS.PageBase
{
    private readonly AuthorityServiceClient client = new AuthorityServiceClient();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The postback only proceeds when the client-side ValidateLengths() returns true.
            btnOk.Attributes.Add("onclick", "return  ValidateLengths();");

            string id = SysAccess.UserId;
            User u = client.GetUserById(id);
            txtName.Text = u.UserCName;
            this.rblsex.SelectedValue = u.Sex;
            txtEName.Text = u.UserEName;
            txtAdd.Text = u.Address;
            txtEmail.Text = u.Email;
            txtPhone.Text = u.Phone;

            imgInfo.ImageUrl = "~/Upload/UserPhoto/" + SysAccess.UserId + ".jpg";
        }
    }

    /// <summary>
    /// 修改信息
    /// </summary>
    protected void btnOk_Click(object sender, EventArgs e)
    {
        string id = SysAccess.UserId;
        User u = client.GetUserById(id);
        // Names and address pass through Common.ReplaceHtml; email, phone and sex are stored as
        // entered.
        u.UserCName = Common.ReplaceHtml(txtName.Text);
        u.UserEName = Common.ReplaceHtml(txtEName.Text);
        u.Address = Common.ReplaceHtml(txtAdd.Text);
        u.Sex = rblsex.SelectedValue;
        u.Email = txtEmail.Text;
        u.Phone = txtPhone.Text;

        if (uploadImage.HasFile)
        {
            String fileType = this.uploadImage.PostedFile.ContentType;
            // The check uses the content type sent with the upload; any other type returns below
            // before UpdateUser, so the text edits on the form are not saved either.
            if (fileType == "image/gif" || fileType == "image/jpeg" || fileType == "image/jpg" || fileType == "image/pjpeg" || fileType == "image/bmp")
            {
                string id2 = SysAccess.UserId;
                string FilePath = Server.MapPath("~/Upload/UserPhoto");
                try
                {
                    #region**
                    //大图尺寸
                    int bigWidth = 640;
                    int bigHeight = 480;
                    //小图尺寸
                    int smallWidth = 95;
                    int smallHeigh = 121;
                    //定义图片变量
                    System.Drawing.Image bigImage = System.Drawing.Image.FromStream(uploadImage.FileContent);
                    // The whole source rectangle is stretched to each target size without keeping
                    // aspect ratio, e.g. a 1280x960 upload is halved to 640x480 and squeezed to
                    // 95x121 for the small copy.
                    System.Drawing.Image bigphoto = new Bitmap(bigWidth, bigHeight);
                    //定义画布
                    Graphics bigGrap = Graphics.FromImage(bigphoto);
                    //图片质量
                    bigGrap.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                    //图片平滑度
                    bigGrap.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    //清除画布
                    bigGrap.Clear(System.Drawing.Color.Transparent);
                    //绘图
                    bigGrap.DrawImage(bigImage, new System.Drawing.Rectangle(0, 0, bigWidth, bigHeight), new System.Drawing.Rectangle(0, 0, bigImage.Width, bigImage.Height), System.Drawing.GraphicsUnit.Pixel);
                    #endregion
                    //定义图片变量
                    System.Drawing.Image smallphoto = new Bitmap(smallWidth, smallHeigh);
                    //定义画布
                    Graphics smallGrap = Graphics.FromImage(smallphoto);
                    //图片质量
                    smallGrap.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                    //图片平滑度
                    smallGrap.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    //清除画布
                    smallGrap.Clear(System.Drawing.Color.Transparent);
                    //绘图
                    smallGrap.DrawImage(bigImage, new System.Drawing.Rectangle(0, 0, smallWidth, smallHeigh), new System.Drawing.Rectangle(0, 0, bigImage.Width, bigImage.Height), System.Drawing.GraphicsUnit.Pixel);

                    try
                    {
                        // Only the 95x121 copy is written, as {user id}.jpg in JPEG format
                        // whatever the upload type, overwriting any earlier photo.
                        smallphoto.Save(FilePath + "/" + id2 + ".jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                    catch (Exception ex)
                    {
                        // A save error is shown as a message but does not stop the profile update
                        // that follows.
                        js.MessageBox(this, ex.ToString());
                    }
                    finally
                    {
                        // The images and graphics surfaces are released whether or not the save
                        // succeeded.
                        bigImage.Dispose();
                        bigphoto.Dispose();
                        smallphoto.Dispose();
                        bigGrap.Dispose();
                        smallGrap.Dispose();

                    }
                }
                catch (SqlException)
                {
                }
            }
            else
            {
                js.MessageBox(this, "图片的类型仅限于gif或者jpg！");
                return;
            }
        }
        try
        {
            client.UpdateUser(u);
            // On success a three-second art.dialog confirmation is registered to run when the page
            // loads.
            Js.RegisterStartupScript(this, "art.dialog( {content:'修改成功！',lock:true,icon:'succeed',time:3,width:'200px'},function(){ return true; });");
        }
        catch
        {
            js.MessageBox(this, "修改失败！");
        }
    }

    protected void btnset_Click(object sender, EventArgs e)
    {
        // Reset clears only the text boxes; the sex choice and the photo stay, and nothing is
        // saved.
        txtName.Text = "";
        txtEName.Text = "";
        txtAdd.Text = "";
        txtEmail.Text = "";
        txtPhone.Text = "";
    }
}

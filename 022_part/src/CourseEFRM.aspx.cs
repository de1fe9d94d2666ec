/*
 * Edits one course record. Page_Load checks the CourseSEE right; on first load InitData fills the
 * type list and state options, and BindData loads the course named by the Id query value into the
 * controls and keeps it in ViewState. btnSave_Click validates the form and stores any uploaded
 * picture as a 95x121 thumbnail. It then either adds a new course or updates the ViewState copy.
 * After an add, a client script writes the new id into the parent page's hideCourseId field and
 * clicks its btnBindData button, which tells the course wizard the course now exists.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using SMART;

public partial class Course_CourseEFRM : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.CheckRight("CourseSEE"))
        {
            // Response.Redirect with one argument ends the response, so nothing below runs for a
            // user without the right.
            Response.Redirect("~/Err_NoRight.aspx");
        }
        if (!this.IsPostBack)
        {
            Winsteps.Validator.WinVal val = new Winsteps.Validator.WinVal();
            val.CloseTime = 10000;
            val.SetValidator();
            this.InitData();
            this.BindData();
        }
    }

    private void InitData()
    {
        // The placeholder, value 0, is inserted before the bind so it is present even when no
        // course type rows exist.
        this.ddlTypeID.Items.Insert(0, new ListItem("请选择", "0"));
        DataSet ds = LMS.BFL.CourseBFL.Instance.GetCourseTypeDS("");
        if (ds.Tables[0].Rows.Count > 0)
        {
            Common.BindDropDownList(this.ddlTypeID, ds, "-1", "TypeID", "ParentID", "Name", -1, "");
        }
        else
        {
            Js.InfoArtMsg(this,"没有课程类别数据，请先在基础数据中的课程类别管理中添加！");
        }
        //课程状态
        this.rbtState.Items.Insert(0, new ListItem("启用", "1"));
        this.rbtState.Items.Insert(1, new ListItem("停用", "0"));
        // A new course starts disabled (value 0); rbtState_SelectedIndexChanged only lets it
        // become 1 once the course is saved and has an attachment.
        this.rbtState.Items[1].Selected = true;
    }

    private void BindData()
    {
        if (string.IsNullOrEmpty(Request.QueryString["Id"]))
        {
            return;
        }
        LMS.Model.Course course = LMS.BFL.CourseBFL.Instance.GetCourse(int.Parse(Request.QueryString["Id"]));
        // btnSave_Click reads this object back in edit mode and overwrites only the form fields,
        // so properties the form does not show, such as Deleted, keep their loaded values.
        this.ViewState["course"] = course;//赋值课程对象
        this.txtName.Text = course.Name;
        this.txtDescrip.Text = course.Descrip;
        // SelectedValue must match an item already in the list, so the stored TypeID and the radio
        // values below must exist among the bound options or ASP.NET throws.
        this.ddlTypeID.SelectedValue = course.TypeID.ToString();
        this.txtMinutes.Text = course.Minutes.ToString();
        //添加费用和积分
        this.txtCost.Text = course.Cost.ToString();

        this.rbtIsCanApply.SelectedValue = course.IsCanApply.ToString();
        
        this.rbtIsMustExam.SelectedValue = course.IsMustExam.ToString();
        //添加积分、学分
        this.txtPoint.Text = course.Point.ToString();
        this.txtCredit.Text = course.Credit.ToString();
        this.rbtState.SelectedValue = course.State.ToString();
        this.txtRemark.Text = course.Remark;
        // btnSave_Click strips this same prefix from imgView.Src to get the stored file name back
        // when no new picture is uploaded, so both places must use the same folder string.
        this.imgView.Src = "../Upload/CourseImage/" + course.PhotoPath;
    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("CourseLFRM.aspx?tag=1");
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        string str = this.txtName.Text.Trim();
        //判断是否重名
        DataSet ds = LMS.BFL.CourseBFL.Instance.GetCourseDS(" Name='" + str.Replace("'", "''") + "'");
        // Rows are courses whose Name equals the trimmed text, with single quotes doubled for the
        // SQL literal. In edit mode a match is a duplicate only when the first row's CourseID
        // differs from the Id being edited: editing Id=7 and matching CourseID 7 passes, while
        // matching 9 is rejected. In add mode any match is rejected.
        if (ds.Tables[0].Rows.Count > 0)
        {
            if (!string.IsNullOrEmpty(Request.QueryString["Id"]))
            {
                if (Request.QueryString["Id"].ToString() != ds.Tables[0].Rows[0]["CourseID"].ToString())
                {
                    Js.InfoArtMsg(this, "已有同名的课程！请重命名！");
                    txtName.Focus();
                    return;
                }
            }
            else
            {
                Js.InfoArtMsg(this, "已有同名的课程！请重命名！");
                txtName.Focus();
                return;
            }
        }

        //判断是否设置课时
        int minutes = int.Parse(this.txtMinutes.Text.Trim());
        // For example, 4 is rejected and 5 is accepted.
        if (minutes < 5)
        {
            Js.InfoArtMsg(this, "标准课时请设置为大于等于5分钟！");
            this.txtMinutes.Focus();
            return;
        }
        //验证上传的文件是否为图片
        string imgPath;
        // With no upload, the existing file name is taken back from the preview source built in
        // BindData.
        if (fileImg.Value == "")
        {
            //有原来的情况下使用原来的路径
            imgPath = imgView.Src.Replace("../Upload/CourseImage/", "");
        }
        else
        {
            // The extension is lowercased, so PHOTO.JPG passes as .jpg; any other type stops the
            // save before the course is written.
            string ext = System.IO.Path.GetExtension(fileImg.PostedFile.FileName).ToLower();
            if (ext != ".jpg" && ext != ".gif" && ext != ".png")
            {
                SMART.Web.Tool.js.MessageBox(this, "图片只支持GIF，JPG，PNG类型！");
                return;
            }
            string savePath = Request.MapPath(Request.ApplicationPath) + "/Upload/CourseImage/";
            string sSpanDataStr = Common.SpanDataStr();
            // The name is the value from Common.SpanDataStr plus the upload's extension, in
            // Upload/CourseImage under the application's physical folder.
            string sFilePath = savePath + sSpanDataStr + ext;    //生成的图片路径。

            string fileName = System.IO.Path.GetFileName(fileImg.PostedFile.FileName);

            // An upload named noimage.gif is recorded by name only, and no file is written.
            if (fileName == "noimage.gif")
            {
                imgPath = fileName;
            }
            else
            {
                System.IO.FileInfo FileInfo = new System.IO.FileInfo(sFilePath);

                if (FileInfo.Exists)
                {
                    FileInfo.Delete();
                }

                //生成图片，并保存。
                int iWidth = 95;
                // The whole source image is drawn into a fixed 95x121 rectangle, so its aspect
                // ratio is not kept: a 190x121 picture is squeezed to half its width.
                int iHeight = 121;
                System.Drawing.Image img = System.Drawing.Image.FromStream(fileImg.PostedFile.InputStream);
                Bitmap bmp = new Bitmap(iWidth, iHeight);
                Graphics g = Graphics.FromImage(bmp);
                //画图片
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.Clear(System.Drawing.Color.Transparent);
                g.DrawImage(img, new Rectangle(0, 0, iWidth, iHeight), new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
                // The bitmap is encoded as JPEG, even when the file name keeps a .gif or .png
                // extension.
                bmp.Save(sFilePath, ImageFormat.Jpeg);
                // Only the name relative to Upload/CourseImage goes into PhotoPath, matching how
                // BindData adds the prefix back.
                imgPath = sSpanDataStr + ext;
            }
        }
        if (str == "")
        {
            Js.InfoArtMsg(this, "请填写课程名称！");
            return;
        }
        string sDescrip = this.txtDescrip.Text.Trim();
        int iTypeID = int.Parse(this.ddlTypeID.SelectedValue);
        //添加费用
        decimal iCost = decimal.Parse(this.txtCost.Text.Trim());
        int iPoint = int.Parse(this.txtPoint.Text.Trim());
        int iIsCanApply = int.Parse(this.rbtIsCanApply.SelectedValue);
        int iIsMustExam = int.Parse(this.rbtIsMustExam.SelectedValue);
        int iCredit = int.Parse(this.txtCredit.Text.Trim());
        int iState = int.Parse(this.rbtState.SelectedValue);

        string sRemark = this.txtRemark.Text.Trim();
        DateTime dtLastWriteTime = DateTime.Now;
        if (string.IsNullOrEmpty(Request.QueryString["Id"])) //新增
        {
            // A new course is written with Deleted set to 0 and LastWriteTime set to the current
            // server time.
            LMS.Model.Course course = new LMS.Model.Course
            {
                TypeID = iTypeID,
                Name = str,
                Descrip = sDescrip,
                Credit = iCredit,
                Cost = iCost,
                Point = iPoint,
                Minutes = minutes,
                IsCanApply = iIsCanApply,
                IsMustExam = iIsMustExam,
                State = iState,
                Remark = sRemark,
                PhotoPath = imgPath,
                Deleted = 0,
                LastWriteTime = dtLastWriteTime
            };
            try
            {
                int iCourseID = LMS.BFL.CourseBFL.Instance.AddCourseReturnId(course);
                //通知父页面绑定按钮，并传值课程ID
                string str1 = "art.dialog({content:'新增成功！',lock:true,icon:'succeed',width:'200px'},function(){ return true; });"
                    + "setTimeout(function(){parent.document.getElementById('hideCourseId').value=" + iCourseID.ToString() + ";parent.document.getElementById('btnBindData').click();},3000);";
                // After 3000 ms the script sets the parent's hideCourseId to the new id and clicks
                // its btnBindData. In the course wizard, that reloads this form with ?id= and
                // enables the other steps.
                Js.RegisterStartupScript(this, str1);
            }
            catch
            {
                Js.InfoArtMsg(this, "新增失败！");
            }
        }
        else //修改
        {
            // Edit mode relies on BindData having stored this object when the page first loaded
            // with the same Id.
            LMS.Model.Course course = (LMS.Model.Course)this.ViewState["course"];//从视图状态获取课程对象
            course.Name = str;
            course.Descrip = sDescrip;
            course.TypeID = iTypeID;
            course.Minutes = minutes;
            course.Point = iPoint;
            course.Cost = iCost;
            course.IsCanApply = iIsCanApply;
            course.IsMustExam = iIsMustExam;
            course.Credit = iCredit;
            course.State = iState;
            course.Remark = sRemark;
            course.PhotoPath = imgPath;
            course.LastWriteTime = dtLastWriteTime;
            try
            {
                LMS.BFL.CourseBFL.Instance.UpdateCourse(course);
                Js.InfoArtMsg(this, "修改成功！", "succeed");
            }
            catch
            {
                Js.InfoArtMsg(this, "修改失败！");
            }
        }
    }
    protected void rbtState_SelectedIndexChanged(object sender, EventArgs e)
    {
        //判断课程是否添加了附件,如果没有，提示用户先添加附件
        if (this.rbtState.SelectedValue == "1")
        {
            // A course without an Id cannot have attachments yet, so choosing enabled is turned
            // back to 0 with a message.
            if (string.IsNullOrEmpty(Request.QueryString["Id"]))
            {
                this.rbtState.SelectedValue = "0";
                Js.InfoArtMsg(this, "课程需要添加附件后才能设为启用！");
                return;
            }
            // Enabling is kept only when the stored course has at least one attachment; a count of
            // 0 reverts the choice.
            if (LMS.BFL.CourseBFL.Instance.GetAdjunctCountByCourseID(Request.QueryString["Id"].ToString()) < 1)
            {
                this.rbtState.SelectedValue = "0";
                Js.InfoArtMsg(this, "课程需要添加附件后才能设为启用！");
                return;
            }
        }
    }
    protected void rbtIsMustExam_SelectedIndexChanged(object sender, EventArgs e)
    {
        //判断课程是否设置考试，如果没有，提示用户设置考试信息
        if (this.rbtIsMustExam.SelectedValue == "1")
        {
            // This works like the state check: for a new course, or when CheckExamSetExist returns
            // less than 1, the choice is set back to 0.
            if (string.IsNullOrEmpty(Request.QueryString["Id"]))
            {
                this.rbtIsMustExam.SelectedValue = "0";
                Js.InfoArtMsg(this, "课程需要配置考试设置后才能设为必须考试！\\r\\n请在【考试】进行设置！");
                return;
            }
            if (LMS.BFL.CourseBFL.Instance.CheckExamSetExist(int.Parse(Request.QueryString["Id"].ToString())) < 1)
            {
                this.rbtIsMustExam.SelectedValue = "0";
                Js.InfoArtMsg(this, "课程需要配置考试设置后才能设为必须考试！\\r\\n请在【考试】进行设置！");
            }
        }
    }
}

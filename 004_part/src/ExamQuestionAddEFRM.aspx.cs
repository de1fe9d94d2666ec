using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using LMS.Model;
using LMS.BFL;
using System.IO;

public partial class ExamQuestionAddEFRM : System.Web.UI.Page
{
    /// <summary>
    /// 邦定gridview
    /// </summary>
    protected void GVDataBind()
    {
        // Builds an empty table whose columns mirror the question fields, so the grid can render
        // its layout before any question exists.
        DataTable dt = new DataTable();
        dt.Columns.Add("ThemaID");
        dt.Columns.Add("Name");
        dt.Columns.Add("Question");
        dt.Columns.Add("Type");
        dt.Columns.Add("Answer");
        dt.Columns.Add("Difficulty");
        dt.Columns.Add("State");
        dt.Columns.Add("Mark");
        dt.Columns.Add("CreateTime");
        dt.Columns.Add("Parse");
        dt.Columns.Add("Remark");
        dt.Columns.Add("LastWriteTime");
        // The table was just created, so this adds exactly one blank row; the grid then shows one
        // empty data row instead of nothing.
        if (dt.Rows.Count == 0)
        {
            dt.Rows.Add(dt.NewRow());
        }

        // Marks the next bound row as the placeholder. gvExamQuestion_RowDataBound sees the
        // non-empty marker, skips converting the blank cells to text (Convert.ToInt32 would fail
        // on them) and clears the marker so later binds are converted.
        this.ViewState["GridView"] = "GridView";

        gvExamQuestion.DataSource = dt;
        gvExamQuestion.DataBind();
    }

    //显示修改的内容

    private void ShowModifyQuestion(DataSet ds)
    {
        // Re-enables every answer box, because an earlier upload or image load may have locked
        // some; boxes holding file paths are locked again further down.
        txtAnswer1.Enabled = true;
        txtAnswer2.Enabled = true;
        txtAnswer3.Enabled = true;
        txtAnswer4.Enabled = true;
        txtAnswer5.Enabled = true;
        txtAnswer6.Enabled = true;
        txtAnswer7.Enabled = true;
        txtAnswer8.Enabled = true;
        // The option count comes from the stored options and cannot be changed while editing.
        ddlOption.Enabled = false;

        int[] optionId;

        // Keeps each option's OptionID in row order. btnSave_Click reads this array back from
        // ViewState and passes it to UpdateExamQuestion beside the rebuilt options, so its order
        // has to match boxes A to H as filled below.
        optionId = new int[ds.Tables[0].Rows.Count];
        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {
            optionId[i] = Convert.ToInt32(ds.Tables[0].Rows[i]["OptionID"].ToString());
        }
        this.ViewState["optionid"] = optionId;

        // Looks up the question's course by the CourseID of the first row; every question field
        // below is also read from row 0, while each row supplies one option's Content.
        string SQLString = "CourseID=" + int.Parse(ds.Tables[0].Rows[0]["CourseID"].ToString());
        DataSet dsCourse = ExamQuestionBFL.Instance.GetCourseID(SQLString);
        string intState = dsCourse.Tables[0].Rows[0]["State"].ToString();
        // A course whose State is "1" is only selected; any other state adds the course as an
        // extra item, selects it and locks the drop-down so the question keeps its course.
        if (intState == "1")
        {
            ddlSubject.SelectedValue = ds.Tables[0].Rows[0]["CourseID"].ToString();
        }
        else
        {
            ddlSubject.Items.Add(new ListItem(dsCourse.Tables[0].Rows[0]["Name"].ToString(), dsCourse.Tables[0].Rows[0]["CourseID"].ToString()));

            ddlSubject.SelectedValue = dsCourse.Tables[0].Rows[0]["CourseID"].ToString();
            ddlSubject.Enabled = false;
        }

        // Type "3" (judgement) uses only the right/wrong panel, so the option boxes, option type
        // and checkbox and radio panels are hidden and the stored answer is mapped onto the two
        // radio buttons.
        if (ds.Tables[0].Rows[0]["Type"].ToString() == "3")
        {
            PanelAnswer.Visible = true;
            PanelType.Visible = false;
            PanelQuestion.Visible = false;
            PanelText.Visible = false;
            PanelRbtn.Visible = false;
            PanelCheck.Visible = false;

            txtQuestion.Text = ds.Tables[0].Rows[0]["Question"].ToString();
            ddlExerciseType.SelectedValue = ds.Tables[0].Rows[0]["Type"].ToString();
            ddlExerciseType.Enabled = false;
            ddlDifficulty.SelectedValue = ds.Tables[0].Rows[0]["Difficulty"].ToString();
            ddlState.SelectedValue = ds.Tables[0].Rows[0]["State"].ToString();
            txtMark.Text = ds.Tables[0].Rows[0]["Mark"].ToString();
            txtParse.Text = ds.Tables[0].Rows[0]["Parse"].ToString();
            txtRemark.Text = ds.Tables[0].Rows[0]["Remark"].ToString();

            VisibleAnswer(ds.Tables[0].Rows[0]["Answer"].ToString(), true, ds.Tables[0].Rows[0]["Type"].ToString());
        }
        else
        {
            // Types "1" and "2" both show the option boxes and differ only in whether the
            // radio-button panel (one answer) or the checkbox panel (several answers) is visible.
            if (ds.Tables[0].Rows[0]["Type"].ToString() == "1")
            {
                PanelAnswer.Visible = false;
                PanelType.Visible = true;
                PanelText.Visible = false;
                PanelQuestion.Visible = true;
                PanelRbtn.Visible = true;
                PanelCheck.Visible = false;
            }

            if (ds.Tables[0].Rows[0]["Type"].ToString() == "2")
            {
                PanelAnswer.Visible = false;
                PanelType.Visible = true;
                PanelText.Visible = false;
                PanelQuestion.Visible = true;
                PanelRbtn.Visible = false;
                PanelCheck.Visible = true;
            }
            // Type "5" (fill-in-the-blank) may have a single blank, so a "1" item is inserted at
            // the head of the count list (ddlExerciseType_SelectedIndexChanged removes it again
            // for other types) and the option-type selector is hidden.
            if (ds.Tables[0].Rows[0]["type"].ToString() == "5")
            {
                ddlOption.Items.Insert(0, new ListItem("1", "1"));
                ddlOption.SelectedValue = "1";
                PanelAnswer.Visible = false;
                PanelText.Visible = false;
                ddlOptionType.Visible = false;
                lblMesg.Visible = false;
                PanelType.Visible = true;
                PanelQuestion.Visible = true;
                PanelRbtn.Visible = false;
                PanelCheck.Visible = false;
            }

            // The number of option rows is the option count; for example four rows select "4" in
            // ddlOption and make GetControl show boxes A to D.
            int i = ds.Tables[0].Rows.Count;


            ddlOption.SelectedValue = i.ToString();
            ddlOptionType.SelectedValue = ds.Tables[0].Rows[0]["OptionType"].ToString();
            ddlExerciseType.SelectedValue = ds.Tables[0].Rows[0]["Type"].ToString();

            // Runs after ddlOptionType and ddlExerciseType are set, because GetControl reads both:
            // the type to choose radio buttons or checkboxes, the option type to show uploaders
            // and previews.
            GetControl(i, true);

            txtQuestion.Text = ds.Tables[0].Rows[0]["Question"].ToString();
            ddlExerciseType.SelectedValue = ds.Tables[0].Rows[0]["Type"].ToString();
            ddlDifficulty.SelectedValue = ds.Tables[0].Rows[0]["Difficulty"].ToString();
            ddlState.SelectedValue = ds.Tables[0].Rows[0]["State"].ToString();
            txtMark.Text = ds.Tables[0].Rows[0]["Mark"].ToString();
            txtParse.Text = ds.Tables[0].Rows[0]["Parse"].ToString();
            txtRemark.Text = ds.Tables[0].Rows[0]["Remark"].ToString();
            // Type "4" (question and answer) keeps its whole reference text in the first row's
            // Content, so only the text panel is shown.
            if (ddlExerciseType.SelectedValue == "4")
            {
                txtText.Text = ds.Tables[0].Rows[0]["Content"].ToString();
                PanelAnswer.Visible = false;
                PanelText.Visible = true;
                PanelType.Visible = false;
                PanelQuestion.Visible = false;
                PanelRbtn.Visible = false;
                PanelCheck.Visible = false;
            }
            else
            {
                // Row 0 fills box A, row 1 box B and so on; each later box is guarded by the row
                // count so no missing row is read.
                txtAnswer1.Text = ds.Tables[0].Rows[0]["Content"].ToString();
                VisibleAnswer(ds.Tables[0].Rows[0]["Answer"].ToString(), false, ds.Tables[0].Rows[0]["Type"].ToString());
                if (i >= 2)
                    txtAnswer2.Text = ds.Tables[0].Rows[1]["Content"].ToString();
                if (i >= 3)
                    txtAnswer3.Text = ds.Tables[0].Rows[2]["Content"].ToString();
                if (i >= 4)
                    txtAnswer4.Text = ds.Tables[0].Rows[3]["Content"].ToString();
                if (i >= 5)
                    txtAnswer5.Text = ds.Tables[0].Rows[4]["Content"].ToString();
                if (i >= 6)
                    txtAnswer6.Text = ds.Tables[0].Rows[5]["Content"].ToString();
                if (i >= 7)
                    txtAnswer7.Text = ds.Tables[0].Rows[6]["Content"].ToString();
                if (i == 8)
                    txtAnswer8.Text = ds.Tables[0].Rows[7]["Content"].ToString();

                // An OptionType other than "1" means each Content holds a file path written by
                // UploadImage; the paths become preview URLs and the boxes are locked so the paths
                // are not edited by hand.
                if (ds.Tables[0].Rows[0]["OptionType"].ToString() != "1")
                {
                    ImgA.ImageUrl = ds.Tables[0].Rows[0]["Content"].ToString();
                    ImgB.ImageUrl = ds.Tables[0].Rows[1]["Content"].ToString();
                    if (i >= 3)
                        ImgC.ImageUrl = ds.Tables[0].Rows[2]["Content"].ToString();
                    if (i >= 4)
                        ImgD.ImageUrl = ds.Tables[0].Rows[3]["Content"].ToString();
                    if (i >= 5)
                        ImgE.ImageUrl = ds.Tables[0].Rows[4]["Content"].ToString();
                    if (i >= 6)
                        ImgF.ImageUrl = ds.Tables[0].Rows[5]["Content"].ToString();
                    if (i >= 7)
                        ImgG.ImageUrl = ds.Tables[0].Rows[6]["Content"].ToString();
                    if (i >= 8)
                        ImgH.ImageUrl = ds.Tables[0].Rows[7]["Content"].ToString();


                    txtAnswer1.Enabled = false;
                    txtAnswer2.Enabled = false;
                    txtAnswer3.Enabled = false;
                    txtAnswer4.Enabled = false;
                    txtAnswer5.Enabled = false;
                    txtAnswer6.Enabled = false;
                    txtAnswer7.Enabled = false;
                    txtAnswer8.Enabled = false;

                }
            }
        }

        // Locks the exercise type on every branch; btnSave_Click unlocks it again after a save.
        ddlExerciseType.Enabled = false;
    }


    /// <summary>
    /// 请求传过来的参数 赋值
    /// </summary>
    private void RequestBindData()
    {
        // Edit mode needs an Id query value; without one only the failure message is shown.
        if (Request.QueryString["Id"] != null)
        {
            this.ViewState["Return"] = Request.QueryString["Id"].ToString();

            // int.Parse throws on an Id that is not a whole number. ShowModifyQuestion reads the
            // question fields from the first row and one option from each row.
            DataSet ds = ExamQuestionBFL.Instance.GetExamQuestionAnswer(int.Parse(Request.QueryString["Id"].ToString()));
            if (ds.Tables[0].Rows.Count > 0)
            {
                ShowModifyQuestion(ds);

                // After the form is filled, the grid gets its one-row placeholder.
                GVDataBind();
            }
            else
            {
                SMART.Web.Tool.js.MessageBox(this, "查找失败！");
            }
        }
        else
        {
            SMART.Web.Tool.js.MessageBox(this, "查找失败！");
        }
    }

    /// <summary>
    /// 图片上传
    /// </summary>
    /// <param name="FileType">文件类型</param>
    /// <param name="Num">选项序号</param>
    /// <param name="name">控件名称</param>
    /// <returns></returns>
    //弹出框图片上传
    private string UploadImage(string FileType, int Num, FileUpload name)
    {
        // Takes the part of the MIME type after the last slash and upper-cases it; "image/jpeg"
        // becomes "JPEG" and is folded into "PJPEG" on the next line, so both JPEG forms follow
        // the same path.
        string Imgtype = FileType.Substring(FileType.LastIndexOf("/") + 1).ToUpper();
        if (Imgtype == "JPEG") Imgtype = "PJPEG";

        // Only JPEG, GIF, WAV and MPEG uploads go further; anything else returns an empty string,
        // which the btnAdd handlers report as a wrong format.
        if (Imgtype == "PJPEG" || Imgtype == "GIF" || Imgtype == "WAV" || Imgtype == "MPEG")
        {
            string FileP = name.FileName;


            FileInfo fi = new FileInfo(FileP);

            // Option type "2" accepts only the image formats and "3" only the sound formats; a
            // mismatch shows a message and returns an empty string.
            if (this.ddlOptionType.SelectedValue == "2")
            {
                if (Imgtype == "WAV" || Imgtype == "MPEG")
                {
                    SMART.Web.Tool.js.MessageBox(this, "选取的文件格式不正确");
                    return "";
                }

            }
            if (this.ddlOptionType.SelectedValue == "3")
            {
                if (Imgtype == "PJPEG" || Imgtype == "GIF")
                {
                    SMART.Web.Tool.js.MessageBox(this, "选取的文件格式不正确");
                    return "";
                }
            }

            string path = "";
            string sqlpath = "";
            
            // The name is the local time to the second (fourteen digits) followed by a 32-digit
            // hex GUID, so two uploads in the same second still get different files.
            string NewTime = DateTime.Now.ToString("yyyyMMddHHmmss") + Guid.NewGuid().ToString("N");//图片名为时间加唯一标识
            // JPEG is stored with .jpg and MPEG with .mp3, while GIF and WAV keep the upper-cased
            // type as extension, such as .GIF. sqlpath is the relative URL put into the option and
            // preview; path is the physical file under the page's ImageAnswer folder.
            if (Imgtype == "PJPEG")
            {
                sqlpath = "../Exam/ImageAnswer/" + NewTime + ".jpg";
                path = Server.MapPath("ImageAnswer//") + NewTime + ".jpg";
            }
            else if (Imgtype == "MPEG")
            {
                sqlpath = "../Exam/ImageAnswer/" + NewTime + ".mp3";
                path = Server.MapPath("ImageAnswer//") + NewTime + ".mp3";
            }
            else
            {
                sqlpath = "../Exam/ImageAnswer/" + NewTime + "." + Imgtype;
                path = Server.MapPath("ImageAnswer//") + NewTime + "." + Imgtype;
            }
            // For the image option type the upload is redrawn rather than copied: the whole source
            // is stretched onto a 640 by 480 canvas, whatever its size or aspect ratio, with
            // high-quality interpolation.
            if (this.ddlOptionType.SelectedValue == "2")
            {
                int OldWidth = 640, OldHeight = 480, NewWidth = 640, NewHeight = 480;

                System.Drawing.Image initImage = System.Drawing.Image.FromStream(name.FileContent);
                Bitmap b1 = new Bitmap(OldWidth, OldHeight);
                Graphics g = Graphics.FromImage(b1);
                g.InterpolationMode = InterpolationMode.High;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.Clear(Color.Transparent);
                g.DrawImage(initImage, new Rectangle(0, 0, OldWidth, OldHeight), new Rectangle(0, 0, initImage.Width, initImage.Height), GraphicsUnit.Pixel);

                Bitmap b2 = new Bitmap(NewWidth, NewHeight);
                Graphics g2 = Graphics.FromImage(b2);
                g2.InterpolationMode = InterpolationMode.High;
                g2.SmoothingMode = SmoothingMode.HighQuality;
                g2.Clear(Color.Transparent);
                g2.DrawImage(initImage, new Rectangle(0, 0, NewWidth, NewHeight), new Rectangle(0, 0, initImage.Width, initImage.Height), GraphicsUnit.Pixel);

                // Every option number from 1 to 8 ends with b2 saved at path; any other number
                // saves nothing yet still returns sqlpath.
                try
                {
                    switch (Num)
                    {
                        case 1:
                            b1.Save(path);
                            b2.Save(path);
                            break;
                        case 2:
                            b2.Save(path);
                            break;
                        case 3:
                            b2.Save(path);
                            break;
                        case 4:
                            b2.Save(path);
                            break;
                        case 5:
                            b2.Save(path);
                            break;
                        case 6:
                            b2.Save(path);
                            break;
                        case 7:
                            b2.Save(path);
                            break;
                        case 8:
                            b2.Save(path);
                            break;
                    }
                    return sqlpath;
                }
                catch
                {
                    // Any failure while saving, such as a read-only target, shows a message and
                    // returns an empty string.
                    SMART.Web.Tool.js.MessageBox(this, "你的当前图片属性是“只读”属性，请修改！");
                    return "";
                }
                finally
                {
                    // The source image, both bitmaps and both Graphics objects are released
                    // whether the save returned the path or failed.
                    initImage.Dispose();
                    b1.Dispose();
                    b2.Dispose();
                    g.Dispose();
                    g2.Dispose();
                }

            }
            else
            {
                // Sound uploads are saved unchanged. The FileUpload control is chosen by Num, not
                // by the name argument, so Num has to match the control whose ContentType was
                // checked.
                try
                {
                    switch (Num)
                    {
                        case 1:
                            FileUploadA.SaveAs(path);
                            break;
                        case 2:
                            FileUploadB.SaveAs(path);
                            break;
                        case 3:
                            FileUploadC.SaveAs(path);
                            break;
                        case 4:
                            FileUploadD.SaveAs(path);
                            break;
                        case 5:
                            FileUploadE.SaveAs(path);
                            break;
                        case 6:
                            FileUploadF.SaveAs(path);
                            break;
                        case 7:
                            FileUploadG.SaveAs(path);
                            break;
                        case 8:
                            FileUploadH.SaveAs(path);
                            break;
                    }
                    return sqlpath;
                }
                catch
                {
                    // A save failure returns an empty string without a message here; the calling
                    // button handler shows its own message.
                    return "";
                }
            }
        }
        else
        {
            return "";
        }
    }
    /// <summary>
    /// 邦定内容
    /// </summary>
    private void BindData(int ID)
    {
        // Builds a filter fragment that selects the question with this ThemaID. btnSave_Click
        // passes 0 when a save fails; whenever the list comes back empty, the placeholder grid is
        // bound instead.
        string SQLString = " and ThemaID=" + ID + " order by ThemaID desc";
        IList<ExamQuestion> entityList = ExamQuestionBFL.Instance.GetExamQuestionList(SQLString);
        if (entityList.Count > 0)
        {
            gvExamQuestion.DataSource = entityList;
            gvExamQuestion.DataBind();
        }
        else
        {
            GVDataBind();
        }
    }
    /// <summary>
    /// 获得Option的值
    /// </summary>
    /// <returns></returns>
    private ExamOptions[] GetQuestionText()
    {
        // The number of options saved: one for type "4" (its text) and for type "3" (judgement),
        // otherwise the count chosen in ddlOption, so "5" gives five options taken from boxes A to
        // E.
        int intReturn = 0;
        if (ddlExerciseType.SelectedValue.ToString() == "4")
        {
            intReturn = 1;
        }
        else if (ddlExerciseType.SelectedValue.ToString() == "3")
        {
            intReturn = 1;
        }
        else
        {
            intReturn = Convert.ToInt32(ddlOption.SelectedItem.ToString());
        }
        ExamOptions[] strReturn = new ExamOptions[intReturn];


        //获得到隐藏控件
        string[] arrValue = new string[8];
        // All eight boxes are read, but only the first intReturn of them become options.
        arrValue[0] = txtAnswer1.Text.ToString();
        arrValue[1] = txtAnswer2.Text.ToString();
        arrValue[2] = txtAnswer3.Text.ToString();
        arrValue[3] = txtAnswer4.Text.ToString();
        arrValue[4] = txtAnswer5.Text.ToString();
        arrValue[5] = txtAnswer6.Text.ToString();
        arrValue[6] = txtAnswer7.Text.ToString();
        arrValue[7] = txtAnswer8.Text.ToString();

        for (int i = 0; i < intReturn; i++)
        {
            ExamOptions tmodel = new ExamOptions();
            // Type "4" takes its single option from the large text box; type "3" takes box A from
            // the hidden question panel, so whatever it holds is saved.
            if (ddlExerciseType.SelectedValue.ToString() == "4")
            {
                tmodel.Content = txtText.Text.Trim().ToString();
            }
            else
            {
                tmodel.Content = arrValue[i].ToString();
            }
            // Every option gets the current time and the option type selected now, so all options
            // of one question share one type.
            tmodel.LastWriteTime = DateTime.Now;
            tmodel.OptionType = Convert.ToInt32(ddlOptionType.SelectedValue.ToString());

            strReturn[i] = tmodel;

        }
        return strReturn;
    }
    /// <summary>
    /// 获取答案
    /// </summary>
    /// <returns></returns>
    private string GetQuestionAnswer()
    {
        // Builds the stored answer per exercise type: "无" (none) for type "4", the eight blank
        // answers joined by a separator for type "5", "A" for right or "B" for wrong for type "3",
        // one letter for type "1" and the checked letters in A-to-H order for type "2", so A and C
        // checked give "AC".
        string strReturn = "";
        if (ddlExerciseType.SelectedValue.ToString() == "4")
        {
            strReturn += "无";
        }

        if (ddlExerciseType.SelectedValue.ToString() == "5")
        {
            // All eight boxes are joined whatever the blank count, then the tail goes through
            // Common.TrimEnd with the same separator; btnSave_Click later requires that splitting
            // on it yields exactly ddlOption's number of non-empty parts.
            for (int i = 1; i <= 8; i++)
            {
                TextBox tb = new TextBox();
                tb = (TextBox)PanelQuestion.FindControl("txtAnswer" + i.ToString());
                strReturn = strReturn + tb.Text + "|TELNOTOR|";
            }
            strReturn = Common.TrimEnd(strReturn, "|TELNOTOR|");
        }

        // Type "3" yields a letter in every case, because an unchecked right button counts as
        // wrong; in the else branch types "4" and "5" match neither "1" nor "2", so their strings
        // stay as built.
        if (ddlExerciseType.SelectedValue.ToString() == "3")
        {
            if (rbtnRight.Checked)
            {
                strReturn += "A";
            }
            else
            {
                strReturn += "B";
            }

        }
        else
        {
            if (ddlExerciseType.SelectedValue.ToString() == "1")
            {
                // Each checked radio overwrites the previous value, so at most one letter results
                // and the later letter wins.
                if (rbtnA.Checked)
                {
                    strReturn = "A";
                }
                if (rbtnB.Checked)
                {
                    strReturn = "B";
                }
                if (rbtnC.Checked)
                {
                    strReturn = "C";
                }
                if (rbtnD.Checked)
                {
                    strReturn = "D";
                }
                if (rbtnE.Checked)
                {
                    strReturn = "E";
                }
                if (rbtnF.Checked)
                {
                    strReturn = "F";
                }
                if (rbtnG.Checked)
                {
                    strReturn = "G";
                }
                if (rbtnH.Checked)
                {
                    strReturn = "H";
                }
            }
            else if (ddlExerciseType.SelectedValue.ToString() == "2")
            {
                if (chkA.Checked)
                {
                    strReturn += "A";
                }
                if (chkB.Checked)
                {
                    strReturn += "B";
                }
                if (chkC.Checked)
                {
                    strReturn += "C";
                }
                if (chkD.Checked)
                {
                    strReturn += "D";
                }
                if (chkE.Checked)
                {
                    strReturn += "E";
                }
                if (chkF.Checked)
                {
                    strReturn += "F";
                }
                if (chkG.Checked)
                {
                    strReturn += "G";
                }
                if (chkH.Checked)
                {
                    strReturn += "H";
                }
            }
        }
        return strReturn;

    }
    /// <summary>
    /// 让第三个选项的控件不可见
    /// </summary>
    private void HideControl()
    {
        // Hides option C when fewer than three options are chosen and D when fewer than four, and
        // hides E to H in every case; it runs after a successful add to fold the form back. Radio
        // buttons are left as they are.
        if (int.Parse(ddlOption.SelectedValue) < 3)
        {
            lblAnswerC.Visible = false;
            txtAnswer3.Visible = false;
            lblC.Visible = false;
            chkC.Visible = false;
        }
        if (int.Parse(ddlOption.SelectedValue) < 4)
        {
            lblAnswerD.Visible = false;
            txtAnswer4.Visible = false;
            lblD.Visible = false;
            chkD.Visible = false;
        }

        //五项以上的都隐藏
        lblAnswerE.Visible = false;
        txtAnswer5.Visible = false;
        lblE.Visible = false;
        chkE.Visible = false;

        lblAnswerF.Visible = false;
        txtAnswer6.Visible = false;
        lblF.Visible = false;
        chkF.Visible = false;

        lblAnswerG.Visible = false;
        txtAnswer7.Visible = false;
        lblG.Visible = false;
        chkG.Visible = false;

        lblAnswerH.Visible = false;
        txtAnswer8.Visible = false;
        lblH.Visible = false;
        chkH.Visible = false;
    }

    /// <summary>
    /// 控件的显示或隐藏
    /// </summary>
    /// <param name="intindex">intindex=选项的个数   flag=是否显示控件</param>
    private void GetControl(int intindex, bool flag)
    {
        // The option type is passed on by its display text, which GetControlState compares against
        // the image and sound labels.
        string strType = ddlOptionType.SelectedItem.ToString();
        // With flag true the first intindex options are shown (B as well, except for a
        // single-blank type "5"), each with a radio button for type "1" or a checkbox otherwise;
        // nothing above intindex is hidden. For example intindex 5 on type "2" shows C, D and E
        // with checkboxes.
        if (flag)
        {
            txtAnswer2.Visible = true;
            lblAnswerB.Visible = true;

            if (intindex == 1 && ddlExerciseType.SelectedValue == "5")
            {
                txtAnswer2.Visible = false;
                lblAnswerB.Visible = false;
            }

            if (intindex >= 3)
            {
                lblAnswerC.Visible = flag;
                txtAnswer3.Visible = flag;
                if (ddlExerciseType.SelectedValue == "1")
                {
                    lblRbC.Visible = flag;
                    rbtnC.Visible = flag;
                }
                else
                {
                    lblC.Visible = flag;
                    chkC.Visible = flag;
                }
            }
            if (intindex >= 4)
            {
                lblAnswerD.Visible = flag;
                txtAnswer4.Visible = flag;
                if (ddlExerciseType.SelectedValue == "1")
                {
                    lblRbD.Visible = flag;
                    rbtnD.Visible = flag;
                }
                else
                {
                    lblD.Visible = flag;
                    chkD.Visible = flag;
                }
            }
            if (intindex >= 5)
            {
                lblAnswerE.Visible = flag;
                txtAnswer5.Visible = flag;
                if (ddlExerciseType.SelectedValue == "1")
                {
                    lblRbE.Visible = flag;
                    rbtnE.Visible = flag;
                }
                else
                {
                    lblE.Visible = flag;
                    chkE.Visible = flag;
                }
            }
            if (intindex >= 6)
            {
                lblAnswerF.Visible = flag;
                txtAnswer6.Visible = flag;
                if (ddlExerciseType.SelectedValue == "1")
                {
                    lblRbF.Visible = flag;
                    rbtnF.Visible = flag;
                }
                else
                {
                    lblF.Visible = flag;
                    chkF.Visible = flag;
                }
            }
            if (intindex >= 7)
            {
                lblAnswerG.Visible = flag;
                txtAnswer7.Visible = flag;
                if (ddlExerciseType.SelectedValue == "1")
                {
                    lblRbG.Visible = flag;
                    rbtnG.Visible = flag;
                }
                else
                {
                    lblG.Visible = flag;
                    chkG.Visible = flag;
                }
            }
            if (intindex == 8)
            {
                lblAnswerH.Visible = flag;
                txtAnswer8.Visible = flag;
                if (ddlExerciseType.SelectedValue == "1")
                {
                    lblRbH.Visible = flag;
                    rbtnH.Visible = flag;
                }
                else
                {
                    lblH.Visible = flag;
                    chkH.Visible = flag;
                }
            }
            // Uploaders and previews then follow the current option type for the same count.
            GetControlState(intindex, strType);
        }
        else
        {
            // With flag false every option above intindex is hidden together with its checkbox,
            // radio button, uploader and preview; for example intindex 3 hides D to H and leaves A
            // to C.
            if (ddlExerciseType.SelectedValue == "5")
            {
                if (intindex < 2)
                {
                    lblAnswerB.Visible = flag;
                    txtAnswer2.Visible = flag;
                }
            }

            // Dropping below three options also hides every uploader and preview, including those
            // of A and B, and resets the option type to "1", leaving a text-only form.
            if (intindex < 3)
            {
                lblAnswerC.Visible = flag;
                txtAnswer3.Visible = flag;
                lblC.Visible = flag;
                chkC.Visible = flag;
                lblRbC.Visible = flag;
                rbtnC.Visible = flag;
                FileUploadA.Visible = flag;
                btnAddA.Visible = flag;

                FileUploadB.Visible = flag;
                btnAddB.Visible = flag;

                FileUploadC.Visible = flag;
                btnAddC.Visible = flag;

                FileUploadD.Visible = flag;
                btnAddD.Visible = flag;

                FileUploadE.Visible = flag;
                btnAddE.Visible = flag;

                FileUploadF.Visible = flag;
                btnAddF.Visible = flag;

                FileUploadG.Visible = flag;
                btnAddG.Visible = flag;

                FileUploadH.Visible = flag;
                btnAddH.Visible = flag;

                ImgA.Visible = flag;
                ImgB.Visible = flag;
                ImgC.Visible = flag;
                ImgD.Visible = flag;
                ImgE.Visible = flag;
                ImgF.Visible = flag;
                ImgG.Visible = flag;
                ImgH.Visible = flag;


                ddlOptionType.SelectedValue = Convert.ToString(1);


            }
            if (intindex < 4)
            {
                lblAnswerD.Visible = flag;
                txtAnswer4.Visible = flag;
                lblD.Visible = flag;
                chkD.Visible = flag;
                ImgD.Visible = flag;
                FileUploadD.Visible = flag;
                btnAddD.Visible = flag;
                lblRbD.Visible = flag;
                rbtnD.Visible = flag;
            }
            if (intindex < 5)
            {
                lblAnswerE.Visible = flag;
                txtAnswer5.Visible = flag;
                lblE.Visible = flag;
                chkE.Visible = flag;
                ImgE.Visible = flag;
                FileUploadE.Visible = flag;
                btnAddE.Visible = flag;
                lblRbE.Visible = flag;
                rbtnE.Visible = flag;
            }
            if (intindex < 6)
            {
                lblAnswerF.Visible = flag;
                txtAnswer6.Visible = flag;
                lblF.Visible = flag;
                chkF.Visible = flag;
                ImgF.Visible = flag;
                FileUploadF.Visible = flag;
                btnAddF.Visible = flag;
                lblRbF.Visible = flag;
                rbtnF.Visible = flag;
            }
            if (intindex < 7)
            {
                lblAnswerG.Visible = flag;
                txtAnswer7.Visible = flag;
                lblG.Visible = flag;
                chkG.Visible = flag;
                ImgG.Visible = flag;
                FileUploadG.Visible = flag;
                btnAddG.Visible = flag;
                lblRbG.Visible = flag;
                rbtnG.Visible = flag;
            }
            if (intindex < 8)
            {
                lblAnswerH.Visible = flag;
                txtAnswer8.Visible = flag;
                lblH.Visible = flag;
                chkH.Visible = flag;
                ImgH.Visible = flag;
                FileUploadH.Visible = flag;
                btnAddH.Visible = flag;
                lblRbH.Visible = flag;
                rbtnH.Visible = flag;
            }
        }
    }
    /// <summary>
    /// 将数字装换成试题类型
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    private string GetType(int ID)
    {
        // Maps the stored type number to its grid text: 1 single choice, 2 multiple choice, 3
        // judgement; any other number, including 4 and 5, shows as question and answer.
        int flag = ID;
        switch (flag)
        {
            case 1:
                return "单选题";
            case 2:
                return "多选题";
            case 3:
                return "判断题";
            default:
                return "问答题";
        }
    }
    /// <summary>
    /// 将数字装换成可用或禁用
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    private string GetState(int ID)
    {
        // 1 shows as enabled; any other value shows as disabled.
        if (ID == 1)
        {
            return "可用";
        }
        return "停用";
    }
    /// <summary>
    /// 将数字装换成试题难度
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    private string GetDifferent(int ID)
    {
        // 1 shows as easy, 2 as normal and any other value as hard.
        if (ID == 1)
        {
            return "容易";
        }
        else if (ID == 2)
        {
            return "普通";
        }
        return "困难";
    }
    /// <summary>
    /// 根据选择的OptionType和输入框个数显示控件
    /// </summary>
    /// <param name="intFlag">判断些输入框个数</param>
    /// <param name="strType">是文字还是图片等类型</param>
    private void GetControlState(int intFlag, string strType)
    {
        // Only the image and sound option types use uploaders, and previews are shown only for
        // images. Controls above intFlag are not touched, so their visibility stays as GetControl
        // left it; with intFlag 3 and images, A to C get uploaders and previews.
        if (strType == "图片" || strType == "语音")
        {
            // A and B are handled together, so a count of 1 shows no uploader at all.
            if (intFlag >= 2)
            {
                FileUploadA.Visible = true;
                btnAddA.Visible = true;
                FileUploadB.Visible = true;
                btnAddB.Visible = true;
                if (strType == "图片")
                {
                    ImgA.Visible = true;
                    ImgB.Visible = true;
                }
                else
                {
                    ImgA.Visible = false;
                    ImgB.Visible = false;
                }
            }
            if (intFlag >= 3)
            {
                FileUploadC.Visible = true;
                btnAddC.Visible = true;
                if (strType == "图片")
                {
                    ImgC.Visible = true;
                }
                else
                {
                    ImgC.Visible = false;
                }
            }
            if (intFlag >= 4)
            {
                FileUploadD.Visible = true;
                btnAddD.Visible = true;
                if (strType == "图片")
                {
                    ImgD.Visible = true;
                }
                else
                {
                    ImgD.Visible = false;
                }
            }
            if (intFlag >= 5)
            {
                FileUploadE.Visible = true;
                btnAddE.Visible = true;
                if (strType == "图片")
                {
                    ImgE.Visible = true;
                }
                else
                {
                    ImgE.Visible = false;
                }
            }
            if (intFlag >= 6)
            {
                FileUploadF.Visible = true;
                btnAddF.Visible = true;
                if (strType == "图片")
                {
                    ImgF.Visible = true;
                }
                else
                {
                    ImgF.Visible = false;
                }
            }
            if (intFlag >= 7)
            {
                FileUploadG.Visible = true;
                btnAddG.Visible = true;
                if (strType == "图片")
                {
                    ImgG.Visible = true;
                }
                else
                {
                    ImgG.Visible = false;
                }
            }
            if (intFlag == 8)
            {
                FileUploadH.Visible = true;
                btnAddH.Visible = true;
                if (strType == "图片")
                {
                    ImgH.Visible = true;
                }
                else
                {
                    ImgH.Visible = false;
                }
            }
        }
        else
        {
            // Any other option type, such as text, hides all eight uploaders, buttons and
            // previews.
            FileUploadA.Visible = false;
            btnAddA.Visible = false;
            FileUploadB.Visible = false;
            btnAddB.Visible = false;
            FileUploadC.Visible = false;
            btnAddC.Visible = false;
            FileUploadD.Visible = false;
            btnAddD.Visible = false;
            ImgA.Visible = false;
            ImgB.Visible = false;
            ImgC.Visible = false;
            ImgD.Visible = false;


            FileUploadE.Visible = false;
            btnAddE.Visible = false;
            FileUploadF.Visible = false;
            btnAddF.Visible = false;
            FileUploadG.Visible = false;
            btnAddG.Visible = false;
            FileUploadH.Visible = false;
            btnAddH.Visible = false;
            ImgE.Visible = false;
            ImgF.Visible = false;
            ImgG.Visible = false;
            ImgH.Visible = false;
        }
    }
    /// <summary>
    /// 隐藏语音和图片控件
    /// </summary>
    /// <param name="flag">true为显示控件，false不显示控件</param>
    private void HideControl(bool flag)
    {
        // Shows or hides everything tied to file options at once: the image and sound hint labels
        // plus all eight uploaders, buttons and previews, regardless of the option count;
        // btnSave_Click calls it with false after each save.
        lblSound.Visible = flag;
        Label2.Visible = flag;

        FileUploadA.Visible = flag;
        btnAddA.Visible = flag;
        FileUploadB.Visible = flag;
        btnAddB.Visible = flag;
        FileUploadC.Visible = flag;
        btnAddC.Visible = flag;
        FileUploadD.Visible = flag;
        btnAddD.Visible = flag;
        FileUploadE.Visible = flag;
        btnAddE.Visible = flag;
        FileUploadF.Visible = flag;
        btnAddF.Visible = flag;
        FileUploadG.Visible = flag;
        btnAddG.Visible = flag;
        FileUploadH.Visible = flag;
        btnAddH.Visible = flag;
        ImgA.Visible = flag;
        ImgB.Visible = flag;
        ImgC.Visible = flag;
        ImgD.Visible = flag;
        ImgE.Visible = flag;
        ImgF.Visible = flag;
        ImgG.Visible = flag;
        ImgH.Visible = flag;
    }
    /// <summary>
    /// 选中已选择的答案
    /// </summary>
    /// <param name="answer">多选时判断选项字符串的长度</param>
    /// <param name="boolType">True是判断题  false是选择题</param>
    /// <param name="type">1是单选题 2是多选题</param>
    private void VisibleAnswer(string answer, bool boolType, string type)
    {
        // Restores the stored answer onto the form: for judgement "A" checks right and anything
        // else wrong; single choice checks the radio of the exact letter; otherwise each character
        // is checked on its own, so "ACE" checks A, C and E and also makes C and E visible.
        if (boolType)
        {
            if (answer == "A")
            {
                rbtnRight.Checked = true;
            }
            else
            {
                rbtnWrong.Checked = true;
            }
        }
        else
        {
            if (type == "1")
            {
                if (answer == "A")
                {
                    rbtnA.Checked = true;
                }
                if (answer == "B")
                {
                    rbtnB.Checked = true;
                }
                // From C on, the matching label is made visible as well, and for E to H the radio
                // button too.
                if (answer == "C")
                {
                    rbtnC.Checked = true;
                    lblRbC.Visible = true;
                    rbtnC.Checked = true;
                }
                if (answer == "D")
                {
                    rbtnD.Checked = true;
                    lblRbD.Visible = true;
                    rbtnD.Checked = true;
                }
                if (answer == "E")
                {
                    rbtnE.Checked = true;
                    lblRbE.Visible = true;
                    rbtnE.Visible = true;
                }
                if (answer == "F")
                {
                    lblRbF.Visible = true;
                    rbtnF.Visible = true;
                    rbtnF.Checked = true;
                }
                if (answer == "G")
                {
                    lblRbG.Visible = true;
                    rbtnG.Visible = true;
                    rbtnG.Checked = true;
                }
                if (answer == "H")
                {
                    lblRbH.Visible = true;
                    rbtnH.Visible = true;
                    rbtnH.Checked = true;
                }
            }
            else//2是多选题
            {
                // Each character of the answer is tested against A to H; characters outside that
                // range change nothing.
                string[] str;
                str = new string[answer.Length];
                for (int i = 0; i < answer.Length; i++)
                {
                    str[i] = answer.Substring(i, 1);
                    if (str[i] == "A")
                    {
                        chkA.Checked = true;
                    }
                    if (str[i] == "B")
                    {
                        chkB.Checked = true;
                    }
                    if (str[i] == "C")
                    {
                        lblC.Visible = true;
                        chkC.Visible = true;
                        chkC.Checked = true;
                    }
                    if (str[i] == "D")
                    {
                        lblD.Visible = true;
                        chkD.Visible = true;
                        chkD.Checked = true;
                    }
                    if (str[i] == "E")
                    {
                        lblE.Visible = true;
                        chkE.Visible = true;
                        chkE.Checked = true;
                    }
                    if (str[i] == "F")
                    {
                        lblF.Visible = true;
                        chkF.Visible = true;
                        chkF.Checked = true;
                    }
                    if (str[i] == "G")
                    {
                        lblG.Visible = true;
                        chkG.Visible = true;
                        chkG.Checked = true;
                    }
                    if (str[i] == "H")
                    {
                        lblH.Visible = true;
                        chkH.Visible = true;
                        chkH.Checked = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// 清空文本翰
    /// </summary>
    private void ClearText()
    {
        // Resets the form for a new question: option type back to "1", all texts and answer marks
        // cleared.
        ddlOptionType.SelectedValue = Convert.ToString(1);
        txtText.Text = string.Empty;
        txtAnswer1.Text = string.Empty;
        txtAnswer2.Text = string.Empty;
        txtAnswer3.Text = string.Empty;
        txtAnswer4.Text = string.Empty;
        txtAnswer5.Text = string.Empty;
        txtAnswer6.Text = string.Empty;
        txtAnswer7.Text = string.Empty;
        txtAnswer8.Text = string.Empty;
        txtParse.Text = string.Empty;
        txtQuestion.Text = string.Empty;
        txtRemark.Text = string.Empty;
        chkA.Checked = false;
        chkB.Checked = false;
        chkC.Checked = false;
        chkD.Checked = false;
        chkE.Checked = false;
        chkF.Checked = false;
        chkG.Checked = false;
        chkH.Checked = false;
        rbtnA.Checked = false;
        rbtnB.Checked = false;
        rbtnC.Checked = false;
        rbtnD.Checked = false;
        rbtnE.Checked = false;
        rbtnF.Checked = false;
        rbtnG.Checked = false;
        rbtnH.Checked = false;


        // GetControl(4, false) hides E to H and leaves A to D; resetting "flag" to 0 makes the
        // next count change in ddlOption_SelectedIndexChanged take the show path.
        GetControl(4, false);
        this.ViewState["flag"] = 0;
    }

    //不可禁用文本框

    private void TextUse()
    {
        // Unlocks all eight boxes, which the btnAdd handlers and ShowModifyQuestion lock after
        // writing a file path into them.
        txtAnswer1.Enabled = true;
        txtAnswer2.Enabled = true;
        txtAnswer3.Enabled = true;
        txtAnswer4.Enabled = true;
        txtAnswer5.Enabled = true;
        txtAnswer6.Enabled = true;
        txtAnswer7.Enabled = true;
        txtAnswer8.Enabled = true;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // The mark box is hidden with CSS but stays on the page, so btnSave_Click can still read
        // it; an empty value saves as 0.
        txtMark.Style["display"] = "none";
        if (!this.IsPostBack)
        {

            // On first load "state" starts empty (no grid row picked, so Save adds) and "flag" at
            // 0 (no option count applied yet).
            this.ViewState["state"] = "";
            this.ViewState["flag"] = 0;
            // An Id query value opens the page in edit mode; otherwise the one-row placeholder
            // grid is bound.
            if (Request.QueryString["Id"] != null)
            {
                RequestBindData();
            }
            else
            {
                GVDataBind();
            }

            // An empty filter string is passed to GetCourseID for the course list.
            string SQLString = "";

            DataSet ds = ExamQuestionBFL.Instance.GetCourseID(SQLString);
            ddlSubject.DataSource = ds;
            ddlSubject.DataValueField = "CourseID";
            ddlSubject.DataTextField = "Name";
            ddlSubject.DataBind();

            // A CourseId query value preselects that course and locks the choice.
            if (Request.QueryString["CourseId"] != null)
            {
                ddlSubject.SelectedValue = Request.QueryString["CourseId"].ToString();
                ddlSubject.Enabled = false;
            }

        }
    }
    /// <summary>
    /// 保存按钮
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // rowAffected ends up as the ThemaID handed to BindData at the end: the add result, the
        // edited id, or 0 when saving fails.
        int rowAffected = 0;

        int intSubject = int.Parse(this.ddlSubject.SelectedValue);

        string strContent = txtQuestion.Text.Trim();
        int intType = int.Parse(ddlExerciseType.SelectedValue);

        // The answer is built before any check because the type checks below inspect its length.
        string strAnswer = GetQuestionAnswer();

        //验证单选
        if (ddlExerciseType.SelectedValue == "1")
        {
            // A single-choice answer has to be exactly one letter.
            if (strAnswer.Length == 0)
            {
                Js.InfoArtMsg(Page, "单选题至少需要一个答案！");
                return;
            }
            else if (strAnswer.Length > 1)
            {
                Js.InfoArtMsg(Page, "单选题只能有一个答案！");
                return;
            }
        }

        //验证多选
        if (ddlExerciseType.SelectedValue == "2")
        {
            // A multiple-choice answer needs at least one checked letter.
            if (strAnswer.Length == 0)
            {
                Js.InfoArtMsg(Page, "多选题至少需要一个答案！");
                return;
            }
        }

        //验证判断
        if (ddlExerciseType.SelectedValue == "3")
        {
            if (strAnswer.Length == 0)
            {
                Js.InfoArtMsg(Page, "判断题至少需要一个答案！");
                return;
            }
        }

        // The question text may not be empty after trimming.
        if (txtQuestion.Text.Trim().Length == 0)
        {
            Js.InfoArtMsg(Page, "题目不能为空！");
            return;
        }

        // Difficulty value "0" counts as nothing chosen.
        if (ddlDifficulty.SelectedValue == "0")
        {
            Js.InfoArtMsg(Page, "请选择试题的难度！");
            return;
        }

        // For fill-in-the-blank the answer has to split into exactly ddlOption's number of parts
        // and none may be empty; with two blanks, "x" plus separator plus "y" passes, while "x"
        // alone fails the count check.
        if (ddlExerciseType.SelectedValue == "5")
        {
            string[] strSplit = strAnswer.Split(new string[] { "|TELNOTOR|" }, StringSplitOptions.None);
            if (ddlOption.SelectedValue != strSplit.Length.ToString())
            {
                Js.InfoArtMsg(Page, "填空题的答案不能为空！");
                return;
            }

            if (strSplit.Length == 1 && strSplit[0].ToString() == "")
            {
                Js.InfoArtMsg(Page, "填空题的答案不能为空！");
                return;
            }

            for (int i = 0; i < strSplit.Length; i++)
            {
                if (strSplit[i].ToString() == "")
                {
                    Js.InfoArtMsg(Page, "填空题的答案不能为空！");
                    return;
                }
            }
        }

        int intDifficulty = int.Parse(ddlDifficulty.SelectedValue);
        int intState = int.Parse(ddlState.SelectedValue);
        int intMark = 0;
        if (txtMark.Text.ToString().Trim() != "")
        {
            // int.Parse throws if the hidden mark box holds anything but a whole number.
            intMark = int.Parse(txtMark.Text);
        }

        DateTime dtNow = DateTime.Now;
        string strParse = txtParse.Text.Trim();
        string strRemark = txtRemark.Text.Trim();
        DateTime dtLastWriteTime = DateTime.Now;

        // A grid row picked through gvExamQuestion_RowCommand leaves its id here, turning this
        // save into an update.
        string strRetrunId = this.ViewState["state"].ToString();

        // Adds only when there is no Id or AllId query value and no picked row; otherwise the
        // question is updated.
        if (Request.QueryString["Id"] == null && strRetrunId == "" && Request.QueryString["AllId"] == null)
        {
            ExamQuestion model = new ExamQuestion();
            model.CourseID = intSubject;
            model.Question = strContent;
            model.Type = intType;
            model.Answer = strAnswer;
            model.Difficulty = intDifficulty;
            model.State = intState;
            model.Mark = intMark;
            model.CreateTime = dtNow;
            model.Parse = strParse;
            model.Remark = strRemark;
            model.LastWriteTime = dtLastWriteTime;

            ExamOptions[] option;
            option = GetQuestionText();

            try
            {
                // On a positive result the form is cleared and folded back to the default option
                // rows; a zero or negative result and any exception both report failure.
                rowAffected = ExamQuestionBFL.Instance.AddExamQuestion(model, option);
                if (rowAffected > 0)
                {
                    Js.InfoArtMsg(this.Page, "新增成功！", "succeed");
                    gvExamQuestion.Visible = true;
                    ClearText();
                    HideControl();
                }
                else
                {
                    Js.InfoArtMsg(this.Page, "新增失败！", "error");
                }
            }
            catch
            {
                Js.InfoArtMsg(this.Page, "新增失败！");
            }
        }
        else
        {
            ExamQuestion model = new ExamQuestion();
            // The Id query value takes precedence over the picked grid row.
            if (Request.QueryString["Id"] != null)
                model.ThemaID = Convert.ToInt32(Request.QueryString["Id"].ToString());
            else
                model.ThemaID = Convert.ToInt32(strRetrunId);
            model.CourseID = intSubject;
            model.Question = strContent;
            model.Type = intType;
            model.Answer = strAnswer;
            model.Difficulty = intDifficulty;
            model.State = intState;
            model.Mark = intMark;
            model.Parse = strParse;
            model.Remark = strRemark;
            model.LastWriteTime = dtLastWriteTime;

            ExamOptions[] option;
            option = GetQuestionText();

            // The option ids stored by ShowModifyQuestion; they are in ViewState only after a
            // question was loaded on an earlier request.
            int[] optionId = (int[])this.ViewState["optionid"];
            try
            {
                // After the update, btnReturn_Click redirects to the list page, which needs the
                // page query value.
                ExamQuestionBFL.Instance.UpdateExamQuestion(model, option, optionId);
                Js.InfoArtMsg(this.Page, "修改成功！", "succeed");
                btnReturn_Click(null, null);
                if (Request.QueryString["Id"] != null)
                    rowAffected = int.Parse(Request.QueryString["Id"].ToString());
                else
                    rowAffected = int.Parse(this.ViewState["state"].ToString());
                // Clearing the picked id makes the next save an add unless Id or AllId is in the
                // query.
                this.ViewState["state"] = "";
            }
            catch
            {
                Js.InfoArtMsg(this.Page, "修改失败！");
            }
        }

        // Whatever the outcome, the boxes are unlocked, all file controls hidden, both drop-downs
        // unlocked and the grid rebound to the saved question.
        TextUse();
        HideControl(false);
        ddlOption.Enabled = true;
        ddlExerciseType.Enabled = true;
        BindData(rowAffected);
    }
    /// <summary>
    /// 显示修改的内容
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvExamQuestion_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string Id = string.Empty;
        try
        {
            // Finds the clicked row through the command source's naming container and reads its
            // DataKeys value; any failure leaves Id empty. The id is kept under "state" so that
            // btnSave_Click updates this question.
            Control ctl = e.CommandSource as Control;
            GridViewRow gvr = ctl.NamingContainer as GridViewRow;
            int rowIndex = gvr.RowIndex;
            Id = gvExamQuestion.DataKeys[rowIndex].Value.ToString();

            this.ViewState["state"] = Id;
        }
        catch { }

        DataSet ds = null;

        // An empty Id, such as from the placeholder row, only shows a message and leaves ds null,
        // so nothing is loaded.
        if (string.IsNullOrEmpty(Id))
        {
            Js.InfoArtMsg(Page, "列表中没有数据！");

        }
        else
        {
            ds = ExamQuestionBFL.Instance.GetExamQuestionAnswer(Convert.ToInt32(Id));
        }

        if (ds != null)
        {
            if (ds.Tables[0].Rows.Count > 0)
            {
                ShowModifyQuestion(ds);

            }
            else
            {
                Js.InfoArtMsg(Page, "查找失败！");
            }
        }
    }
    /// <summary>
    /// 修改鼠标事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvExamQuestion_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Cells 2, 8 and 9 wrap long text without spaces; rows are highlighted on hover by
            // keeping the old colour in a page-level script variable c and restoring it on
            // mouse-out.
            e.Row.Cells[2].Attributes.Add("style", "word-break :break-all ; word-wrap:break-word");
            e.Row.Cells[8].Attributes.Add("style", "word-break :break-all ; word-wrap:break-word");
            e.Row.Cells[9].Attributes.Add("style", "word-break :break-all ; word-wrap:break-word");
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            // Blank answers are stored joined by a separator; the grid shows them separated by
            // commas.
            e.Row.Cells[4].Text = e.Row.Cells[4].Text.Replace("|TELNOTOR|", ",");

            // An empty marker means real data, so the numeric type, difficulty and state cells
            // become text. A non-empty marker means the placeholder row from GVDataBind, whose
            // blank cells are skipped while the marker is cleared.
            if (this.ViewState["GridView"].ToString() == "")
            {
                e.Row.Cells[3].Text = GetType(Convert.ToInt32(e.Row.Cells[3].Text.Trim()));
                e.Row.Cells[5].Text = GetDifferent(Convert.ToInt32(e.Row.Cells[5].Text.Trim()));
                e.Row.Cells[6].Text = GetState(Convert.ToInt32(e.Row.Cells[6].Text.Trim()));

                // Judgement answers show as 对 (right) for "A" and 错 (wrong) otherwise.
                if (e.Row.Cells[3].Text == "判断题")
                {
                    if (e.Row.Cells[4].Text == "A")
                    {
                        e.Row.Cells[4].Text = "对";
                    }
                    else
                    {
                        e.Row.Cells[4].Text = "错";
                    }

                }

            }
            else
            {
                this.ViewState["GridView"] = "";
            }
        }



    }
    /// <summary>
    /// 添加选项文本比例多少
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ddlOption_SelectedIndexChanged(object sender, EventArgs e)
    {
        // A count larger than the last one applied in "flag" takes GetControl's show path, an
        // equal or smaller one the hide path; going from 4 to 6 shows E and F, then from 6 to 3
        // hides D to H.
        int intIndex = Convert.ToInt32(ddlOption.SelectedValue.ToString());

        if (Convert.ToInt32(this.ViewState["flag"].ToString()) < intIndex)
        {
            GetControl(intIndex, true);

        }
        else
        {
            GetControl(intIndex, false);
        }

        // The new count is remembered for the next comparison.
        this.ViewState["flag"] = intIndex;
    }
    /// <summary>
    /// 获取选项类型控制选项显示和隐藏
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ddlOptionType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Both hint labels are hidden and all boxes unlocked first, so switching back to text
        // leaves no locked path box and no hint.
        lblSound.Visible = false;
        Label2.Visible = false;
        TextUse();

        int intIndex = Convert.ToInt32(ddlOption.SelectedItem.ToString());
        string strType = ddlOptionType.SelectedItem.ToString();

        if (strType == "图片")
        {
            Label2.Visible = true;
        }
        if (strType == "语音")
        {
            lblSound.Visible = true;
        }

        // Only uploaders and previews change; the option boxes keep their current visibility.
        GetControlState(intIndex, strType);

    }
    /// <summary>
    /// 上传选项A图片控件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnAddA_Click(object sender, EventArgs e)
    {
        // Passes the posted file's MIME type to UploadImage as option 1.
        string ImgType = FileUploadA.PostedFile.ContentType;
        string strImgA = UploadImage(ImgType, 1, FileUploadA);

        // A returned relative path goes into box A, which is locked, and becomes the preview URL;
        // GetQuestionText later saves the path as the option content. An empty result covers both
        // a wrong format and a failed save.
        if (strImgA != "")
        {
            txtAnswer1.Text = strImgA;
            txtAnswer1.Enabled = false;
            ImgA.ImageUrl = strImgA;
        }
        else
        {
            Js.InfoArtMsg(this.Page, "文件格式不正确!");
        }
    }
    /// <summary>
    /// 上传选项B图片控件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnAddB_Click(object sender, EventArgs e)
    {
        // Same flow as btnAddA_Click for option 2, writing into box B and its preview.
        string ImgType = FileUploadB.PostedFile.ContentType;
        string strImgB = UploadImage(ImgType, 2, FileUploadB);

        if (strImgB != "")
        {
            txtAnswer2.Text = strImgB;
            txtAnswer2.Enabled = false;
            ImgB.ImageUrl = strImgB;
        }
        else
        {
            Js.InfoArtMsg(this.Page, "文件格式不正确!");
        }
    }
    /// <summary>
    /// 上传选项C图片控件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnAddC_Click(object sender, EventArgs e)
    {
        // Same flow for option 3, writing into box C and its preview.
        string ImgType = FileUploadC.PostedFile.ContentType;
        string strImgC = UploadImage(ImgType, 3, FileUploadC);

        if (strImgC != "")
        {
            txtAnswer3.Text = strImgC;
            txtAnswer3.Enabled = false;
            ImgC.ImageUrl = strImgC;
        }
        else
        {
            Js.InfoArtMsg(this.Page, "文件格式不正确!");
        }
    }
    /// <summary>
    /// 上传选项D图片控件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnAddD_Click(object sender, EventArgs e)
    {
        // Same flow for option 4, writing into box D and its preview.
        string ImgType = FileUploadD.PostedFile.ContentType;
        string strImgD = UploadImage(ImgType, 4, FileUploadD);

        if (strImgD != "")
        {
            txtAnswer4.Text = strImgD;
            txtAnswer4.Enabled = false;
            ImgD.ImageUrl = strImgD;
        }
        else
        {
            Js.InfoArtMsg(this.Page, "文件格式不正确!");
        }
    }

    protected void btnAddE_Click(object sender, EventArgs e)
    {
        // Same flow for option 5, writing into box E and its preview.
        string ImgType = FileUploadE.PostedFile.ContentType;
        string strImgE = UploadImage(ImgType, 5, FileUploadE);

        if (strImgE != "")
        {
            txtAnswer5.Text = strImgE;
            txtAnswer5.Enabled = false;
            ImgE.ImageUrl = strImgE;
        }
        else
        {
            Js.InfoArtMsg(this.Page, "文件格式不正确!");
        }
    }

    protected void btnAddF_Click(object sender, EventArgs e)
    {
        // Same flow for option 6, writing into box F and its preview.
        string ImgType = FileUploadF.PostedFile.ContentType;
        string strImgF = UploadImage(ImgType, 6, FileUploadF);

        if (strImgF != "")
        {
            txtAnswer6.Text = strImgF;
            txtAnswer6.Enabled = false;
            ImgF.ImageUrl = strImgF;
        }
        else
        {
            Js.InfoArtMsg(this.Page, "文件格式不正确!");
        }

    }

    protected void btnAddG_Click(object sender, EventArgs e)
    {
        // Same flow for option 7, writing into box G and its preview.
        string ImgType = FileUploadG.PostedFile.ContentType;
        string strImgG = UploadImage(ImgType, 7, FileUploadG);

        if (strImgG != "")
        {
            txtAnswer7.Text = strImgG;
            txtAnswer7.Enabled = false;
            ImgG.ImageUrl = strImgG;
        }
        else
        {
            Js.InfoArtMsg(this.Page, "文件格式不正确!");
        }

    }

    protected void btnAddH_Click(object sender, EventArgs e)
    {
        // Same flow for option 8, writing into box H and its preview.
        string ImgType = FileUploadH.PostedFile.ContentType;
        string strImgH = UploadImage(ImgType, 8, FileUploadH);

        if (strImgH != "")
        {
            txtAnswer8.Text = strImgH;
            txtAnswer8.Enabled = false;
            ImgH.ImageUrl = strImgH;
        }
        else
        {
            Js.InfoArtMsg(this.Page, "文件格式不正确!");
        }

    }

    protected void ddlExerciseType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The option count is read before the "1" item is removed below, and reused for the choice
        // types.
        lblClozeNote.Visible = false;
        int intIndex = int.Parse(ddlOption.SelectedItem.Text.ToString());
        // Types "1" and "2" re-show the first intIndex options with radio buttons or checkboxes;
        // "3" switches to the right/wrong panel and "4" to the free-text panel.
        if (ddlExerciseType.SelectedValue.ToString() == "1")
        {
            lblMesg.Visible = true;
            ddlOptionType.Visible = true;
            GetControl(intIndex, true);
            PanelAnswer.Visible = false;
            PanelType.Visible = true;
            PanelQuestion.Visible = true;

            PanelRbtn.Visible = true;
            PanelCheck.Visible = false;
            PanelText.Visible = false;
        }
        if (ddlExerciseType.SelectedValue.ToString() == "2")
        {
            lblMesg.Visible = true;
            ddlOptionType.Visible = true;
            GetControl(intIndex, true);
            PanelAnswer.Visible = false;
            PanelType.Visible = true;
            PanelQuestion.Visible = true;
            PanelRbtn.Visible = false;
            PanelCheck.Visible = true;
            PanelText.Visible = false;
        }
        if (ddlExerciseType.SelectedValue.ToString() == "3")
        {
            lblMesg.Visible = true;
            ddlOptionType.Visible = true;
            PanelAnswer.Visible = true;
            PanelType.Visible = false;
            PanelQuestion.Visible = false;
            PanelRbtn.Visible = false;
            PanelCheck.Visible = false;
            PanelText.Visible = false;
        }
        if (ddlExerciseType.SelectedValue.ToString() == "4")
        {
            lblMesg.Visible = true;
            ddlOptionType.Visible = true;
            PanelAnswer.Visible = false;
            PanelText.Visible = true;
            PanelType.Visible = false;
            PanelQuestion.Visible = false;
            PanelRbtn.Visible = false;
            PanelCheck.Visible = false;
        }

        // Removes the single-option item that only fill-in-the-blank uses; the loop stops right
        // after the removal, since changing the collection while enumerating it would throw.
        foreach (ListItem item in ddlOption.Items)
        {
            if (item.Value == "1")
            {
                ddlOption.Items.Remove(item);
                break;
            }
        }
        // Fill-in-the-blank puts "1" back at the head, selects it and runs the count handler
        // directly, since setting SelectedValue in code raises no change event; the option-type
        // selector and its label are hidden.
        if (ddlExerciseType.SelectedValue.ToString() == "5")
        {
            lblClozeNote.Visible = true;
            ddlOption.Items.Insert(0, new ListItem("1", "1"));
            ddlOption.SelectedValue = "1";
            ddlOption_SelectedIndexChanged(this, null);
            PanelAnswer.Visible = false;
            PanelText.Visible = false;
            ddlOptionType.Visible = false;
            lblMesg.Visible = false;
            PanelType.Visible = true;
            PanelQuestion.Visible = true;
            PanelRbtn.Visible = false;
            PanelCheck.Visible = false;
        }
    }



    protected void btnReturn_Click(object sender, EventArgs e)
    {
        string str2 = "";
        
        // The page query value is required, because ToString on a missing value throws; a courseid
        // value is forwarded as id unless a from value is present.
        string returnurl = Request.QueryString["page"].ToString();
        if (Request.QueryString["courseid"] != null && Request.QueryString["from"] == null)
        {
            str2 = str2 + "&id=" + Request.QueryString["courseid"].ToString();
        }

        // Returns to the question list with the page number and optional course id.
        Response.Redirect("ExamQuestionLFRM.aspx?page=" + returnurl + str2);

    }
}

/*
 * Drives a stepped form that creates or edits one exam setting for a course: question counts per
 * type (Radio, Check, Opinions, Answer, Cloze) at three difficulty levels, marks per type, and
 * rules such as pass mark and retries. On first load it binds the courses and, when the query
 * string carries Id, loads the stored setting through RequestBindData. FindNumber writes each
 * course's available counts into labels, and btnAdd_Click later checks the typed counts against
 * those same labels. Panels one to four act as steps, and saving inserts without Id or updates
 * with it through ExemOptionsSettingBFL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LMS.Model;
using System.Data;
using SMART.Web.Tool;
using LMS.BFL;

public partial class Exam_AddExamSet : LMS.PageBase
{
    /// <summary>
    /// 根据考试ID和类型绑定题目分数
    /// </summary>
    private void SetMarkBindData(int ExamID, int Type)
    {
        DataSet ds=new DataSet();
        // Reads the marks from the first row of the first table, in columns Radio, Check, Options,
        // Answer and Cloze. An empty result throws an index exception here, and nothing on the
        // Page_Load path catches it. The only caller passes Type 1, the same Type that
        // btnAdd_Click saves with the marks.
        ds = ExemOptionsSettingBFL.Instance.GetExamQuestionMarkDateSet(ExamID, Type);
        txtRadio.Text = ds.Tables[0].Rows[0]["Radio"].ToString();
        txtCheck.Text = ds.Tables[0].Rows[0]["Check"].ToString();
        txtOptions.Text = ds.Tables[0].Rows[0]["Options"].ToString();
        txtAnswers.Text = ds.Tables[0].Rows[0]["Answer"].ToString();
        txtClozes.Text = ds.Tables[0].Rows[0]["Cloze"].ToString();
    }
    /// <summary>
    /// 初始化
    /// </summary>
    private void RequestBindData()
    {
        LMS.Model.ExemOptionsSetting item = new LMS.Model.ExemOptionsSetting();
        // The caller checks that Id is present. A non-numeric Id throws a FormatException here
        // that nothing catches.
        item= LMS.BFL.ExemOptionsSettingBFL.Instance.GetExemOptionsSetting(Convert.ToInt32(Request.QueryString["Id"].ToString()));
        // A null result leaves the controls as Page_Load bound them and only passes the failure
        // text to Js.InfoArtMsg.
        if (item != null)
        {
            // Assigning a SelectedValue that the dropdown lacks throws
            // ArgumentOutOfRangeException, so the stored CourseID and the stored codes below must
            // exist in their lists. The course is locked and mirrored into hidden, as Page_Load
            // does for a courseid query value.
            ddlSubject.SelectedValue = item.CourseID.ToString();
            hidden.Value = item.CourseID.ToString();
            ddlSubject.Enabled = false;
            ddlType.SelectedValue = item.IsCanRetry.ToString();
            txtPassMark.Text = item.PassMark.ToString();
            ddlSetMarkType.SelectedValue = item.SetMarkType.ToString();
            ddlGetType.SelectedValue = item.SetType.ToString();
            txtReExam.Text = item.ReExam.ToString();

            // Each type has a total and three per-difficulty counts. btnAdd_Click saves only when
            // each total equals the sum of its three counts.
            txtRadioButtons.Text = item.RadioButtons.ToString();
            txtRadioEasy.Text = item.RadioEasy.ToString();
            txtRadioCommonly.Text = item.RadioCommonly.ToString();
            txtRadioHard.Text = item.RadioHard.ToString();

            txtCheckBoxs.Text = item.CheckBoxs.ToString();
            txtCheckEasy.Text = item.CheckEasy.ToString();
            txtCheckCommonly.Text = item.CheckCommonly.ToString();
            txtCheckHard.Text = item.CheckHard.ToString();

            txtOpinions.Text = item.Opinions.ToString();
            txtOpinionsEasy.Text = item.OpinionsEasy.ToString();
            txtOpinionsCommonly.Text = item.OpinionsCommonly.ToString();
            txtOpinionsHard.Text = item.OpinionsHard.ToString();

            txtAnswer.Text = item.Answer.ToString();
            txtAnswerEasy.Text = item.AnswerEasy.ToString();
            txtAnswerCommonly.Text = item.AnswerCommonly.ToString();
            txtAnswerHard.Text = item.AnswerHard.ToString();

            txtCloze.Text = item.Cloze.ToString();
            txtClozeEasy.Text = item.ClozeEasy.ToString();
            txtClozeCommon.Text = item.ClozeCommonly.ToString();
            txtClozeHard.Text = item.ClozeHard.ToString();

            // Any ShowAnswer other than 1 selects the No button. btnAdd_Click maps back the same
            // way, giving 1 only when rbtnYes is checked.
            if (item.ShowAnswer == 1)
            {
                rbtnYes.Checked = true;
            }
            else
            {
                rbtnNo.Checked = true;
            }
            // Same mapping for Exercise: only 1 selects rbtnY, and only a checked rbtnY saves 1.
            if (item.Exercise == 1)
            {
                rbtnY.Checked = true;
            }
            else
            {
                rbtnN.Checked = true;
            }
            txtTime.Text = item.ExamTime;
            // ExamDate is shown as text and btnAdd_Click parses it back with int.Parse, so the box
            // must keep an integer.
            txtDate.Text = item.ExamDate.ToString();
            
            // This reads the dropdown after it was set from the stored SetMarkType. Mark type 2
            // shows the step-three buttons and loads the stored marks. Other types hide them and
            // leave the mark boxes as they are, although btnAdd_Click parses those boxes in every
            // case.
            if (ddlSetMarkType.SelectedValue == "2")
            {
                ibrnStepThree.Visible = true;
                ibtnTwo.Visible = true;
                //根据考试ID，试题类型，查出题分数
                SetMarkBindData(Convert.ToInt32(Request.QueryString["Id"].ToString()), 1);
            }
            else
            {
                ibrnStepThree.Visible = false;
                ibtnTwo.Visible = false;
            }
            // Loads the available counts for the stored course so the validation labels match it.
            // It then copies the five totals into txtNum1–5, which btnAdd_Click multiplies by the
            // marks.
            DataSet ds = LMS.BFL.ExemOptionsSettingBFL.Instance.SelectQuestionClassNum(int.Parse(item.CourseID.ToString()));
            FindNumber(ds);
            txtNum1.Text = txtRadioButtons.Text.Trim();
            txtNum2.Text = txtCheckBoxs.Text.Trim();
            txtNum3.Text = txtOpinions.Text.Trim();
            txtNum4.Text = txtAnswer.Text.Trim();
            txtNum5.Text = txtCloze.Text.Trim();
        }
        else
        {
            Js.InfoArtMsg(this, "查找失败！");
        }
    }
    /// <summary>
    /// Needs at least 15 rows in the first table, each with an integer-parsable first column, read
    /// as five groups of three. Rows 0–2 are checked against the Radio fields, 3–5 Check, 6–8
    /// Opinions, 9–11 Answer and 12–14 Cloze, each group ordered easy, common, hard. Fewer rows
    /// throw an index exception, and non-numeric text throws a FormatException.
    /// </summary>
    private void FindNumber(DataSet ds)
    {
        // lbl13 totals all 15 rows. For example, group sums of 10, 6, 8, 2 and 4 give 30.
        lbl13.Text = (
            int.Parse(ds.Tables[0].Rows[0][0].ToString()) + int.Parse(ds.Tables[0].Rows[1][0].ToString()) + int.Parse(ds.Tables[0].Rows[2][0].ToString()) +
            int.Parse(ds.Tables[0].Rows[3][0].ToString()) + int.Parse(ds.Tables[0].Rows[4][0].ToString()) + int.Parse(ds.Tables[0].Rows[5][0].ToString()) +
            int.Parse(ds.Tables[0].Rows[6][0].ToString()) + int.Parse(ds.Tables[0].Rows[7][0].ToString()) + int.Parse(ds.Tables[0].Rows[8][0].ToString()) + 
            int.Parse(ds.Tables[0].Rows[9][0].ToString()) + int.Parse(ds.Tables[0].Rows[10][0].ToString()) + int.Parse(ds.Tables[0].Rows[11][0].ToString()) +
            int.Parse(ds.Tables[0].Rows[12][0].ToString()) + int.Parse(ds.Tables[0].Rows[13][0].ToString()) + int.Parse(ds.Tables[0].Rows[14][0].ToString())
            ).ToString();

        // A group total is the sum of its three parsed rows. Rows 0–2 holding 4, 5 and 1 give lbl4
        // = 10 and lbl1–lbl3 = 4, 5, 1, so btnAdd_Click rejects more than 10 Radio questions
        // overall or more than 4 easy ones.
        lbl4.Text = (int.Parse(ds.Tables[0].Rows[0][0].ToString()) + int.Parse(ds.Tables[0].Rows[1][0].ToString()) + int.Parse(ds.Tables[0].Rows[2][0].ToString())).ToString();
        // Parsing before ToString makes each label hold a plain integer such as "4" even for input
        // like " 04", which btnAdd_Click can parse again later.
        lbl1.Text = int.Parse(ds.Tables[0].Rows[0][0].ToString()).ToString();
        lbl2.Text = int.Parse(ds.Tables[0].Rows[1][0].ToString()).ToString();
        lbl3.Text = int.Parse(ds.Tables[0].Rows[2][0].ToString()).ToString();
        lbl8.Text = (int.Parse(ds.Tables[0].Rows[3][0].ToString()) + int.Parse(ds.Tables[0].Rows[4][0].ToString()) + int.Parse(ds.Tables[0].Rows[5][0].ToString())).ToString();
        lbl5.Text = int.Parse(ds.Tables[0].Rows[3][0].ToString()).ToString();
        lbl6.Text = int.Parse(ds.Tables[0].Rows[4][0].ToString()).ToString();
        lbl7.Text = int.Parse(ds.Tables[0].Rows[5][0].ToString()).ToString();
        lbl12.Text = (int.Parse(ds.Tables[0].Rows[6][0].ToString()) + int.Parse(ds.Tables[0].Rows[7][0].ToString()) + int.Parse(ds.Tables[0].Rows[8][0].ToString())).ToString();
        lbl9.Text = int.Parse(ds.Tables[0].Rows[6][0].ToString()).ToString();
        lbl10.Text = int.Parse(ds.Tables[0].Rows[7][0].ToString()).ToString();
        lbl11.Text = int.Parse(ds.Tables[0].Rows[8][0].ToString()).ToString();
        // Rows 9–11 fill lbl14–lbl17. btnAdd_Click compares the Answer counts with these
        // labels.
        lbl17.Text = (int.Parse(ds.Tables[0].Rows[9][0].ToString()) + int.Parse(ds.Tables[0].Rows[10][0].ToString()) + int.Parse(ds.Tables[0].Rows[11][0].ToString())).ToString();
        lbl14.Text = int.Parse(ds.Tables[0].Rows[9][0].ToString()).ToString();
        lbl15.Text = int.Parse(ds.Tables[0].Rows[10][0].ToString()).ToString();
        lbl16.Text = int.Parse(ds.Tables[0].Rows[11][0].ToString()).ToString();
        lblClozeSum.Text = (int.Parse(ds.Tables[0].Rows[12][0].ToString()) + int.Parse(ds.Tables[0].Rows[13][0].ToString()) + int.Parse(ds.Tables[0].Rows[14][0].ToString())).ToString();
        lblClozeEasy.Text = int.Parse(ds.Tables[0].Rows[12][0].ToString()).ToString();
        lblClozeCommon.Text = int.Parse(ds.Tables[0].Rows[13][0].ToString()).ToString();
        lblClozeHard.Text = int.Parse(ds.Tables[0].Rows[14][0].ToString()).ToString();
    }
    /// <summary>
    /// 初始化主方法
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // This runs on every request, postbacks included. The totals get the HTML readonly
        // attribute rather than the ReadOnly property, so the browser blocks typing while the
        // posted text still reaches Text, which btnAdd_Click parses.
        txtRadioButtons.Attributes.Add("readonly", "true");
        txtCheckBoxs.Attributes.Add("readonly", "true");
        txtOpinions.Attributes.Add("readonly", "true");
        txtAnswer.Attributes.Add("readonly", "true");
        txtCloze.Attributes.Add("readonly", "true");
        // The return button and title are shown whenever the from key is present, on postbacks
        // too.
        if (Request.QueryString["from"] != null)
        {
            btnReturn.Visible = true;
            tableTitle.Visible = true;
        }
        if (!IsPostBack)
        {            
            ViewState["flag"] = null;
            ExemOptionsSetting item = new LMS.Model.ExemOptionsSetting();
            ViewState["Set"] = item;
            // Binds every course with CourseID as value and Name as text, passing an empty filter
            // string.
            IList<LMS.Model.Course> list = LMS.BFL.CourseBFL.Instance.GetCourseList("");
            ddlSubject.DataSource = list;
            ddlSubject.DataValueField = "CourseID";
            ddlSubject.DataTextField = "Name";
            ddlSubject.DataBind();

            // A courseid query value preselects and locks the course, as editing does. It must
            // match a bound CourseID or the assignment throws.
            if (Request.QueryString["courseid"] != null)
            {
                ddlSubject.SelectedValue=Request.QueryString["courseid"].ToString();
                ddlSubject.Enabled = false;
                hidden.Value= Request.QueryString["courseid"].ToString();
            }

            // With Id, RequestBindData loads the setting and the counts for its course. Otherwise
            // only the counts for the selected course load, which needs a numeric SelectedValue;
            // an empty course list would make int.Parse throw here.
            if (Request.QueryString["Id"] != null)
            {
                RequestBindData();
            }
            else
            {
                DataSet ds = LMS.BFL.ExemOptionsSettingBFL.Instance.SelectQuestionClassNum(int.Parse(ddlSubject.SelectedValue));
                FindNumber(ds);
            }
        }
    }
    /// <summary>
    /// 清空
    /// </summary>
    private void ClearTxt()
    {
        // Resets all 20 count boxes to "0" and unchecks the four radio buttons. Marks, pass mark,
        // retry count, time and date keep their values, and callers must check a default button
        // afterwards if they want one.
        txtRadioButtons.Text = "0";
        txtRadioEasy.Text = "0";
        txtRadioCommonly.Text = "0";
        txtRadioHard.Text = "0";

        txtCheckBoxs.Text = "0";
        txtCheckEasy.Text = "0";
        txtCheckCommonly.Text = "0";
        txtCheckHard.Text = "0";

        txtOpinions.Text = "0";
        txtOpinionsEasy.Text = "0";
        txtOpinionsCommonly.Text = "0";
        txtOpinionsHard.Text = "0";

        rbtnYes.Checked = false;
        rbtnNo.Checked = false;
        rbtnY.Checked = false;
        rbtnN.Checked = false;

        txtAnswer.Text = "0";
        txtAnswerEasy.Text = "0";
        txtAnswerCommonly.Text = "0";
        txtAnswerHard.Text = "0";

        txtCloze.Text = "0";
        txtClozeEasy.Text = "0";
        txtClozeCommon.Text = "0";
        txtClozeHard.Text = "0";
    }
    /// <summary>
    /// 返回上级考试管理
    /// </summary>
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("ExemOptionsSettingLFRM.aspx");
    }
    /// <summary>
    /// 改变课程
    /// </summary>
    protected void ddlSubject_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Keeps hidden in step with the course and reloads the available counts, so the validation
        // labels belong to the new course, then clears the typed counts.
        hidden.Value = ddlSubject.SelectedValue;
        DataSet ds = LMS.BFL.ExemOptionsSettingBFL.Instance.SelectQuestionClassNum(int.Parse(ddlSubject.SelectedValue));
        FindNumber(ds);
        ClearTxt();

        // ClearTxt unchecks both groups, so No is reselected for each here. Saving would record 0
        // for both even with nothing checked, since only the Yes buttons give 1.
        rbtnNo.Checked = true;
        rbtnN.Checked = true;
    }
    #region//Step
    protected void ibrnStepOne_Click(object sender, ImageClickEventArgs e)
    {
        // The four panels act as steps. Each step handler makes exactly one of them visible.
        PanelStepOne.Visible = true;
        PanelStepTwo.Visible = false;
        PanelStepThree.Visible = false;
        PanelStepFour.Visible = false;
    }
    protected void ibtnStepTwo_Click(object sender, ImageClickEventArgs e)
    {
        // "0" counts as no course chosen and blocks step two. btnAdd_Click selects "0" after a
        // successful insert.
        if (ddlSubject.SelectedValue == "0")
        {
            Js.InfoArtMsg(this, "请选择课程！");
        }
        else
        {
            PanelStepOne.Visible = false;
            PanelStepTwo.Visible = true;
            PanelStepThree.Visible = false;
            PanelStepFour.Visible = false;
        }
    }
    protected void ddlSetMarkType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Mark type "2" is the only one that shows the step-three buttons. RequestBindData applies
        // the same rule on load, and btnAdd_Click checks the 100-point total only for this type.
        if (ddlSetMarkType.SelectedValue == "2")
        {
            ibrnStepThree.Visible = true;
            ibtnTwo.Visible = true;
        }
        else
        {
            ibrnStepThree.Visible = false;
            ibtnTwo.Visible = false;
        }
    }
    protected void ibrnStepOne0_Click(object sender, ImageClickEventArgs e)
    {
        PanelStepOne.Visible = false;
        PanelStepTwo.Visible = false;
        PanelStepThree.Visible = true;
        PanelStepFour.Visible = false;
        // txtNum1–5 change only here and in RequestBindData, so btnAdd_Click uses the totals as
        // they were when step three was last opened.
        txtNum1.Text = txtRadioButtons.Text.Trim();
        txtNum2.Text = txtCheckBoxs.Text.Trim();
        txtNum3.Text = txtOpinions.Text.Trim();
        txtNum4.Text = txtAnswer.Text.Trim();
        txtNum5.Text = txtCloze.Text.Trim();
    }
    protected void ibrnStepOne1_Click(object sender, ImageClickEventArgs e)
    {
        PanelStepOne.Visible = false;
        PanelStepTwo.Visible = false;
        PanelStepThree.Visible = false;
        PanelStepFour.Visible = true;
    }
    #endregion
    /// <summary>
    /// 保存试卷设计
    /// </summary>
    protected void btnAdd_Click(object sender, ImageClickEventArgs e)
    {
        // Any exception inside lands in the outer catch, which passes one fixed text to
        // Js.InfoArtMsg, and nothing is saved. That includes a FormatException from a non-numeric
        // box. The insert and update calls have their own inner catches.
        try
        {
            #region//---------------1
            // A count stays 0 when its box is empty, so an empty box counts as zero in both passes
            // below.
            int intRadioButtons = 0;
            int intRadioEasy = 0;
            int intRadioCommonly = 0;
            int intRadioHard = 0;

            int intCheckBoxs = 0;
            int intCheckEasy = 0;
            int intCheckCommonly = 0;
            int intCheckHard = 0;

            int intOpinions = 0;
            int intOpinionsEasy = 0;
            int intOpinionsCommonly = 0;
            int intOpinionsHard = 0;

            int intAnswer = 0;
            int intAnswerEasy = 0;
            int intAnswerCommonly = 0;
            int intAnswerHard = 0;

            int intCloze = 0;
            int intClozeEasy = 0;
            int intClozeCommon = 0;
            int intClozeHard = 0;
            #endregion

            #region//-------------2
            #region//各种题总量
            // In this first pass, no typed count may exceed the available count that FindNumber
            // put in the matching label. The first failure calls js.MessageBox and returns, so
            // only one such failure is reported per click.
            if (txtRadioButtons.Text != "")
            {
                intRadioButtons = int.Parse(txtRadioButtons.Text);
                // With lbl4 = 10, a Radio total of 12 stops here, while 10 passes.
                if (intRadioButtons > int.Parse(lbl4.Text))
                {                    
                    js.MessageBox(this, "单选题量总数不等各类型的和,请重新设计!");
                    return;
                }
            }
            if (txtRadioEasy.Text != "")
            {
                intRadioEasy = int.Parse(txtRadioEasy.Text);
                if (intRadioEasy > int.Parse(lbl1.Text))
                {                 
                    js.MessageBox(this, "单选容易题量总数不等各类型的和,请重新设计!");
                    return;                
                }
            }
            if (txtRadioCommonly.Text != "")
            {
                intRadioCommonly = int.Parse(txtRadioCommonly.Text);
                if (intRadioCommonly > int.Parse(lbl2.Text))
                {                  
                    js.MessageBox(this, "单选普通题量总数不等各类型的和,请重新设计!");
                    return; 
                }
            }
            if (txtRadioHard.Text != "")
            {
                intRadioHard = int.Parse(txtRadioHard.Text);
                if (intRadioHard > int.Parse(lbl3.Text))
                {
                    js.MessageBox(this, "单选困难题量总数不等各类型的和,请重新设计!");
                    return; 
                }
            }
            if (txtCheckBoxs.Text != "")
            {
                intCheckBoxs = int.Parse(txtCheckBoxs.Text);
                if (intCheckBoxs > int.Parse(lbl8.Text))
                {                    
                    js.MessageBox(this, "多选题量总数不等各类型的和,请重新设计!");
                    return; 
                }
            }

            if (txtCheckEasy.Text != "")
            {
                intCheckEasy = int.Parse(txtCheckEasy.Text);
                if (intCheckEasy > int.Parse(lbl5.Text))
                {
                    js.MessageBox(this, "多选容易题量总数不等各类型的和,请重新设计!");
                    return; 
                }
            }
            if (txtCheckCommonly.Text != "")
            {
                intCheckCommonly = int.Parse(txtCheckCommonly.Text);
                if (intCheckCommonly > int.Parse(lbl6.Text))
                {
                    js.MessageBox(this, "多选普通题量总数不等各类型的和,请重新设计!");
                    return; 
                }
            }
            if (txtCheckHard.Text != "")
            {
                intCheckHard = int.Parse(txtCheckHard.Text);
                if (intCheckHard > int.Parse(lbl7.Text))
                {
                    js.MessageBox(this, "多选困难题量总数不等各类型的和,请重新设计!");
                    return; 
                }
            }
            if (txtOpinions.Text != "")
            {
                intOpinions = int.Parse(txtOpinions.Text);
                if (intOpinions > int.Parse(lbl12.Text))
                {                    
                    js.MessageBox(this, "判断题量总数不等各类型的和,请重新设计!");
                    return;
                }
            }
            if (txtOpinionsEasy.Text != "")
            {
                intOpinionsEasy = int.Parse(txtOpinionsEasy.Text);
                if (intOpinionsEasy > int.Parse(lbl9.Text))
                {
                    js.MessageBox(this, "判断容易题量总数不等各类型的和,请重新设计!");
                    return;                     
                }
            }
            if (txtOpinionsCommonly.Text != "")
            {
                intOpinionsCommonly = int.Parse(txtOpinionsCommonly.Text);
                if (intOpinionsCommonly > int.Parse(lbl10.Text))
                {
                    js.MessageBox(this, "判断普通题量总数不等各类型的和,请重新设计!");
                    return;                      
                }
            }
            if (txtOpinionsHard.Text != "")
            {
                intOpinionsHard = int.Parse(txtOpinionsHard.Text);
                if (intOpinionsHard > int.Parse(lbl11.Text))
                {
                    js.MessageBox(this, "判断困难题量总数不等各类型的和,请重新设计!");
                    return;                     
                }
            }
            if (txtAnswer.Text != "")
            {
                intAnswer = int.Parse(txtAnswer.Text);
                if (intAnswer > int.Parse(lbl17.Text))
                {
                    js.MessageBox(this, "问答题量总数不等各类型的和,请重新设计!");
                    return;
                }
            }
            if (txtAnswerEasy.Text != "")
            {
                intAnswerEasy = int.Parse(txtAnswerEasy.Text);
                if (intAnswerEasy > int.Parse(lbl14.Text))
                {
                    js.MessageBox(this, "问答容易题量总数不等各类型的和,请重新设计!");
                    return;
                }
            }
            if (txtAnswerCommonly.Text != "")
            {
                intAnswerCommonly = int.Parse(txtAnswerCommonly.Text);
                if (intAnswerCommonly > int.Parse(lbl15.Text))
                {
                    js.MessageBox(this, "问答普通题量总数不等各类型的和,请重新设计!");
                    return;
                }
            }
            if (txtAnswerHard.Text != "")
            {
                intAnswerHard = int.Parse(txtAnswerHard.Text);
                if (intAnswerHard > int.Parse(lbl16.Text))
                {
                    js.MessageBox(this, "问答困难题量总数不等各类型的和,请重新设计!");
                    return;
                }
            }
            // The Cloze counts are compared with lblClozeSum, lblClozeEasy, lblClozeCommon and
            // lblClozeHard, which FindNumber fills from rows 12–14.
            if (txtCloze.Text != "")
            {
                intCloze = int.Parse(txtCloze.Text);
                if (intCloze > int.Parse(lblClozeSum.Text))
                {                    
                    js.MessageBox(this, "填空题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }
            if (txtClozeEasy.Text != "")
            {
                intClozeEasy = int.Parse(txtClozeEasy.Text);
                if (intClozeEasy > int.Parse(lblClozeEasy.Text))
                {
                    js.MessageBox(this, "填空容易题量总数不等各类型的和,请重新配置!");
                    return;                   
                }
            }
            if (txtClozeCommon.Text != "")
            {
                intClozeCommon = int.Parse(txtClozeCommon.Text);
                if (intClozeCommon > int.Parse(lblClozeCommon.Text))
                {
                    js.MessageBox(this, "填空普通题量总数不等各类型的和,请重新配置!");
                    return;                  
                }
            }
            if (txtClozeHard.Text != "")
            {
                intClozeHard = int.Parse(txtClozeHard.Text);
                if (intClozeHard > int.Parse(lblClozeHard.Text))
                {
                    js.MessageBox(this, "填空困难题量总数不等各类型的和,请重新配置!");
                    return;                     
                }
            }
            #endregion

            #region//其他值
            // The dropdown values must parse as integers, or the outer catch runs.
            int intSubject = int.Parse(ddlSubject.SelectedValue);
            int txtType = int.Parse(ddlType.SelectedValue);
            // Optional fields default to 0 when empty, and the time defaults to the string "0".
            // Only trimmed text is parsed.
            int intReExam = 0;
            if (txtReExam.Text != "")
            {
                intReExam = int.Parse(txtReExam.Text.Trim());
            }
            int intShowAnswer = 0;
            int intPassMark = 0;

            int intSetMarkType = int.Parse(ddlSetMarkType.SelectedValue);
            int intGetType = int.Parse(ddlGetType.SelectedValue);
            if (txtPassMark.Text != "")
            {
                intPassMark = int.Parse(txtPassMark.Text.Trim());
            }
            // ShowAnswer and Exercise become 1 only when the Yes button of their group is checked,
            // so a group with nothing checked saves 0.
            if (rbtnYes.Checked)
            {
                intShowAnswer = 1;
            }
            int intExercise = 0;
            if (rbtnY.Checked)
            {
                intExercise = 1;
            }
            string txtTime = "0";
            if (this.txtTime.Text.Trim() != "")
            {
                txtTime = this.txtTime.Text.Trim();
            }
            int txtDate = 0;
            if (this.txtDate.Text.Trim() != "")
            {
                txtDate = int.Parse(this.txtDate.Text.Trim());
            }
            #endregion

            #region//判断
            // This second pass reports every failing rule, not just the first. Each failure
            // appends to test, and the method returns after all checks if test is non-empty. For
            // example, a Radio total of 10 with counts 4, 5 and 0 fails (sum 9), while 4, 5 and 1
            // passes.
            string test = "";
            if (intRadioButtons != intRadioEasy + intRadioCommonly + intRadioHard)
            {
                Js.InfoArtMsg(this, "单选题量总数不等各类型的和设置有误,请重新设计!");
                test += "1";
            }
            if (intCheckBoxs != intCheckEasy + intCheckCommonly + intCheckHard)
            {
                Js.InfoArtMsg(this, "多选题量总数不等各类型的和设置有误,请重新设计!");
                test += "1";
            }
            if (intOpinions != intOpinionsEasy + intOpinionsCommonly + intOpinionsHard)
            {
                Js.InfoArtMsg(this, "判断题总数不等各类型的和设置有误,请重新设计!");
                test += "1";
            }

            if (intAnswer != intAnswerEasy + intAnswerCommonly + intAnswerHard)
            {
                Js.InfoArtMsg(this, "问答题总数不等各类型的和,请重新设计!");
                test += "1";
            }
            if (intCloze != intClozeEasy + intClozeCommon + intClozeHard)
            {
                Js.InfoArtMsg(this, "填空题总数不等各类型的和,请重新配置!");
                test += "1";
            }
            // The per-type checks alone accept a setting where every box is 0. This rule rejects
            // it because the five totals add up to 0.
            if ((intRadioButtons + intCheckBoxs + intOpinions + intAnswer + intCloze) == 0)
            {
                Js.InfoArtMsg(this, "题目总数不能为0,请重新设计!");
                test += "1";
            }
            if (test != "")
            {
                return;
            }
            #endregion
            #endregion

            #region//题目分数            
            // The five mark boxes are parsed whatever the mark type is. Each must hold an integer
            // even when no total check applies, or the outer catch runs.
            int intRadio = int.Parse(txtRadio.Text);
            int intCheck = int.Parse(txtCheck.Text);
            int intOption = int.Parse(txtOptions.Text);
            int intAnswers = int.Parse(txtAnswers.Text);
            int intCloz = int.Parse(txtClozes.Text);
            // For mark type 2, the marks weighted by txtNum1–5 must give exactly 100. For example,
            // 10 Radio at 5 plus 5 Check at 10, with the rest 0, gives 50 + 50 = 100. Other types
            // skip this check but still save the parsed marks.
            if (ddlSetMarkType.SelectedValue == "2")
            {
                if ((intRadio * int.Parse(txtNum1.Text) + intCheck * int.Parse(txtNum2.Text) + intOption * int.Parse(txtNum3.Text) + intAnswers * int.Parse(txtNum4.Text) + intCloz * int.Parse(txtNum5.Text)) != 100)
                {
                    Js.InfoArtMsg(this, "总分数不等100，请重新设计！");
                    return;
                }
            }
            ExamQuestionMark examQuestionMark = new ExamQuestionMark();
            examQuestionMark.Radio = intRadio;
            examQuestionMark.Check = intCheck;
            examQuestionMark.Options = intOption;
            examQuestionMark.Answer = intAnswers;
            examQuestionMark.Cloze = intCloz;
            // Type 1 matches the Type that RequestBindData passes to SetMarkBindData when loading
            // these marks.
            examQuestionMark.Type = 1;
            examQuestionMark.LastWriteTime = DateTime.Now;
            #endregion

            #region//保存数据
            LMS.Model.ExemOptionsSetting model;
            // Without Id a new setting is inserted. With Id, the setting with that ExamID is
            // updated.
            if (Request.QueryString["Id"] == null)
            {
                #region//保存
                model = new LMS.Model.ExemOptionsSetting();
                model.CourseID = intSubject;
                model.IsCanRetry = txtType;
                model.ReExam = intReExam;
                model.SetMarkType = intSetMarkType;
                model.ShowAnswer = intShowAnswer;
                model.SetType = intGetType;
                model.PassMark = intPassMark;
               
                model.Exercise = intExercise;
                model.ExamTime = txtTime;
                model.ExamDate = txtDate;
                model.RadioButtons = intRadioButtons;
                model.RadioEasy = intRadioEasy;
                model.RadioCommonly = intRadioCommonly;
                model.RadioHard = intRadioHard;

                model.CheckBoxs = intCheckBoxs;
                model.CheckEasy = intCheckEasy;
                model.CheckCommonly = intCheckCommonly;
                model.CheckHard = intCheckHard;

                model.Opinions = intOpinions;
                model.OpinionsEasy = intOpinionsEasy;
                model.OpinionsCommonly = intOpinionsCommonly;
                model.OpinionsHard = intOpinionsHard;

                model.Answer = intAnswer;
                model.AnswerEasy = intAnswerEasy;
                model.AnswerCommonly = intAnswerCommonly;
                model.AnswerHard = intAnswerHard;

                model.Cloze = intCloze;
                model.ClozeEasy = intClozeEasy;
                model.ClozeCommonly = intClozeCommon;
                model.ClozeHard = intClozeHard;

                // A positive result from SelectSetMessage for the course blocks the insert, so
                // this path adds at most one setting per course. The update branch has no such
                // check.
                if (ExemOptionsSettingBFL.Instance.SelectSetMessage(intSubject) > 0)
                {
                    Js.InfoArtMsg(this, "该科设置已经存在，请修改设置！");
                    return;
                }

                // Insert errors are caught here and reported as a failed insert, not by the outer
                // catch. On success, the counts are reset and the dropdowns go to course "0" and
                // type "1". Marks and the other fields keep their values.
                try
                {
                    ExemOptionsSettingBFL.Instance.AddExemOptionsSetting(model, examQuestionMark);
                    Js.InfoArtMsg(this, "新增成功！", "succeed");
                    ClearTxt();
                    ddlSubject.SelectedValue = Convert.ToString(0);
                    ddlType.SelectedValue = Convert.ToString(1);
                }
                catch
                {
                    Js.InfoArtMsg(this, "新增失败！");
                }
                #endregion
            }
            else
            {
                #region//修改
                model = new LMS.Model.ExemOptionsSetting();
                // ExamID comes from the Id query value. CourseID comes from the dropdown, which
                // RequestBindData locked to the stored course.
                model.ExamID = int.Parse(Request.QueryString["Id"].ToString());
                model.CourseID = intSubject;
                model.IsCanRetry = txtType;
                model.ReExam = intReExam;
                model.SetMarkType = intSetMarkType;
                model.ShowAnswer = intShowAnswer;
                model.SetType = intGetType;
                model.PassMark = intPassMark;
                model.Exercise = intExercise;
                model.ExamTime = txtTime;
                model.ExamDate = txtDate;

                model.RadioButtons = intRadioButtons;
                model.RadioEasy = intRadioEasy;
                model.RadioCommonly = intRadioCommonly;
                model.RadioHard = intRadioHard;

                model.CheckBoxs = intCheckBoxs;
                model.CheckEasy = intCheckEasy;
                model.CheckCommonly = intCheckCommonly;
                model.CheckHard = intCheckHard;

                model.Opinions = intOpinions;
                model.OpinionsEasy = intOpinionsEasy;
                model.OpinionsCommonly = intOpinionsCommonly;
                model.OpinionsHard = intOpinionsHard;

                model.Answer = intAnswer;
                model.AnswerEasy = intAnswerEasy;
                model.AnswerCommonly = intAnswerCommonly;
                model.AnswerHard = intAnswerHard;

                model.Cloze = intCloze;
                model.ClozeEasy = intClozeEasy;
                model.ClozeCommonly = intClozeCommon;
                model.ClozeHard = intClozeHard;

                // Update errors are reported here. Unlike the insert branch, a successful update
                // leaves the form as typed.
                try
                {
                    ExemOptionsSettingBFL.Instance.UpdateExemOptionsSetting(model, examQuestionMark);
                    Js.InfoArtMsg(this, "修改成功！", "succeed");
                }
                catch
                {
                    Js.InfoArtMsg(this, "修改失败！");
                }
                #endregion
            }
            #endregion
        }
        catch
        {
            Js.InfoArtMsg(this, "请输入数字！");
        }
    }
    /// <summary>
    /// 保存试卷设计
    /// </summary>
    protected void btn_Click(object sender, EventArgs e)
    {
        // Runs the same save. Passing null for the event data is harmless because btnAdd_Click
        // reads neither sender nor e.
        btnAdd_Click(this,null);
    }
}

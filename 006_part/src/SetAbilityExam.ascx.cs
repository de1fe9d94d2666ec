/*
 * Drives a multi-step exam setup form: pick a course, choose how many questions of each of five
 * types and three difficulties to draw, set per-type scores, and optionally fix one question set
 * for the exam. A host sets ExamID and the message target page through Count. Page_Load or
 * RequestBindData then either fills the controls from the stored settings or blanks them when
 * ExamID is 0. The step buttons only toggle which of four panels is visible, while postback state
 * lives in ViewState: "examid", "Courseid", "ds" (the set shown in the grid), "id" (its
 * comma-joined ThemaIDs, used for paging) and "delCourse". btnGetQuestion_Click or btnSecond_Click
 * fills the grid, from the stored set or by drawing ids in GetQuestion, and btnSave_Click replaces
 * the stored set. btnAdd_Click validates every input and inserts or updates the settings, raising
 * FinishExamSetEvent after an insert.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using LMS.Model;
using Wuqi.Webdiyer;
using SMART.Web.Tool;

/// <summary>
/// Invoked by btnAdd_Click after an insert with the new exam id as str and its course id as str2,
/// both already turned into strings.
/// </summary>
public delegate void FinishExamSetHandler(object sender, string str, string str2);//考试成功设置提交事件

public partial class UserControls_SetAbilityExam : System.Web.UI.UserControl
{
    /// <summary>
    /// Zero means a new exam. The field starts at 0 on each request unless the host sets it, so the
    /// handlers read the copy kept in ViewState["examid"] instead.
    /// </summary>
    private int examid;
    /// <summary>
    /// Target handed to every js.MessageBox call in this control; it is only assigned through the
    /// Count property.
    /// </summary>
    private System.Web.UI.Page page;
    public System.Web.UI.Page Count
    {
        get { return page; }
        set { page = value; }
    }

    /// <summary>
    /// Set by the host before Page_Load or before calling RequestBindData, since both read the
    /// examid field to decide between loading and blanking.
    /// </summary>
    public int ExamID
    {
        get { return examid; }
        set { examid = value; }
    }

    /// <summary>
    /// Backing delegate for FinishExamSetEvent, kept as a field so btnAdd_Click can test it for
    /// null and invoke it directly.
    /// </summary>
    private FinishExamSetHandler finishExamSet;

    /// <summary>
    /// 完成考试设置事件
    /// </summary>
    public event FinishExamSetHandler FinishExamSetEvent
    {
        add
        {
            finishExamSet += value;
        }
        remove
        {
            finishExamSet -= value;
        }
    }

    /// <summary>
    /// 显示评试题分数项目的值
    /// </summary>
    /// <param name="ExamID"></param>
    /// <param name="Type"></param>
    private void SetMarkBindData(int ExamID, int Type)
    {
        // Only the first row is read. If the query returns no rows, the five score boxes keep
        // whatever they held. RequestBindData asks for type 3, the same type btnAdd_Click writes
        // into ExamQuestionMark.
        System.Data.DataSet ds = ExemOptionsSettingBFL.Instance.GetExamQuestionMarkDateSet(ExamID, Type);
        if (ds.Tables[0].Rows.Count > 0)
        {
            txtRadio.Text = ds.Tables[0].Rows[0]["Radio"].ToString();
            txtCheck.Text = ds.Tables[0].Rows[0]["Check"].ToString();
            txtOptions.Text = ds.Tables[0].Rows[0]["Options"].ToString();
            txtAnswers.Text = ds.Tables[0].Rows[0]["Answer"].ToString();
            txtClozes.Text = ds.Tables[0].Rows[0]["cloze"].ToString();
        }
    }

    /// <summary>
    /// 绑定数据
    /// </summary>
    public void RequestBindData()
    {
        // A zero ExamID stores 0 and blanks the form instead of loading. Otherwise the id goes
        // into ViewState, so later postbacks, where the field is back to 0, still know which exam
        // is open.
        if (examid != 0)
        {
            this.ViewState["examid"] = examid;
        }
        else
        {
            this.ViewState["examid"] = 0;
            ClearText();
            return;
        }
        // When this returns null nothing below runs, and the controls keep their current values.
        AbilitiesExamSet ds = ExemOptionsSettingBFL.Instance.GetAbilitiesExamSet(int.Parse(this.ViewState["examid"].ToString()));
        if (ds != null)
        {
            // ddlSubject is bound in Page_Load before this call on the first request, so the
            // stored CourseID is matched against items already in the list.
            ddlSubject.SelectedValue = ds.CourseID.ToString();
            hidden.Value = ds.CourseID.ToString();
            txtName.Text = ds.ExamName.ToString();
            txtPassMark.Text = ds.PassMark.ToString();
            ddlSetMarkType.SelectedValue = ds.SetMarkType.ToString();
            ddlGetType.SelectedValue = ds.SetType.ToString();
            txtRadioButtons.Text = ds.RadioButtons.ToString();
            txtRadioEasy.Text = ds.RadioEasy.ToString();
            txtRadioCommonly.Text = ds.RadioCommonly.ToString();
            txtRadioHard.Text = ds.RadioHard.ToString();
            txtCheckBoxs.Text = ds.CheckBoxs.ToString();
            txtCheckEasy.Text = ds.CheckEasy.ToString();
            txtCheckCommonly.Text = ds.CheckCommonly.ToString();
            txtCheckHard.Text = ds.CheckHard.ToString();
            txtOpinions.Text = ds.Opinions.ToString();
            txtOpinionsEasy.Text = ds.OpinionsEasy.ToString();
            txtOpinionsCommonly.Text = ds.OpinionsCommonly.ToString();
            txtOpinionsHard.Text = ds.OpinionsHard.ToString();
            txtAnswer.Text = ds.Answer.ToString();
            txtAnswerEasy.Text = ds.AnswerEasy.ToString();
            txtAnswerCommonly.Text = ds.AnswerCommonly.ToString();
            txtAnswerHard.Text = ds.AnswerHard.ToString();
            txtCloze.Text = ds.Cloze.ToString();
            txtClozeEasy.Text = ds.ClozeEasy.ToString();
            txtClozeCommon.Text = ds.ClozeCommonly.ToString();
            txtClozeHard.Text = ds.ClozeHard.ToString();
            txtTime.Text = ds.ExamTime.ToString();
            ddlType.SelectedValue = ds.IsCanRetry.ToString();
            txtReExam.Text = ds.ReExam.ToString();

            // Only the value 1 checks the yes option; every other stored value checks no.
            if (ds.ShowAnswer == 1)
            {
                rbtnYes.Checked = true;
            }
            else
            {
                rbtnNo.Checked = true;
            }
            // Marks that an existing exam was loaded. ibtnStepTwo_Click copies the subject into
            // hidden only when this entry is set.
            this.ViewState["Courseid"] = ds.CourseID.ToString();
            // Mark type 2 is the per-type score mode: the step-three buttons appear and the stored
            // scores are loaded. ddlSetMarkType_SelectedIndexChanged repeats the same test, and
            // btnAdd_Click enforces the 100-point total only in this mode.
            if (ddlSetMarkType.SelectedValue == "2")
            {
                ibrnStepThree.Visible = true;
                ibtnTwo.Visible = true;
                SetMarkBindData(int.Parse(this.ViewState["examid"].ToString()), 3);
            }
            else
            {
                ibrnStepThree.Visible = false;
                ibtnTwo.Visible = false;
            }
            System.Data.DataSet sameds;
            // Get type 2 is the fixed-set mode. The generate button is shown, and any set stored
            // for the exam is bound to the grid right away.
            if (ddlGetType.SelectedValue == "2")
            {
                btnGetQuestion.Visible = true;
                imgShow.Visible = true;
                sameds = ExemOptionsSettingBFL.Instance.SelectSameQuestionDS(int.Parse(this.ViewState["examid"].ToString()));
                if (sameds.Tables[0].Rows.Count > 0)
                {
                    // Saved so btnSave_Click and btnAdd_Click work on exactly the rows now shown.
                    this.ViewState["ds"] = sameds;
                    string strid = "";
                    // Joins the ThemaIDs with commas. For example, ids 7, 9 and 12 give "7,9,12"
                    // once the trailing comma is trimmed, and AspNetPager1_PageChanging re-queries
                    // with that list.
                    for (int i = 0; i < sameds.Tables[0].Rows.Count; i++)
                    {
                        strid += sameds.Tables[0].Rows[i]["ThemaID"].ToString() + ",";
                    }
                    this.ViewState["id"] = strid.TrimEnd(',');
                    myAspNetPager.RecordCount = sameds.Tables[0].Rows.Count;
                    myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
                    this.gvSameQuestion.DataSource = sameds;
                    gvSameQuestion.DataBind();
                }
            }
            else
            {
                btnGetQuestion.Visible = false;
                imgShow.Visible = false;
            }
            // Loads the available-question counts for the exam's course. FindNumber needs at least
            // 15 rows in the result.
            System.Data.DataSet ds2 = ExemOptionsSettingBFL.Instance.SelectQuestionClassNum(int.Parse(ds.CourseID.ToString()));
            FindNumber(ds2);
            // Copies the saved totals into the count boxes of the score step, because the
            // 100-point check in btnAdd_Click multiplies scores by these boxes.
            txtNum1.Text = txtRadioButtons.Text.Trim();
            txtNum2.Text = txtCheckBoxs.Text.Trim();
            txtNum3.Text = txtOpinions.Text.Trim();
            txtNum4.Text = txtAnswer.Text.Trim();
            txtNum5.Text = txtCloze.Text.Trim();
        }
    }
    /// <summary>
    /// 根据课程和题量类型查询题数
    /// </summary>
    /// <param name="ds"></param>
    private void FindNumber(System.Data.DataSet ds)
    {
        // Reads the first column of rows 0 to 14 in five groups of three and sums each group into
        // its own total label, with lbl13 holding the sum of all fifteen. The last group feeds the
        // cloze labels in easy, common, hard order. Fewer than 15 rows, or a non-numeric cell,
        // makes this throw.
        lbl13.Text = (int.Parse(ds.Tables[0].Rows[0][0].ToString()) + int.Parse(ds.Tables[0].Rows[1][0].ToString()) +
            int.Parse(ds.Tables[0].Rows[2][0].ToString()) + int.Parse(ds.Tables[0].Rows[3][0].ToString()) +
            int.Parse(ds.Tables[0].Rows[4][0].ToString()) + int.Parse(ds.Tables[0].Rows[5][0].ToString()) +
            int.Parse(ds.Tables[0].Rows[6][0].ToString()) + int.Parse(ds.Tables[0].Rows[7][0].ToString()) +
             int.Parse(ds.Tables[0].Rows[8][0].ToString()) + int.Parse(ds.Tables[0].Rows[9][0].ToString()) +
              int.Parse(ds.Tables[0].Rows[10][0].ToString()) + int.Parse(ds.Tables[0].Rows[11][0].ToString()) +
               int.Parse(ds.Tables[0].Rows[12][0].ToString()) + int.Parse(ds.Tables[0].Rows[13][0].ToString()) +
                int.Parse(ds.Tables[0].Rows[14][0].ToString())).ToString();

        // For example, rows 0 to 2 holding 4, 6 and 2 give lbl4 = 12, and lbl1, lbl2 and lbl3 show
        // 4, 6 and 2.
        lbl4.Text = (int.Parse(ds.Tables[0].Rows[0][0].ToString()) + int.Parse(ds.Tables[0].Rows[1][0].ToString()) + int.Parse(ds.Tables[0].Rows[2][0].ToString())).ToString();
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

        lbl17.Text = (int.Parse(ds.Tables[0].Rows[9][0].ToString()) + int.Parse(ds.Tables[0].Rows[10][0].ToString()) + int.Parse(ds.Tables[0].Rows[11][0].ToString())).ToString();
        lbl14.Text = int.Parse(ds.Tables[0].Rows[9][0].ToString()).ToString();
        lbl15.Text = int.Parse(ds.Tables[0].Rows[10][0].ToString()).ToString();
        lbl16.Text = int.Parse(ds.Tables[0].Rows[11][0].ToString()).ToString();

        lblClozeSum.Text = (int.Parse(ds.Tables[0].Rows[12][0].ToString()) + int.Parse(ds.Tables[0].Rows[13][0].ToString()) + int.Parse(ds.Tables[0].Rows[14][0].ToString())).ToString();
        lblClozeEasy.Text = int.Parse(ds.Tables[0].Rows[12][0].ToString()).ToString();
        lblClozeCommon.Text = int.Parse(ds.Tables[0].Rows[13][0].ToString()).ToString();
        lblClozeHard.Text = int.Parse(ds.Tables[0].Rows[14][0].ToString()).ToString();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Subjects are bound only on the first request. On postbacks the list keeps its items and
        // selection through view state, so a rebind would reset the user's choice.
        if (!IsPostBack)
        {
            // Only courses matching the filter State=1 are offered.
            System.Data.DataSet ds = ExamQuestionBFL.Instance.GetCourseID("State=1");
            this.ddlSubject.DataSource = ds;
            this.ddlSubject.DataValueField = "CourseID";
            this.ddlSubject.DataTextField = "Name";
            this.ddlSubject.DataBind();
            // Stored as the string "0" here but as an int elsewhere. Every reader goes through
            // ToString and int.Parse, so both forms work.
            this.ViewState["examid"] = "0";
            if (examid != 0)
            {
                // Cleared first, so Courseid is set only if RequestBindData actually finds and
                // loads the exam.
                this.ViewState["Courseid"] = null;
                this.ViewState["examid"] = examid;
                RequestBindData();
            }
            else
            {
                ClearText();
            }
        }
    }

    /// <summary>
    /// 修改科目时清空所有输入框的内容
    /// </summary>
    private void ClearTxt()
    {
        // Zeroes only the twenty count boxes. Unlike ClearText, it leaves the exam name, subject,
        // available-count labels and score boxes as they are. The boxes get "0" rather than empty
        // because GetQuestion parses them without a blank check.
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
    /// 清空所有输入框的内容
    /// </summary>
    private void ClearText()
    {
        // Resets the whole form for a new exam: the name is blanked, the subject goes back to "0"
        // and is enabled, and the count, score and copied-count boxes become "0". lbl1 to lbl17
        // are emptied.
        this.txtName.Text = string.Empty;
        ddlSubject.SelectedValue = "0";
        this.ddlSubject.Enabled = true;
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

        txtAnswer.Text = "0";
        txtAnswerEasy.Text = "0";
        txtAnswerCommonly.Text = "0";
        txtAnswerHard.Text = "0";

        txtCloze.Text = "0";
        txtClozeEasy.Text = "0";
        txtClozeCommon.Text = "0";
        txtClozeHard.Text = "0";

        this.lbl1.Text = string.Empty;
        this.lbl2.Text = string.Empty;
        this.lbl3.Text = string.Empty;
        this.lbl4.Text = string.Empty;

        this.lbl5.Text = string.Empty;
        this.lbl6.Text = string.Empty;
        this.lbl7.Text = string.Empty;
        this.lbl8.Text = string.Empty;

        this.lbl9.Text = string.Empty;
        this.lbl10.Text = string.Empty;
        this.lbl11.Text = string.Empty;
        this.lbl12.Text = string.Empty;

        this.lbl13.Text = string.Empty;
        this.lbl14.Text = string.Empty;
        this.lbl15.Text = string.Empty;
        this.lbl16.Text = string.Empty;
        this.lbl17.Text = string.Empty;

        // The score and copied-count boxes need numeric text, because btnAdd_Click parses them
        // with no blank check.
        this.txtRadio.Text = "0";
        this.txtCheck.Text = "0";
        this.txtOptions.Text = "0";
        this.txtAnswers.Text = "0";
        this.txtClozes.Text = "0";
        this.txtNum1.Text = "0";
        this.txtNum2.Text = "0";
        this.txtNum3.Text = "0";
        this.txtNum4.Text = "0";
        this.txtNum5.Text = "0";
    }

    /// <summary>
    /// 默认点击试题范围设置
    /// </summary>
    public void GoStepOne()
    {
        // Passes null event args, which ibrnStepOne_Click never reads.
        ibrnStepOne_Click(this, null);
    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// 试题范围设置科目选择
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ddlSubject_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Keeps the hidden field in step with the chosen course.
        this.hidden.Value = this.ddlSubject.SelectedValue;
        // Reloads the available counts for the new course, then zeroes every count box so no
        // numbers chosen for the previous course carry over. int.Parse requires the list values to
        // be numeric.
        System.Data.DataSet ds2 = ExemOptionsSettingBFL.Instance.SelectQuestionClassNum(int.Parse(this.ddlSubject.SelectedValue));
        FindNumber(ds2);
        ClearTxt();
    }

    /// <summary>
    /// 按钮试题范围设置
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ibrnStepOne_Click(object sender, ImageClickEventArgs e)
    {
        // Each step handler shows exactly one of the four panels. Nothing is validated when moving
        // between steps.
        PanelStepOne.Visible = true;
        PanelStepTwo.Visible = false;
        PanelStepThree.Visible = false;
        PanelStepFour.Visible = false;
    }

    /// <summary>
    /// 题量类型设置
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ibtnStepTwo_Click(object sender, ImageClickEventArgs e)
    {
        PanelStepOne.Visible = false;
        PanelStepTwo.Visible = true;
        PanelStepThree.Visible = false;
        PanelStepFour.Visible = false;
        // Courseid is set only after RequestBindData has loaded an existing exam, so for a new
        // exam hidden is left as ddlSubject_SelectedIndexChanged last set it.
        if (this.ViewState["Courseid"] != null)
        {
            this.hidden.Value = this.ddlSubject.SelectedValue;
        }
    }

    protected void ddlSetMarkType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Same rule as in RequestBindData: only mark type 2 exposes the score step.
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

    /// <summary>
    /// 试题分数设置
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ibrnStepOne0_Click(object sender, ImageClickEventArgs e)
    {
        PanelStepOne.Visible = false;
        PanelStepTwo.Visible = false;
        PanelStepThree.Visible = true;
        PanelStepFour.Visible = false;
        // Copies the current totals each time the score step opens. The 100-point check in
        // btnAdd_Click therefore uses the totals as of the last visit here or the last load.
        txtNum1.Text = txtRadioButtons.Text.Trim();
        txtNum2.Text = txtCheckBoxs.Text.Trim();
        txtNum3.Text = txtOpinions.Text.Trim();
        txtNum4.Text = txtAnswer.Text.Trim();
        txtNum5.Text = txtCloze.Text.Trim();
    }

    /// <summary>
    /// 试题选择
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ibrnStepOne1_Click(object sender, ImageClickEventArgs e)
    {
        // Only switches panels; the grid keeps whatever set was last bound.
        PanelStepOne.Visible = false;
        PanelStepTwo.Visible = false;
        PanelStepThree.Visible = false;
        PanelStepFour.Visible = true;
    }

    /// <summary>
    /// 生成试题按钮
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnGetQuestion_Click(object sender, EventArgs e)
    {
        PanelStepOne.Visible = false;
        PanelStepTwo.Visible = false;
        PanelStepThree.Visible = false;
        PanelStepFour.Visible = true;
        // Resets the deleted-course flag before rebinding, so gvSameQuestion_RowDataBound can
        // raise it again for the rows about to be shown.
        this.ViewState["delCourse"] = "";
        this.ViewState["Num"] = 0;
        // A set already stored for the exam takes priority. GetQuestion draws a new set only when
        // this query returns no rows.
        System.Data.DataSet ds = ExemOptionsSettingBFL.Instance.SelectSameQuestionDS(int.Parse(this.ViewState["examid"].ToString()));
        if (ds.Tables[0].Rows.Count > 0)
        {
            // Same binding steps as in RequestBindData: keep the set and its id list in ViewState,
            // size the pager, bind the grid.
            this.ViewState["ds"] = ds;
            string strid = "";
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                strid += ds.Tables[0].Rows[i]["ThemaID"].ToString() + ",";
            }
            this.ViewState["id"] = strid.TrimEnd(',');
            myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
            myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
            this.gvSameQuestion.DataSource = ds;
            gvSameQuestion.DataBind();
        }
        else
        {
            GetQuestion();
        }
    }

    /// <summary>
    /// 取得类型的中文说明
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    private string GetType(int ID)
    {
        // Maps type codes 1 to 5 to their labels, and any other code to the undefined label.
        // gvSameQuestion_RowDataBound applies it to the grid's second cell.
        if (ID == 1)
        {
            return "单选题";
        }
        else if (ID == 2)
        {
            return "多选题";
        }
        else if (ID == 3)
        {
            return "判断题";
        }
        else if (ID == 4)
        {
            return "问答题";
        }
        else if (ID == 5)
        {
            return "填空题";
        }
        else
        {
            return "未定义";
        }
    }

    /// <summary>
    /// 取得难易度的中文说明
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    private string GetDifferent(int ID)
    {
        // Only 1 and 2 are tested, so 3 and every other value, including 0 or negative codes, show
        // the hard label.
        if (ID == 1)
        {
            return "容易";
        }
        else if (ID == 2)
        {
            return "普通";
        }
        else
        {
            return "困难";
        }
    }

    /// <summary>
    /// 按题量生成新的
    /// </summary>
    private void GetQuestion()
    {
        // Sum of the five type totals, kept in ViewState["Num"]. The draws below use the
        // per-difficulty boxes, so the number of ids actually drawn can differ from this sum.
        int sum=0;
        sum += int.Parse(txtRadioButtons.Text) + int.Parse(txtCheckBoxs.Text) + int.Parse(txtOpinions.Text) + int.Parse(txtAnswer.Text) + int.Parse(txtCloze.Text);
        this.ViewState["Num"] = sum;
        ArrayList al = new ArrayList();
        // These arrays are replaced by the draw results below whenever the requested count is
        // above 0. A non-numeric box throws from int.Parse, and a negative one throws on the array
        // size; both happen outside the try, so the exception leaves this method.
        int[] Rae = new int[int.Parse(txtRadioEasy.Text)];
        int[] Rac = new int[int.Parse(txtRadioCommonly.Text)];
        int[] Rah = new int[int.Parse(txtRadioHard.Text)];

        int[] Cae = new int[int.Parse(txtCheckEasy.Text)];
        int[] Cac = new int[int.Parse(txtCheckCommonly.Text)];
        int[] Cah = new int[int.Parse(txtCheckHard.Text)];

        int[] OEe = new int[int.Parse(txtOpinionsEasy.Text)];
        int[] OEc = new int[int.Parse(txtOpinionsCommonly.Text)];
        int[] OEh = new int[int.Parse(txtOpinionsHard.Text)];

        int[] AEe = new int[int.Parse(txtAnswerEasy.Text)];
        int[] AEc = new int[int.Parse(txtAnswerCommonly.Text)];
        int[] AEh = new int[int.Parse(txtAnswerHard.Text)];

        int[] CEe = new int[int.Parse(txtClozeEasy.Text)];
        int[] CEc = new int[int.Parse(txtClozeCommon.Text)];
        int[] CEh = new int[int.Parse(txtClozeHard.Text)];

        // The course in ddlSubject at the time of the click is the one every draw below uses.
        int courseid = int.Parse(this.ddlSubject.SelectedValue);
        try
        {
            // Each pair of counters holds a running offset into al and the length of the latest
            // draw. Each block appends its ids at positions offset to offset+length-1, then
            // advances the offset. As a result al is ordered by type code 1 to 5, and within a
            // type by difficulty 1 to 3.
            int count1, count2, count3, count4, count5, count6, count7, count8, count9, count10, count11, count12, count13, count14, count15, count16, count17, count18, count19, count20, count21, count22, count23, count24, count25, count26, count27, count28, count29;
            count1 = 0;
            if (int.Parse(txtRadioEasy.Text) > 0)
            {
                // ExamMessage takes course, wanted count, type code and difficulty code. The
                // length of the array it returns, not the requested count, drives the offsets.
                Rae = AchievementBFL.Instance.ExamMessage(courseid, int.Parse(txtRadioEasy.Text), 1, 1);
                for (int i = 0; i < Rae.Length; i++)
                {
                    al.Add(Rae[i]);
                }
                count1 = Rae.Length;
            }
            // A skipped block leaves its length at 0, so the offset passes through unchanged.
            count2 = count1;
            count3 = 0;
            if (int.Parse(txtRadioCommonly.Text) > 0)
            {
                Rac = AchievementBFL.Instance.ExamMessage(courseid, int.Parse(txtRadioCommonly.Text), 1, 2);
                count2 = count1;
                count3 = Rac.Length;
                // Example: 3 easy and 2 normal single-choice ids leave the offset at 3 after the
                // first block. This loop then runs j = 3 to 4, adding Rac[0] and Rac[1], and the
                // offset becomes 5.
                for (int j = count2; j < count2 + count3; j++)
                {
                    al.Add(Rac[j - count2]);
                }
                count2 = count2 + count3;
            }
            count4 = count2;
            count5 = 0;
            if (int.Parse(txtRadioHard.Text) > 0)
            {
                Rah = AchievementBFL.Instance.ExamMessage(courseid, int.Parse(txtRadioHard.Text), 1, 3);
                count5 = Rah.Length;
                for (int k = count4; k < count4 + count5; k++)
                {
                    al.Add(Rah[k - count4]);
                }
                count4 = count4 + count5;
            }
            // The same block repeats for type codes 2, 3, 4 and 5, each over difficulties 1, 2 and
            // 3 in that order.
            count6 = count4;
            count7 = 0;
            if (int.Parse(txtCheckEasy.Text) > 0)
            {
                Cae = AchievementBFL.Instance.ExamMessage(courseid, int.Parse(txtCheckEasy.Text), 2, 1);
                count7 = Cae.Length;
                for (int l = count6; l < count6 + count7; l++)
                {
                    al.Add(Cae[l - count6]);
                }
                count6 = count6 + count7;
            }
            count8 = count6;
            count9 = 0;
            if (int.Parse(txtCheckCommonly.Text) > 0)
            {
                Cac = AchievementBFL.Instance.ExamMessage(courseid, int.Parse(txtCheckCommonly.Text), 2, 2);
                count9 = Cac.Length;
                for (int m = count8; m < count8 + count9; m++)
                {
                    al.Add(Cac[m - count8]);
                }
                count8 = count8 + count9;
            }
            count10 = count8;
            count11 = 0;
            if (int.Parse(txtCheckHard.Text) > 0)
            {
                Cah = AchievementBFL.Instance.ExamMessage(courseid, int.Parse(txtCheckHard.Text), 2, 3);
                count11 = Cah.Length;
                for (int n = count10; n < count10 + count11; n++)
                {
                    al.Add(Cah[n - count10]);
                }
                count10 = count10 + count11;
            }
            count12 = count10;
            count13 = 0;
            if (int.Parse(txtOpinionsEasy.Text) > 0)
            {
                OEe = AchievementBFL.Instance.ExamMessage(courseid, int.Parse(txtOpinionsEasy.Text), 3, 1);
                count13 = OEe.Length;
                for (int i = count12; i < count12 + count13; i++)
                {
                    al.Add(OEe[i - count12]);
                }
                count12 = count12 + count13;
            }
            count14 = count12;
            count15 = 0;
            if (int.Parse(txtOpinionsCommonly.Text) > 0)
            {
                OEc = AchievementBFL.Instance.ExamMessage(courseid, int.Parse(txtOpinionsCommonly.Text), 3, 2);
                count15 = OEc.Length;
                for (int i = count14; i < count14 + count15; i++)
                {
                    al.Add(OEc[i - count14]);
                }
                count14 = count14 + count15;
            }
            count16 = count14;
            count17 = 0;
            if (int.Parse(txtOpinionsHard.Text) > 0)
            {
                OEh = AchievementBFL.Instance.ExamMessage(courseid, int.Parse(txtOpinionsHard.Text), 3, 3);
                count17 = OEh.Length;
                for (int i = count16; i < count16 + count17; i++)
                {
                    al.Add(OEh[i - count16]);
                }
                count16 = count16 + count17;
            }
            count18 = count16;
            count19 = 0;
            if (int.Parse(txtAnswerEasy.Text) > 0)
            {
                AEe = AchievementBFL.Instance.ExamMessage(courseid, int.Parse(txtAnswerEasy.Text), 4, 1);
                count19 = AEe.Length;
                for (int i = count18; i < count18 + count19; i++)
                {
                    al.Add(AEe[i - count18]);
                }
                count18 = count18 + count19;
            }
            count20 = count18;
            count21 = 0;
            if (int.Parse(txtAnswerCommonly.Text) > 0)
            {
                AEc = AchievementBFL.Instance.ExamMessage(courseid, int.Parse(txtAnswerCommonly.Text), 4, 2);
                count21 = AEc.Length;
                for (int i = count20; i < count20 + count21; i++)
                {
                    al.Add(AEc[i - count20]);
                }
                count20 = count20 + count21;
            }
            count22 = count20;
            count23 = 0;
            if (int.Parse(txtAnswerHard.Text) > 0)
            {
                AEh = AchievementBFL.Instance.ExamMessage(courseid, int.Parse(txtAnswerHard.Text), 4, 3);
                count23 = AEh.Length;
                for (int i = count22; i < count22 + count23; i++)
                {
                    al.Add(AEh[i - count22]);
                }
                count22 = count22 + count23;
            }
            count24 = count22;
            count25 = 0;
            if (int.Parse(txtClozeEasy.Text) > 0)
            {
                CEe = AchievementBFL.Instance.ExamMessage(courseid, int.Parse(txtClozeEasy.Text), 5, 1);
                count25 = CEe.Length;
                for (int i = count24; i < count24 + count25; i++)
                {
                    al.Add(CEe[i - count24]);
                }
                count24 = count24 + count25;
            }
            count26 = count24;
            count27 = 0;
            if (int.Parse(txtClozeCommon.Text) > 0)
            {
                CEc = AchievementBFL.Instance.ExamMessage(courseid, int.Parse(txtClozeCommon.Text), 5, 2);
                count27 = CEc.Length;
                for (int i = count26; i < count26 + count27; i++)
                {
                    al.Add(CEc[i - count26]);
                }
                count26 = count26 + count27;
            }
            count28 = count26;
            count29 = 0;
            if (int.Parse(txtClozeHard.Text) > 0)
            {
                CEh = AchievementBFL.Instance.ExamMessage(courseid, int.Parse(txtClozeHard.Text), 5, 3);
                count29 = CEh.Length;
                for (int i = count28; i < count28 + count29; i++)
                {
                    al.Add(CEh[i - count28]);
                }
                count28 = count28 + count29;
            }
        }
        catch
        {
            // Any exception from a draw abandons the whole set, and ViewState["id"] and the grid
            // keep their previous values.
            js.MessageBox(page, "试题读取失败，请重新读取！");
            return;
        }
        // Joins the drawn ids, so [5, 8, 13] becomes "5,8,13". If nothing was drawn the string is
        // empty, and BindData reports that no counts were set.
        string strid = "";
        for (int i = 0; i < al.Count; i++)
        {
            strid += al[i].ToString() + ",";
        }
        strid = strid.TrimEnd(',');
        // Kept for paging, which re-queries the grid from this list instead of drawing again.
        this.ViewState["id"] = strid;
        BindData(strid);
    }

    /// <summary>
    /// 绑定数据
    /// </summary>
    /// <param name="strid">题目ID</param>
    private void BindData(string strid)
    {
        // An empty id list stops here, before any query, and the grid and ViewState["ds"] are left
        // as they were.
        if (strid == "")
        {
            js.MessageBox(page, "没有设置试题数量！");
            return;
        }
        string s = "";
        if (strid.Length > 0)
        {
            // The ids are placed in an IN fragment handed to GetSameQuestionDS. For example, "5,8"
            // gives " and ThemaID in (5,8)".
            s = " and ThemaID in (" + strid + ")";
        }
        System.Data.DataSet ds = ExemOptionsSettingBFL.Instance.GetSameQuestionDS(s);
        // Replaces the stored set, so btnSave_Click and btnAdd_Click work on the rows just
        // fetched.
        this.ViewState["ds"] = ds;
        myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        this.gvSameQuestion.DataSource = ds;
        gvSameQuestion.DataBind();
    }

    protected void AspNetPager1_PageChanging(object src, PageChangingEventArgs e)
    {
        // Pager pages count from 1 while GridView.PageIndex counts from 0, so moving to pager page
        // 3 sets PageIndex 2. ViewState["id"] is null until some set has been bound, and ToString
        // on it would then throw.
        this.gvSameQuestion.PageIndex = e.NewPageIndex - 1;
        myAspNetPager.CurrentPageIndex = e.NewPageIndex;
        BindData(this.ViewState["id"].ToString());
    }

    protected void gvSameQuestion_RowCommand(object sender, GridViewCommandEventArgs e)
    {
    }

    protected void gvSameQuestion_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Only data rows are changed; header and footer rows pass through as rendered.
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");//当鼠标停留时更改背景色
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");//当鼠标移开时能还原鼠标停留时的背景色

            // A blank first cell renders as "&nbsp;", which is taken to mean the question's course
            // no longer exists. The flag is checked later, in btnSave_Click.
            if (e.Row.Cells[0].Text.ToString() == "&nbsp;")
            {
                e.Row.Cells[0].Text = "该课程已删除";
                this.ViewState["delCourse"] = "yes";
            }
            // Cells 1 and 2 arrive as numeric codes and are replaced with labels. A non-numeric
            // cell makes Convert.ToInt32 throw during binding.
            e.Row.Cells[1].Text = GetType(System.Convert.ToInt32(e.Row.Cells[1].Text.Trim()));
            e.Row.Cells[2].Text = GetDifferent(System.Convert.ToInt32(e.Row.Cells[2].Text.Trim()));
        }
    }

    /// <summary>
    /// 保存题目
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // The flag reads as empty when no set was shown since the page was loaded. A refused save
        // keeps the stored fixed set of type 3.
        if (Convert.ToString(this.ViewState["delCourse"]) == "yes")
        {
            js.MessageBox(page, "考试设置中存在停用的科目！不能生成考题！");
            return;
        }
        // Removes the stored type-3 set for the exam before the new rows are added. If the delete
        // fails, the failure is reported but the inserts still run.
        try
        {
            ExemOptionsSettingBFL.Instance.DeleteSameQuestion(int.Parse(this.ViewState["examid"].ToString()), 3);
        }
        catch
        {
            js.MessageBox(page, "读取失败！");
        }

        try
        {
            // Works on the set last bound to the grid. If none was bound, ds is null and the
            // resulting exception lands in the outer catch with the failure message.
            System.Data.DataSet ds = (System.Data.DataSet)this.ViewState["ds"];
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                // Each row becomes one SameQuestion of type 3, the same type the delete above
                // cleared.
                SameQuestion sq = new SameQuestion();
                sq.ExamNameID = int.Parse(this.ViewState["examid"].ToString());
                sq.CourseID = int.Parse(ds.Tables[0].Rows[i]["CourseID"].ToString());
                sq.ThemaID = int.Parse(ds.Tables[0].Rows[i]["ThemaID"].ToString());
                sq.Type = 3;
                try
                {
                    ExemOptionsSettingBFL.Instance.AddSameQuestion(sq);
                }
                catch
                {
                    // A failed row is reported and the loop goes on with the next row; the success
                    // message is still sent after the loop.
                    js.MessageBox(page, "新增失败！");
                }
            }
            js.MessageBox(page, "保存题目成功!");
        }
        catch
        {
            js.MessageBox(page, "保存题目失败!");
        }
    }

    /// <summary>
    /// 二次生成题目
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSecond_Click(object sender, EventArgs e)
    {
        // Unlike btnGetQuestion_Click, this neither checks for a stored set nor resets
        // ViewState["delCourse"] or switches panels; it always draws anew.
        GetQuestion();
    }

    /// <summary>
    /// 统一考试或随机考试改变后的处理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ddlGetType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Only toggles the generate button. ViewState["ds"] keeps any set already drawn, and
        // btnAdd_Click passes it on whatever the get type is.
        if (ddlGetType.SelectedValue == "2")
        {
            btnGetQuestion.Visible = true;
            imgShow.Visible = true;
        }
        else
        {
            btnGetQuestion.Visible = false;
            imgShow.Visible = false;
        }
    }

    /// <summary>
    /// 保存考试设置
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnAdd_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Blank count boxes count as 0. A non-numeric entry throws FormatException, which the
            // outer catch turns into a request for numbers.
            int RadioButtons = 0;
            if (txtRadioButtons.Text != "")
            {
                RadioButtons = int.Parse(txtRadioButtons.Text);
            }
            int RadioEasy = 0;
            if (txtRadioEasy.Text != "")
            {
                RadioEasy = int.Parse(txtRadioEasy.Text);
            }
            int RadioCommonly = 0;
            if (txtRadioCommonly.Text != "")
            {
                RadioCommonly = int.Parse(txtRadioCommonly.Text);
            }
            int RadioHard = 0;
            if (txtRadioHard.Text != "")
            {
                RadioHard = int.Parse(txtRadioHard.Text);
            }
            int CheckBoxs = 0;
            if (txtCheckBoxs.Text != "")
            {
                CheckBoxs = int.Parse(txtCheckBoxs.Text);
            }
            int CheckEasy = 0;
            if (txtCheckEasy.Text != "")
            {
                CheckEasy = int.Parse(txtCheckEasy.Text);
            }
            int CheckCommonly = 0;
            if (txtCheckCommonly.Text != "")
            {
                CheckCommonly = int.Parse(txtCheckCommonly.Text);
            }
            int CheckHard = 0;
            if (txtCheckHard.Text != "")
            {
                CheckHard = int.Parse(txtCheckHard.Text);
            }
            int Opinions = 0;
            if (txtOpinions.Text != "")
            {
                Opinions = int.Parse(txtOpinions.Text);
            }
            int OpinionsEasy = 0;
            if (txtOpinionsEasy.Text != "")
            {
                OpinionsEasy = int.Parse(txtOpinionsEasy.Text);
            }
            int OpinionsCommonly = 0;
            if (txtOpinionsCommonly.Text != "")
            {
                OpinionsCommonly = int.Parse(txtOpinionsCommonly.Text);
            }
            int OpinionsHard = 0;
            if (txtOpinionsHard.Text != "")
            {
                OpinionsHard = int.Parse(txtOpinionsHard.Text);
            }
            int Answer = 0;
            if (txtAnswer.Text != "")
            {
                Answer = int.Parse(txtAnswer.Text);
            }
            int AnswerEasy = 0;
            if (txtAnswerEasy.Text != "")
            {
                AnswerEasy = int.Parse(txtAnswerEasy.Text);
            }
            int AnswerCommonly = 0;
            if (txtAnswerCommonly.Text != "")
            {
                AnswerCommonly = int.Parse(txtAnswerCommonly.Text);
            }
            int AnswerHard = 0;
            if (txtAnswerHard.Text != "")
            {
                AnswerHard = int.Parse(txtAnswerHard.Text);
            }
            int Cloze = 0;
            if (txtCloze.Text != "")
            {
                Cloze = int.Parse(txtCloze.Text);
            }
            int ClozeEasy = 0;
            if (txtClozeEasy.Text != "")
            {
                ClozeEasy = int.Parse(txtClozeEasy.Text);
            }
            int ClozeCommon = 0;
            if (txtClozeCommon.Text != "")
            {
                ClozeCommon = int.Parse(txtClozeCommon.Text);
            }
            int ClozeHard = 0;
            if (txtClozeHard.Text != "")
            {
                ClozeHard = int.Parse(txtClozeHard.Text);
            }
            // The course saved is whatever ddlSubject shows at the moment of saving.
            int courseid = int.Parse(this.ddlSubject.SelectedValue);
            string examname = txtName.Text.Trim();
            // An empty or whitespace-only name stops the save before any rule is checked.
            if (examname == "")
            {
                js.MessageBox(page, "考试名称不能为空！");
                return;
            }
            int passmark = 0;
            int setmark = int.Parse(ddlSetMarkType.SelectedValue);
            int settype = int.Parse(ddlGetType.SelectedValue);
            if (txtPassMark.Text != "")
            {
                passmark = int.Parse(txtPassMark.Text.Trim());
            }
            int examtime = 0;
            if (txtTime.Text.Trim() != "")
            {
                examtime = int.Parse(txtTime.Text.Trim());
            }

            // str1 gains one character per failed rule, so every failed rule sends its own message
            // before the single return below. Example: 5 single-choice split as 2 easy, 2 normal
            // and 0 hard fails the first rule, since 2+2+0 = 4 is not 5.
            string str1 = "";
            if (RadioButtons != RadioEasy + RadioCommonly + RadioHard)
            {
                js.MessageBox(page, "单选题量总数不等各类型的和设置有误,请重新设计!");
                str1 += "1";
            }
            if (CheckBoxs != CheckEasy + CheckCommonly + CheckHard)
            {
                js.MessageBox(page, "多选题量总数不等各类型的和设置有误,请重新设计!");
                str1 += "1";
            }
            if (Opinions != OpinionsEasy + OpinionsCommonly + OpinionsHard)
            {
                js.MessageBox(page, "判断题总数不等各类型的和设置有误,请重新设计!");
                str1 += "1";
            }
            if (Answer != AnswerEasy + AnswerCommonly + AnswerHard)
            {
                js.MessageBox(page, "问答题总数不等各类型的和,请重新设计!");
                str1 += "1";
            }
            if (Cloze != ClozeEasy + ClozeCommon + ClozeHard)
            {
                js.MessageBox(page, "填空题总数不等各类型的和,请重新设计!");
                str1 += "1";
            }
            // The totals may each be 0, but not all of them at once.
            if (RadioButtons + CheckBoxs + Opinions + Answer + Cloze == 0)
            {
                js.MessageBox(page, "题目总数不能为0,请重新设计!");
                str1 += "1";
            }
            if (str1 != "")
            {
                return;
            }

            // The score boxes and copied counts are parsed without a blank check; ClearText and
            // SetMarkBindData fill them.
            int radio = int.Parse(txtRadio.Text);
            int check = int.Parse(txtCheck.Text);
            int options = int.Parse(txtOptions.Text);
            int answer = int.Parse(txtAnswers.Text);
            int cloze = int.Parse(txtClozes.Text);
            int iscanretry = int.Parse(this.ddlType.SelectedValue);
            int retry = 0;
            if (txtReExam.Text != "")
            {
                retry = int.Parse(txtReExam.Text.Trim());
            }
            int showAnswer = 0;
            if (rbtnYes.Checked)
            {
                showAnswer = 1;
            }
            // Exercise stays 0 in this method, so both insert and update store 0.
            int Exercise = 0;
            // Only in mark type 2 must the weighted sum be exactly 100, and it uses the counts
            // copied into txtNum1 to txtNum5. Example: scores 2, 3, 1, 10, 0 with counts 20, 10,
            // 10, 2, 0 give 40 + 30 + 10 + 20 + 0 = 100, which passes.
            if (setmark == 2 && radio * int.Parse(txtNum1.Text) + check * int.Parse(txtNum2.Text) + options * int.Parse(txtNum3.Text) + answer * int.Parse(txtNum4.Text) + cloze * int.Parse(txtNum5.Text) != 100)
            {
                js.MessageBox(page, "总分数不等100，请重新设计！");
                return;
            };
            // Scores are packed with Type 3 whatever the mark type, matching the type
            // SetMarkBindData reads back.
            ExamQuestionMark eqm = new ExamQuestionMark();
            eqm.Radio = radio;
            eqm.Check = check;
            eqm.Options = options;
            eqm.Answer = answer;
            eqm.Cloze = cloze;
            eqm.Type = 3;
            eqm.LastWriteTime = DateTime.Now;

            // The shown set goes with both insert and update; it is null when no set has been
            // bound.
            System.Data.DataSet sameds = (System.Data.DataSet)this.ViewState["ds"];
            // In fixed-set mode the rows are counted by their Type column, and each count must
            // equal that type's total. Any Type other than 1 to 4 counts toward fill-in.
            if (settype == 2)
            {
                //验证是否符合设置的题量
                int Num1=0;
                int Num2=0;
                int Num3=0;
                int Num4=0;
                int Num5=0;
                if (sameds == null)
                {
                    js.MessageBox(page, "您选择的是统一试题考试，您没有生成试题！");
                    return;
                }
                for (int i = 0; i < sameds.Tables[0].Rows.Count; i++)
                {
                    if (sameds.Tables[0].Rows[i]["Type"].ToString() == "1")
                    {
                        Num1 += 1;
                    }
                    else if (sameds.Tables[0].Rows[i]["Type"].ToString() == "2")
                    {
                        Num2 += 1;
                    }
                    else if (sameds.Tables[0].Rows[i]["Type"].ToString() == "3")
                    {
                        Num3 += 1;
                    }
                    else if (sameds.Tables[0].Rows[i]["Type"].ToString() == "4")
                    {
                        Num4 += 1;
                    }
                    else
                    {
                        Num5 += 1;
                    }
                }
                if (Num1 != int.Parse(txtRadioButtons.Text))
                {
                    js.MessageBox(page, "统一考试生成的单选题数和设置的不相等，请重新生成！");
                    return;
                }
                if (Num2 != int.Parse(txtCheckBoxs.Text))
                {
                    js.MessageBox(page, "统一考试生成的多选题数和设置的不相等，请重新生成！");
                    return;
                }
                if (Num3 != int.Parse(txtOpinions.Text))
                {
                    js.MessageBox(page, "统一考试生成的判断题数和设置的不相等，请重新生成！");
                    return;
                }
                if (Num4 != int.Parse(txtAnswer.Text))
                {
                    js.MessageBox(page, "统一考试生成的问答题数和设置的不相等，请重新生成！");
                    return;
                }
                if (Num5 != int.Parse(txtCloze.Text))
                {
                    js.MessageBox(page, "统一考试生成的填空题数和设置的不相等，请重新生成！");
                    return;
                }
            }
            // An examid of 0 means insert. After a successful insert ViewState holds the new id,
            // so a later click on this control updates that exam instead.
            if (int.Parse(this.ViewState["examid"].ToString()) == 0)
            {
                AbilitiesExamSet es = new AbilitiesExamSet();
                es.ExamName = examname;
                es.ExamTime = examtime;
                es.CourseID = courseid;
                es.SetMarkType = setmark;
                es.SetType = settype;
                es.PassMark = passmark;
                es.RadioButtons = RadioButtons;
                es.RadioEasy = RadioEasy;
                es.RadioCommonly = RadioCommonly;
                es.RadioHard = RadioHard;
                es.CheckBoxs = CheckBoxs;
                es.CheckEasy = CheckEasy;
                es.CheckCommonly = CheckCommonly;
                es.CheckHard = CheckHard;
                es.Opinions = Opinions;
                es.OpinionsEasy = OpinionsEasy;
                es.OpinionsCommonly = OpinionsCommonly;
                es.OpinionsHard = OpinionsHard;
                es.Answer = Answer;
                es.AnswerEasy = AnswerEasy;
                es.AnswerCommonly = AnswerCommonly;
                es.AnswerHard = AnswerHard;
                es.Cloze = Cloze;
                es.ClozeEasy = ClozeEasy;
                es.ClozeCommonly = ClozeCommon;
                es.ClozeHard = ClozeHard;
                es.IsCanRetry = iscanretry;
                es.ReExam = retry;
                es.ShowAnswer = showAnswer;
                es.Exercise = Exercise;
                // Refuses a new exam when SelectEnableExam returns a positive count for this name.
                // The update branch does not run this check.
                int count = ExemOptionsSettingBFL.Instance.SelectEnableExam(examname);
                if (count > 0)
                {
                    js.MessageBox(page, "该科设置已经存在，请修改设置！");
                    return;
                }
                try
                {
                    int id = ExemOptionsSettingBFL.Instance.AddAbilitiesExamSet(es, eqm, sameds);
                    this.ViewState["examid"] = id;
                    // Listeners receive the new id and the course id as strings.
                    if (finishExamSet != null)
                    {
                        finishExamSet(this, id.ToString(), es.CourseID.ToString());
                    }
                    js.MessageBox(page, "新增考试设置成功！");
                    // Only the count boxes and the subject are reset. The name, scores and the set
                    // in ViewState stay as they were.
                    ClearTxt();
                    this.ddlSubject.SelectedValue = Convert.ToString(0);
                }
                catch
                {
                    js.MessageBox(page, "新增考试设置失败！");
                }
            }
            else
            {
                // Same fields as the insert, plus ExamID, which selects the row to update.
                AbilitiesExamSet es = new AbilitiesExamSet();
                es.ExamID = int.Parse(this.ViewState["examid"].ToString());
                es.ExamName = examname;
                es.ExamTime = examtime;
                es.CourseID = courseid;
                es.SetMarkType = setmark;
                es.SetType = settype;
                es.PassMark = passmark;
                es.RadioButtons = RadioButtons;
                es.RadioEasy = RadioEasy;
                es.RadioCommonly = RadioCommonly;
                es.RadioHard = RadioHard;
                es.CheckBoxs = CheckBoxs;
                es.CheckEasy = CheckEasy;
                es.CheckCommonly = CheckCommonly;
                es.CheckHard = CheckHard;
                es.Opinions = Opinions;
                es.OpinionsEasy = OpinionsEasy;
                es.OpinionsCommonly = OpinionsCommonly;
                es.OpinionsHard = OpinionsHard;
                es.Answer = Answer;
                es.AnswerEasy = AnswerEasy;
                es.AnswerCommonly = AnswerCommonly;
                es.AnswerHard = AnswerHard;
                es.Cloze = Cloze;
                es.ClozeEasy = ClozeEasy;
                es.ClozeCommonly = ClozeCommon;
                es.ClozeHard = ClozeHard;
                es.IsCanRetry = iscanretry;
                es.ReExam = retry;
                es.ShowAnswer = showAnswer;
                es.Exercise = Exercise;
                try
                {
                    ExemOptionsSettingBFL.Instance.UpdateAbilitiesExamSet(es, eqm, sameds);
                    js.MessageBox(page, "修改考试设置成功！");
                }
                catch
                {
                    js.MessageBox(page, "修改考试设置失败！");
                }
            }
        }
        catch
        {
            // Reached by any exception not caught further in, most often a non-numeric entry in
            // one of the boxes.
            js.MessageBox(page, "请输入数字！");
        }
    }
}

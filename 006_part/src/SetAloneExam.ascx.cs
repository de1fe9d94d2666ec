/*
 * Runs a multi-step wizard for one standalone exam: the base record, per-course question counts by
 * type and difficulty, per-type scores, an optional fixed question set, and the list of examinees.
 * Step buttons switch which panel is visible. Nearly every handler reads the exam id from
 * ViewState["examid"], which Page_Load sets to 0 or to the host's id, and which btnAddBase_Click
 * replaces with the new id after an insert. Course counts are checked against labels that
 * FindNumber, ShowExamSetMessage and KeepCheck fill, so CourseMessage must run before btnAdd_Click
 * validates input. btnEnd_Click re-checks the stored data, flags the exam with StopAloneExam(id,
 * 1) and then sends or updates notices. Every message goes through the Js helpers, using the page
 * held in the Count property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LMS.Model;
using LMS.BFL;
using System.Collections;
using System.Data;
using SMART_Authority.Model;
using SMART.Web.Tool;

public partial class UserControls_SetAloneExam : System.Web.UI.UserControl
{
    /// <summary>
    /// Service client used only by BindSelectUser, which reads the bottom organization node and the
    /// users that match the exam's stored conditions. ASP.NET builds a new control instance for
    /// each request, so each request gets its own client.
    /// </summary>
    readonly AuthorityServiceClient client = new AuthorityServiceClient();

    /// <summary>
    /// Set by the host through ExamID. Page_Load copies it into ViewState["examid"] on the first
    /// load only. After that, the handlers work from ViewState. btnAdd_Click still reads this field
    /// for its cache key, and btnEnd_Click writes it.
    /// </summary>
    private int examid;
    /// <summary>
    /// Becomes true only when the insert or update in btnAddBase_Click succeeds. It is an instance
    /// field, so it lasts for the current request only. btnReCheck_Click reads it right after
    /// calling btnAddBase_Click in that same request.
    /// </summary>
    private bool baseSaved;
    /// <summary>
    /// Every Js message targets this page. The host has to assign it through the Count property.
    /// </summary>
    private System.Web.UI.Page page;
    public System.Web.UI.Page Count
    {
        get { return page; }
        set { page = value; }
    }
    public int ExamID
    {
        get { return examid; }
        set { examid = value; }
    }
    /// <summary>
    /// Used only as the user id on the log entry that btnReCheck_Click writes.
    /// </summary>
    private string userid;
    public string UserId
    {
        get { return userid; }
        set { userid = value; }
    }

    /// <summary>
    /// Shows step one and refreshes lblRadio, lblCheck, lblOptions, lblAnswer and lblCloze through
    /// ShowPlanExamSet. The update branch of btnAddBase_Click compares against those labels.
    /// </summary>
    protected void ibrnStepOne_Click(object sender, ImageClickEventArgs e)
    {
        PanelStepOne.Visible = true;
        PanelStepTwo.Visible = false;
        PanelStepThree.Visible = false;
        PanelStepFour.Visible = false;
        PanelAddCourse.Visible = false;
        PanelAddUser.Visible = false;
        ShowPlanExamSet();
    }

    /// <summary>
    /// Shows step two and reloads the grid of course rows for the current exam id. hidden is
    /// overwritten only when ViewState["Courseid"] holds a value.
    /// </summary>
    protected void ibtnStepTwo_Click(object sender, ImageClickEventArgs e)
    {
        PanelStepOne.Visible = false;
        PanelStepTwo.Visible = true;
        PanelStepThree.Visible = false;
        PanelStepFour.Visible = false;
        PanelAddCourse.Visible = false;
        PanelAddUser.Visible = false;
        BindCourseDate();
        if (ViewState["Courseid"] != null)
        {
            hidden.Value = ViewState["Courseid"].ToString();
        }
    }
    /// <summary>
    /// Value "2" shows the step-three score button and ibtnTwo. RequestBindData and btnEnd_Click
    /// use the same test. The change affects only the UI until the base record is saved, which the
    /// message asks the user to do.
    /// </summary>
    protected void ddlSetMarkType_SelectedIndexChanged(object sender, EventArgs e)
    {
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
        Js.InfoArtMsg(page, "您修改了分数设置方式，请在进行下一步操作前点击页面下方的【保存考试信息】按钮。", "succeed");
    }
   
    /// <summary>
    /// Opens step three and copies the five base counts into txtNum1 to txtNum5.
    /// btnAddMarkSet_Click multiplies each per-type score by these copies, so opening step three
    /// any other way leaves them stale.
    /// </summary>
    protected void ibrnStepOne0_Click(object sender, ImageClickEventArgs e)
    {
        PanelStepOne.Visible = false;
        PanelStepTwo.Visible = false;
        PanelStepThree.Visible = true;
        PanelStepFour.Visible = false;
        PanelAddCourse.Visible = false;
        PanelAddUser.Visible = false;
        this.txtNum1.Text = txtRadioNumber.Text.Trim();
        this.txtNum2.Text = txtCheckNumber.Text.Trim();
        this.txtNum3.Text = txtOptionsNumber.Text.Trim();
        this.txtNum4.Text = txtAnswerNumber.Text.Trim();
        this.txtNum5.Text = txtClozeNumber.Text.Trim();
    }
    /// <summary>
    /// Shows step four without loading a question set. btnGetQuestion_Click is the path that both
    /// opens this panel and fills its grid.
    /// </summary>
    protected void ibrnStepOne1_Click(object sender, ImageClickEventArgs e)
    {
        PanelStepOne.Visible = false;
        PanelStepTwo.Visible = false;
        PanelStepThree.Visible = false;
        PanelStepFour.Visible = true;
        PanelAddCourse.Visible = false;
        PanelAddUser.Visible = false;
    }

    protected void Page_Load(object sender, EventArgs e)
    {

        // These five total boxes get the readonly attribute on every request, postbacks included,
        // so the browser blocks typing in them. Their values still post back, and btnAdd_Click
        // parses them.
        this.txtRadioButtons.Attributes.Add("readonly", "true");
        this.txtCheckBoxs.Attributes.Add("readonly", "true");
        this.txtOpinions.Attributes.Add("readonly", "true");
        this.txtAnswer.Attributes.Add("readonly", "true");
        this.txtCloze.Attributes.Add("readonly", "true");
        // Hidden with CSS rather than Visible=false. The button therefore stays in the markup and
        // can still raise its click postback, which btnBindData_Click handles.
        btnBindData.Style["display"] = "none";
        // The client function CheckSelect runs first. If it returns false, the delete postback is
        // cancelled.
        btnDel.Attributes.Add("onclick", "return CheckSelect();");
        if (!IsPostBack)
        {
            // Builds the subject list on the first load only. It reads the courses with State=1,
            // then runs one question query per course and keeps only courses that have at least
            // one active question. Courses with none never appear in ddlSubject.
            DataSet dsC = ExamQuestionBFL.Instance.GetCourseID("State=1");
            DataTable dtC = new DataTable();
            dtC.Columns.Add("courseid");
            dtC.Columns.Add("Name");
            dtC.Columns.Add("state");
            for (int i = 0; i < dsC.Tables[0].Rows.Count; i++)
            {
                // A row is created for every course but added to dtC only when that course has
                // questions.
                DataRow dr = dtC.NewRow();
                IList<ExamQuestion> test = ExamQuestionBFL.Instance.GetExamQuestionList(" and a.state=1 and a.courseid=" + dsC.Tables[0].Rows[i]["CourseID"].ToString());
                if (test.Count > 0)
                {
                    dr["courseid"] = dsC.Tables[0].Rows[i]["courseid"].ToString();
                    dr["Name"] = dsC.Tables[0].Rows[i]["Name"].ToString();
                    dr["state"] = dsC.Tables[0].Rows[i]["state"].ToString();
                    dtC.Rows.Add(dr);
                }
            }
            this.ddlSubject.DataSource = dtC;
            // The value field is spelled CourseID while the column is courseid. DataTable column
            // lookup falls back to a case-insensitive match, so the binding still finds it.
            this.ddlSubject.DataValueField = "CourseID";
            this.ddlSubject.DataTextField = "Name";
            this.ddlSubject.DataBind();
            // Resets the wizard state. A null Add makes btnAdd_Click insert a course row. An
            // examid of 0 means no base record exists yet, and most handlers refuse to act until
            // it changes. While flag is null, btnAdd_Click runs its remaining-count checks.
            ViewState["Add"] = null;
            ViewState["examid"] = 0;
            ViewState["flag"] = null;
            ViewState["OldData"] = null;
            // A non-zero id from the host means an existing exam is being edited. Its fields are
            // loaded, the step-one allocation labels are filled, and the re-check button is shown.
            if (examid != 0)
            {
                ViewState["examid"] = examid;
                RequestBindData();
                ShowPlanExamSet();
                btnReCheck.Visible = true;
            }
            else
            {
                btnReCheck.Visible = false;
            }
            // Remembers the name and start time as first shown; for an edited exam,
            // RequestBindData has just put the stored values in these controls. btnEnd_Click
            // compares against them to decide whether existing notices need updating.
            if (Request.QueryString["id"] != null)
            {
                ViewState["sname"] = txtName.Text;
                ViewState["stime"] = txtStratTime.Value;
            }
        }
    }
    protected void btnAddBase_Click(object sender, EventArgs e)
    {
        string strName = txtName.Text.Trim();
        // The five counts are parsed without an empty check. An empty or non-numeric value throws
        // a FormatException out of this handler, because no catch surrounds these lines.
        int RadioButtons = int.Parse(txtRadioNumber.Text);
        int CheckBoxs = int.Parse(txtCheckNumber.Text);
        int Opinions = int.Parse(txtOptionsNumber.Text);
        int Answer = int.Parse(txtAnswerNumber.Text);
        int Cloze = int.Parse(txtClozeNumber.Text.Trim());
        int PassMark = 0;
        int SetMarkType = int.Parse(ddlSetMarkType.SelectedValue);
        int SetType = int.Parse(ddlGetType.SelectedValue);
        int IsCanRetry = int.Parse(ddlType.SelectedValue);
        // Retry count defaults to 0. When retry is allowed (value 1), the count must be at least
        // 1; for example, ddlType 1 with an empty box gives 0 and is rejected.
        int ReExam = 0;
        if (txtReExam.Text != "")
        {
            ReExam = int.Parse(txtReExam.Text.Trim());
        }
        if (IsCanRetry == 1 && ReExam < 1)
        {
            Js.InfoArtMsg(page, "您设置了允许重新考试，则重考次数至少为1！");
            return;
        }
        if (this.txtPassMark.Text != "")
        {
            PassMark = int.Parse(txtPassMark.Text.Trim());
        }
        int ExamTime = 0;
        if (txtTime.Text.Trim() != "")
        {
            ExamTime = int.Parse(txtTime.Text.Trim());
        }
        // Both dates are required and are parsed with DateTime.Parse in the server culture. These
        // checks run before the name check, so a missing date is reported first.
        if (txtStratTime.Value == "" || txtEndTime.Value == "")
        {
            Js.InfoArtMsg(page, "考试开始或结束时间不能为空！");
            return;
        }
        DateTime stratTime = DateTime.Parse(txtStratTime.Value);
        DateTime endTime = DateTime.Parse(txtEndTime.Value);
        if (strName == "")
        {
            Js.InfoArtMsg(page, "考试名称不能为空！");
            return;
        }
        // An id of 0 takes the insert path; any other id updates the stored record. ExamType,
        // ShowAnswer and Exercise are fixed at 0 on both paths.
        if (int.Parse(this.ViewState["examid"].ToString()) == 0)
        {
            AloneExamSet aloneExamSet = new AloneExamSet();
            aloneExamSet.ExamName = strName;
            aloneExamSet.ExamType = 0;
            aloneExamSet.ExamTime = ExamTime;
            aloneExamSet.PassMark = PassMark;
            aloneExamSet.SetMarkType = SetMarkType;
            aloneExamSet.SetType = SetType;
            aloneExamSet.Answer = Answer;
            aloneExamSet.CheckBoxs = CheckBoxs;
            aloneExamSet.RadioButtons = RadioButtons;
            aloneExamSet.Opinions = Opinions;
            aloneExamSet.Cloze = Cloze;
            aloneExamSet.StartTime = stratTime;
            aloneExamSet.EndTime = endTime;
            aloneExamSet.IsCanRetry = IsCanRetry;
            aloneExamSet.ReExam = ReExam;
            aloneExamSet.ShowAnswer = 0;
            aloneExamSet.Exercise = 0;
            try
            {
                // Rejects a name that another standalone exam already uses. If the lookup itself
                // throws, the exception is swallowed and the insert goes ahead.
                int result = ExemOptionsSettingBFL.Instance.SelectAloneExam(strName);
                if (result > 0)
                {
                    Js.InfoArtMsg(page, "该考试名称已经存在，请修改考试名称！");
                    return;
                }
            }
            catch
            { }
            try
            {
                // The id returned by the insert becomes ViewState["examid"], which unlocks the
                // later steps. OldData keeps the saved name.
                ViewState["examid"] = ExemOptionsSettingBFL.Instance.AddAloneExamSet(aloneExamSet);
                Js.InfoArtMsg(page, "新增成功！", "succeed");
                ViewState["OldData"] = strName;
                baseSaved = true;
            }
            catch
            {
                Js.InfoArtMsg(page, "新增失败！");
            }
        }
        else
        {
            // The update path runs no duplicate-name check. It only keeps the exam's own id.
            AloneExamSet aloneExamSet = new AloneExamSet();
            aloneExamSet.ExamID = int.Parse(this.ViewState["examid"].ToString());
            aloneExamSet.ExamName = strName;
            aloneExamSet.ExamType = 0;
            aloneExamSet.ExamTime = ExamTime;
            aloneExamSet.PassMark = PassMark;
            aloneExamSet.SetMarkType = SetMarkType;
            aloneExamSet.SetType = SetType;
            aloneExamSet.Answer = Answer;
            aloneExamSet.CheckBoxs = CheckBoxs;
            aloneExamSet.RadioButtons = RadioButtons;
            aloneExamSet.Opinions = Opinions;
            aloneExamSet.Cloze = Cloze;
            aloneExamSet.StartTime = stratTime;
            aloneExamSet.EndTime = endTime;
            aloneExamSet.IsCanRetry = IsCanRetry;
            aloneExamSet.ReExam = ReExam;
            aloneExamSet.ShowAnswer = 0;
            aloneExamSet.Exercise = 0;
            // A type count may not drop below the number already allocated to courses, as shown in
            // lblRadio and the other labels by ShowPlanExamSet. For example, with 15 single-choice
            // questions allocated, entering 12 is rejected and nothing is saved.
            if (int.Parse(txtRadioNumber.Text.Trim()) < int.Parse(lblRadio.Text))
            {
                Js.InfoArtMsg(page, "单选数小于已设题数！");
                return;
            }
            if (int.Parse(txtCheckNumber.Text.Trim()) < int.Parse(lblCheck.Text))
            {
                Js.InfoArtMsg(page, "多选数小于已设题数！");
                return;
            }
            if (int.Parse(txtOptionsNumber.Text.Trim()) < int.Parse(lblOptions.Text))
            {
                Js.InfoArtMsg(page, "判断数小于已设题数！");
                return;
            }
            if (int.Parse(txtAnswerNumber.Text.Trim()) < int.Parse(lblAnswer.Text))
            {
                Js.InfoArtMsg(page, "问答题数小于已设题数！");
                return;
            }
            if (int.Parse(txtClozeNumber.Text.Trim()) < int.Parse(lblCloze.Text))
            {
                Js.InfoArtMsg(page, "填空题数小于已设题数！");
                return;
            }

            try
            {
                // baseSaved is set only after the update returns without throwing, so
                // btnReCheck_Click stops when this fails.
                ExemOptionsSettingBFL.Instance.UpdateAloneExamSet(aloneExamSet);
                baseSaved = true;
                Js.InfoArtMsg(page, "修改成功！请在您配置完成后点击”完成“按钮！", "succeed");
            }
            catch
            {
                Js.InfoArtMsg(page, "修改失败！");
            }
        }
    }
    #region 基本设置
    /// <summary>
    /// 绑定数据
    /// </summary>
    private void RequestBindData()
    {
        // Loads the base record for ViewState["examid"] into the step-one controls. The object is
        // also kept in ViewState["planexamset"], which requires its type to be serializable when
        // view state is saved.
        AloneExamSet aloneExamSet = ExemOptionsSettingBFL.Instance.GetAloneExamSet(int.Parse(ViewState["examid"].ToString()));
        ViewState["planexamset"] = aloneExamSet;
        if (aloneExamSet != null)
        {
            txtName.Text = aloneExamSet.ExamName;
            this.ViewState["OldData"] = aloneExamSet.ExamName;
            // Assigning SelectedValue throws if the stored value is not one of the dropdown's
            // items.
            ddlGetType.SelectedValue = aloneExamSet.SetType.ToString();
            ddlSetMarkType.SelectedValue = aloneExamSet.SetMarkType.ToString();
            txtPassMark.Text = aloneExamSet.PassMark.ToString();
            txtTime.Text = aloneExamSet.ExamTime.ToString();
            txtRadioNumber.Text = aloneExamSet.RadioButtons.ToString();
            txtCheckNumber.Text = aloneExamSet.CheckBoxs.ToString();
            txtOptionsNumber.Text = aloneExamSet.Opinions.ToString();
            txtAnswerNumber.Text = aloneExamSet.Answer.ToString();
            // Uses the same minute-precision format that btnAddBase_Click later reads back with
            // DateTime.Parse.
            txtStratTime.Value = aloneExamSet.StartTime.ToString("yyyy-MM-dd HH:mm");
            txtEndTime.Value = aloneExamSet.EndTime.ToString("yyyy-MM-dd HH:mm");
            txtClozeNumber.Text = aloneExamSet.Cloze.ToString();
            ddlType.SelectedValue = aloneExamSet.IsCanRetry.ToString();
            txtReExam.Text = aloneExamSet.ReExam.ToString();
            // Score type "2" also loads the stored per-type scores. The type code 4 passed here
            // matches the 4 used for mark sets, the fixed question set and FindOneTypeQuestion
            // across this control.
            if (ddlSetMarkType.SelectedValue == "2")
            {
                ibrnStepThree.Visible = true;
                ibtnTwo.Visible = true;
                SetMarkBindData(int.Parse(ViewState["examid"].ToString()), 4);
            }
            else
            {
                ibrnStepThree.Visible = false;
                ibtnTwo.Visible = false;
            }
            // Generation type "2" uses a fixed question set, so the generate button and ibtnFour
            // are shown. ddlGetType_SelectedIndexChanged applies the same rule.
            if (ddlGetType.SelectedValue == "2")
            {
                btnGetQuestion.Visible = true;
                ibtnFour.Visible = true;
            }
            else
            {
                btnGetQuestion.Visible = false;
                ibtnFour.Visible = false;
            }
        }
        else
            Js.InfoArtMsg(page, "查找失败！");

    }
    #endregion

    #region 绑定课程
    /// <summary>
    /// Reads the clicked row's data keys: the first key is the row id, Values[1] is the course id,
    /// and btnDel_Click uses Values[2]. If any of this throws, strID stays empty and the
    /// list-is-empty message is shown instead.
    /// </summary>
    protected void gvExemOptionsSetting_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string strID = string.Empty;
        string strCourseID = string.Empty;
        try
        {
            System.Web.UI.Control ctl = e.CommandSource as System.Web.UI.Control;
            GridViewRow currentRow = ctl.NamingContainer as GridViewRow;
            int rowIndex = currentRow.RowIndex;
            strID = this.gvExemOptionsSetting.DataKeys[rowIndex].Value.ToString();
            strCourseID = this.gvExemOptionsSetting.DataKeys[rowIndex].Values[1].ToString();
        }
        catch
        { }
        if (strID == "" || strID == null)
        {
            Js.InfoArtMsg(page, "列表中没有数据！");
            return;
        }
        // Editing goes ahead only if the course is still active and not deleted. The panel is then
        // shown, the course is selected, hidden is mirrored, and CourseMessage reloads the bank
        // counts and the saved row for that course.
        if (e.CommandName.ToLower().Equals("modify"))
        {
            DataSet ds = ExamQuestionBFL.Instance.GetCourseID("State=1 and Deleted=0 and CourseID=" + strCourseID);
            if (ds.Tables[0].Rows.Count > 0)
            {
                this.PanelAddCourse.Visible = true;
                this.PanelStepTwo.Visible = false;
                this.ShowExamSetMessage();
            }
            else
            {
                Js.InfoArtMsg(page, "该科目已经停用不能进行设置！");
                return;
            }
            this.ddlSubject.SelectedValue = strCourseID;
            this.hidden.Value = ddlSubject.SelectedValue;
            CourseMessage();
        }
    }
    protected void gvExemOptionsSetting_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // A GridView renders an empty bound cell as &nbsp;, so an empty first cell is relabelled
        // as deleted.
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            if (e.Row.Cells[0].Text.Trim() == "&nbsp;")
            {
                e.Row.Cells[0].Text = "已删除";
            }
        }
    }
    protected void btnAddCourse_Click(object sender, EventArgs e)
    {
        // Course rows belong to an exam, so the base record has to be saved first.
        if (int.Parse(ViewState["examid"].ToString()) != 0)
        {
            PanelAddCourse.Visible = true;
            PanelStepTwo.Visible = false;
            ShowExamSetMessage();

        }
        else
        {
            Js.InfoArtMsg(page, "没有添加考试设置，请先添加考试设置！");
            return;
        }
    }
    /// <summary>
    /// Each checked row is handled with two calls: StopAloneExam on the row's first key with flag
    /// 0, then deletion of the join row keyed by Values[2]. If either call throws, the loop stops,
    /// rows already handled stay deleted, and the failure message is shown without rebinding.
    /// </summary>
    protected void btnDel_Click(object sender, EventArgs e)
    {
        try
        {
            CheckBox chk;
            foreach (GridViewRow rpw in gvExemOptionsSetting.Rows)
            {
                chk = (CheckBox)rpw.FindControl("chkSel");
                if (chk.Checked && rpw.RowType == DataControlRowType.DataRow)
                {
                    ExemOptionsSettingBFL.Instance.StopAloneExam(int.Parse(gvExemOptionsSetting.DataKeys[rpw.RowIndex].Values[0].ToString()), 0);
                    ExemOptionsSettingBFL.Instance.DeleteAloneExamJoinTable(int.Parse(gvExemOptionsSetting.DataKeys[rpw.RowIndex].Values[2].ToString()));
                }
            }
            Js.InfoArtMsg(page, "删除成功!", "succeed");
            BindCourseDate();
        }
        catch
        {
            Js.InfoArtMsg(page, "删除失败!");
        }
    }
    /// <summary>
    /// Binds step two's grid to the exam's course rows. gvExemOptionsSetting's data keys come from
    /// this dataset.
    /// </summary>
    private void BindCourseDate()
    {
        DataSet ds = ExemOptionsSettingBFL.Instance.SelectAloneExamCourse(int.Parse(ViewState["examid"].ToString()));
        gvExemOptionsSetting.DataSource = ds;
        gvExemOptionsSetting.DataBind();
    }
    /// <summary>
    /// Computes what is left to allocate per type. dsAll holds the exam's totals (lblNum1 to
    /// lblNum4, lblNumCloze2), and ds holds the sums already allocated to courses (lblNum5 to
    /// lblNum8, lblNumCloze1). Both queries must return at least one row.
    /// </summary>
    private void ShowExamSetMessage()
    {
        DataSet ds = ExemOptionsSettingBFL.Instance.SelectAloneExamSetNumber(int.Parse(ViewState["examid"].ToString()));
        DataSet dsAll = ExemOptionsSettingBFL.Instance.SelectAloneExamSetNum(int.Parse(ViewState["examid"].ToString()));
        lblNum1.Text = dsAll.Tables[0].Rows[0]["RadioButtons"].ToString();
        lblNum2.Text = dsAll.Tables[0].Rows[0]["CheckBoxs"].ToString();
        lblNum3.Text = dsAll.Tables[0].Rows[0]["Opinions"].ToString();
        lblNum4.Text = dsAll.Tables[0].Rows[0]["Answer"].ToString();
        lblNumCloze2.Text = dsAll.Tables[0].Rows[0]["cloze"].ToString();
        // A missing sum comes back as DBNull, whose ToString is empty. It is shown as 0 so the
        // subtractions below can parse it.
        if (ds.Tables[0].Rows[0]["radiobuttons"].ToString().Trim() == "")
        {
            lblNum5.Text = "0";
        }
        else
        {
            lblNum5.Text = ds.Tables[0].Rows[0]["radiobuttons"].ToString();
        }
        if (ds.Tables[0].Rows[0]["checkboxs"].ToString().Trim() == "")
        {
            lblNum6.Text = "0";
        }
        else
        {
            lblNum6.Text = ds.Tables[0].Rows[0]["checkboxs"].ToString();
        }
        if (ds.Tables[0].Rows[0]["opinions"].ToString().Trim() == "")
        {
            lblNum7.Text = "0";
        }
        else
        {
            lblNum7.Text = ds.Tables[0].Rows[0]["opinions"].ToString();
        }
        if (ds.Tables[0].Rows[0]["Answer"].ToString().Trim() == "")
        {
            lblNum8.Text = "0";
        }
        else
        {
            lblNum8.Text = ds.Tables[0].Rows[0]["Answer"].ToString();
        }

        if (ds.Tables[0].Rows[0]["Cloze"].ToString().Trim() == "")
        {
            lblNumCloze1.Text = "0";
        }
        else
        {
            lblNumCloze1.Text = ds.Tables[0].Rows[0]["Cloze"].ToString();
        }
        // Remaining equals exam total minus allocated. For example, 20 single-choice in total with
        // 15 allocated gives lblNum9 = 5.
        lblNum9.Text = (int.Parse(lblNum1.Text) - int.Parse(lblNum5.Text)).ToString();
        lblNum10.Text = (int.Parse(lblNum2.Text) - int.Parse(lblNum6.Text)).ToString();
        lblNum11.Text = (int.Parse(lblNum3.Text) - int.Parse(lblNum7.Text)).ToString();
        lblNum12.Text = (int.Parse(lblNum4.Text) - int.Parse(lblNum8.Text)).ToString();
        lblNumCloze3.Text = (int.Parse(lblNumCloze2.Text) - int.Parse(lblNumCloze1.Text)).ToString();
        // full.gif marks a type with nothing left to allocate; any other remainder, negative
        // included, shows empty.gif.
        if (int.Parse(lblNum9.Text) == 0)
        {
            imgA.ImageUrl = "~/images/full.gif";
        }
        else
        {
            imgA.ImageUrl = "~/images/empty.gif";
        }
        if (int.Parse(lblNum10.Text) == 0)
        {
            imgB.ImageUrl = "~/images/full.gif";
        }
        else
        {
            imgB.ImageUrl = "~/images/empty.gif";
        }
        if (int.Parse(lblNum11.Text) == 0)
        {
            imgC.ImageUrl = "~/images/full.gif";
        }
        else
        {
            imgC.ImageUrl = "~/images/empty.gif";
        }
        if (int.Parse(lblNum12.Text) == 0)
        {
            imgD.ImageUrl = "~/images/full.gif";
        }
        else
        {
            imgD.ImageUrl = "~/images/empty.gif";
        }
        if (int.Parse(lblNumCloze3.Text) == 0)
        {
            imgE.ImageUrl = "~/images/full.gif";
        }
        else
        {
            imgE.ImageUrl = "~/images/empty.gif";
        }
    }
    #endregion

    #region  考试安排
    /// <summary>
    /// 取得课程安排
    /// </summary>
    /// <param name="Courseid"></param>
    private void RequestBindData(int Courseid)
    {
        // Loads the selected course's saved row, if any, into the entry boxes. A found row sets
        // Add to "add" so btnAdd_Click updates instead of inserting. KeepCheck then returns this
        // course's own counts to the remaining labels.
        AloneExamSetJoinTable aloneExamSet = ExemOptionsSettingBFL.Instance.GetAloneExamJoinTable(Courseid, int.Parse(ViewState["examid"].ToString()));
        if (aloneExamSet != null)
        {
            this.txtRadioButtons.Text = aloneExamSet.RadioButtons.ToString();
            this.txtRadioEasy.Text = aloneExamSet.RadioEasy.ToString();
            this.txtRadioCommonly.Text = aloneExamSet.RadioCommonly.ToString();
            this.txtRadioHard.Text = aloneExamSet.RadioHard.ToString();
            this.txtCheckBoxs.Text = aloneExamSet.CheckBoxs.ToString();
            this.txtCheckEasy.Text = aloneExamSet.CheckEasy.ToString();
            this.txtCheckCommonly.Text = aloneExamSet.CheckCommonly.ToString();
            this.txtCheckHard.Text = aloneExamSet.CheckHard.ToString();
            this.txtOpinions.Text = aloneExamSet.Opinions.ToString();
            this.txtOpinionsEasy.Text = aloneExamSet.OpinionsEasy.ToString();
            this.txtOpinionsCommonly.Text = aloneExamSet.OpinionsCommonly.ToString();
            this.txtOpinionsHard.Text = aloneExamSet.OpinionsHard.ToString();
            this.txtAnswer.Text = aloneExamSet.Answer.ToString();
            this.txtAnswerEasy.Text = aloneExamSet.AnswerEasy.ToString();
            this.txtAnswerCommonly.Text = aloneExamSet.AnswerCommonly.ToString();
            this.txtAnswerHard.Text = aloneExamSet.AnswerHard.ToString();
            this.txtCloze.Text = aloneExamSet.Cloze.ToString();
            this.txtClozeEasy.Text = aloneExamSet.ClozeEasy.ToString();
            this.txtClozeCommon.Text = aloneExamSet.ClozeCommonly.ToString();
            this.txtClozeHard.Text = aloneExamSet.ClozeHard.ToString();
            ViewState["Add"] = "add";
            KeepCheck();
        }
        else
            ViewState["Add"] = null;
    }

    /// <summary>
    /// 试题数查询
    /// </summary>
    /// <param name="ds"></param>
    private void FindNumber(DataSet ds)
    {
        // FindExamNum returns fifteen rows in a fixed order: single choice, multiple choice,
        // true/false, question and answer, cloze, each as easy, common, hard, with the count in
        // column 0. JudgmentExamNumber relies on the same order. lbl13 is the sum of all fifteen.
        this.lbl13.Text = (int.Parse(ds.Tables[0].Rows[0][0].ToString()) + int.Parse(ds.Tables[0].Rows[1][0].ToString()) + int.Parse(ds.Tables[0].Rows[2][0].ToString()) + int.Parse(ds.Tables[0].Rows[3][0].ToString()) + int.Parse(ds.Tables[0].Rows[4][0].ToString()) + int.Parse(ds.Tables[0].Rows[5][0].ToString()) +
            int.Parse(ds.Tables[0].Rows[6][0].ToString()) + int.Parse(ds.Tables[0].Rows[7][0].ToString()) + int.Parse(ds.Tables[0].Rows[8][0].ToString()) + int.Parse(ds.Tables[0].Rows[9][0].ToString()) + int.Parse(ds.Tables[0].Rows[10][0].ToString()) + int.Parse(ds.Tables[0].Rows[11][0].ToString()) +
            int.Parse(ds.Tables[0].Rows[12][0].ToString()) + int.Parse(ds.Tables[0].Rows[13][0].ToString()) + int.Parse(ds.Tables[0].Rows[14][0].ToString())).ToString();

        // Per-type bank totals: rows 0–2 give lbl4, 3–5 give lbl8, 6–8 give lbl12, 9–11 give lbl17
        // and 12–14 give lblClozeSum. For example, easy 8, common 5 and hard 2 give lbl4 = 15.
        // btnAdd_Click uses these as upper limits.
        this.lbl4.Text = (int.Parse(ds.Tables[0].Rows[0][0].ToString()) + int.Parse(ds.Tables[0].Rows[1][0].ToString()) + int.Parse(ds.Tables[0].Rows[2][0].ToString())).ToString();
        lbl1.Text = int.Parse(ds.Tables[0].Rows[0][0].ToString()).ToString();
        lbl2.Text = int.Parse(ds.Tables[0].Rows[1][0].ToString()).ToString();
        lbl3.Text = int.Parse(ds.Tables[0].Rows[2][0].ToString()).ToString();

        this.lbl8.Text = (int.Parse(ds.Tables[0].Rows[3][0].ToString()) + int.Parse(ds.Tables[0].Rows[4][0].ToString()) + int.Parse(ds.Tables[0].Rows[5][0].ToString())).ToString();
        lbl5.Text = int.Parse(ds.Tables[0].Rows[3][0].ToString()).ToString();
        lbl6.Text = int.Parse(ds.Tables[0].Rows[4][0].ToString()).ToString();
        lbl7.Text = int.Parse(ds.Tables[0].Rows[5][0].ToString()).ToString();

        this.lbl12.Text = (int.Parse(ds.Tables[0].Rows[6][0].ToString()) + int.Parse(ds.Tables[0].Rows[7][0].ToString()) + int.Parse(ds.Tables[0].Rows[8][0].ToString())).ToString();
        lbl9.Text = int.Parse(ds.Tables[0].Rows[6][0].ToString()).ToString();
        lbl10.Text = int.Parse(ds.Tables[0].Rows[7][0].ToString()).ToString();
        lbl11.Text = int.Parse(ds.Tables[0].Rows[8][0].ToString()).ToString();

        this.lbl17.Text = (int.Parse(ds.Tables[0].Rows[9][0].ToString()) + int.Parse(ds.Tables[0].Rows[10][0].ToString()) + int.Parse(ds.Tables[0].Rows[11][0].ToString())).ToString();
        lbl14.Text = int.Parse(ds.Tables[0].Rows[9][0].ToString()).ToString();
        lbl15.Text = int.Parse(ds.Tables[0].Rows[10][0].ToString()).ToString();
        lbl16.Text = int.Parse(ds.Tables[0].Rows[11][0].ToString()).ToString();
        this.lblClozeSum.Text = (int.Parse(ds.Tables[0].Rows[12][0].ToString()) + int.Parse(ds.Tables[0].Rows[13][0].ToString()) + int.Parse(ds.Tables[0].Rows[14][0].ToString())).ToString();
        lblClozeEasy.Text = int.Parse(ds.Tables[0].Rows[12][0].ToString()).ToString();
        lblClozeCommon.Text = int.Parse(ds.Tables[0].Rows[13][0].ToString()).ToString();
        lblClozeHard.Text = int.Parse(ds.Tables[0].Rows[14][0].ToString()).ToString();
    }
    /// <summary>
    /// 清空文本框
    /// </summary>
    private void ClearTxt()
    {
        // Resets every entry box to "0" rather than empty, so KeepCheck and the int.Parse calls in
        // btnAdd_Click can still parse them.
        this.txtRadioButtons.Text = "0";
        this.txtRadioEasy.Text = "0";
        this.txtRadioCommonly.Text = "0";
        this.txtRadioHard.Text = "0";
        this.txtCheckBoxs.Text = "0";
        this.txtCheckEasy.Text = "0";
        this.txtCheckCommonly.Text = "0";
        this.txtCheckHard.Text = "0";
        this.txtOpinions.Text = "0";
        this.txtOpinionsEasy.Text = "0";
        this.txtOpinionsCommonly.Text = "0";
        this.txtOpinionsHard.Text = "0";
        this.txtAnswer.Text = "0";
        this.txtAnswerEasy.Text = "0";
        this.txtAnswerCommonly.Text = "0";
        this.txtAnswerHard.Text = "0";
        this.txtCloze.Text = "0";
        this.txtClozeEasy.Text = "0";
        this.txtClozeCommon.Text = "0";
        this.txtClozeHard.Text = "0";
    }
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        // Drops the cached entry keyed by "alone" plus the examid field. That field holds whatever
        // the host assigned on this request, not ViewState["examid"].
        if (Cache["alone" + examid.ToString()] != null)
        {
            Cache.Remove("alone" + examid.ToString());
        }
        int Courseid = int.Parse(ddlSubject.SelectedValue);
        #region 基本设计
        try
        {
            // Each entered value is compared with the bank count for its type or difficulty label,
            // and the first one over the limit stops the save. These messages reuse the sum
            // wording, although the test here is only that the value is greater than the bank
            // count.
            int RadioButtons = 0;
            if (txtRadioButtons.Text != "")
            {
                RadioButtons = int.Parse(txtRadioButtons.Text);
                if (RadioButtons > int.Parse(lbl4.Text))
                {
                    js.MessageBox(page, "单选题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }
            int RadioEasy = 0;
            if (txtRadioEasy.Text != "")
            {
                RadioEasy = int.Parse(txtRadioEasy.Text);
                if (RadioEasy > int.Parse(lbl1.Text))
                {
                    js.MessageBox(page, "单选容易题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }
            int RadioCommonly = 0;
            if (txtRadioCommonly.Text != "")
            {
                RadioCommonly = int.Parse(txtRadioCommonly.Text);
                if (RadioCommonly > int.Parse(lbl2.Text))
                {
                    js.MessageBox(page, "单选普通题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }
            int RadioHard = 0;
            if (txtRadioHard.Text != "")
            {
                RadioHard = int.Parse(txtRadioHard.Text);
                if (RadioHard > int.Parse(lbl3.Text))
                {
                    js.MessageBox(page, "单选困难题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }
            int CheckBoxs = 0;
            if (txtCheckBoxs.Text != "")
            {
                CheckBoxs = int.Parse(txtCheckBoxs.Text);
                if (CheckBoxs > int.Parse(lbl8.Text))
                {
                    js.MessageBox(page, "多选题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }
            int CheckEasy = 0;
            if (txtCheckEasy.Text != "")
            {
                CheckEasy = int.Parse(txtCheckEasy.Text);
                if (CheckEasy > int.Parse(lbl5.Text))
                {
                    js.MessageBox(page, "多选容易题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }
            int CheckCommonly = 0;
            if (txtCheckCommonly.Text != "")
            {
                CheckCommonly = int.Parse(txtCheckCommonly.Text);
                if (CheckCommonly > int.Parse(lbl6.Text))
                {
                    js.MessageBox(page, "多选普通题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }
            int CheckHard = 0;
            if (txtCheckHard.Text != "")
            {
                CheckHard = int.Parse(txtCheckHard.Text);
                if (CheckHard > int.Parse(lbl7.Text))
                {
                    js.MessageBox(page, "多选困难题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }
            int Opinions = 0;
            if (txtOpinions.Text != "")
            {
                Opinions = int.Parse(txtOpinions.Text);
                if (Opinions > int.Parse(lbl12.Text))
                {
                    js.MessageBox(page, "判断题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }
            int OpinionsEasy = 0;
            if (txtOpinionsEasy.Text != "")
            {
                OpinionsEasy = int.Parse(txtOpinionsEasy.Text);
                if (OpinionsEasy > int.Parse(lbl9.Text))
                {
                    js.MessageBox(page, "判断容易题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }
            int OpinionsCommonly = 0;
            if (txtOpinionsCommonly.Text != "")
            {
                OpinionsCommonly = int.Parse(txtOpinionsCommonly.Text);
                if (OpinionsCommonly > int.Parse(lbl10.Text))
                {
                    js.MessageBox(page, "判断普通题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }
            int OpinionsHard = 0;
            if (txtOpinionsHard.Text != "")
            {
                OpinionsHard = int.Parse(txtOpinionsHard.Text);
                if (OpinionsHard > int.Parse(lbl11.Text))
                {
                    js.MessageBox(page, "判断困难题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }
            int Answer = 0;
            if (txtAnswer.Text != "")
            {
                Answer = int.Parse(txtAnswer.Text);
                if (Answer > int.Parse(lbl17.Text))
                {
                    js.MessageBox(page, "问答题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }
            int AnswerEasy = 0;
            if (txtAnswerEasy.Text != "")
            {
                AnswerEasy = int.Parse(txtAnswerEasy.Text);
                if (AnswerEasy > int.Parse(lbl14.Text))
                {
                    js.MessageBox(page, "问答容易题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }
            int AnswerCommonly = 0;
            if (txtAnswerCommonly.Text != "")
            {
                AnswerCommonly = int.Parse(txtAnswerCommonly.Text);
                if (AnswerCommonly > int.Parse(lbl15.Text))
                {
                    js.MessageBox(page, "问答普通题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }
            int AnswerHard = 0;
            if (txtAnswerHard.Text != "")
            {
                AnswerHard = int.Parse(txtAnswerHard.Text);
                if (AnswerHard > int.Parse(lbl16.Text))
                {
                    js.MessageBox(page, "问答困难题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }
            int Cloze = 0;
            if (txtCloze.Text != "")
            {
                Cloze = int.Parse(txtCloze.Text);
                if (Cloze > int.Parse(lblClozeSum.Text))
                {
                    js.MessageBox(page, "填空题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }
            int ClozeEasy = 0;
            if (txtClozeEasy.Text != "")
            {
                ClozeEasy = int.Parse(txtClozeEasy.Text);
                if (ClozeEasy > int.Parse(lblClozeEasy.Text))
                {
                    js.MessageBox(page, "填空容易题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }
            int ClozeCommonly = 0;
            if (txtClozeCommon.Text != "")
            {
                ClozeCommonly = int.Parse(txtClozeCommon.Text);
                if (ClozeCommonly > int.Parse(lblClozeCommon.Text))
                {
                    js.MessageBox(page, "填空普通题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }
            int ClozeHard = 0;
            if (txtClozeHard.Text != "")
            {
                ClozeHard = int.Parse(txtClozeHard.Text);
                if (ClozeHard > int.Parse(lblClozeHard.Text))
                {
                    js.MessageBox(page, "填空困难题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }
            #endregion

            #region 对数据的判断
            // All five sum checks and the zero-total check run so each failure gets its own
            // message; str only records that at least one failed. For example, single choice 10
            // with easy 4, common 3 and hard 2 sums to 9 and is rejected.
            string str = "";
            //单选题总数=各类型相加
            if (RadioButtons != (RadioEasy + RadioCommonly + RadioHard))
            {
                Js.InfoArtMsg(page, "单选题量总数不等各类型的和,请重新配置!");
                str += "1";
            }
            //多选题总数=各类型相加
            if (CheckBoxs != (CheckEasy + CheckCommonly + CheckHard))
            {
                Js.InfoArtMsg(page, "多选题量总数不等各类型的和,请重新配置!");
                str += "1";
            }
            //判断题总数=各类型相加
            if (Opinions != (OpinionsEasy + OpinionsCommonly + OpinionsHard))
            {
                Js.InfoArtMsg(page, "判断题总数不等各类型的和,请重新配置!");
                str += "1";
            }
            //问答题总数=各类型相加
            if (Answer != (AnswerEasy + AnswerCommonly + AnswerHard))
            {
                Js.InfoArtMsg(page, "问答题总数不等各类型的和,请重新配置!");
                str += "1";
            }
            //填空题总数=各类型相加
            if (Cloze != (ClozeEasy + ClozeCommonly + ClozeHard))
            {
                Js.InfoArtMsg(page, "填空题总数不等各类型的和,请重新配置!");
                str += "1";
            }
            if ((RadioButtons + CheckBoxs + Opinions + Answer + Cloze) == 0)
            {
                Js.InfoArtMsg(page, "题目总数不能为0,请重新配置!");
                str += "1";
            }
            if (str != "")
            { return; }
            string strflag;
            // The remaining-count checks use lblNum9 and the related labels, which carry their
            // text across the postback in view state. When a saved course is being edited,
            // KeepCheck has already added that course's own counts back.
            if (ViewState["flag"] == null)
            {
                strflag = "";
                //判断题数不能大于各类型题数
                if (int.Parse(txtRadioButtons.Text.Trim()) > int.Parse(lblNum9.Text))
                {
                    Js.InfoArtMsg(page, "单选题数超过单选剩余题数,请重新配置!");
                    strflag += "1";
                }
                if (int.Parse(txtCheckBoxs.Text.Trim()) > int.Parse(lblNum10.Text))
                {
                    Js.InfoArtMsg(page, "多选题数超过多选剩余题数,请重新配置!");
                    strflag += "1";
                }
                if (int.Parse(txtOpinions.Text.Trim()) > int.Parse(lblNum11.Text))
                {
                    Js.InfoArtMsg(page, "判断题数超过判断剩余题数,请重新配置!");
                    strflag += "1";
                }
                if (int.Parse(txtAnswer.Text.Trim()) > int.Parse(lblNum12.Text))
                {
                    Js.InfoArtMsg(page, "问答题数超过简答剩余题数,请重新配置!");
                    strflag += "1";
                }
                if (int.Parse(txtCloze.Text.Trim()) > int.Parse(lblNumCloze3.Text))
                {
                    Js.InfoArtMsg(page, "填空题数超过填空剩余题数,请重新配置!");
                    strflag += "1";
                }
                if (strflag != "")
                { return; }
            }
            #endregion
            // Insert path. If a row for this course and exam already exists it is refused, so
            // users must edit that row instead.
            if (this.ViewState["Add"] == null)
            {
                AloneExamSetJoinTable aloneExamSet = new AloneExamSetJoinTable();
                aloneExamSet.ExamNameID = int.Parse(this.ViewState["examid"].ToString());
                aloneExamSet.CourseID = Courseid;
                aloneExamSet.RadioButtons = RadioButtons;
                aloneExamSet.RadioEasy = RadioEasy;
                aloneExamSet.RadioCommonly = RadioCommonly;
                aloneExamSet.RadioHard = RadioHard;
                aloneExamSet.CheckBoxs = CheckBoxs;
                aloneExamSet.CheckEasy = CheckEasy;
                aloneExamSet.CheckCommonly = CheckCommonly;
                aloneExamSet.CheckHard = CheckHard;
                aloneExamSet.Opinions = Opinions;
                aloneExamSet.OpinionsEasy = OpinionsEasy;
                aloneExamSet.OpinionsCommonly = OpinionsCommonly;
                aloneExamSet.OpinionsHard = OpinionsHard;
                aloneExamSet.Answer = Answer;
                aloneExamSet.AnswerEasy = AnswerEasy;
                aloneExamSet.AnswerCommonly = AnswerCommonly;
                aloneExamSet.AnswerHard = AnswerHard;
                aloneExamSet.Cloze = Cloze;
                aloneExamSet.ClozeEasy = ClozeEasy;
                aloneExamSet.ClozeCommonly = ClozeCommonly;
                aloneExamSet.ClozeHard = ClozeHard;
                int result = ExemOptionsSettingBFL.Instance.SelectAloneExamSetNum(Courseid, int.Parse(this.ViewState["examid"].ToString()));
                if (result > 0)
                {
                    Js.InfoArtMsg(page, "该科设置已经存在，请修改设置！");
                    return;
                }
                try
                {
                    // Before the course row is written, the exam's flag is set back to 0 through
                    // the same call that btnEnd_Click makes with 1. This happens on both the
                    // insert and update paths.
                    ExemOptionsSettingBFL.Instance.StopAloneExam(int.Parse(this.ViewState["examid"].ToString()), 0);
                    ExemOptionsSettingBFL.Instance.AddAloneExamJoinTable(aloneExamSet);
                    Js.InfoArtMsg(page, "新增考试试题设置成功！", "succeed");
                    ClearTxt();
                    // After a successful save the boxes are zeroed and the subject is set to "0",
                    // so the next entry starts blank.
                    this.ddlSubject.SelectedValue = Convert.ToString(0);
                }
                catch
                {
                    Js.InfoArtMsg(page, "新增考试试题设置失败！");
                }
            }
            else
            {
                AloneExamSetJoinTable aloneExamSet = new AloneExamSetJoinTable();
                aloneExamSet.ExamNameID = int.Parse(this.ViewState["examid"].ToString());
                aloneExamSet.CourseID = Courseid;
                aloneExamSet.RadioButtons = RadioButtons;
                aloneExamSet.RadioEasy = RadioEasy;
                aloneExamSet.RadioCommonly = RadioCommonly;
                aloneExamSet.RadioHard = RadioHard;
                aloneExamSet.CheckBoxs = CheckBoxs;
                aloneExamSet.CheckEasy = CheckEasy;
                aloneExamSet.CheckCommonly = CheckCommonly;
                aloneExamSet.CheckHard = CheckHard;
                aloneExamSet.Opinions = Opinions;
                aloneExamSet.OpinionsEasy = OpinionsEasy;
                aloneExamSet.OpinionsCommonly = OpinionsCommonly;
                aloneExamSet.OpinionsHard = OpinionsHard;
                aloneExamSet.Answer = Answer;
                aloneExamSet.AnswerEasy = AnswerEasy;
                aloneExamSet.AnswerCommonly = AnswerCommonly;
                aloneExamSet.AnswerHard = AnswerHard;
                aloneExamSet.Cloze = Cloze;
                aloneExamSet.ClozeEasy = ClozeEasy;
                aloneExamSet.ClozeCommonly = ClozeCommonly;
                aloneExamSet.ClozeHard = ClozeHard;
                try
                {
                    ExemOptionsSettingBFL.Instance.StopAloneExam(int.Parse(this.ViewState["examid"].ToString()), 0);
                    ExemOptionsSettingBFL.Instance.UpdateAloneExamJoinTable(aloneExamSet);
                    Js.InfoArtMsg(page, "修改考试试题设置成功！", "succeed");
                    ClearTxt();
                    this.ddlSubject.SelectedValue = Convert.ToString(0);
                }
                catch
                {
                    Js.InfoArtMsg(page, "修改考试试题设置失败！");
                }
            }
            // Returns to step two, which rebinds the course grid. A parse error anywhere above
            // reaches the empty catch with no message.
            ibtnStepTwo_Click(this, null);
        }
        catch
        { }
        // Runs only when the try block finishes or throws. The early returns inside it leave this
        // method before this line.
        ShowExamSetMessage();
    }
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("../Exam/AloneExamSetLFRM.aspx");
    }
    protected void ddlSubject_SelectedIndexChanged(object sender, EventArgs e)
    {
        // CourseMessage reads the new course's bank counts and saved row before hidden mirrors the
        // selection.
        CourseMessage();
        this.hidden.Value = ddlSubject.SelectedValue;
    }
    /// <summary>
    /// 课程信息改变
    /// </summary>
    private void CourseMessage()
    {
        // Order matters. FindNumber sets the bank limits, ClearTxt zeros the boxes,
        // ShowExamSetMessage computes the remainders, and RequestBindData then fills the saved row
        // and calls KeepCheck. Running ShowExamSetMessage after that would undo KeepCheck's
        // adjustment.
        DataSet ds = AchievementBFL.Instance.FindExamNum(int.Parse(ddlSubject.SelectedValue));
        FindNumber(ds);
        ClearTxt();
        //绑定课程设置
        ShowExamSetMessage();
        //取得课程试题设置
        RequestBindData(int.Parse(ddlSubject.SelectedValue));
    }
    /// <summary>
    /// 显示计划安排的该场考试
    /// </summary>
    private void ShowPlanExamSet()
    {
        // Fills the step-one labels with the counts already allocated to courses, showing a
        // missing sum as 0. btnAddBase_Click's update branch uses them as lower limits.
        DataSet ds = ExemOptionsSettingBFL.Instance.SelectAloneExamSetNumber(int.Parse(this.ViewState["examid"].ToString()));
        if (ds.Tables[0].Rows[0]["radiobuttons"].ToString().Trim() == "")
        {
            lblRadio.Text = "0";
        }
        else
        {
            this.lblRadio.Text = ds.Tables[0].Rows[0]["radiobuttons"].ToString();
        }
        if (ds.Tables[0].Rows[0]["checkboxs"].ToString().Trim() == "")
        {
            lblCheck.Text = "0";
        }
        else
        {
            this.lblCheck.Text = ds.Tables[0].Rows[0]["checkboxs"].ToString();
        }
        if (ds.Tables[0].Rows[0]["opinions"].ToString().Trim() == "")
        {
            this.lblOptions.Text = "0";
        }
        else
        {
            this.lblOptions.Text = ds.Tables[0].Rows[0]["opinions"].ToString();
        }
        if (ds.Tables[0].Rows[0]["Answer"].ToString().Trim() == "")
        {
            lblAnswer.Text = "0";
        }
        else
        {
            this.lblAnswer.Text = ds.Tables[0].Rows[0]["Answer"].ToString();
        }
        if (ds.Tables[0].Rows[0]["Cloze"].ToString().Trim() == "")
        {
            lblCloze.Text = "0";
        }
        else
        {
            this.lblCloze.Text = ds.Tables[0].Rows[0]["Cloze"].ToString();
        }
    }
    /// <summary>
    /// 保留填写的数据
    /// </summary>
    private void KeepCheck()
    {
        // Takes the loaded course's counts out of the allocated sums and recomputes the
        // remainders. For example, a total of 20 with 18 allocated, 3 of them to this course,
        // gives allocated 15 and remaining 5. Editing this course may then use up to 5.
        lblNum5.Text = (int.Parse(lblNum5.Text) - int.Parse(this.txtRadioButtons.Text)).ToString();
        lblNum6.Text = (int.Parse(lblNum6.Text) - int.Parse(this.txtCheckBoxs.Text)).ToString();
        lblNum7.Text = (int.Parse(lblNum7.Text) - int.Parse(this.txtOpinions.Text)).ToString();
        lblNum8.Text = (int.Parse(lblNum8.Text) - int.Parse(this.txtAnswer.Text)).ToString();
        lblNum9.Text = (int.Parse(lblNum1.Text) - int.Parse(lblNum5.Text)).ToString();
        lblNum10.Text = (int.Parse(lblNum2.Text) - int.Parse(lblNum6.Text)).ToString();
        lblNum11.Text = (int.Parse(lblNum3.Text) - int.Parse(lblNum7.Text)).ToString();
        lblNum12.Text = (int.Parse(lblNum4.Text) - int.Parse(lblNum8.Text)).ToString();
        lblNumCloze1.Text = (int.Parse(lblNumCloze1.Text) - int.Parse(this.txtCloze.Text)).ToString();
        lblNumCloze3.Text = (int.Parse(lblNumCloze2.Text) - int.Parse(lblNumCloze1.Text)).ToString();
        if (int.Parse(lblNum9.Text) == 0)
        {
            imgA.ImageUrl = "~/images/full.gif";
        }
        else
        {
            imgA.ImageUrl = "~/images/empty.gif";
        }
        if (int.Parse(lblNum10.Text) == 0)
        {
            imgB.ImageUrl = "~/images/full.gif";
        }
        else
        {
            imgB.ImageUrl = "~/images/empty.gif";
        }
        if (int.Parse(lblNum11.Text) == 0)
        {
            imgC.ImageUrl = "~/images/full.gif";
        }
        else
        {
            imgC.ImageUrl = "~/images/empty.gif";
        }
        if (int.Parse(lblNum12.Text) == 0)
        {
            imgD.ImageUrl = "~/images/full.gif";
        }
        else
        {
            imgD.ImageUrl = "~/images/empty.gif";
        }
        if (int.Parse(lblNumCloze3.Text) == 0)
        {
            imgE.ImageUrl = "~/images/full.gif";
        }
        else
        {
            imgE.ImageUrl = "~/images/empty.gif";
        }
    }
    #endregion

    #region 生成方式
    /// <summary>
    ///  提交分数设置
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnAddMarkSet_Click(object sender, EventArgs e)
    {
        // Per-type scores are parsed without empty checks, so a blank box throws out of this
        // handler.
        int radio = int.Parse(txtRadio.Text);
        int check = int.Parse(txtCheck.Text);
        int options = int.Parse(txtOptions.Text);
        int answer = int.Parse(txtAnswers.Text);
        int cloze = int.Parse(txtClozes.Text);

        ExamQuestionMark examQuestionMark = new ExamQuestionMark();
        examQuestionMark.ExamID = int.Parse(this.ViewState["examid"].ToString());
        examQuestionMark.Radio = radio;
        examQuestionMark.Check = check;
        examQuestionMark.Options = options;
        examQuestionMark.Answer = answer;
        examQuestionMark.Cloze = cloze;
        // Type 4 and the exam id identify this mark set. SetMarkBindData and btnEnd_Click read it
        // back with the same pair.
        examQuestionMark.Type = 4;
        examQuestionMark.LastWriteTime = DateTime.Now;
        if (ddlSetMarkType.SelectedValue == "2")
        {
            // With score type "2", the sum of each score times its count must be exactly 100. For
            // example, 20×2 + 10×3 + 10×1 + 4×5 + 0×0 = 100 is accepted. The counts come from
            // txtNum1 to txtNum5 as copied when step three opened.
            if ((radio * int.Parse(txtNum1.Text) + check * int.Parse(txtNum2.Text) + options * int.Parse(txtNum3.Text) + answer * int.Parse(txtNum4.Text) + cloze * int.Parse(txtNum5.Text)) != 100)
            {
                Js.InfoArtMsg(page, "总分数不等100，请重新设计！");
                return;
            }
        }
        try
        {
            ExemOptionsSettingBFL.Instance.AddMarkSet(examQuestionMark);
            Js.InfoArtMsg(page, "保存成功！", "succeed");

        }
        catch
        {
            Js.InfoArtMsg(page, "保存失败！");
        }
    }
    /// <summary>
    /// 取得分数设置
    /// </summary>
    private void SetMarkBindData(int ExamID, int Type)
    {
        // Fills the score boxes from the first stored row. With no row, the boxes keep their
        // current text.
        DataSet dscc = ExemOptionsSettingBFL.Instance.GetExamQuestionMarkDateSet(ExamID, Type);
        if (dscc.Tables[0].Rows.Count > 0)
        {
            this.txtRadio.Text = dscc.Tables[0].Rows[0]["Radio"].ToString();
            this.txtCheck.Text = dscc.Tables[0].Rows[0]["Check"].ToString();
            this.txtOptions.Text = dscc.Tables[0].Rows[0]["Options"].ToString();
            this.txtAnswers.Text = dscc.Tables[0].Rows[0]["Answer"].ToString();
            this.txtClozes.Text = dscc.Tables[0].Rows[0]["Cloze"].ToString();
        }
    }
    #endregion

    #region 试题生成
    protected void btnGetQuestion_Click(object sender, ImageClickEventArgs e)
    {
        // Generation type "1" draws questions at random, so no fixed set can be built.
        if (ddlGetType.SelectedValue == "1")
        {
            Js.InfoArtMsg(page, "考卷生成方式是随机生成,不能统一考题！");
            return;
        }
        if (int.Parse(this.ViewState["examid"].ToString()) != 0)
        {
            PanelStepOne.Visible = false;
            PanelStepTwo.Visible = false;
            PanelStepThree.Visible = false;
            PanelStepFour.Visible = true;
            PanelAddCourse.Visible = false;
            PanelAddUser.Visible = false;
            // Clears the deleted-course flag before any rows are bound.
            // gvSameQuestion_RowDataBound sets it again if a row has no course.
            ViewState["delCourse"] = "";
            ViewState["Num"] = 0;
            int id = int.Parse(this.ViewState["examid"].ToString());
            // When an existing exam already has a stored set, that set is shown. Otherwise a new
            // set is drawn. Both paths keep the id list in ViewState["id"].
            if (Request.QueryString["id"] != null)
            {
                DataTable dt = ExemOptionsSettingBFL.Instance.GetSameQuestionDSfo(id).Tables[0];
                string strid = "";
                // Joins the stored question ids into a comma list and removes the trailing comma.
                // For example, 7, 9 and 12 give "7,9,12".
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    strid += dt.Rows[i]["ThemaID"].ToString() + ",";
                }
                if (strid != "")
                {
                    strid = strid.Substring(0, strid.Length - 1);
                    this.ViewState["id"] = strid;
                    BindData(strid);
                }
                else
                {
                    GetQuestion();
                }
            }
            else
            {
                GetQuestion();
            }
        }
        else
        {
            Js.InfoArtMsg(page, "不存在考试设置，不能生成考题！");
            return;
        }
    }
    /// <summary>
    /// 取得试题类型
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    private string GetType(int ID)
    {
        // Type codes 1 to 5 match the second argument of each ExamMessage call in GetQuestion. Any
        // other code is shown as undefined.
        switch (ID)
        {
            case 1: return "单选题";
            case 2: return "多选题";
            case 3: return "判断题";
            case 4: return "问答题";
            case 5: return "填空题";
            default: return "未定义";
        }
    }
    /// <summary>
    /// 取得试题难度
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    private string GetDifferent(int ID)
    {
        // Only 1 and 2 have their own labels. Every other code, 3 included, is shown as hard.
        switch (ID)
        {
            case 1: return "容易";
            case 2: return "普通";
            default: return "困难";
        }
    }
    /// <summary>
    /// Draws a new question set across every course row of the exam. ViewState["Num"] records the
    /// total count the rows ask for.
    /// </summary>
    private void GetQuestion()
    {
        DataSet ds = ExemOptionsSettingBFL.Instance.GetAloneExemSetDS("ExamNameID=" + int.Parse(this.ViewState["examid"].ToString()));
        int intNum = 0;
        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {
            intNum += (int.Parse(ds.Tables[0].Rows[i]["RadioButtons"].ToString()) + int.Parse(ds.Tables[0].Rows[i]["CheckBoxs"].ToString()) + int.Parse(ds.Tables[0].Rows[i]["Opinions"].ToString()) + int.Parse(ds.Tables[0].Rows[i]["Answer"].ToString()) + int.Parse(ds.Tables[0].Rows[i]["Cloze"].ToString()));
        }
        this.ViewState["Num"] = intNum;
        ArrayList arrayList = new ArrayList();
        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {
            // These arrays are sized from the row's counts. Each one is replaced by the ids that
            // ExamMessage returns when its count is positive.
            int[] intRadioEasyid = new int[int.Parse(ds.Tables[0].Rows[i]["RadioEasy"].ToString())];
            int[] intRadioCommonlyid = new int[int.Parse(ds.Tables[0].Rows[i]["RadioCommonly"].ToString())];
            int[] intRadioHardid = new int[int.Parse(ds.Tables[0].Rows[i]["RadioHard"].ToString())];
            int[] intCheckEasyid = new int[int.Parse(ds.Tables[0].Rows[i]["CheckEasy"].ToString())];
            int[] intCheckCommonlyid = new int[int.Parse(ds.Tables[0].Rows[i]["CheckCommonly"].ToString())];
            int[] intCheckHardid = new int[int.Parse(ds.Tables[0].Rows[i]["CheckHard"].ToString())];
            int[] intOpinionsEasyid = new int[int.Parse(ds.Tables[0].Rows[i]["OpinionsEasy"].ToString())];
            int[] intOpinionsCommonlyid = new int[int.Parse(ds.Tables[0].Rows[i]["OpinionsCommonly"].ToString())];
            int[] intOpinionsHardid = new int[int.Parse(ds.Tables[0].Rows[i]["OpinionsHard"].ToString())];
            int[] intAnswerEasyid = new int[int.Parse(ds.Tables[0].Rows[i]["AnswerEasy"].ToString())];
            int[] intAnswerCommonlyid = new int[int.Parse(ds.Tables[0].Rows[i]["AnswerCommonly"].ToString())];
            int[] intAnswerHardid = new int[int.Parse(ds.Tables[0].Rows[i]["AnswerHard"].ToString())];
            int[] intClozeEasyid = new int[int.Parse(ds.Tables[0].Rows[i]["ClozeEasy"].ToString())];
            int[] intClozeCommonlyid = new int[int.Parse(ds.Tables[0].Rows[i]["ClozeCommonly"].ToString())];
            int[] intClozeHardid = new int[int.Parse(ds.Tables[0].Rows[i]["ClozeHard"].ToString())];
            int CourseID = int.Parse(ds.Tables[0].Rows[i]["CourseID"].ToString());
            try
            {
                // For each course, the fifteen (type, difficulty) pairs are taken in fixed order,
                // and every positive count asks ExamMessage for that many ids. The length
                // variables are only offsets: m minus the offset runs from 0 to the array length
                // minus 1, so each returned array is appended whole. For example, 3 easy ids and
                // then 2 common ids add indexes 0–2 and then 0–1.
                int Length = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["RadioEasy"].ToString()) > 0)
                {
                    intRadioEasyid = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["RadioEasy"].ToString()), 1, 1);
                    for (int m = 0; m < intRadioEasyid.Length; m++)
                    {
                        arrayList.Add(intRadioEasyid[m]);
                    }
                    Length = intRadioEasyid.Length;
                }
                int length = Length;
                int RadioCommonlyLength = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["RadioCommonly"].ToString()) > 0)
                {
                    intRadioCommonlyid = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["RadioCommonly"].ToString()), 1, 2);
                    length = Length;
                    RadioCommonlyLength = intRadioCommonlyid.Length;
                    for (int m = length; m < (length + RadioCommonlyLength); m++)
                    {
                        arrayList.Add(intRadioCommonlyid[m - length]);
                    }
                    length += RadioCommonlyLength;
                }
                int RadioHardLength = 0;
                int length1 = length;
                if (int.Parse(ds.Tables[0].Rows[i]["RadioHard"].ToString()) > 0)
                {
                    intRadioHardid = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["RadioHard"].ToString()), 1, 3);
                    RadioHardLength = intRadioHardid.Length;
                    for (int m = length1; m < (length1 + RadioHardLength); m++)
                    {
                        arrayList.Add(intRadioHardid[m - length1]);
                    }
                    length1 += RadioHardLength;
                }
                int CheckEasyLength = 0;
                int length2 = length1;
                if (int.Parse(ds.Tables[0].Rows[i]["CheckEasy"].ToString()) > 0)
                {
                    intCheckEasyid = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["CheckEasy"].ToString()), 2, 1);
                    CheckEasyLength = intCheckEasyid.Length;
                    for (int m = length2; m < (length2 + CheckEasyLength); m++)
                    {
                        arrayList.Add(intCheckEasyid[m - length2]);
                    }
                    length2 += CheckEasyLength;
                }
                int CheckCommonlyLength = 0;
                int length3 = length2;
                if (int.Parse(ds.Tables[0].Rows[i]["CheckCommonly"].ToString()) > 0)
                {
                    intCheckCommonlyid = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["CheckCommonly"].ToString()), 2, 2);
                    CheckCommonlyLength = intCheckCommonlyid.Length;
                    for (int m = length3; m < (length3 + CheckCommonlyLength); m++)
                    {
                        arrayList.Add(intCheckCommonlyid[m - length3]);
                    }
                    length3 += CheckCommonlyLength;
                }
                int CheckHardLength = 0;
                int length4 = length3;
                if (int.Parse(ds.Tables[0].Rows[i]["CheckHard"].ToString()) > 0)
                {
                    intCheckHardid = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["CheckHard"].ToString()), 2, 3);
                    CheckHardLength = intCheckHardid.Length;
                    for (int m = length4; m < (length4 + CheckHardLength); m++)
                    {
                        arrayList.Add(intCheckHardid[m - length4]);
                    }
                    length4 += CheckHardLength;
                }
                int OpinionsEasyLength = 0;
                int length5 = length4;
                if (int.Parse(ds.Tables[0].Rows[i]["OpinionsEasy"].ToString()) > 0)
                {
                    intOpinionsEasyid = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["OpinionsEasy"].ToString()), 3, 1);
                    OpinionsEasyLength = intOpinionsEasyid.Length;
                    for (int m = length5; m < (length5 + OpinionsEasyLength); m++)
                    {
                        arrayList.Add(intOpinionsEasyid[m - length5]);
                    }
                    length5 += OpinionsEasyLength;
                }
                int OpinionsCommonlyLength = 0;
                int length6 = length5;
                if (int.Parse(ds.Tables[0].Rows[i]["OpinionsCommonly"].ToString()) > 0)
                {
                    intOpinionsCommonlyid = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["OpinionsCommonly"].ToString()), 3, 2);
                    OpinionsCommonlyLength = intOpinionsCommonlyid.Length;
                    for (int m = length6; m < (length6 + OpinionsCommonlyLength); m++)
                    {
                        arrayList.Add(intOpinionsCommonlyid[m - length6]);
                    }
                    length6 += OpinionsCommonlyLength;
                }
                int OpinionsHardLength = 0;
                int length7 = length6;
                if (int.Parse(ds.Tables[0].Rows[i]["OpinionsHard"].ToString()) > 0)
                {
                    intOpinionsHardid = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["OpinionsHard"].ToString()), 3, 3);
                    OpinionsHardLength = intOpinionsHardid.Length;
                    for (int m = length7; m < (length7 + OpinionsHardLength); m++)
                    {
                        arrayList.Add(intOpinionsHardid[m - length7]);
                    }
                    length7 += OpinionsHardLength;
                }
                int AnswerEasyLength = 0;
                int length8 = length7;
                if (int.Parse(ds.Tables[0].Rows[i]["AnswerEasy"].ToString()) > 0)
                {
                    intAnswerEasyid = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["AnswerEasy"].ToString()), 4, 1);
                    AnswerEasyLength = intAnswerEasyid.Length;
                    for (int m = length8; m < (length8 + AnswerEasyLength); m++)
                    {
                        arrayList.Add(intAnswerEasyid[m - length8]);
                    }
                    length8 += AnswerEasyLength;
                }
                int AnswerCommonlyLength = 0;
                int length9 = length8;
                if (int.Parse(ds.Tables[0].Rows[i]["AnswerCommonly"].ToString()) > 0)
                {
                    intAnswerCommonlyid = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["AnswerCommonly"].ToString()), 4, 2);
                    AnswerCommonlyLength = intAnswerCommonlyid.Length;
                    for (int m = length9; m < (length9 + AnswerCommonlyLength); m++)
                    {
                        arrayList.Add(intAnswerCommonlyid[m - length9]);
                    }
                    length9 += AnswerCommonlyLength;
                }
                int AnswerHardLength = 0;
                int length10 = length9;
                if (int.Parse(ds.Tables[0].Rows[i]["AnswerHard"].ToString()) > 0)
                {
                    intAnswerHardid = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["AnswerHard"].ToString()), 4, 3);
                    AnswerHardLength = intAnswerHardid.Length;
                    for (int m = length10; m < (length10 + AnswerHardLength); m++)
                    {
                        arrayList.Add(intAnswerHardid[m - length10]);
                    }
                    length10 += AnswerHardLength;
                }
                int ClozeEasyLength = 0;
                int length11 = length10;
                if (int.Parse(ds.Tables[0].Rows[i]["ClozeEasy"].ToString()) > 0)
                {
                    intClozeEasyid = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["ClozeEasy"].ToString()), 5, 1);
                    ClozeEasyLength = intClozeEasyid.Length;
                    for (int m = length11; m < (length11 + ClozeEasyLength); m++)
                    {
                        arrayList.Add(intClozeEasyid[m - length11]);
                    }
                    length11 += ClozeEasyLength;
                }
                int ClozeCommonlyLength = 0;
                int length12 = length11;
                if (int.Parse(ds.Tables[0].Rows[i]["ClozeCommonly"].ToString()) > 0)
                {
                    intClozeCommonlyid = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["ClozeCommonly"].ToString()), 5, 2);
                    ClozeCommonlyLength = intClozeCommonlyid.Length;
                    for (int m = length12; m < (length12 + ClozeCommonlyLength); m++)
                    {
                        arrayList.Add(intClozeCommonlyid[m - length12]);
                    }
                    length12 += ClozeCommonlyLength;
                }
                int ClozeHardLength = 0;
                int length13 = length12;
                if (int.Parse(ds.Tables[0].Rows[i]["ClozeHard"].ToString()) > 0)
                {
                    intClozeHardid = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["ClozeHard"].ToString()), 5, 3);
                    ClozeHardLength = intClozeHardid.Length;
                    for (int m = length13; m < (length13 + ClozeHardLength); m++)
                    {
                        arrayList.Add(intClozeHardid[m - length13]);
                    }
                    length13 += ClozeHardLength;
                }
            }
            catch
            {
                // Any failure abandons the whole draw, including ids already collected for earlier
                // courses, and leaves ViewState["id"] unchanged.
                Js.InfoArtMsg(page, "试题读取失败，请重新读取！");
                return;
            }
        }
        string str = "";
        for (int i = 0; i < arrayList.Count; i++)
        {
            str += arrayList[i] + ",";
        }
        // The ids become one comma list, which is kept in ViewState["id"] for paging. An empty
        // list reaches BindData, which then reports that no counts are set.
        str = str.TrimEnd(new char[1] { ',' });
        this.ViewState["id"] = str;
        BindData(str);
        Js.InfoArtMsg(page, "重新生成试题成功！请检查试题，如果没有问题请点击【保存】按钮！", "succeed");
    }

    /// <summary>
    /// Shows the questions whose ids are in the list. The dataset is also put into Session["ds"],
    /// which btnSave_Click writes to storage, so saving persists whatever was last shown in this
    /// session.
    /// </summary>
    private void BindData(string strid)
    {
        if (strid == "")
        {
            Js.InfoArtMsg(page, "没有设置试题数量！");
            return;
        }
        string Typecommand = "";
        if (strid.Length > 0)
        {
            Typecommand = " and ThemaID in (" + strid + ")";
        }
        DataSet ds = ExemOptionsSettingBFL.Instance.GetSameQuestionDS(Typecommand);
        Session["ds"] = ds;
        myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
        // The pager's record count is the number of rows in the dataset, and the info text is
        // built from that count.
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + ((int)myAspNetPager.RecordCount).ToString() + "</font> 条记录";
        gvSameQuestion.DataSource = ds;
        gvSameQuestion.DataBind();
    }
    /// <summary>
    /// The pager counts pages from 1 and the grid from 0. Rebinding reads ViewState["id"], which
    /// is set when step four shows a set.
    /// </summary>
    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        this.gvSameQuestion.PageIndex = e.NewPageIndex - 1;
        this.myAspNetPager.CurrentPageIndex = e.NewPageIndex;
        BindData(this.ViewState["id"].ToString());
    }
    protected void gvSameQuestion_RowCommand(object sender, GridViewCommandEventArgs e)
    {

    }
    protected void gvSameQuestion_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            // An empty course cell means the question's course is gone. The row is relabelled and
            // delCourse is set to "yes", which makes btnSave_Click refuse to save.
            if (e.Row.Cells[0].Text == "&nbsp;")
            {
                e.Row.Cells[0].Text = "该课程已删除";
                this.ViewState["delCourse"] = "yes";
            }
            // Cells 1 and 2 hold numeric codes that become type and difficulty names. A
            // non-numeric cell makes Convert.ToInt32 throw during binding.
            e.Row.Cells[1].Text = GetType(Convert.ToInt32(e.Row.Cells[1].Text.Trim()));
            e.Row.Cells[2].Text = GetDifferent(Convert.ToInt32(e.Row.Cells[2].Text.Trim()));
        }
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // ViewState["delCourse"] is reset to "" each time step four opens, and set to "yes" during
        // row binding; it reads as empty when step four was opened without showing a set.
        if (Convert.ToString(this.ViewState["delCourse"]) == "yes")
        {
            Js.InfoArtMsg(page, "考试设置中存在停用的科目！不能生成考题！");
            return;
        }
        try
        {
            // The stored set for this exam and type 4 is deleted before the rows are written
            // again. If the delete fails, a message is shown but the inserts still run.
            ExemOptionsSettingBFL.Instance.DeleteSameQuestion(int.Parse(this.ViewState["examid"].ToString()), 4);
        }
        catch
        {
            Js.InfoArtMsg(page, "读取失败！");
        }
        try
        {
            // If Session["ds"] is missing or of another type, the exception is caught and the
            // failure message is shown, after the delete above has already run.
            DataSet ds = (DataSet)Session["ds"];
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                SameQuestion sameQuestion = new SameQuestion();
                sameQuestion.ExamNameID = int.Parse(this.ViewState["examid"].ToString());
                sameQuestion.CourseID = int.Parse(ds.Tables[0].Rows[i]["CourseID"].ToString());
                sameQuestion.ThemaID = int.Parse(ds.Tables[0].Rows[i]["ThemaID"].ToString());
                sameQuestion.Type = 4;
                try
                {
                    // One failed insert shows a message and the loop continues, so the overall
                    // success message can still appear after partial failures.
                    ExemOptionsSettingBFL.Instance.AddSameQuestion(sameQuestion);
                }
                catch
                {
                    Js.InfoArtMsg(page, "新增失败！");
                }
            }
            Js.InfoArtMsg(page, "保存题目成功!", "succeed");
        }
        catch
        {
            Js.InfoArtMsg(page, "保存题目失败!");
        }
    }
    protected void btnSecond_Click(object sender, EventArgs e)
    {
        // Draws a new random set, replacing the list in ViewState["id"] and Session["ds"].
        GetQuestion();
    }
    protected void ddlGetType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Same visibility rule as RequestBindData. The change applies only to the UI until the
        // base record is saved again.
        if (ddlGetType.SelectedValue == "2")
        {
            btnGetQuestion.Visible = true;
            ibtnFour.Visible = true;
        }
        else
        {
            btnGetQuestion.Visible = false;
            ibtnFour.Visible = false;
        }
        Js.InfoArtMsg(page, "您修改了试题生成方式，请在进行下一步操作前点击页面下方的【保存考试信息】按钮。");
    }
    #endregion
    protected void btnEnd_Click(object sender, ImageClickEventArgs e)
    {
        // Final gate, checked in order. First, the question bank must have enough questions for
        // every course row, and this runs before the exam-id check.
        if (!JudgmentExamNumber())
        {
            Js.InfoArtMsg(page, "题库中该科目题目数量不足，将无法进行考试！请重新设置！");
            return;
        }
        int RadioScore = 0;
        int CheckScore = 0;
        int OptionsScore = 0;
        int AnswersScore = 0;
        int ClozeScore = 0;
        if (int.Parse(this.ViewState["examid"].ToString()) == 0)
        {
            Js.InfoArtMsg(page, "请添加考试基本信息！");
            return;
        }
        if (ddlGetType.SelectedValue == "2")
        {
            //统一试题考试验证是否把试题下发到每个科目中
            int num = ExemOptionsSettingBFL.Instance.FindOneTypeQuestion(int.Parse(this.ViewState["examid"].ToString()), 4);
            // A fixed-set exam needs stored type-4 questions before it can be finished.
            if (num <= 0)
            {
                Js.InfoArtMsg(page, "该考试是统一试题考试！您没有生成试题！");
                return;
            }
        }
        if (ddlSetMarkType.SelectedValue == "2")
        {
            DataSet ds = ExemOptionsSettingBFL.Instance.GetExamQuestionMarkDateSet(int.Parse(this.ViewState["examid"].ToString()), 4);
            // Score type "2" needs a stored mark set, and its five scores feed the 100-point check
            // below.
            if (ds.Tables[0].Rows.Count > 0)
            {
                RadioScore = int.Parse(ds.Tables[0].Rows[0]["Radio"].ToString());
                CheckScore = int.Parse(ds.Tables[0].Rows[0]["Check"].ToString());
                OptionsScore = int.Parse(ds.Tables[0].Rows[0]["Options"].ToString());
                AnswersScore = int.Parse(ds.Tables[0].Rows[0]["Answer"].ToString());
                ClozeScore = int.Parse(ds.Tables[0].Rows[0]["Cloze"].ToString());
            }
            else
            {
                Js.InfoArtMsg(page, "没有设置分数！");
                return;
            }
        }
        // With score type "1", any stored type-4 mark set for the exam is deleted.
        if (ddlSetMarkType.SelectedValue == "1")
        {
            //验证试题的考试分数记录，如果有进行清空
            ExemOptionsSettingBFL.Instance.DeleteSameMarkSet(int.Parse(this.ViewState["examid"].ToString()), 4);
        }
        DataSet dsP = ExemOptionsSettingBFL.Instance.SelectAloneExamSetNumber(int.Parse(this.ViewState["examid"].ToString()));
        DataSet dsAll = ExemOptionsSettingBFL.Instance.SelectAloneExamSetNum(int.Parse(this.ViewState["examid"].ToString()));
        // Exam totals and allocated sums are compared as strings, so a blank sum from a type with
        // no course rows does not equal "0". For example, totals 20 and allocation 20 match and
        // the checks go on.
        if (dsAll.Tables[0].Rows[0]["RadioButtons"].ToString() != dsP.Tables[0].Rows[0]["radiobuttons"].ToString())
        {
            Js.InfoArtMsg(page, "该考试设置的【单选题】数不等于已设考题的【单选题】数！");
            return;
        }
        if (dsAll.Tables[0].Rows[0]["CheckBoxs"].ToString() != dsP.Tables[0].Rows[0]["checkboxs"].ToString())
        {
            Js.InfoArtMsg(page, "该考试设置的【多选题】数不等于已设考题的【多选题】数！");
            return;
        }
        if (dsAll.Tables[0].Rows[0]["Opinions"].ToString() != dsP.Tables[0].Rows[0]["opinions"].ToString())
        {
            Js.InfoArtMsg(page, "该考试设置的【判断题】数不等于已设考题的【判断题】数！");
            return;
        }
        if (dsAll.Tables[0].Rows[0]["Answer"].ToString() != dsP.Tables[0].Rows[0]["Answer"].ToString())
        {
            Js.InfoArtMsg(page, "该考试设置的【问答题】数不等于已设考题的【问答题】数！");
            return;
        }
        if (dsAll.Tables[0].Rows[0]["Cloze"].ToString() != dsP.Tables[0].Rows[0]["Cloze"].ToString())
        {
            Js.InfoArtMsg(page, "该考试设置的【填空题】数不等于已设考题的【填空题】数！");
            return;
        }
        // The same weighted sum as btnAddMarkSet_Click, this time using the stored scores and the
        // exam's own totals, so a score set saved against different counts is caught here.
        if (ddlSetMarkType.SelectedValue == "2" &&
            (RadioScore * int.Parse(dsAll.Tables[0].Rows[0]["RadioButtons"].ToString())
            + CheckScore * int.Parse(dsAll.Tables[0].Rows[0]["CheckBoxs"].ToString())
            + OptionsScore * int.Parse(dsAll.Tables[0].Rows[0]["Opinions"].ToString())
            + AnswersScore * int.Parse(dsAll.Tables[0].Rows[0]["Answer"].ToString())
            + ClozeScore * int.Parse(dsAll.Tables[0].Rows[0]["Cloze"].ToString())) != 100)
        {
            Js.InfoArtMsg(page, "各题考试分数设置不等于100，请重新设计！");
            return;
        }
        if (ddlGetType.SelectedValue == "2")
        {
            //验证考试生成试题数是否等于已设考题数
            DataSet dsType = ExemOptionsSettingBFL.Instance.SelectExamGetNumber(int.Parse(this.ViewState["examid"].ToString()), 4);
            if (dsAll.Tables[0].Rows[0]["RadioButtons"].ToString() != dsType.Tables[0].Rows[0][0].ToString())
            {
                Js.InfoArtMsg(page, "该考试生成的【单选题】数不等于已设考题的【单选题】数！");
                return;
            }
            if (dsAll.Tables[0].Rows[0]["CheckBoxs"].ToString() != dsType.Tables[0].Rows[1][0].ToString())
            {
                Js.InfoArtMsg(page, "该考试生成的【多选题】数不等于已设考题的【多选题数】！");
                return;
            }
            if (dsAll.Tables[0].Rows[0]["Opinions"].ToString() != dsType.Tables[0].Rows[2][0].ToString())
            {
                Js.InfoArtMsg(page, "该考试生成的【判断题】数不等于已设考题的【判断题】数！");
                return;
            }
            if (dsAll.Tables[0].Rows[0]["Answer"].ToString() != dsType.Tables[0].Rows[3][0].ToString())
            {
                Js.InfoArtMsg(page, "该考试生成的【问答题】数不等于已设考题的【问答题】数！");
                return;
            }
            if (dsAll.Tables[0].Rows[0]["Cloze"].ToString() != dsType.Tables[0].Rows[4][0].ToString())
            {
                Js.InfoArtMsg(page, "该考试生成的【填空题】数不等于已设考题的【填空题】数！");
                return;
            }
        }      
        ExamID = int.Parse(this.ViewState["examid"].ToString());
        // The exam is flagged with 1 before notices are handled. A notice failure is swallowed,
        // and the success message still shows.
        ExemOptionsSettingBFL.Instance.StopAloneExam(ExamID, 1);
		   try
        {
            if (Request.QueryString["id"] != null)
            {
                // When editing an exam, existing notices are updated only if the name or start
                // time differs from the values remembered in Page_Load. The remembered values are
                // then refreshed so the update is not repeated.
                if (ViewState["sname"] != null && ViewState["stime"] != null && (ViewState["sname"].ToString() != txtName.Text || ViewState["stime"].ToString() != txtStratTime.Value))
                {
                    SMessageBFL.Instance.UpdateExamSMessage(txtStratTime.Value, txtName.Text, ViewState["examid"].ToString());
                    ViewState["sname"] = txtName.Text;
                    ViewState["stime"] = txtStratTime.Value;
                }
            }
            else
            {
                IList<AloneExamUsers> exam_aloneexamusers = new List<AloneExamUsers>();
                IList<AloneExamUsers> allusers = new List<AloneExamUsers>();
                string studentsid = "";
                // When creating an exam, the checked rows of gvUser are collected into one
                // comma-separated recipient list. No notice is sent when nothing is checked.
                foreach (GridViewRow gvRows in this.gvUser.Rows)
                {
                    AloneExamUsers allUsers = new AloneExamUsers();
                    allUsers.UserID = this.gvUser.DataKeys[gvRows.RowIndex].Value.ToString();
                    allusers.Add(allUsers);
                    CheckBox chk = (CheckBox)gvRows.FindControl("chkSel");
                    if (chk.Checked)
                    {
                        AloneExamUsers aloneExamUsers = new AloneExamUsers();
                        if (gvRows.RowType == DataControlRowType.DataRow)
                        {
                            aloneExamUsers.UserID = this.gvUser.DataKeys[gvRows.RowIndex].Value.ToString();
                            exam_aloneexamusers.Add(aloneExamUsers);
                            studentsid += aloneExamUsers.UserID + ",";
                        }
                    }
                }
                studentsid = studentsid.Trim(',');
                if (studentsid != "")
                {
                    SMessage Smessage = new SMessage();
                    // The notice stores the exam id in URLText2 and the start-time text in URL2,
                    // next to the exam name as its title.
                    Smessage.SenderID = "sys";
                    Smessage.RecID = studentsid;
                    Smessage.Comefrom = 4;
                    Smessage.Title = txtName.Text.Trim();
                    Smessage.SMSState = "0";
                    Smessage.URLText2 = this.ViewState["examid"].ToString();
                    Smessage.ReadState = 0;
                    Smessage.URL2 = txtStratTime.Value;
                    Smessage.LastWriteTime = DateTime.Now;
                    ExemOptionsSettingBFL.Instance.AddByFilterSMessage(Smessage);
                }
            }
        }
        catch { }
        Js.InfoArtMsg(page, "保存成功！", "succeed");
    }
    #region  考试人员
    protected void gvUser_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            // Once an exam id exists, each bound user row is checked if that user is already
            // linked to the exam. This costs one lookup per row.
            if (this.ViewState["examid"].ToString() != "0")
            {
                CheckBox chk = (CheckBox)e.Row.FindControl("chkSel");
                int result = AchievementBFL.Instance.SelectUserAloneExam(this.gvUser.DataKeys[e.Row.RowIndex].Value.ToString(), int.Parse(this.ViewState["examid"].ToString()));
                if (result > 0)
                {
                    chk.Checked = true;
                }
            }
        }
    }
    /// <summary>
    /// Saves every user listed in gvUser as an examinee, whether or not the row is checked, and
    /// shows no message when it succeeds.
    /// </summary>
    protected void btnUser_Click(object sender, EventArgs e)
    {
        if (this.ViewState["examid"].ToString() == "0")
        {
            Js.InfoArtMsg(page, "没有添加考试设置，请先添加考试设置！");
            return;
        }
        if (gvUser.Rows.Count <= 0)
        {
            Js.InfoArtMsg(page, "没有符合条件的人员！");
            return;
        }
        try
        {
            IList<AloneExamUsers> examuser = new List<AloneExamUsers>();
            string studentsid = "";
            foreach (GridViewRow gvRows in this.gvUser.Rows)
            {
                AloneExamUsers allUsers = new AloneExamUsers();
                allUsers.UserID = this.gvUser.DataKeys[gvRows.RowIndex].Value.ToString();
                examuser.Add(allUsers);
                studentsid += allUsers.UserID + ",";
            }
            ExemOptionsSettingBFL.Instance.SaveAloneExamUser(int.Parse(this.ViewState["examid"].ToString()), examuser);
        }
        catch
        {
            Js.InfoArtMsg(page, "保存失败！");
        }
    }
    private void InitData()
    {
    }
    /// <summary>
    /// 将list<T>转化为dataset类型
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="list"></param>
    /// <returns></returns>
    public static DataSet ConvertToDataSet<T>(IList<T> list)
    {
        if (list == null || list.Count <= 0)
        {
            return null;
        }
        DataSet ds = new DataSet();
        DataTable dt = new DataTable(typeof(T).Name);
        DataColumn dc = null;
        DataRow dr = null;
        System.Reflection.PropertyInfo[] pi = typeof(T).GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
        foreach (T item in list)
        {
            if (item == null)
                continue;
            dr = dt.NewRow();
            for (int i = 0, j = pi.Length; i < j; i++)
            {
                System.Reflection.PropertyInfo pInfo = pi[i];
                string name = pInfo.Name;
                if (dt.Columns[name] == null)
                {
                    dc = new DataColumn(name);
                    dt.Columns.Add(dc);
                }
                dr[name] = pInfo.GetValue(item, null);
            }
            dt.Rows.Add(dr);
        }
        ds.Tables.Add(dt);
        return ds;
    }
    protected void ddlDepartment_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Rebuilds the user grid from the stored selection conditions and then saves all listed users
    /// through btnUser_Click. This button is the one hidden with CSS in Page_Load.
    /// </summary>
    protected void btnBindData_Click(object sender, EventArgs e)
    {
        this.BindSelectUser();
        btnUser_Click(this, null);
    }
    #endregion

    private void BindUser()
    {

    }
    /// <summary>
    /// Opens the examinee panel and fills it from the stored selection conditions.
    /// </summary>
    protected void btnAddUsers_Click(object sender, EventArgs e)
    {
        PanelStepOne.Visible = false;
        PanelStepTwo.Visible = false;
        PanelStepThree.Visible = false;
        PanelStepFour.Visible = false;
        PanelAddCourse.Visible = false;
        PanelAddUser.Visible = true;
        BindSelectUser();
    }
    /// <summary>
    /// 验证科目下题量是否满足考题设置要求
    /// </summary>
    /// <returns></returns>
    public bool JudgmentExamNumber()
    {
        // For each course row, the fifteen bank counts from FindExamNum, in the same row order as
        // FindNumber, are compared with the required counts. One shortage in any course returns
        // false. For example, 3 easy single-choice in the bank against 5 required fails. With no
        // course rows the result is true.
        DataSet ds = ExemOptionsSettingBFL.Instance.SelectAloneExamCourse(int.Parse(ViewState["examid"].ToString()));
        if (ds.Tables[0].Rows.Count > 0)
        {
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                DataSet dsA = AchievementBFL.Instance.FindExamNum(int.Parse(ds.Tables[0].Rows[i]["CourseID"].ToString()));
                int num1 = 0;
                //单选
                if (int.Parse(dsA.Tables[0].Rows[0][0].ToString()) < int.Parse(ds.Tables[0].Rows[i]["RadioEasy"].ToString()))
                {
                    num1++;
                }
                if (int.Parse(dsA.Tables[0].Rows[1][0].ToString()) < int.Parse(ds.Tables[0].Rows[i]["RadioCommonly"].ToString()))
                {
                    num1++;
                }
                if (int.Parse(dsA.Tables[0].Rows[2][0].ToString()) < int.Parse(ds.Tables[0].Rows[i]["RadioHard"].ToString()))
                {
                    num1++;
                }
                //多选
                if (int.Parse(dsA.Tables[0].Rows[3][0].ToString()) < int.Parse(ds.Tables[0].Rows[i]["CheckEasy"].ToString()))
                {
                    num1++;
                }
                if (int.Parse(dsA.Tables[0].Rows[4][0].ToString()) < int.Parse(ds.Tables[0].Rows[i]["CheckCommonly"].ToString()))
                {
                    num1++;
                }
                if (int.Parse(dsA.Tables[0].Rows[5][0].ToString()) < int.Parse(ds.Tables[0].Rows[i]["CheckHard"].ToString()))
                {
                    num1++;
                }
                //判断
                if (int.Parse(dsA.Tables[0].Rows[6][0].ToString()) < int.Parse(ds.Tables[0].Rows[i]["OpinionsEasy"].ToString()))
                {
                    num1++;
                }
                if (int.Parse(dsA.Tables[0].Rows[7][0].ToString()) < int.Parse(ds.Tables[0].Rows[i]["OpinionsCommonly"].ToString()))
                {
                    num1++;
                }
                if (int.Parse(dsA.Tables[0].Rows[8][0].ToString()) < int.Parse(ds.Tables[0].Rows[i]["OpinionsHard"].ToString()))
                {
                    num1++;
                }
                //简答
                if (int.Parse(dsA.Tables[0].Rows[9][0].ToString()) < int.Parse(ds.Tables[0].Rows[i]["AnswerEasy"].ToString()))
                {
                    num1++;
                }
                if (int.Parse(dsA.Tables[0].Rows[10][0].ToString()) < int.Parse(ds.Tables[0].Rows[i]["AnswerCommonly"].ToString()))
                {
                    num1++;
                }
                if (int.Parse(dsA.Tables[0].Rows[11][0].ToString()) < int.Parse(ds.Tables[0].Rows[i]["AnswerHard"].ToString()))
                {
                    num1++;
                }
                //填空
                if (int.Parse(dsA.Tables[0].Rows[12][0].ToString()) < int.Parse(ds.Tables[0].Rows[i]["ClozeEasy"].ToString()))
                {
                    num1++;
                }
                if (int.Parse(dsA.Tables[0].Rows[13][0].ToString()) < int.Parse(ds.Tables[0].Rows[i]["ClozeCommonly"].ToString()))
                {
                    num1++;
                }
                if (int.Parse(dsA.Tables[0].Rows[14][0].ToString()) < int.Parse(ds.Tables[0].Rows[i]["ClozeHard"].ToString()))
                {
                    num1++;
                }
                if (num1 > 0)
                {
                    return false;
                }
            }
        }
        return true;
    }

    protected void btnSelectExamUser_Click(object sender, EventArgs e)
    {
        // A missing id does nothing, and an id of 0 explains that the base record must be saved
        // before examinees can be chosen.
        if (this.ViewState["examid"] == null)
            return;
        if (this.ViewState["examid"].ToString() == "0")
        {
            Js.InfoArtMsg(page, "还没有保存考试基本信息！不能添加考试人员！");
            return;
        }
        // Opens the user picker by calling the client function showWindow with type=3 and the exam
        // id. BindSelectUser later reads the conditions stored under the same type and exam id.
        string strUrl = "../UserControls/ChooseUserQuery.aspx?type=3&comeid=" + this.ViewState["examid"].ToString();
        Js.RegisterStartupScript(page, "showWindow('" + strUrl + "');");
    }

    private void BindSelectUser()
    {
        if (this.ViewState["examid"] == null)
            return;
        if (this.ViewState["examid"].ToString() == "0")
        {
            Js.InfoArtMsg(page, "还没有保存考试基本信息！");
            return;
        }
        // Conditions whose type equals the bottom node's id are treated as organization ids. Types
        // "4" and "5" go to the class and user lists. Each list is joined with commas, and its
        // trailing comma is trimmed before the query.
        OrganizationType org = client.GetBottomNode();
        if (org == null)
        {
            Js.InfoArtMsg(page, "底层机构没有设置！请先设置！");
            return;
        }
        string upOrgid = org.ID;
        DataTable dt = PlanBFL.Instance.GetQueryCondition(" and type=3 and ComeFromCon=" + this.ViewState["examid"].ToString());
        string org1 = "";
        string cla1 = "";
        string user1 = "";
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            if (dt.Rows[i]["ConditionType"].ToString() == upOrgid)
            {
                org1 += dt.Rows[i]["ConditionValue"] + ",";
            }
            if (dt.Rows[i]["ConditionType"].ToString() == "4")
            {
                cla1 += dt.Rows[i]["ConditionValue"] + ",";
            }
            if (dt.Rows[i]["ConditionType"].ToString() == "5")
            {
                user1 += dt.Rows[i]["ConditionValue"] + ",";
            }
        }
        IList<User> users = client.GetUserByPosition(org.ID, org1.TrimEnd(','), user1.TrimEnd(','), cla1.TrimEnd(','));
        // With no stored conditions, the result of the lookup is replaced by null, so the grid
        // renders with no rows.
        if (dt.Rows.Count == 0)
        {
            users = null;
        }
        gvUser.DataSource = users;
        gvUser.DataBind();
    }
    protected void btnReCheck_Click(object sender, EventArgs e)
    {
        // Saves the base form first. If that save fails, baseSaved stays false and nothing is
        // synchronized.
        this.btnAddBase_Click(this, null);
        if (!baseSaved)
        {
            return;
        }
        try
        {
            // Synchronization runs only for a pass mark from 0 to 100, but the success message and
            // log entry are written either way. An empty pass mark, accepted as 0 by
            // btnAddBase_Click, makes int.Parse throw here, so the failure message shows instead.
            if (int.Parse(txtPassMark.Text) >= 0 && int.Parse(txtPassMark.Text) <= 100)
            {
                AchievementBFL.Instance.SynchronizationUserExam(int.Parse(ViewState["examid"].ToString()), int.Parse(txtPassMark.Text));
            }
            Js.InfoArtMsg(page, "同步学员考试成功！", "succeed");
            LogOperate logOperate = new LogOperate();
            logOperate.UserId = userid;
            logOperate.OperateName = "单独考试【" + txtName.Text + "】同步学员考试结果";
            logOperate.ObjectName = "单独考试";
            logOperate.OperateResult = "";
            logOperate.OperateDateTime = DateTime.Now;
            logOperate.OperateModule = "";
            logOperate.OperateFunction = "";
            logOperate.OperateSubSys = "";
            logOperate.OperateDetail = "及格分数改为" + txtPassMark.Text;
            LogOperateBFL.Instance.AddLogOperate(logOperate);
        }
        catch
        {
            Js.InfoArtMsg(page, "同步学员考试失败！");
        }
    }
    protected void btnReturnFromTi_Click(object sender, EventArgs e)
    {
        // Returns to step two by reusing its handler, which also rebinds the course grid.
        ibtnStepTwo_Click(this, null);
    }
}

/*
 * Runs a four-step exam setup wizard inside a user control. Step one saves an exam's basic
 * settings and its question total for each type. Step two splits those totals across subjects by
 * difficulty, step three sets a score for each question type, and step four draws one shared
 * question set when the generation mode is "2". The current exam id is kept in ViewState["examid"]
 * across postbacks, where 0 means nothing is saved yet, and almost every handler reads it. Labels
 * filled by ShowExamSetMessage and FindNumber serve as the limits that btnAdd_Click checks
 * against, so they must be filled before a subject split is saved. Generated question ids pass
 * through ViewState["id"] and Session["ds"] until btnSave_Click stores them, and btnEnd_Click
 * checks the saved parts against the exam totals before calling StopPlanExam with 1.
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
using LMS.Model;
using System.Collections.Generic;

using SMART.Web.Tool;


using LMS.BFL;

using Winsteps.Validator;

/// <summary>
/// 规划管理-设置试卷
/// </summary>
public partial class UserControls_SetPlanExam : System.Web.UI.UserControl
{
    /// <summary>
    /// 考试名称Id
    /// </summary>
    private int examid;
  

    #region 定义委托
    /// <summary>
    /// Subscribers attached through FinishPlanExamSetEvent. The event is raised only by
    /// btnAddBase_Click, after a new exam record is created, and it passes the new exam id as a
    /// string.
    /// </summary>
    private FinishPlanExamSetHandler finishPlanExamSet;
    public event FinishPlanExamSetHandler FinishPlanExamSetEvent
    {
        add { finishPlanExamSet += value; }
        remove { finishPlanExamSet -= value; }
    }
    #endregion

    /// <summary>
    /// The Page that every Js and js message call in this control is given. It is exposed through
    /// the property named Count, so the host must assign it before any handler that shows a message
    /// runs.
    /// </summary>
    private System.Web.UI.Page page;
    /// <summary>
    /// Page
    /// </summary>
    public System.Web.UI.Page Count
    {
        get { return page; }
        set { page = value; }
    }
    /// <summary>
    /// 设置试卷Id
    /// </summary>
    public int ExamID
    {
        // The field behind this property lives only for the current request. Page_Load and
        // RequestBindData copy a nonzero value into ViewState["examid"], and the event handlers
        // read that ViewState copy, so setting ExamID on a later postback has no effect until
        // RequestBindData is called.
        get { return examid; }
        set { examid = value; }
    }
    /// <summary>
    /// 设置试卷
    /// </summary>
    protected void ibrnStepOne_Click(object sender, ImageClickEventArgs e)
    {
        // Each step handler hides all five panels except one, so exactly one part of the wizard
        // shows after any step click.
        PanelStepOne.Visible = true;
        PanelStepTwo.Visible = false;
        PanelStepThree.Visible = false;
        PanelStepFour.Visible = false;
        PanelAddCourse.Visible = false;
        // Refreshes lblRadio through lblCloze, the counts already assigned to subjects.
        // btnAddBase_Click compares against these labels when an existing exam is edited.
        ShowPlanExamSet();//显示考试设置基本信息
    }
    /// <summary>
    /// 题库设置
    /// </summary>
    protected void ibtnStepTwo_Click(object sender, ImageClickEventArgs e)
    {
        PanelStepOne.Visible = false;
        PanelStepTwo.Visible = true;
        PanelStepThree.Visible = false;
        PanelStepFour.Visible = false;
        PanelAddCourse.Visible = false;

        // Rebinds the subject split grid from the database on every visit to this step, so splits
        // added or deleted in earlier steps appear.
        BindCourseDate();

        // If a course id is stored in ViewState, it is copied back into the hidden field, the same
        // field that the subject dropdown and the grid's modify command also write.
        if (this.ViewState["Courseid"] != null)
        {
            hidden.Value = this.ViewState["Courseid"].ToString();
        }
    }
    protected void ddlSetMarkType_SelectedIndexChanged(object sender, EventArgs e)
    {

        // A mark type of "2" shows the step three buttons. Any other value hides them, so per-type
        // scores can only be reached in that mode. RequestBindData applies the same rule when it
        // loads a saved exam.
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
    /// 自定义分数
    /// </summary>
    protected void ibrnStepOne0_Click(object sender, ImageClickEventArgs e)
    {
        // Opens the score step. The counts copied below are the multipliers that
        // btnAddMarkSet_Click uses for its 100 point check.
        PanelStepOne.Visible = false;
        PanelStepTwo.Visible = false;
        PanelStepThree.Visible = true;
        PanelStepFour.Visible = false;
        PanelAddCourse.Visible = false;

        // These copies come from the step one text boxes as they are now, not from the database.
        // Opening this step before the counts are saved still uses whatever is typed there.
        txtNum1.Text = txtRadioNumber.Text.Trim();
        txtNum2.Text = txtCheckNumber.Text.Trim();
        txtNum3.Text = txtOptionsNumber.Text.Trim();
        txtNum4.Text = txtAnswerNumber.Text.Trim();
        txtNum5.Text = txtClozeNumber.Text.Trim();
    }
    /// <summary>
    /// 生成试卷
    /// </summary>
    protected void ibrnStepOne1_Click(object sender, ImageClickEventArgs e)
    {
        // Shows step four only. It does not draw questions; btnGetQuestion_Click does that.
        PanelStepOne.Visible = false;
        PanelStepTwo.Visible = false;
        PanelStepThree.Visible = false;
        PanelStepFour.Visible = true;

        PanelAddCourse.Visible = false;
    }
    protected void Page_Load(object sender, EventArgs e)
    { 
        // Runs the client script CheckSelect before the delete postback. Returning false from that
        // script cancels the click.
        this.btnDel.Attributes.Add("onclick", "return CheckSelect()");
         
        // The total box for each type is marked readonly on the client on every request. Only the
        // easy, common and hard boxes are typed, and btnAdd_Click checks that they add up to these
        // totals.
        txtRadioButtons.Attributes.Add("readonly", "true");
        txtCheckBoxs.Attributes.Add("readonly", "true");
        txtOpinions.Attributes.Add("readonly", "true");
        txtAnswer.Attributes.Add("readonly", "true");
        txtCloze.Attributes.Add("readonly", "true");
        // Everything below runs on the first load only. After that, the dropdown items and
        // ViewState keys are restored by view state.
        if (!IsPostBack)
        {
            // Sets up the client validator with a CloseTime of 10000.
            WinVal winVall = new WinVal();
            winVall.CloseTime = 10000;
            winVall.SetValidator();

            // Builds the subject dropdown. A course from the State=1 list is added only if
            // GetExamQuestionList returns at least one question for it, so courses with an empty
            // question bank never appear.
            DataSet ds = ExamQuestionBFL.Instance.GetCourseID("State=1");

            System.Data.DataTable dt = new DataTable(); //创建dt表
            dt.Columns.Add("courseid");
            dt.Columns.Add("Name");
            dt.Columns.Add("state");

            // This makes one question list query for each course row, so the work on first load
            // grows with the number of active courses.
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                DataRow newrow = dt.NewRow();

                IList<ExamQuestion> examQus = ExamQuestionBFL.Instance.GetExamQuestionList(" and a.state=1 and a.courseid=" + ds.Tables[0].Rows[i]["CourseID"].ToString() + "");


                // The new row is added to dt only inside this branch. A row created for a course
                // with no questions is dropped.
                if (examQus.Count > 0)
                {

                    newrow["courseid"] = ds.Tables[0].Rows[i]["courseid"].ToString();
                    newrow["Name"] = ds.Tables[0].Rows[i]["Name"].ToString();
                    newrow["state"] = ds.Tables[0].Rows[i]["state"].ToString();
                    dt.Rows.Add(newrow);

                }


            }

            // Item values are course ids. Other handlers parse SelectedValue with int.Parse and
            // pass it on as a course id.
            ddlSubject.DataSource = dt;
            ddlSubject.DataValueField = "CourseID";
            ddlSubject.DataTextField = "Name";
            ddlSubject.DataBind();
            // Add = null means the next subject save inserts a new split, and examid "0" means no
            // exam is saved yet. Readers always go through ToString and int.Parse, so the string
            // "0" and an int 0 are read the same way.
            this.ViewState["Add"] = null;
            this.ViewState["examid"] = "0";
            this.ViewState["flag"] = null;
            // A nonzero ExamID set before this first load puts the control into edit mode. The
            // saved settings are loaded and the assigned counts filled in.
            if (examid != 0)
            {
                this.ViewState["examid"] = examid;
                RequestBindData(); //绑定数据
                ShowPlanExamSet();
            }

        }

    }
    /// <summary>
    /// 设置试卷基本信息
    /// </summary>
    protected void btnAddBase_Click(object sender, EventArgs e)
    {
      
            // Saves step one, either inserting a new exam or updating the current one, depending
            // on ViewState["examid"].
            string name = txtName.Text.Trim();
            // The five type counts are parsed without a blank check. The pass mark, time and
            // re-exam count below are parsed only when non-blank and otherwise stay 0.
            int examRadioButtons = int.Parse(txtRadioNumber.Text);
            int examCheckBoxs = int.Parse(txtCheckNumber.Text);
            int examOpinions = int.Parse(txtOptionsNumber.Text);
            int examAnswer = int.Parse(txtAnswerNumber.Text);
            int examCloze = int.Parse(txtClozeNumber.Text.Trim());
            // Exam type and Exercise are always sent as 0 from this method. AnswerShow is 1 only
            // when the Yes radio button is checked.
            int PassMark = 0;
            int setType = int.Parse(ddlSetMarkType.SelectedValue);
            int getType = int.Parse(ddlGetType.SelectedValue);
            int retry = int.Parse(ddlType.SelectedValue);
            int Exam = 0;
            if (txtReExam.Text != "")
            {
                Exam = int.Parse(txtReExam.Text.Trim());
            }
            int AnswerShow = 0;
            if (rbtnYes.Checked)
            {
                AnswerShow = 1;
            }
            int Exercise = 0;
            if (txtPassMark.Text != "")
            {
                PassMark = int.Parse(txtPassMark.Text.Trim());
            }
            int examTime = 0;
            if (txtTime.Text.Trim() != "")
            {
                examTime = int.Parse(txtTime.Text.Trim());
            }
            // A blank name stops the save with a message, and nothing is written.
            if (name == "")
            {

                js.MessageBox(page, "考试名称不能为空！");
                
            }
            else if (int.Parse(ViewState["examid"].ToString()) == 0)
            {
                // Insert path: ExamID is left unset on the object, and AddPlanExamSet's return
                // value becomes the new id.
                PlanExamSet ples = new PlanExamSet();
                ples.ExamName = name;
                ples.ExamType = 0;
                ples.ExamTime =examTime;
                ples.PassMark = PassMark;
                ples.SetMarkType = setType;
                ples.SetType = getType;
                ples.Answer = examAnswer;
                ples.CheckBoxs = examCheckBoxs;
                ples.RadioButtons = examRadioButtons;
                ples.Opinions = examOpinions;
                ples.Cloze = examCloze;
                ples.IsCanRetry = retry;
                ples.ReExam = Exam;
                ples.ShowAnswer = AnswerShow;
                ples.Exercise = Exercise;
                // A name that already exists cancels the insert. If the lookup itself throws, the
                // exception is ignored and the insert goes ahead.
                try
                {
                    int NumSelect = ExemOptionsSettingBFL.Instance.SelectPlanExam(name);
                    if (NumSelect > 0)
                    {
                        Js.InfoArtMsg(page, "该考试名称已经存在，请修改考试名称！");
                        return;
                    }
                }
                catch { }
                try
                {
                    // The returned id is stored before the event is raised, so subscribers and all
                    // later handlers in this request see the new exam. If adding throws, the id
                    // stays 0 and no event fires.
                    this.ViewState["examid"] = ExemOptionsSettingBFL.Instance.AddPlanExamSet(ples);
                    if (finishPlanExamSet != null) finishPlanExamSet(this, this.ViewState["examid"].ToString());
                    Js.InfoArtMsg(page, "新增成功！");
                }
                catch
                {
                    Js.InfoArtMsg(page, "新增失败！");
                }
            }
            else
            {

                // Update path: same fields as the insert, plus the existing id from ViewState.
                PlanExamSet ples = new PlanExamSet();
                ples.ExamID = int.Parse(this.ViewState["examid"].ToString());
                ples.ExamName = name;
                ples.ExamType = 0;
                ples.ExamTime = examTime;
                ples.PassMark = PassMark;
                ples.SetMarkType = setType;
                ples.SetType = getType;
                ples.Answer = examAnswer;
                ples.CheckBoxs = examCheckBoxs;
                ples.RadioButtons = examRadioButtons;
                ples.Opinions = examOpinions;
                ples.Cloze = examCloze;
                ples.IsCanRetry = retry;
                ples.ReExam = Exam;
                ples.ShowAnswer = AnswerShow;
                ples.Exercise = Exercise;
                // A type total may not drop below the count already split across subjects, which
                // ShowPlanExamSet put into lblRadio through lblCloze. For example, with 10 single
                // choice questions assigned, entering 8 is refused. The first failing type
                // returns, and the update is not sent.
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

                // Reached only when all five totals still cover their assigned counts.
                try
                {
                    ExemOptionsSettingBFL.Instance.UpdatePlanExamSet(ples);
                    Js.InfoArtMsg(page, "修改成功！");

                }
                catch
                {
                    Js.InfoArtMsg(page, "修改失败！");
                }
            }
       

    }
    /// <summary>
    /// 读取考试基本信息
    /// </summary>
    public void RequestBindData()
    {
        // A zero exam id resets ViewState to 0 and zeroes the subject split boxes, so the control
        // is left in new-exam state without any database read.
        if (examid != 0)
        {
            this.ViewState["examid"] = examid;
        }
        else
        {
            this.ViewState["examid"] = 0;
            ClearTxt();
            return;
        }
        // Loads the saved exam and also keeps the object in ViewState["planexamset"]. A null
        // result leaves the fields untouched and shows a lookup failure message.
        PlanExamSet ples = ExemOptionsSettingBFL.Instance.GetPlanExamSet(int.Parse(this.ViewState["examid"].ToString()));
        this.ViewState["planexamset"] = ples;
        if (ples != null)
        {
            txtName.Text = ples.ExamName;
            ddlGetType.SelectedValue = ples.SetType.ToString();
            ddlSetMarkType.SelectedValue = ples.SetMarkType.ToString();
            txtPassMark.Text = ples.PassMark.ToString();
            txtTime.Text = ples.ExamTime.ToString();
            txtRadioNumber.Text = ples.RadioButtons.ToString();
            txtCheckNumber.Text = ples.CheckBoxs.ToString();
            txtOptionsNumber.Text = ples.Opinions.ToString();
            txtAnswerNumber.Text = ples.Answer.ToString();
            txtClozeNumber.Text = ples.Cloze.ToString();
            ddlType.SelectedValue = ples.IsCanRetry.ToString();
            txtReExam.Text = ples.ReExam.ToString();
            if (ples.ShowAnswer == 1)
            {
                rbtnYes.Checked = true;
            }
            else
            {
                rbtnNo.Checked = true;
            }
            // Visibility follows the loaded mark type, the same way
            // ddlSetMarkType_SelectedIndexChanged handles it. In mode "2" the saved type 2 scores
            // are also loaded into the step three boxes.
            if (ddlSetMarkType.SelectedValue == "2")
            {
                ibrnStepThree.Visible = true;
                ibtnTwo.Visible = true;
                SetMarkBindData(int.Parse(this.ViewState["examid"].ToString()), 2);
            }
            else
            {
                ibrnStepThree.Visible = false;
                ibtnTwo.Visible = false;
            }
            // The generate question button is shown only when the saved generation mode is "2",
            // matching ddlGetType_SelectedIndexChanged.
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
        {
            Js.InfoArtMsg(page, "查找失败！");

        }
    }
    /// <summary>
    /// 按钮事件GridView
    /// </summary>
    protected void gvExemOptionsSetting_RowCommand(object sender, GridViewCommandEventArgs e)
    {
          
      
        // Both ids start empty. If any step of reading the clicked row's keys throws, they stay
        // empty and the check below reports that the list has no data.
        string ExamNameID = string.Empty;
        string Courseid = string.Empty;
        try
        {
            // The row is found through the NamingContainer of the control that raised the command,
            // not through the command argument.
            Control ctl = e.CommandSource as Control;
            GridViewRow gvr = ctl.NamingContainer as GridViewRow;
            int rowIndex = gvr.RowIndex;
            // DataKeys: Value is the first key, and Values[1] is the course id. btnDel_Click also
            // reads Values[0] and Values[2] from the same keys.
            ExamNameID = gvExemOptionsSetting.DataKeys[rowIndex].Value.ToString();
            Courseid = gvExemOptionsSetting.DataKeys[rowIndex].Values[1].ToString();
        }
        catch { }
        if (ExamNameID == "" || ExamNameID == null)
        {
            Js.InfoArtMsg(page, "列表中没有数据！");
            return;
        }
        // The command name is compared in lower case, so "Modify" and "modify" both open the split
        // editor.
        if (e.CommandName.ToLower().Equals("modify"))
        {
            // Opens the editor only if the course is still State=1 and not deleted. Otherwise a
            // message is shown and the dropdown is not changed.
            DataSet ds = ExamQuestionBFL.Instance.GetCourseID("State=1 and Deleted=0 and CourseID=" + Courseid + "");
            if (ds.Tables[0].Rows.Count > 0)
            {
                PanelAddCourse.Visible = true;
                PanelStepTwo.Visible = false;
                ShowExamSetMessage();//显示考试设置的题目及类型数量
            }
            else
            {
                Js.InfoArtMsg(page, "该科目已经停用不能进行设置！");
                return;
            }
            // The dropdown is set to the row's course before CourseMessage, because CourseMessage
            // reads SelectedValue to load that course's bank counts and saved split.
            ddlSubject.SelectedValue = Courseid.ToString();
            hidden.Value = ddlSubject.SelectedValue;
            CourseMessage();
        }
    }
    /// <summary>
    /// GridView行鼠变事件
    /// </summary>
    protected void gvExemOptionsSetting_RowDataBound(object sender, GridViewRowEventArgs e)
    {
       

        // Only data rows get the hover colour script. Header and footer rows are left alone.
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            // A GridView shows an empty or null bound value as "&nbsp;". An empty first cell is
            // therefore shown as the deleted label.
            if (e.Row.Cells[0].Text.ToString().Trim() == "&nbsp;")
            {
                e.Row.Cells[0].Text = "已删除";
            }

        }
    }
    /// <summary>
    /// 科目设置
    /// </summary>
    protected void btnAddCourse_Click(object sender, EventArgs e)
    {
     
        
            // The subject split editor opens only after step one has saved an exam. Without one,
            // the message asks the user to save basic settings first.
            if (int.Parse(this.ViewState["examid"].ToString()) != 0)
            {
                PanelAddCourse.Visible = true;
                PanelStepTwo.Visible = false;
                ShowExamSetMessage();//显示考试设置的题目及类型数量

            }
            else
            {
                Js.InfoArtMsg(page, "没有添加考试设置，请先添加考试设置！");
                return;
            }
    

    }
    /// <summary>
    /// 删除题库
    /// </summary>
    protected void btnDel_Click(object sender, EventArgs e)
    {
        
            // One try covers the whole loop. A failure on any row stops at that row, so rows
            // already removed stay removed, and the failure message is shown instead of the
            // success one.
            try
            {
                foreach (GridViewRow gvrow in gvExemOptionsSetting.Rows)
                {
                    // Every grid row is expected to contain a CheckBox with the id chkSel.
                    CheckBox chk = (CheckBox)gvrow.FindControl("chkSel");
                    if (chk.Checked)
                    {

                        if (gvrow.RowType == DataControlRowType.DataRow)
                        {
                           
                                // For each checked row, StopPlanExam is called with key 0 and the
                                // flag 0, and then the join row named by key 2 is deleted.
                                ExemOptionsSettingBFL.Instance.StopPlanExam(int.Parse(gvExemOptionsSetting.DataKeys[gvrow.RowIndex].Values[0].ToString()), 0);
                                ExemOptionsSettingBFL.Instance.DeletePlanExamJoinTable(int.Parse(gvExemOptionsSetting.DataKeys[gvrow.RowIndex].Values[2].ToString()));

                              
                        }
                    }

                }
                // The grid is rebound after the success message, so deleted rows disappear in the
                // same response.
                Js.InfoArtMsg(page, "删除成功!", "succeed");
                BindCourseDate();
            }
            catch
            {

                Js.InfoArtMsg(page, "删除失败!");
            }

       
    }
    /// <summary>
    /// 考试题库课程绑定
    /// </summary>
    private void BindCourseDate()
    {
        

        // Grid source: the subject splits saved for the current exam id.
        DataSet dsCourse = ExemOptionsSettingBFL.Instance.SelectExamCourse(int.Parse(this.ViewState["examid"].ToString()));


        gvExemOptionsSetting.DataSource = dsCourse;
        gvExemOptionsSetting.DataBind();

    }
    //显示考试设置科目题目和个数数量
    private void ShowExamSetMessage()
    {
   
        // dsExamMessage holds the counts already split across subjects, and dsExamSetNumber holds
        // the exam's step one totals. Both are read from the first row of their first table.
        DataSet dsExamMessage = ExemOptionsSettingBFL.Instance.SelectExamSetNumber(int.Parse(this.ViewState["examid"].ToString()));
       
        DataSet dsExamSetNumber = ExemOptionsSettingBFL.Instance.SelectExamSetNum(int.Parse(this.ViewState["examid"].ToString()));
        // lblNum1 to lblNum4 and lblNumCloze2 hold the exam totals for each type.
        lblNum1.Text = dsExamSetNumber.Tables[0].Rows[0]["RadioButtons"].ToString();
        lblNum2.Text = dsExamSetNumber.Tables[0].Rows[0]["CheckBoxs"].ToString();
        lblNum3.Text = dsExamSetNumber.Tables[0].Rows[0]["Opinions"].ToString();
        lblNum4.Text = dsExamSetNumber.Tables[0].Rows[0]["Answer"].ToString();
        lblNumCloze2.Text = dsExamSetNumber.Tables[0].Rows[0]["cloze"].ToString();
      
        // A blank assigned count, for example when no subject split exists yet, is shown as 0 so
        // the subtraction below can parse it.
        if (dsExamMessage.Tables[0].Rows[0]["radiobuttons"].ToString().Trim() == "")
        {
            lblNum5.Text = "0";
        }
        else
        {
            lblNum5.Text = dsExamMessage.Tables[0].Rows[0]["radiobuttons"].ToString();
        }
        if (dsExamMessage.Tables[0].Rows[0]["checkboxs"].ToString().Trim() == "")
        {
            lblNum6.Text = "0";
        }
        else
        {
            lblNum6.Text = dsExamMessage.Tables[0].Rows[0]["checkboxs"].ToString();
        }
        if (dsExamMessage.Tables[0].Rows[0]["opinions"].ToString().Trim() == "")
        {
            lblNum7.Text = "0";
        }
        else
        {
            lblNum7.Text = dsExamMessage.Tables[0].Rows[0]["opinions"].ToString();
        }
        if (dsExamMessage.Tables[0].Rows[0]["Answer"].ToString().Trim() == "")
        {
            lblNum8.Text = "0";
        }
        else
        {
            lblNum8.Text = dsExamMessage.Tables[0].Rows[0]["Answer"].ToString();
        }
        if (dsExamMessage.Tables[0].Rows[0]["Cloze"].ToString().Trim() == "")
        {
            lblNumCloze1.Text = "0";
        }
        else
        {
            lblNumCloze1.Text = dsExamMessage.Tables[0].Rows[0]["Cloze"].ToString();
        }





        // The remaining count per type is the total minus the assigned count. For example, 20
        // single choice in total with 15 assigned leaves 5, and btnAdd_Click refuses a new split
        // above that.
        lblNum9.Text = (int.Parse(lblNum1.Text) - int.Parse(lblNum5.Text)).ToString();
        lblNum10.Text = (int.Parse(lblNum2.Text) - int.Parse(lblNum6.Text)).ToString();
        lblNum11.Text = (int.Parse(lblNum3.Text) - int.Parse(lblNum7.Text)).ToString();
        lblNum12.Text = (int.Parse(lblNum4.Text) - int.Parse(lblNum8.Text)).ToString();
        lblNumCloze3.Text = (int.Parse(lblNumCloze2.Text) - int.Parse(lblNumCloze1.Text)).ToString();

        // The image shows full.gif when nothing remains for a type and empty.gif otherwise,
        // including when the difference is negative.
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
    //读取基本设置
    private void RequestBindData(int Courseid)
    {

        // Loads this course's saved split for the current exam, if one exists, into the twenty
        // split boxes.
        PlanExamJoinTable pej = ExemOptionsSettingBFL.Instance.GetPlanExamJoinTable(Courseid, int.Parse(this.ViewState["examid"].ToString()));
        if (pej != null)
        {
            txtRadioButtons.Text = pej.RadioButtons.ToString();
            txtRadioEasy.Text = pej.RadioEasy.ToString();
            txtRadioCommonly.Text = pej.RadioCommonly.ToString();
            txtRadioHard.Text = pej.RadioHard.ToString();
            txtCheckBoxs.Text = pej.CheckBoxs.ToString();
            txtCheckEasy.Text = pej.CheckEasy.ToString();
            txtCheckCommonly.Text = pej.CheckCommonly.ToString();
            txtCheckHard.Text = pej.CheckHard.ToString();
            txtOpinions.Text = pej.Opinions.ToString();
            txtOpinionsEasy.Text = pej.OpinionsEasy.ToString();
            txtOpinionsCommonly.Text = pej.OpinionsCommonly.ToString();
            txtOpinionsHard.Text = pej.OpinionsHard.ToString();
            txtAnswer.Text = pej.Answer.ToString();
            txtAnswerEasy.Text = pej.AnswerEasy.ToString();
            txtAnswerCommonly.Text = pej.AnswerCommonly.ToString();
            txtAnswerHard.Text = pej.AnswerHard.ToString();
            txtCloze.Text = pej.Cloze.ToString();
            txtClozeEasy.Text = pej.ClozeEasy.ToString();
            txtClozeCommon.Text = pej.ClozeCommonly.ToString();
            txtClozeHard.Text = pej.ClozeHard.ToString();

            // "add" switches btnAdd_Click to the update path. KeepCheck then gives this course's
            // own counts back to the remaining labels, so they can be edited without tripping the
            // remaining check.
            this.ViewState["Add"] = "add";
            KeepCheck();
        }
        else
        {
            // No saved split means the next save inserts, and the boxes keep whatever ClearTxt
            // set.
            this.ViewState["Add"] = null;
        }

    }
    /// <summary>
    /// 查找科目题的量
    /// </summary>
    private void FindNumber(DataSet ds)
    {
        ///求总共的题目数
        lbl13.Text = (int.Parse(ds.Tables[0].Rows[0][0].ToString()) + int.Parse(ds.Tables[0].Rows[1][0].ToString()) + int.Parse(ds.Tables[0].Rows[2][0].ToString())
                     + int.Parse(ds.Tables[0].Rows[3][0].ToString()) + int.Parse(ds.Tables[0].Rows[4][0].ToString()) + int.Parse(ds.Tables[0].Rows[5][0].ToString())
                     + int.Parse(ds.Tables[0].Rows[6][0].ToString()) + int.Parse(ds.Tables[0].Rows[7][0].ToString()) + int.Parse(ds.Tables[0].Rows[8][0].ToString())
                     + int.Parse(ds.Tables[0].Rows[9][0].ToString()) + int.Parse(ds.Tables[0].Rows[10][0].ToString()) + int.Parse(ds.Tables[0].Rows[11][0].ToString())
                     + int.Parse(ds.Tables[0].Rows[12][0].ToString()) + int.Parse(ds.Tables[0].Rows[13][0].ToString()) + int.Parse(ds.Tables[0].Rows[14][0].ToString())).ToString();


        ///求单选题总共的数量
        lbl4.Text = (int.Parse(ds.Tables[0].Rows[0][0].ToString()) + int.Parse(ds.Tables[0].Rows[1][0].ToString()) + int.Parse(ds.Tables[0].Rows[2][0].ToString())).ToString();
        // The first table must have at least 15 rows, each with a count in column 0, grouped by
        // type: rows 0-2 single choice, 3-5 multiple choice, 6-8 true/false, 9-11 question-answer
        // and 12-14 fill-in-blank, each as easy, common and hard. For example, rows 0-2 holding 3,
        // 2 and 1 give lbl4 = 6.
        lbl1.Text = int.Parse(ds.Tables[0].Rows[0][0].ToString()).ToString();
        lbl2.Text = int.Parse(ds.Tables[0].Rows[1][0].ToString()).ToString();
        lbl3.Text = int.Parse(ds.Tables[0].Rows[2][0].ToString()).ToString();

        ///求多选题总的数量
        lbl8.Text = (int.Parse(ds.Tables[0].Rows[3][0].ToString()) + int.Parse(ds.Tables[0].Rows[4][0].ToString()) + int.Parse(ds.Tables[0].Rows[5][0].ToString())).ToString();
        lbl5.Text = int.Parse(ds.Tables[0].Rows[3][0].ToString()).ToString();
        lbl6.Text = int.Parse(ds.Tables[0].Rows[4][0].ToString()).ToString();
        lbl7.Text = int.Parse(ds.Tables[0].Rows[5][0].ToString()).ToString();

        ///求判断题总的数量
        lbl12.Text = (int.Parse(ds.Tables[0].Rows[6][0].ToString()) + int.Parse(ds.Tables[0].Rows[7][0].ToString()) + int.Parse(ds.Tables[0].Rows[8][0].ToString())).ToString();
        lbl9.Text = int.Parse(ds.Tables[0].Rows[6][0].ToString()).ToString();
        lbl10.Text = int.Parse(ds.Tables[0].Rows[7][0].ToString()).ToString();
        lbl11.Text = int.Parse(ds.Tables[0].Rows[8][0].ToString()).ToString();

        ///求问答题总的数量
        lbl17.Text = (int.Parse(ds.Tables[0].Rows[9][0].ToString()) + int.Parse(ds.Tables[0].Rows[10][0].ToString()) + int.Parse(ds.Tables[0].Rows[11][0].ToString())).ToString();
        lbl14.Text = int.Parse(ds.Tables[0].Rows[9][0].ToString()).ToString();
        lbl15.Text = int.Parse(ds.Tables[0].Rows[10][0].ToString()).ToString();
        lbl16.Text = int.Parse(ds.Tables[0].Rows[11][0].ToString()).ToString();

        ///求填空题总的数量
        lblClozeSum.Text = (int.Parse(ds.Tables[0].Rows[12][0].ToString()) + int.Parse(ds.Tables[0].Rows[13][0].ToString()) + int.Parse(ds.Tables[0].Rows[14][0].ToString())).ToString();
        // The three fill-in-blank counts are the limits btnAdd_Click checks the typed
        // fill-in-blank split against.
        lblClozeEasy.Text = int.Parse(ds.Tables[0].Rows[12][0].ToString()).ToString();
        lblClozeCommon.Text = int.Parse(ds.Tables[0].Rows[13][0].ToString()).ToString();
        lblClozeHard.Text = int.Parse(ds.Tables[0].Rows[14][0].ToString()).ToString();
    }
    /// <summary>
    /// 每个题型数据清空
    /// </summary>
    private void ClearTxt()
    {
        // Every split box is set to "0", not left blank, so KeepCheck and the remaining check in
        // btnAdd_Click can parse them.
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
    /// 进行保存设置
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
      

        // The subject comes from the dropdown, not from the grid row, so the course that is
        // selected at save time is the one the split is saved under.
        int courseID = int.Parse(ddlSubject.SelectedValue);
        // This try has an empty catch. Any exception skips the rest of the save, and only the
        // ShowExamSetMessage refresh at the end still runs.
        try
        {

            // Each split box that is blank counts as 0. Non-blank text must parse as an int.
            int radiobuttons = 0;
            if (txtRadioButtons.Text != "")
            {
                radiobuttons = int.Parse(txtRadioButtons.Text);
            }

            int radioeasy = 0;
            if (txtRadioEasy.Text != "")
            {
                radioeasy = int.Parse(txtRadioEasy.Text);
            }

            int radiocommonly = 0;
            if (txtRadioCommonly.Text != "")
            {
                radiocommonly = int.Parse(txtRadioCommonly.Text);
            }

            int radiohard = 0;
            if (txtRadioHard.Text != "")
            {
                radiohard = int.Parse(txtRadioHard.Text);
            }

            int checkboxs = 0;
            if (txtCheckBoxs.Text != "")
            {
                checkboxs = int.Parse(txtCheckBoxs.Text);
            }

            int checkeasy = 0;
            if (txtCheckEasy.Text != "")
            {
                checkeasy = int.Parse(txtCheckEasy.Text);
            }

            int checkcommonly = 0;
            if (txtCheckCommonly.Text != "")
            {
                checkcommonly = int.Parse(txtCheckCommonly.Text);
            }


            int checkhard = 0;
            if (txtCheckHard.Text != "")
            {
                checkhard = int.Parse(txtCheckHard.Text);
            }

            int opinions = 0;
            if (txtOpinions.Text != "")
            {
                opinions = int.Parse(txtOpinions.Text);
            }

            int opinionseasy = 0;
            if (txtOpinionsEasy.Text != "")
            {
                opinionseasy = int.Parse(txtOpinionsEasy.Text);
            }

            int opinionscommonly = 0;
            if (txtOpinionsCommonly.Text != "")
            {
                opinionscommonly = int.Parse(txtOpinionsCommonly.Text);
            }


            int opinionshard = 0;
            if (txtOpinionsHard.Text != "")
            {
                opinionshard = int.Parse(txtOpinionsHard.Text);
            }

            int answer = 0;
            if (txtAnswer.Text != "")
            {
                answer = int.Parse(txtAnswer.Text);
            }

            int answereasy = 0;
            if (txtAnswerEasy.Text != "")
            {
                answereasy = int.Parse(txtAnswerEasy.Text);
            }

            int answercommonly = 0;
            if (txtAnswerCommonly.Text != "")
            {
                answercommonly = int.Parse(txtAnswerCommonly.Text);
            }


            int answerhard = 0;
            if (txtAnswerHard.Text != "")
            {
                answerhard = int.Parse(txtAnswerHard.Text);
            }

            // Fill-in-blank counts are also checked against the course's bank counts that
            // FindNumber put in the fill-in-blank labels. Each one returns at the first count that
            // goes over.
            int cloze = 0;
            if (txtCloze.Text != "")
            {
                cloze = int.Parse(txtCloze.Text);
                if (cloze > int.Parse(lblClozeSum.Text))
                {
                    SMART.Web.Tool.js.MessageBox(page, "填空题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }

            int clozeeasy = 0;
            if (txtClozeEasy.Text != "")
            {
                clozeeasy = int.Parse(txtClozeEasy.Text);
                if (clozeeasy > int.Parse(lblClozeEasy.Text))
                {
                    SMART.Web.Tool.js.MessageBox(page, "填空容易题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }

            int clozecommonly = 0;
            if (txtClozeCommon.Text != "")
            {
                clozecommonly = int.Parse(txtClozeCommon.Text);
                if (clozecommonly > int.Parse(lblClozeCommon.Text))
                {
                    SMART.Web.Tool.js.MessageBox(page, "填空普通题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }


            int clozehard = 0;
            if (txtClozeHard.Text != "")
            {
                clozehard = int.Parse(txtClozeHard.Text);
                if (clozehard > int.Parse(lblClozeHard.Text))
                {
                    SMART.Web.Tool.js.MessageBox(page, "填空困难题量总数不等各类型的和,请重新配置!");
                    return;
                }
            }
            // A local named js is declared in this block, so inside the block the simple name js
            // means this string. That is why the message class above is written with its full name
            // SMART.Web.Tool.js.
            string js = "";
            // Each failed rule shows its message and appends "1", so every broken rule is reported
            // before the single return below. For example, total 10 with easy 4, common 3 and hard
            // 2 fails, because 4 + 3 + 2 = 9.
            if (radiobuttons != radioeasy + radiocommonly + radiohard)
            {
                Js.InfoArtMsg(page, "单选题量总数不等各类型的和,请重新设计!");
                js = js + "1";
         
            }
            if (checkboxs != checkeasy + checkcommonly + checkhard)
            {
                Js.InfoArtMsg(page, "多选题量总数不等各类型的和,请重新设计!");
                js = js + "1";
            }
            if (opinions != opinionseasy + opinionscommonly + opinionshard)
            {
                Js.InfoArtMsg(page, "判断题总数不等各类型的和,请重新设计!");
                js = js + "1";
            }
            if (answer != answereasy + answercommonly + answerhard)
            {
                Js.InfoArtMsg(page, "问答题总数不等各类型的和,请重新设计!");
                js = js + "1";
            }
            if (cloze != clozeeasy + clozecommonly + clozehard)
            {
                Js.InfoArtMsg(page, "填空题总数不等各类型的和,请重新配置!");
                js = js + "1";
            }
            // A split with no questions of any type is refused even if every per-type sum matches.
            if (radiobuttons + checkboxs + opinions + answer + cloze == 0)
            {

                Js.InfoArtMsg(page, "题目总数不能为0,请重新设计!");
                js = js + "1";
            }
            if (js != "")
            {
                return;
            }
            // While ViewState["flag"] is null, which Page_Load sets on first load, each type total
            // must fit within the remaining count in lblNum9 to lblNum12 and lblNumCloze3.
            if (this.ViewState["flag"] == null)
            {
                js = "";
                // These reads parse the total boxes again instead of using the values parsed
                // above.
                if (int.Parse(txtRadioButtons.Text.ToString().Trim()) > int.Parse(lblNum9.Text))
                {
                    Js.InfoArtMsg(page, "单选题数超过单选剩余题数,请重新设计!");
                    js = js + "1";
                }
                if (int.Parse(txtCheckBoxs.Text.ToString().Trim()) > int.Parse(lblNum10.Text))
                {
                    Js.InfoArtMsg(page, "多选题数超过多选剩余题数,请重新设计!");
                    js = js + "1";
                }
                if (int.Parse(txtOpinions.Text.ToString().Trim()) > int.Parse(lblNum11.Text))
                {
                    Js.InfoArtMsg(page, "判断题数超过判断剩余题数,请重新设计!");
                    js = js + "1";
                }
                if (int.Parse(txtAnswer.Text.ToString().Trim()) > int.Parse(lblNum12.Text))
                {
                    Js.InfoArtMsg(page, "问答题数超过简答剩余题数,请重新设计!");
                    js = js + "1";
                }
                if (int.Parse(txtCloze.Text.Trim()) > int.Parse(lblNumCloze3.Text))
                {
                    Js.InfoArtMsg(page, "填空题数超过填空剩余题数,请重新配置!");
                    js = js + "1";
                }

                if (js != "")
                {
                    return;
                }
            }
            // Add = null inserts a new split; any other value updates the split that
            // RequestBindData(int) found.
            if (this.ViewState["Add"] == null)
            {



                PlanExamJoinTable pej = new PlanExamJoinTable();
                pej.ExamNameID = int.Parse(this.ViewState["examid"].ToString());
                pej.CourseID = courseID;
                pej.RadioButtons = radiobuttons;
                pej.RadioEasy = radioeasy;
                pej.RadioCommonly = radiocommonly;
                pej.RadioHard = radiohard;
                pej.CheckBoxs = checkboxs;
                pej.CheckEasy = checkeasy;
                pej.CheckCommonly = checkcommonly;
                pej.CheckHard = checkhard;
                pej.Opinions = opinions;
                pej.OpinionsEasy = opinionseasy;
                pej.OpinionsCommonly = opinionscommonly;
                pej.OpinionsHard = opinionshard;
                pej.Answer = answer;
                pej.AnswerEasy = answereasy;
                pej.AnswerCommonly = answercommonly;
                pej.AnswerHard = answerhard;
                pej.Cloze = cloze;
                pej.ClozeEasy = clozeeasy;
                pej.ClozeCommonly = clozecommonly;
                pej.ClozeHard = clozehard;
                // A second split for the same course and exam is refused here, even when the
                // dropdown was changed to a course that already has one.
                int a = ExemOptionsSettingBFL.Instance.SelectPlanExamSetNum(courseID, int.Parse(this.ViewState["examid"].ToString()));
                if (a > 0)
                {
                    Js.InfoArtMsg(page, "该科设置已经存在，请修改设置！");
                    
                    return;
                }
                try
                {

                    // StopPlanExam is called with 0 before every split insert or update, the same
                    // call btnDel_Click makes. btnEnd_Click calls it with 1 once every check
                    // passes.
                    ExemOptionsSettingBFL.Instance.StopPlanExam(int.Parse(this.ViewState["examid"].ToString()), 0);
                    ExemOptionsSettingBFL.Instance.AddPlanExamJoinTable(pej);
                    Js.InfoArtMsg(page, "新增成功！", "succeed");
                    // After a successful save the boxes are zeroed and the dropdown is set to the
                    // value "0".
                    ClearTxt();
                    ddlSubject.SelectedValue = Convert.ToString(0);
                }
                catch
                {
                    Js.InfoArtMsg(page, "新增失败！");
                }
            }
            else
            {
                PlanExamJoinTable pej = new PlanExamJoinTable();
                pej.ExamNameID = int.Parse(this.ViewState["examid"].ToString());
                pej.CourseID = courseID;
                pej.RadioButtons = radiobuttons;
                pej.RadioEasy = radioeasy;
                pej.RadioCommonly = radiocommonly;
                pej.RadioHard = radiohard;
                pej.CheckBoxs = checkboxs;
                pej.CheckEasy = checkeasy;
                pej.CheckCommonly = checkcommonly;
                pej.CheckHard = checkhard;
                pej.Opinions = opinions;
                pej.OpinionsEasy = opinionseasy;
                pej.OpinionsCommonly = opinionscommonly;
                pej.OpinionsHard = opinionshard;
                pej.Answer = answer;
                pej.AnswerEasy = answereasy;
                pej.AnswerCommonly = answercommonly;
                pej.AnswerHard = answerhard;
                pej.Cloze = cloze;
                pej.ClozeEasy = clozeeasy;
                pej.ClozeCommonly = clozecommonly;
                pej.ClozeHard = clozehard;
                try
                {
                    
                    ExemOptionsSettingBFL.Instance.StopPlanExam(int.Parse(this.ViewState["examid"].ToString()), 0);
                    ExemOptionsSettingBFL.Instance.UpdatePlanExamJoinTable(pej);
                    Js.InfoArtMsg(page, "修改成功！", "succeed");
                    ClearTxt();
                    ddlSubject.SelectedValue = Convert.ToString(0);
                }

                catch
                {
                    Js.InfoArtMsg(page, "修改失败！");
                }
            }


            // Returns to the subject grid, which rebinds it and hides the split editor.
            // ShowExamSetMessage then refreshes the remaining counts.
            ibtnStepTwo_Click(this, null);

        }
        catch { }

        ShowExamSetMessage();///显示考试设置科目及类型和数量

    }
    protected void btnReturn_Click(object sender, EventArgs e)
    {

          
      
    }
    protected void ddlSubject_SelectedIndexChanged(object sender, EventArgs e)
    {
        // CourseMessage reads the new SelectedValue, and the hidden field is then set to mirror
        // it.
        CourseMessage(); 
        hidden.Value = ddlSubject.SelectedValue;
    }

     private void CourseMessage()
    {
        // The order matters. FindNumber fills the bank limits, ClearTxt zeroes the boxes,
        // ShowExamSetMessage fills the remaining counts, and RequestBindData(int) loads any saved
        // split and calls KeepCheck, which must run after those labels are filled.
        DataSet ds = AchievementBFL.Instance.FindExamNum(int.Parse(ddlSubject.SelectedValue));
        FindNumber(ds);//查找科目题的量
        ClearTxt();
        ShowExamSetMessage();//显示考试设置科目及类型和数量
        RequestBindData(int.Parse(ddlSubject.SelectedValue));//查找科目设置
    }
    private void ShowPlanExamSet()
    {
          // Fills lblRadio through lblCloze with the counts already split across subjects, showing
          // 0 for blank values. btnAddBase_Click uses these as lower limits for the exam totals.
          DataSet dsExamSetMessage = ExemOptionsSettingBFL.Instance.SelectExamSetNumber(int.Parse(this.ViewState["examid"].ToString()));
            if (dsExamSetMessage.Tables[0].Rows[0]["radiobuttons"].ToString().Trim() == "")
            {
                lblRadio.Text = "0";
            }
            else
            {
                lblRadio.Text = dsExamSetMessage.Tables[0].Rows[0]["radiobuttons"].ToString();
            }
            if (dsExamSetMessage.Tables[0].Rows[0]["checkboxs"].ToString().Trim() == "")
            {
                lblCheck.Text = "0";
            }
            else
            {
                lblCheck.Text = dsExamSetMessage.Tables[0].Rows[0]["checkboxs"].ToString();
            }
            if (dsExamSetMessage.Tables[0].Rows[0]["opinions"].ToString().Trim() == "")
            {
                lblOptions.Text = "0";
            }
            else
            {
                lblOptions.Text = dsExamSetMessage.Tables[0].Rows[0]["opinions"].ToString();
            }
            if (dsExamSetMessage.Tables[0].Rows[0]["Answer"].ToString().Trim() == "")
            {
                lblAnswer.Text = "0";
            }
            else
            {
                lblAnswer.Text = dsExamSetMessage.Tables[0].Rows[0]["Answer"].ToString();
            }
            if (dsExamSetMessage.Tables[0].Rows[0]["Cloze"].ToString().Trim() == "")
            {
                lblCloze.Text = "0";
            }
            else
            {
                lblCloze.Text = dsExamSetMessage.Tables[0].Rows[0]["Cloze"].ToString();
            }
    }
    private void KeepCheck()
    {
        // Adds the loaded course's own split back to the remaining counts. For example, with total
        // 20, assigned 15 and this course holding 5, lblNum5 becomes 10 and lblNum9 becomes 10.
        // Calling it twice without refilling the labels would subtract the course's split twice.
        lblNum5.Text = (int.Parse(lblNum5.Text) - int.Parse(txtRadioButtons.Text)).ToString();
        lblNum6.Text = (int.Parse(lblNum6.Text) - int.Parse(txtCheckBoxs.Text)).ToString();
        lblNum7.Text = (int.Parse(lblNum7.Text) - int.Parse(txtOpinions.Text)).ToString();
        lblNum8.Text = (int.Parse(lblNum8.Text) - int.Parse(txtAnswer.Text)).ToString();

        lblNum9.Text = (int.Parse(lblNum1.Text) - int.Parse(lblNum5.Text)).ToString();
        lblNum10.Text = (int.Parse(lblNum2.Text) - int.Parse(lblNum6.Text)).ToString();
        lblNum11.Text = (int.Parse(lblNum3.Text) - int.Parse(lblNum7.Text)).ToString();
        lblNum12.Text = (int.Parse(lblNum4.Text) - int.Parse(lblNum8.Text)).ToString();
        // Fill-in-blank follows the same rule using lblNumCloze1 and lblNumCloze3.
        lblNumCloze1.Text = (int.Parse(lblNumCloze1.Text) - int.Parse(txtCloze.Text)).ToString();
        lblNumCloze3.Text = (int.Parse(lblNumCloze2.Text) - int.Parse(lblNumCloze1.Text)).ToString();

        // The images are set again from the adjusted remaining counts, using the same rule as
        // ShowExamSetMessage.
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
    protected void btnAddMarkSet_Click(object sender, EventArgs e)
    {
        // Saves one score per question type. All five score boxes must hold integers.
        int Radio = int.Parse(txtRadio.Text);
        int Check = int.Parse(txtCheck.Text);
        int Options = int.Parse(txtOptions.Text);
        int Answer = int.Parse(txtAnswers.Text);
        int Cloze = int.Parse(txtClozes.Text);
        ExamQuestionMark eqm = new ExamQuestionMark();
        eqm.ExamID = int.Parse(this.ViewState["examid"].ToString());
        eqm.Radio = Radio;
        eqm.Check = Check;
        eqm.Options = Options;
        eqm.Answer = Answer;
        // The score set is saved as type 2, the same type that SetMarkBindData and btnEnd_Click
        // read back.
        eqm.Type = 2;
        eqm.LastWriteTime = DateTime.Now;
        eqm.Cloze = Cloze;
        if (ddlSetMarkType.SelectedValue == "2")
        {
            // Each score is multiplied by the count copied into txtNum1 to txtNum5 when step three
            // was opened, and the total must be exactly 100. For example, 20×2 + 10×3 + 10×1 +
            // 2×10 + 0×0 = 100 passes.
            if (Radio * int.Parse(txtNum1.Text) + Check * int.Parse(txtNum2.Text) + Options * int.Parse(txtNum3.Text) + Answer * int.Parse(txtNum4.Text) + Cloze * int.Parse(txtNum5.Text) != 100)
            {
                Js.InfoArtMsg(page, "总分数不等100，请重新设计！");
                
                return;
            }
        }
        try
        {
            ExemOptionsSettingBFL.Instance.AddMarkSet(eqm);
            Js.InfoArtMsg(page, "保存成功！", "succeed");
        }
        catch
        {
            Js.InfoArtMsg(page, "保存失败！");
        }

    }
    /// <summary>
    /// 绑定设置分数
    /// </summary>
    private void SetMarkBindData(int ExamID, int Type)
    {
        // Only the first row is used. With no rows the score boxes keep their current text.
        DataSet ds = ExemOptionsSettingBFL.Instance.GetExamQuestionMarkDateSet(ExamID, Type);
        if (ds.Tables[0].Rows.Count > 0)
        {
            txtRadio.Text = ds.Tables[0].Rows[0]["Radio"].ToString();
            txtCheck.Text = ds.Tables[0].Rows[0]["Check"].ToString();
            txtOptions.Text = ds.Tables[0].Rows[0]["Options"].ToString();
            txtAnswers.Text = ds.Tables[0].Rows[0]["Answer"].ToString();
            txtClozes.Text = ds.Tables[0].Rows[0]["Cloze"].ToString();
        }
    }
    /// <summary>
    /// 生成试卷
    /// </summary>
    protected void btnGetQuestion_Click(object sender, ImageClickEventArgs e)
    {
        // Mode "1" is the random generation mode, as the message says, and in that mode no shared
        // question set is drawn.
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
            // Clears the deleted course flag before rebinding, so btnSave_Click only sees the flag
            // when a row bound from now on sets it again.
            this.ViewState["delCourse"] = "";
            this.ViewState["Num"] = 0;
            int ExamNameID = int.Parse(this.ViewState["examid"].ToString());
            // When the page was opened with an id query value, questions already saved for this
            // exam are shown first. A new set is drawn only if none are saved.
            if (Request.QueryString["id"] != null)
            {//判断exam表中是否有同样的id数据，有直接在exam中取数据
                //先绑定原有本身的数据
                System.Data.DataTable dtQuestion = ExemOptionsSettingBFL.Instance.GetSameQuestionDSfo(ExamNameID).Tables[0];
                // ThemaIDs are joined with commas and the trailing comma is removed. For example,
                // ids 4 and 9 give "4,9".
                string sId = "";
                for (int i = 0; i < dtQuestion.Rows.Count; i++)
                {
                    sId = sId + dtQuestion.Rows[i]["ThemaID"].ToString() + ",";
                }
                if (sId != "") 
                {
                    sId = sId.Substring(0, sId.Length - 1);
                    this.ViewState["id"] = sId;
                    BindData(sId);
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
        }
    }
    private string GetType(int ID)
    {
        // Maps a question type code to its label: 1 single choice, 2 multiple choice, 3
        // true/false, 4 question-answer and 5 fill-in-blank. Any other code gives the undefined
        // label.
        if (ID == 1)
        {
            return "单选题";
        }
        if (ID == 2)
        {
            return "多选题";
        }
        if (ID == 3)
        {
            return "判断题";
        }
        if (ID == 4)
        {
            return "问答题";
        }
        if (ID == 5)
        {
            return "填空题";
        }
        return "未定义";
    }
    private string GetDifferent(int ID)
    {
        // Maps a difficulty code: 1 easy and 2 common. Every other value, not only 3, gives hard.
        if (ID == 1)
        {
            return "容易";
        }
        if (ID == 2)
        {
            return "普通";
        }
        return "困难";
    }
    /// <summary>
    /// 生成试题
    /// </summary>
    private void GetQuestion()
    {
        // Reads every subject split saved for this exam. Each row produces its own draw of
        // questions.
        DataSet ds = ExemOptionsSettingBFL.Instance.GetPlanExemSetDS("ExamNameID=" + int.Parse(this.ViewState["examid"].ToString()) + "");
        int num = 0;
        // The total number of questions asked for across all splits is kept in ViewState["Num"].
        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {
            num = num + int.Parse(ds.Tables[0].Rows[i]["RadioButtons"].ToString())
            + int.Parse(ds.Tables[0].Rows[i]["CheckBoxs"].ToString())
            + int.Parse(ds.Tables[0].Rows[i]["Opinions"].ToString())
            + int.Parse(ds.Tables[0].Rows[i]["Answer"].ToString())
            + int.Parse(ds.Tables[0].Rows[i]["Cloze"].ToString());
        }
        this.ViewState["Num"] = num;
        // All question ids drawn for all subjects are collected here in one list.
        ArrayList Id = new ArrayList();
        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {
            // These arrays are sized from the split counts, but each is replaced by the result of
            // ExamMessage when its count is above zero, so only what ExamMessage returns is added.
            int[] radioEasy = new int[int.Parse(ds.Tables[0].Rows[i]["RadioEasy"].ToString())];
            int[] radioCommonly = new int[int.Parse(ds.Tables[0].Rows[i]["RadioCommonly"].ToString())];
            int[] radioHard = new int[int.Parse(ds.Tables[0].Rows[i]["RadioHard"].ToString())];
            int[] checkEasy = new int[int.Parse(ds.Tables[0].Rows[i]["CheckEasy"].ToString())];
            int[] checkCommonly = new int[int.Parse(ds.Tables[0].Rows[i]["CheckCommonly"].ToString())];
            int[] checkHard = new int[int.Parse(ds.Tables[0].Rows[i]["CheckHard"].ToString())];
            int[] opinionsEasy = new int[int.Parse(ds.Tables[0].Rows[i]["OpinionsEasy"].ToString())];
            int[] opinionsCommonly = new int[int.Parse(ds.Tables[0].Rows[i]["OpinionsCommonly"].ToString())];
            int[] opinionsHard = new int[int.Parse(ds.Tables[0].Rows[i]["OpinionsHard"].ToString())];
            int[] answerEasy = new int[int.Parse(ds.Tables[0].Rows[i]["AnswerEasy"].ToString())];
            int[] answerCommonly = new int[int.Parse(ds.Tables[0].Rows[i]["AnswerCommonly"].ToString())];
            int[] answerHard = new int[int.Parse(ds.Tables[0].Rows[i]["AnswerHard"].ToString())];
            int[] clozeEasy = new int[int.Parse(ds.Tables[0].Rows[i]["ClozeEasy"].ToString())];
            int[] clozeCommonly = new int[int.Parse(ds.Tables[0].Rows[i]["ClozeCommonly"].ToString())];
            int[] clozeHard = new int[int.Parse(ds.Tables[0].Rows[i]["ClozeHard"].ToString())];

            // The third argument to ExamMessage uses the same type codes as GetType, and the
            // fourth the difficulty codes that GetDifferent maps.
            int CourseID = int.Parse(ds.Tables[0].Rows[i]["CourseID"].ToString());

            // If any draw for any course throws, a message is shown and the method returns before
            // ViewState["id"] is updated, so the grid keeps the previous set.
            try
            {
                int radioE = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["RadioEasy"].ToString()) > 0)
                {
                    radioEasy = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["RadioEasy"].ToString()), 1, 1);
                    for (int j = 0; j < radioEasy.Length; j++)
                    {
                        Id.Add(radioEasy[j]);
                    }
                    radioE = radioEasy.Length;
                }
                int radioC = radioE;
                int radioClen = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["RadioCommonly"].ToString()) > 0)
                {
                    radioCommonly = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["RadioCommonly"].ToString()), 1, 2);
                    radioC = radioE;
                    radioClen = radioCommonly.Length;
                    // The loop runs from the offset to offset plus length but indexes at j -
                    // offset, so each returned array is added whole and in order. For example,
                    // RadioEasy [11, 12] then RadioCommonly [30] adds 11, 12, 30.
                    for (int j = radioC; j < radioC + radioClen; j++)
                    {
                        Id.Add(radioCommonly[j - radioC]);
                    }
                    radioC = radioC + radioClen;
                }
                int radioH = radioC;
                int radioHlen = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["RadioHard"].ToString()) > 0)
                {
                    radioHard = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["RadioHard"].ToString()), 1, 3);
                    radioHlen = radioHard.Length;
                    for (int j = radioH; j < radioH + radioHlen; j++)
                    {
                        Id.Add(radioHard[j - radioH]);
                    }
                    radioH = radioH + radioHlen;
                }
                // The order ids are added in is always: each type from single choice to
                // fill-in-blank, and within a type easy, common and hard.
                int CheckE = radioH;
                int CheckElen = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["CheckEasy"].ToString()) > 0)
                {
                    checkEasy = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["CheckEasy"].ToString()), 2, 1);
                    CheckElen = checkEasy.Length;
                    for (int j = CheckE; j < CheckE + CheckElen; j++)
                    {
                        Id.Add(checkEasy[j - CheckE]);
                    }
                    CheckE = CheckE + CheckElen;

                }

                int CheckC = CheckE;
                int CheckClen = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["CheckCommonly"].ToString()) > 0)
                {
                    checkCommonly = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["CheckCommonly"].ToString()), 2, 2);
                    CheckClen = checkCommonly.Length;
                    for (int j = CheckC; j < CheckC + CheckClen; j++)
                    {
                        Id.Add(checkCommonly[j - CheckC]);
                    }
                    CheckC = CheckC + CheckClen;
                }

                int CheckH = CheckC;
                int CheckHlen = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["CheckHard"].ToString()) > 0)
                {
                    checkHard = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["CheckHard"].ToString()), 2, 3);
                    CheckHlen = checkHard.Length;
                    for (int j = CheckH; j < CheckH + CheckHlen; j++)
                    {
                        Id.Add(checkHard[j - CheckH]);
                    }
                    CheckH = CheckH + CheckHlen;

                }

                int opinionsE = CheckH;
                int opinionsElen = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["OpinionsEasy"].ToString()) > 0)
                {
                    opinionsEasy = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["OpinionsEasy"].ToString()), 3, 1);
                    opinionsElen = opinionsEasy.Length;
                    for (int j = opinionsE; j < opinionsE + opinionsElen; j++)
                    {
                        Id.Add(opinionsEasy[j - opinionsE]);
                    }
                    opinionsE = opinionsE + opinionsElen;
                }

                int opinionsC = opinionsE;
                int opinionsClen = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["OpinionsCommonly"].ToString()) > 0)
                {
                    opinionsCommonly = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["OpinionsCommonly"].ToString()), 3, 2);
                    opinionsClen = opinionsCommonly.Length;
                    for (int j = opinionsC; j < opinionsC + opinionsClen; j++)
                    {
                        Id.Add(opinionsCommonly[j - opinionsC]);
                    }
                    opinionsC = opinionsC + opinionsClen;
                }

                int opinionsH = opinionsC;
                int opinionsHlen = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["OpinionsHard"].ToString()) > 0)
                {
                    opinionsHard = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["OpinionsHard"].ToString()), 3, 3);
                    opinionsHlen = opinionsHard.Length;
                    for (int j = opinionsH; j < opinionsH + opinionsHlen; j++)
                    {
                        Id.Add(opinionsHard[j - opinionsH]);
                    }
                    opinionsH = opinionsH + opinionsHlen;
                }

                int answerE = opinionsH;
                int answerElen = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["AnswerEasy"].ToString()) > 0)
                {
                    answerEasy = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["AnswerEasy"].ToString()), 4, 1);
                    answerElen = answerEasy.Length;
                    for (int j = answerE; j < answerE + answerElen; j++)
                    {
                        Id.Add(answerEasy[j - answerE]);
                    }
                    answerE = answerE + answerElen;
                }

                int answerC = answerE;
                int answerClen = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["AnswerCommonly"].ToString()) > 0)
                {
                    answerCommonly = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["AnswerCommonly"].ToString()), 4, 2);
                    answerClen = answerCommonly.Length;
                    for (int j = answerC; j < answerC + answerClen; j++)
                    {
                        Id.Add(answerCommonly[j - answerC]);
                    }
                    answerC = answerC + answerClen;
                }

                int answerH = answerC;
                int answerHlen = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["AnswerHard"].ToString()) > 0)
                {
                    answerHard = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["AnswerHard"].ToString()), 4, 3);
                    answerHlen = answerHard.Length;
                    for (int j = answerH; j < answerH + answerHlen; j++)
                    {
                        Id.Add(answerHard[j - answerH]);
                    }
                    answerH = answerH + answerHlen;
                }
                int clozeE = answerH;
                int clozeElen = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["ClozeEasy"].ToString()) > 0)
                {
                    clozeEasy = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["ClozeEasy"].ToString()), 5, 1);
                    clozeElen = clozeEasy.Length;
                    for (int j = clozeE; j < clozeE + clozeElen; j++)
                    {
                        Id.Add(clozeEasy[j - clozeE]);
                    }
                    clozeE = clozeE + clozeElen;
                }

                int clozeC = clozeE;
                int clozeClen = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["ClozeCommonly"].ToString()) > 0)
                {
                    clozeCommonly = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["ClozeCommonly"].ToString()), 5, 2);
                    clozeClen = clozeCommonly.Length;
                    for (int j = clozeC; j < clozeC + clozeClen; j++)
                    {
                        Id.Add(clozeCommonly[j - clozeC]);
                    }
                    clozeC = clozeC + clozeClen;
                }

                int clozeH = clozeC;
                int clozeHlen = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["ClozeHard"].ToString()) > 0)
                {
                    clozeHard = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["ClozeHard"].ToString()), 5, 3);
                    clozeHlen = clozeHard.Length;
                    for (int j = clozeH; j < clozeH + clozeHlen; j++)
                    {
                        Id.Add(clozeHard[j - clozeH]);
                    }
                    clozeH = clozeH + clozeHlen;
                }
            }
            catch
            {
                Js.InfoArtMsg(page, "试题读取失败，请重新读取！");
                return;
            }
        }
        // Joins all drawn ids with commas and trims the final comma. With nothing drawn the result
        // is empty, and BindData then reports that no question counts are set.
        string id = "";
        for (int k = 0; k < Id.Count; k++)
        {
            id = id + Id[k].ToString() + ",";
        }
        id = id.TrimEnd(',');
        // The id list is kept for the pager, which rebinds from ViewState["id"] when the page
        // changes.
        this.ViewState["id"] = id;
        BindData(id);
        Js.InfoArtMsg(page, "重新生成试题成功！请检查试题，如果没有问题请点击【保存】按钮！", "succeed");
    }
    /// <summary>
    /// 绑定考试题目数据
    /// </summary>
    /// <param name="strid"></param>
    private void BindData(string strid)
    {
        // An empty id list shows a message and leaves the grid and Session["ds"] unchanged.
        if (strid == "")
        {
            Js.InfoArtMsg(page, "没有设置试题数量！");
            return;
        }
        string strWhere = "";
        if (strid.Length > 0)
        {
            // The ids are placed into an IN clause as a comma-separated list.
            strWhere = " and ThemaID in (" + strid + ")";
        }
        DataSet ds = ExemOptionsSettingBFL.Instance.GetSameQuestionDS(strWhere);
        // The whole result is kept in Session["ds"], which is what btnSave_Click saves. The most
        // recent BindData in the session therefore decides which questions are stored.
        Session["ds"] = ds;
        // The pager's record count is the number of rows returned, which can differ from
        // ViewState["Num"] when fewer questions come back than were asked for.
        myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        gvSameQuestion.DataSource = ds;
        gvSameQuestion.DataBind();
    }
    protected void AspNetPager1_PageChanging(object src,
    Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // Pager pages start at 1 and GridView pages at 0. For example, moving to page 2 sets
        // PageIndex to 1.
        this.gvSameQuestion.PageIndex = e.NewPageIndex - 1;
        myAspNetPager.CurrentPageIndex = e.NewPageIndex;
        // Rebinding requires ViewState["id"], which only GetQuestion or btnGetQuestion_Click set.
        this.BindData(this.ViewState["id"].ToString());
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
            // An empty first cell marks a deleted course. Besides the label,
            // ViewState["delCourse"] is set to "yes", which makes btnSave_Click refuse to save.
            if (e.Row.Cells[0].Text.ToString() == "&nbsp;")
            {
                e.Row.Cells[0].Text = "该课程已删除";
                this.ViewState["delCourse"] = "yes";
            }
            // Cells 1 and 2 arrive as numeric type and difficulty codes and are replaced with
            // their labels.
            e.Row.Cells[1].Text = GetType(Convert.ToInt32(e.Row.Cells[1].Text.Trim()));
            e.Row.Cells[2].Text = GetDifferent(Convert.ToInt32(e.Row.Cells[2].Text.Trim()));

        }
    }
    /// <summary>
    /// 保存题目设置
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // delCourse is reset to "" by btnGetQuestion_Click. A ViewState that was never set here
        // reads as empty. A save rejected by this check keeps the saved shared set of type 2.
        if (Convert.ToString(this.ViewState["delCourse"]) == "yes")
        {
            Js.InfoArtMsg(page, "考试设置中存在停用的科目！不能生成考题！");
            return;
        }
        try
        {
            // Removes the exam's saved type 2 question set before saving the new one. If this
            // throws, a message is shown but the insert loop still runs.
            ExemOptionsSettingBFL.Instance.DeleteSameQuestion(int.Parse(this.ViewState["examid"].ToString()), 2);
        }
        catch
        {
            Js.InfoArtMsg(page, "读取失败！");
        }
        try
        {
            // Saves each row of the DataSet that BindData last put in Session, tagged with the
            // exam and as type 2.
            DataSet ds = (DataSet)Session["ds"];
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                SameQuestion SQ = new SameQuestion();
                SQ.ExamNameID = int.Parse(this.ViewState["examid"].ToString());
                SQ.CourseID = int.Parse(ds.Tables[0].Rows[i]["CourseID"].ToString());
                SQ.ThemaID = int.Parse(ds.Tables[0].Rows[i]["ThemaID"].ToString());
                SQ.Type = 2;

                // A failed row insert shows a message and the loop goes on with the next row, so
                // the success message can follow partial inserts.
                try
                {
                    ExemOptionsSettingBFL.Instance.AddSameQuestion(SQ);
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
    /// <summary>
    /// 重新生成试题
    /// </summary>
    protected void btnSecond_Click(object sender, EventArgs e)
    {
        // Draws a fresh set with GetQuestion, replacing the one shown, whether or not the current
        // set was drawn or loaded.
        GetQuestion();
    }
    protected void ddlGetType_SelectedIndexChanged(object sender, EventArgs e)
    {

        // Mode "2" shows the generate controls, the same rule RequestBindData uses. The new mode
        // is not saved until step one is saved again, which the message asks for.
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
    /// <summary>
    /// 提交
    /// </summary>
    protected void btnEnd_Click(object sender, ImageClickEventArgs e)
    {
        int ra = 0;
        int ch = 0;
        int op = 0;
        int an = 0;
        int cl = 0;
  

            // Final submit: each check below returns at the first failure with a message, and
            // StopPlanExam with 1 is only called when all of them pass.
            if (int.Parse(this.ViewState["examid"].ToString()) == 0)
            {
                Js.InfoArtMsg(page, "请添加考试基本信息！");

                return;
            }

            // In mode "2" at least one question must already be saved for the exam as type 2.
            if (ddlGetType.SelectedValue == "2")
            {
                int count = ExemOptionsSettingBFL.Instance.FindOneTypeQuestion(int.Parse(this.ViewState["examid"].ToString()), 2);
                if (count <= 0)
                {
                    Js.InfoArtMsg(page, "该考试是统一试题考试！您没有生成试题！");
                    return;
                }
                else
                {
                    DataSet dsQuestion = ExemOptionsSettingBFL.Instance.SelectExamGetNumber(int.Parse(this.ViewState["examid"].ToString()), 2);
                }
            }
            // In mode "2" the saved type 2 scores are loaded for the 100 point check below.
            // Without them, the submit stops.
            if (ddlSetMarkType.SelectedValue == "2")
            {
                DataSet dsMark = ExemOptionsSettingBFL.Instance.GetExamQuestionMarkDateSet(int.Parse(this.ViewState["examid"].ToString()), 2);
                if (dsMark.Tables[0].Rows.Count > 0)
                {
                    ra = int.Parse(dsMark.Tables[0].Rows[0]["Radio"].ToString());
                    ch = int.Parse(dsMark.Tables[0].Rows[0]["Check"].ToString());
                    op = int.Parse(dsMark.Tables[0].Rows[0]["Options"].ToString());
                    an = int.Parse(dsMark.Tables[0].Rows[0]["Answer"].ToString());
                    cl = int.Parse(dsMark.Tables[0].Rows[0]["Cloze"].ToString());
                }
                else
                {
                    Js.InfoArtMsg(page, "没有设置分数！");
                    return;
                }
            }
            // In mode "1" any saved type 2 score set for the exam is deleted.
            if (ddlSetMarkType.SelectedValue == "1")
            {
                ExemOptionsSettingBFL.Instance.DeleteSameMarkSet(int.Parse(this.ViewState["examid"].ToString()), 2);
            }

            // Same two queries as ShowExamSetMessage: dsExamSetMessage holds the counts split
            // across subjects and dsExamSetNumber holds the exam totals.
            DataSet dsExamSetMessage = ExemOptionsSettingBFL.Instance.SelectExamSetNumber(int.Parse(this.ViewState["examid"].ToString()));
            DataSet dsExamSetNumber = ExemOptionsSettingBFL.Instance.SelectExamSetNum(int.Parse(this.ViewState["examid"].ToString()));
            // Totals and split counts are compared as text. Each type's total must equal what has
            // been split across subjects.
            if (dsExamSetNumber.Tables[0].Rows[0]["RadioButtons"].ToString() != dsExamSetMessage.Tables[0].Rows[0]["radiobuttons"].ToString())
            {
                Js.InfoArtMsg(page, "该考试设置的单选题数不等已设考题的单选题数！");
                return;
            }

            if (dsExamSetNumber.Tables[0].Rows[0]["CheckBoxs"].ToString() != dsExamSetMessage.Tables[0].Rows[0]["checkboxs"].ToString())
            {
                Js.InfoArtMsg(page, "该考试设置的多选题数不等已设考题的多选题数！");
                return;
            }

            if (dsExamSetNumber.Tables[0].Rows[0]["Opinions"].ToString() != dsExamSetMessage.Tables[0].Rows[0]["opinions"].ToString())
            {
                Js.InfoArtMsg(page, "该考试设置的判断题数不等已设考题的判断题数！");
                return;
            }

            if (dsExamSetNumber.Tables[0].Rows[0]["Answer"].ToString() != dsExamSetMessage.Tables[0].Rows[0]["Answer"].ToString())
            {
                Js.InfoArtMsg(page, "该考试设置的问答题数不等已设考题的问答题数！");
                return;
            }

            if (dsExamSetNumber.Tables[0].Rows[0]["Cloze"].ToString() != dsExamSetMessage.Tables[0].Rows[0]["Cloze"].ToString())
            {
                Js.InfoArtMsg(page, "该考试设置的填空题数不等已设考题的填空题数！");
                return;
            }
            if (ddlSetMarkType.SelectedValue == "2")
            {
                // Uses the saved totals, not the step three text boxes, as multipliers for the
                // saved scores. For example, 20 single choice at 2 points plus 10 multiple choice
                // at 3 points gives 70, and the rest must supply exactly 30.
                if (ra * int.Parse(dsExamSetNumber.Tables[0].Rows[0]["RadioButtons"].ToString()) + ch * int.Parse(dsExamSetNumber.Tables[0].Rows[0]["CheckBoxs"].ToString()) + op * int.Parse(dsExamSetNumber.Tables[0].Rows[0]["Opinions"].ToString()) + an * int.Parse(dsExamSetNumber.Tables[0].Rows[0]["Answer"].ToString()) + cl * int.Parse(dsExamSetNumber.Tables[0].Rows[0]["Cloze"].ToString()) != 100)
                {
                    Js.InfoArtMsg(page, "各题考试分数设置不等100，请重新设计！");
                    return;
                }
            }
            // In mode "2" the saved question set is checked too. Rows 0 to 4 of the query result
            // must hold the count for each type, in the order single choice, multiple choice,
            // true/false, question-answer and fill-in-blank.
            if (ddlGetType.SelectedValue == "2")
            {
                DataSet dsQuestion = ExemOptionsSettingBFL.Instance.SelectExamGetNumber(int.Parse(this.ViewState["examid"].ToString()), 2);
                if (dsExamSetNumber.Tables[0].Rows[0]["RadioButtons"].ToString() != dsQuestion.Tables[0].Rows[0][0].ToString())
                {
                    Js.InfoArtMsg(page, "该考试生成的单选题数不等已设考题的单选题数！");
                    return;
                }
                if (dsExamSetNumber.Tables[0].Rows[0]["CheckBoxs"].ToString() != dsQuestion.Tables[0].Rows[1][0].ToString())
                {
                    Js.InfoArtMsg(page, "该考试生成的多选题数不等已设考题的多选题数！");
                    return;
                }
                if (dsExamSetNumber.Tables[0].Rows[0]["Opinions"].ToString() != dsQuestion.Tables[0].Rows[2][0].ToString())
                {
                    Js.InfoArtMsg(page, "该考试生成的判断题数不等已设考题的判断题数！");
                    return;
                }
                if (dsExamSetNumber.Tables[0].Rows[0]["Answer"].ToString() != dsQuestion.Tables[0].Rows[3][0].ToString())
                {
                    Js.InfoArtMsg(page, "该考试生成的问答题数不等已设考题的问答题数！");
                    return;
                }
                if (dsExamSetNumber.Tables[0].Rows[0]["Cloze"].ToString() != dsQuestion.Tables[0].Rows[4][0].ToString())
                {
                    Js.InfoArtMsg(page, "该考试生成的填空题数不等已设考题的填空题数！");
                    return;
                }
            }
            // The property is set from ViewState before StopPlanExam is called with 1, which is
            // the only call with that flag in this control.
            ExamID = int.Parse(this.ViewState["examid"].ToString());
            ExemOptionsSettingBFL.Instance.StopPlanExam(ExamID, 1);
            Js.InfoArtMsg(page, "保存成功！", "succeed");
       

    }
    /// <summary>
    /// 返回初始化
    /// </summary>
    public void GoStepOne()
    {
        // Returns to step one with null event args. ibrnStepOne_Click does not read its arguments.
        ibrnStepOne_Click(this, null);
        

    }
}

/*
 * Runs a multi-step wizard that builds a job exam. Step one saves the exam's name, post, time and
 * per-type question counts. Step two lists per-course settings that split those counts across
 * courses and across easy, common and hard levels. Step four picks concrete questions from a
 * course's bank and saves them, and btnEnd_Click checks the totals before calling StopJobExam with
 * 1. The exam id lives in ViewState["examid"]: the ExamID property seeds it on the first load,
 * most handlers read it, and 0 means no exam record exists yet. Label texts filled by
 * ShowPlanExamSet, ShowExamSetMessage and KeepCheck serve as limits that later validation parses
 * back, while the picked question list and per-type counters stay in ViewState until
 * btnSaveQuestion_Click writes them out.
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

public partial class UserControls_SetJobExam : System.Web.UI.UserControl
{
    /// <summary>
    /// Set by the host through ExamID before Page_Load. Only the first load copies it into
    /// ViewState["examid"], and later postbacks use that copy, so setting ExamID afterwards does
    /// not change which exam the handlers edit.
    /// </summary>
    int examid;
    /// <summary>
    /// Passed to every js.MessageBox call in this control. It is assigned only through the Count
    /// setter.
    /// </summary>
    private Page page;
    public Page Count
    {
        get { return page; }
        set { page = value; }
    }
    /// <summary>
    /// The host sets this before the first load, and btnEnd_Click writes the current id back into
    /// it.
    /// </summary>
    public int ExamID
    {
        get { return examid; }
        set { examid = value; }
    }
    /// <summary>
    /// Shows step one and refreshes the per-type counts already split across courses, which the
    /// update path of btnAddBase_Click compares against.
    /// </summary>
    protected void ibrnStepOne_Click(object sender, ImageClickEventArgs e)
    {
        PanelStepOne.Visible = true;
        PanelStepTwo.Visible = false;
        PanelStepThree.Visible = false;
        PanelStepFour.Visible = false;
        PanelAddCourse.Visible = false;
        ShowPlanExamSet();
    }
    /// <summary>
    /// Shows step two and rebinds the course settings grid for the current exam.
    /// ViewState["Courseid"] is copied into the hidden field only when it is present.
    /// </summary>
    protected void ibtnStepTwo_Click(object sender, ImageClickEventArgs e)
    {
        PanelStepOne.Visible = false;
        PanelStepTwo.Visible = true;
        PanelStepThree.Visible = false;
        PanelStepFour.Visible = false;
        PanelAddCourse.Visible = false;
        BindCourseDate();
        if (ViewState["Courseid"] != null)
        {
            hidden.Value = ViewState["Courseid"].ToString(); 
        }
    }

    /// <summary>
    /// Shows step three and copies step one's four per-type counts into the txtNum boxes, trimmed
    /// but not checked as numbers.
    /// </summary>
    protected void ibrnStepOne0_Click(object sender, ImageClickEventArgs e)
    {
        PanelStepOne.Visible = false;
        PanelStepTwo.Visible = false;
        PanelStepThree.Visible = true;
        PanelStepFour.Visible = false;
        PanelAddCourse.Visible = false;
        txtNum1.Text = txtRadioNumber.Text.Trim();
        txtNum2.Text = txtCheckNumber.Text.Trim();
        txtNum3.Text = txtOptionsNumber.Text.Trim();
        txtNum4.Text = txtAnswerNumber.Text.Trim();
       
    }

    /// <summary>
    /// Shows step four without loading anything. btnGetQuestion_Click is the handler that also
    /// fills the question grids and counters.
    /// </summary>
    protected void ibrnStepOne1_Click(object sender, ImageClickEventArgs e)
    {
        PanelStepOne.Visible = false;
        PanelStepTwo.Visible = false;
        PanelStepThree.Visible = false;
        PanelStepFour.Visible = true;
        PanelAddCourse.Visible = false;

    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // The client script CheckSelect runs before the delete postback, and a false return from
        // this onclick cancels the postback.
        btnDel.Attributes.Add("onclick", "return CheckSelect();");
        if(!IsPostBack)
        {
            // Empty question table with the same six columns that gvQuestion_RowCommand rebuilds.
            // gvDataSource_RowCommand appends rows to it, so the schema must match in all three
            // places.
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("CourseID", typeof(int)));
            dt.Columns.Add(new DataColumn("ThemaID", typeof(int)));
            dt.Columns.Add(new DataColumn("Name", typeof(string)));
            dt.Columns.Add(new DataColumn("Question", typeof(string)));
            dt.Columns.Add(new DataColumn("Type", typeof(string)));
            dt.Columns.Add(new DataColumn("Difficulty", typeof(string)));
            ViewState["question"] = dt;
            // The subject and course dropdowns bind to the same active-course set, so their value
            // lists match.
            DataSet ds = ExamQuestionBFL.Instance.GetCourseID("State=1");
            ddlSubject.DataSource = ds;
            ddlSubject.DataValueField = "CourseID";
            ddlSubject.DataTextField = "Name";
            ddlSubject.DataBind();

            ddlCourse.DataSource = ds;
            ddlCourse.DataValueField = "CourseID";
            ddlCourse.DataTextField = "Name";
            ddlCourse.DataBind();

            // Resets the wizard state. An examid of 0 means no exam yet, a null Add makes the
            // course form save as new, a null flag keeps the remaining-count check in btnAdd_Click
            // active, and the four question counters start at zero.
            ViewState["Add"] = null;
            ViewState["examid"] = 0;
            ViewState["flag"] = null;
            ViewState["OldData"] = null;
            ViewState["num1"] = 0;
            ViewState["num2"] = 0;
            ViewState["num3"] = 0;
            ViewState["num4"] = 0;
            // With a nonzero id from the host, the existing exam is loaded into step one and its
            // assigned counts are shown. With 0 the form starts blank.
            if (examid != 0)
            {

                ViewState["examid"] = examid;
                RequestBindData();
                ShowPlanExamSet();
            }
        }
    }

    protected void btnAddBase_Click(object sender, EventArgs e)
    {
        string PostName = txtPostName.Text.Trim();
        string Name = txtName.Text.Trim();
        // The four count boxes must hold integers, because int.Parse throws on anything else
        // before the name checks run. The time box may be empty, and then 0 is saved.
        int RadioButtons = int.Parse(txtRadioNumber.Text);        //单选数
        int CheckBoxs = int.Parse(txtCheckNumber.Text);           //多选数
        int Opinions = int.Parse(txtOptionsNumber.Text);           //判断数
        int Answer = int.Parse(txtAnswerNumber.Text);            //问答数
        int ExamTime = 0;                           //考试时间
        if (txtTime.Text.Trim() != "")
        {
            ExamTime = int.Parse(txtTime.Text.Trim());
        }
        if (PostName.Trim() == "")
        {
            js.MessageBox(page, "岗位不能为空！"); 
            return;
        }
        if (Name.Trim() == "")
        {
            js.MessageBox(page, "考试名称不能为空！"); 
            return;
        }
        LMS.Model.JobInterviewSet Model;
        // With no exam id yet a new record is created; otherwise the saved one is updated with the
        // same fields.
        if (int.Parse(ViewState["examid"].ToString()) == 0)
        {
            Model = new JobInterviewSet();
            Model.Post = PostName;
            Model.JobName = Name;
            Model.State = 0;
            Model.ExamTime = ExamTime;
            Model.Answer = Answer;
            Model.CheckBoxs = CheckBoxs;
            Model.RadioButtons = RadioButtons;
            Model.Opinions = Opinions;
            // A count above 0 means the name is already taken. If the lookup throws, the exception
            // is swallowed and creation goes on without the name check; the post check below works
            // the same way.
            try
            {
                int val = JobInterviewSetBFL.Instance.SelectJobExam(Name);
                if (val > 0)
                {
                    js.MessageBox(page, "该考试名称已经存在，请修改考试名称！");
                    return;
                }
            }
            catch { }
            try
            {
                int val = JobInterviewSetBFL.Instance.SelectJobPost(PostName);
                if (val > 0)
                {
                    js.MessageBox(page, "该岗位设置已经存在，请修改岗位名称！");
                    return;
                }
            }
            catch { }
            try
            {
                // The id returned by AddJobInterviewSet becomes the current exam id. That switches
                // later clicks of this button to the update path and unlocks the step-two and
                // step-four handlers.
                ViewState["examid"] = JobInterviewSetBFL.Instance.AddJobInterviewSet(Model);
                js.MessageBox(page, "新增成功！");
                ViewState["OldData"] = Name;
            }
            catch
            {
                js.MessageBox(page, "新增失败！");
            }
        }
        else
        {
            Model = new JobInterviewSet();
            Model.JobID = int.Parse(ViewState["examid"].ToString());
            Model.JobName = Name;
            Model.Post = PostName;
            Model.State = 0;
            Model.ExamTime = ExamTime;
            Model.Answer = Answer;
            Model.CheckBoxs = CheckBoxs;
            Model.RadioButtons = RadioButtons;
            Model.Opinions = Opinions;
            // Each new count must be at least the number already split across courses, as shown by
            // ShowPlanExamSet. For example, with lblRadio at 6, lowering the single-choice count
            // to 4 stops the update, while 6 or more passes. These labels must already be loaded
            // for this exam, or parsing their text fails.
            if (int.Parse(txtRadioNumber.Text.Trim()) < int.Parse(lblRadio.Text))
            {
                js.MessageBox(page, "单选数小于已设题数！");
                return;
            }
            if (int.Parse(txtCheckNumber.Text.Trim()) < int.Parse(lblCheck.Text))
            {
                js.MessageBox(page, "多选数小于已设题数！");
                return;
            }
            if (int.Parse(txtOptionsNumber.Text.Trim()) < int.Parse(lblOptions.Text))
            {
                js.MessageBox(page, "判断数小于已设题数！");
                return;
            }
            if (int.Parse(txtAnswerNumber.Text.Trim()) < int.Parse(lblAnswer.Text))
            {
                js.MessageBox(page, "问答题数小于已设题数！");
                return;
            }

            try
            {
                JobInterviewSetBFL.Instance.UpdateJobInterviewSet(Model);
                // Count returns the same page field, so this call reaches the same target as the
                // other messages.
                js.MessageBox(Count, "修改成功！");
            }
            catch
            {
                js.MessageBox(page, "修改失败！"); 
            }
        }
    }
    
    /// <summary>
    /// Loads the saved exam into step one's boxes and records its name. A null result leaves the
    /// boxes unchanged and passes a lookup-failure message to js.MessageBox.
    /// </summary>
    private void RequestBindData()
    {
        LMS.Model.JobInterviewSet Model = JobInterviewSetBFL.Instance.GetJobInterviewSet(int.Parse(ViewState["examid"].ToString()));
        if (Model != null)
        {
            txtName.Text = Model.JobName;
            txtPostName.Text = Model.Post;
            ViewState["OldData"] = Model.JobName;
            txtTime.Text = Model.ExamTime.ToString();
            txtRadioNumber.Text = Model.RadioButtons.ToString();
            txtCheckNumber.Text = Model.CheckBoxs.ToString();
            txtOptionsNumber.Text = Model.Opinions.ToString();
            txtAnswerNumber.Text = Model.Answer.ToString();
        }
        else
        {
            js.MessageBox(page, "查找失败！");
        }
    }

    protected void gvExemOptionsSetting_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string ID = string.Empty;
        string Coruseid = string.Empty;
        // DataKeys value 0 identifies the row and value 1 is its course id. If the command source
        // is not inside a grid row, the lookup throws, ID stays empty and the handler stops with
        // an empty-list message.
        try
        {
            Control ctl = e.CommandSource as Control;
            GridViewRow gr = ctl.NamingContainer as GridViewRow;
            int index = gr.RowIndex;
            ID = gvExemOptionsSetting.DataKeys[index].Value.ToString();
            Coruseid = gvExemOptionsSetting.DataKeys[index].Values[1].ToString();
  
        }
        catch { }
        if (ID == "" || ID == null)
        {
            js.MessageBox(page, "列表中没有数据！");
            return;
        }
        if (e.CommandName.ToLower().Equals("modify"))
        {
            // The course id is appended to the filter text. Only a course that is still active and
            // not deleted can be edited, and an inactive one returns before the dropdown is
            // touched.
            DataSet ds1 = ExamQuestionBFL.Instance.GetCourseID("State=1 and Deleted=0 and CourseID=" + Coruseid);
            if (ds1.Tables[0].Rows.Count > 0)
            {
                PanelAddCourse.Visible = true;
                PanelStepTwo.Visible = false;
                ShowExamSetMessage();
            }
            else
            {
                js.MessageBox(page, "该科目已经停用不能进行设置！"); 
                return;
            }
            // Selecting the course and calling CourseMessage loads its saved split into the form.
            // When a saved split exists, this also switches btnAdd_Click to update mode.
            ddlSubject.SelectedValue = Coruseid;
            hidden.Value = ddlSubject.SelectedValue;
            CourseMessage();
        }
    }
    //布局GridView的时候调用。
    protected void gvExemOptionsSetting_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            //加入鼠标事件处理
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            // The mouseover script saves the old background in the script variable c, and this
            // mouseout script restores it. All rows share that one variable.
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            // An empty cell is rendered as "&nbsp;", which marks a row whose course name is
            // missing; it is shown as deleted.
            if (e.Row.Cells[0].Text.Trim() == "&nbsp;")
            {
                e.Row.Cells[0].Text = "已删除";
            }
        }
    }
    //添加科目设置
    protected void btnAddCourse_Click(object sender, EventArgs e)
    {
        // Opening the course form needs a saved exam. With id 0, the user is told to save step one
        // first; otherwise ShowExamSetMessage fills the form's limit labels.
        if (int.Parse(ViewState["examid"].ToString()) != 0)
        {
            PanelAddCourse.Visible = true;
            PanelStepTwo.Visible = false;
            ShowExamSetMessage();
        }
        else
        {
            js.MessageBox(page, "没有添加考试设置，请先添加考试设置！");
            return;
        }
    }
    //删除科目设置
    protected void btnDel_Click(object sender, EventArgs e)
    {
        try
        {
            // For each checked data row, DataKeys value 0 goes to StopJobExam with 0, and value 2
            // names the course setting to delete. The calls are not grouped: if one throws, rows
            // already processed stay deleted, the failure message shows and the grid is not
            // rebound.
            foreach (GridViewRow gr in gvExemOptionsSetting.Rows)
            {
                CheckBox cbx = (CheckBox)gr.FindControl("chkSel");
                if (cbx.Checked && gr.RowType == DataControlRowType.DataRow)
                {
                    JobInterviewSetBFL.Instance.StopJobExam(int.Parse(gvExemOptionsSetting.DataKeys[gr.RowIndex].Values[0].ToString()), 0);
                    JobInterviewSetBFL.Instance.DeleteJobExamJoinTable(int.Parse(gvExemOptionsSetting.DataKeys[gr.RowIndex].Values[2].ToString()));   
                }
            }
            js.MessageBox(page, "删除成功!");
            BindCourseDate();
        }
        catch
        {
            js.MessageBox(page, "删除失败!");
        }
    }
    private void BindCourseDate()
    {
        // Binds the step-two grid to the current exam's course settings. Callers rely on
        // ViewState["examid"] being set, which Page_Load does on the first request.
        DataSet ds = JobInterviewSetBFL.Instance.SelectAloneExamCourse(int.Parse(ViewState["examid"].ToString()));
        gvExemOptionsSetting.DataSource = ds;
        gvExemOptionsSetting.DataBind();
    }
    private void ShowExamSetMessage()
    {
        // ds gives the counts already split across courses, in row 0 under per-type columns, and
        // ds1 gives the exam's configured totals. Each needs at least one row, or indexing throws.
        DataSet ds = JobInterviewSetBFL.Instance.SelectAloneExamSetNumber(int.Parse(ViewState["examid"].ToString()));
        DataSet ds1 = JobInterviewSetBFL.Instance.SelectAloneExamSetNum(int.Parse(ViewState["examid"].ToString()));
        lblNum1.Text = ds1.Tables[0].Rows[0]["RadioButtons"].ToString();
        lblNum2.Text = ds1.Tables[0].Rows[0]["CheckBoxs"].ToString();
        lblNum3.Text = ds1.Tables[0].Rows[0]["Opinions"].ToString();
        lblNum4.Text = ds1.Tables[0].Rows[0]["Answer"].ToString();
        // An empty value, which a database null also becomes through ToString, counts as 0 so the
        // subtraction below can parse it.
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
        if(ds.Tables[0].Rows[0]["Answer"].ToString().Trim() =="")
        {
            lblNum8.Text = "0";
        }
        else
        {
            lblNum8.Text = ds.Tables[0].Rows[0]["Answer"].ToString();
        }

        // Remaining equals the configured total minus the amount already assigned. For example, 20
        // single-choice questions configured with 12 assigned gives lblNum9 = 8 and the empty
        // image. A remaining count of exactly 0 shows the full image, and a negative result also
        // shows empty. btnAdd_Click checks input against these remaining labels.
        lblNum9.Text = (int.Parse(lblNum1.Text) - int.Parse(lblNum5.Text)).ToString();
        lblNum10.Text = (int.Parse(lblNum2.Text) - int.Parse(lblNum6.Text)).ToString();
        lblNum11.Text = (int.Parse(lblNum3.Text) - int.Parse(lblNum7.Text)).ToString();
        lblNum12.Text = (int.Parse(lblNum4.Text) - int.Parse(lblNum8.Text)).ToString();

        if(int.Parse(lblNum9.Text)==0)
        {
            imgA.ImageUrl = "~/images/full.gif";
        }
        else
        {
            imgA.ImageUrl = "~/images/empty.gif";
        }
        if(int.Parse(lblNum10.Text)==0)
        {
            imgB.ImageUrl = "~/images/full.gif";
        }
        else
        {
            imgB.ImageUrl = "~/images/empty.gif";
        }
        if(int.Parse(lblNum11.Text)==0)
        {
            imgC.ImageUrl = "~/images/full.gif";
        }
        else
        {
            imgC.ImageUrl = "~/images/empty.gif";
        }
        if(int.Parse(lblNum12.Text)==0)
        {
            imgD.ImageUrl = "~/images/full.gif";
        }
        else
        {
            imgD.ImageUrl = "~/images/empty.gif";
        }
    }
    private void RequestBindData(int Courseid)
    {
        // Looks up this course's split for the current exam. A hit fills the sixteen boxes and
        // sets Add so btnAdd_Click updates rather than inserts; a miss clears Add so it inserts.
        LMS.Model.JobInterviewSetJoinTable Model = JobInterviewSetBFL.Instance.GetJobInterviewSetJoinTable(Courseid, int.Parse(ViewState["examid"].ToString()));
        if (Model != null)
        {
            txtRadioButtons.Text = Model.RadioButtons.ToString();
            txtRadioEasy.Text = Model.RadioEasy.ToString();
            txtRadioCommonly.Text = Model.RadioCommonly.ToString();
            txtRadioHard.Text = Model.RadioHard.ToString();
            txtCheckBoxs.Text = Model.CheckBoxs.ToString();
            txtCheckEasy.Text = Model.CheckEasy.ToString();
            txtCheckCommonly.Text = Model.CheckCommonly.ToString();
            txtCheckHard.Text = Model.CheckHard.ToString();
            txtOpinions.Text = Model.Opinions.ToString();
            txtOpinionsEasy.Text = Model.OpinionsEasy.ToString();
            txtOpinionsCommonly.Text = Model.OpinionsCommonly.ToString();
            txtOpinionsHard.Text = Model.OpinionsHard.ToString();
            txtAnswer.Text = Model.Answer.ToString();
            txtAnswerEasy.Text = Model.AnswerEasy.ToString();
            txtAnswerCommonly.Text = Model.AnswerCommonly.ToString();
            txtAnswerHard.Text = Model.AnswerHard.ToString();
            
            ViewState["Add"] = "add";
            // KeepCheck must run after ShowExamSetMessage has filled the labels, and CourseMessage
            // keeps that order.
            KeepCheck();
        }
        else
        {
            ViewState["Add"] = null;
        }
    }

    private void FindNumber(DataSet ds)
    {
        
            // Needs at least twelve rows with an integer in column 0; fewer rows or non-numeric
            // text throws. The rows are read in four blocks of three. Rows 0–2 fill lbl1–lbl3 with
            // their sum in lbl4, rows 3–5 fill lbl5–lbl7 and lbl8, rows 6–8 fill lbl9–lbl11 and
            // lbl12, and rows 9–11 fill lbl14–lbl16 and lbl17. lbl13 holds the total of all
            // twelve; for example, rows of 2, 3 and 1 give lbl4 = 6.
            lbl13.Text = (int.Parse(ds.Tables[0].Rows[0][0].ToString())
                          + int.Parse(ds.Tables[0].Rows[1][0].ToString())
                          + int.Parse(ds.Tables[0].Rows[2][0].ToString())
                          + int.Parse(ds.Tables[0].Rows[3][0].ToString())
                          + int.Parse(ds.Tables[0].Rows[4][0].ToString())
                          + int.Parse(ds.Tables[0].Rows[5][0].ToString())
                          + int.Parse(ds.Tables[0].Rows[6][0].ToString())
                          + int.Parse(ds.Tables[0].Rows[7][0].ToString())
                          + int.Parse(ds.Tables[0].Rows[8][0].ToString())
                          + int.Parse(ds.Tables[0].Rows[9][0].ToString())
                          + int.Parse(ds.Tables[0].Rows[10][0].ToString())
                          + int.Parse(ds.Tables[0].Rows[11][0].ToString())
                          ).ToString();
            lbl4.Text = (int.Parse(ds.Tables[0].Rows[0][0].ToString())
                         + int.Parse(ds.Tables[0].Rows[1][0].ToString())
                         + int.Parse(ds.Tables[0].Rows[2][0].ToString())
                         ).ToString();
            lbl1.Text = int.Parse(ds.Tables[0].Rows[0][0].ToString()).ToString();
            lbl2.Text = int.Parse(ds.Tables[0].Rows[1][0].ToString()).ToString();
            lbl3.Text = int.Parse(ds.Tables[0].Rows[2][0].ToString()).ToString();
            lbl8.Text = (int.Parse(ds.Tables[0].Rows[3][0].ToString())
                         + int.Parse(ds.Tables[0].Rows[4][0].ToString())
                         + int.Parse(ds.Tables[0].Rows[5][0].ToString())
                         ).ToString();
            lbl5.Text = int.Parse(ds.Tables[0].Rows[3][0].ToString()).ToString();
            lbl6.Text = int.Parse(ds.Tables[0].Rows[4][0].ToString()).ToString();
            lbl7.Text = int.Parse(ds.Tables[0].Rows[5][0].ToString()).ToString();
            lbl12.Text = (int.Parse(ds.Tables[0].Rows[6][0].ToString())
                          + int.Parse(ds.Tables[0].Rows[7][0].ToString())
                          + int.Parse(ds.Tables[0].Rows[8][0].ToString())
                          ).ToString();
            lbl9.Text = int.Parse(ds.Tables[0].Rows[6][0].ToString()).ToString();
            lbl10.Text = int.Parse(ds.Tables[0].Rows[7][0].ToString()).ToString();
            lbl11.Text = int.Parse(ds.Tables[0].Rows[8][0].ToString()).ToString();
            lbl17.Text = (int.Parse(ds.Tables[0].Rows[9][0].ToString())
                          + int.Parse(ds.Tables[0].Rows[10][0].ToString())
                          + int.Parse(ds.Tables[0].Rows[11][0].ToString())
                          ).ToString();
            lbl14.Text = int.Parse(ds.Tables[0].Rows[9][0].ToString()).ToString();
            lbl15.Text = int.Parse(ds.Tables[0].Rows[10][0].ToString()).ToString();
            lbl16.Text = int.Parse(ds.Tables[0].Rows[11][0].ToString()).ToString();
    }
    private void ClearTxt()
    {
        // Sets all sixteen split boxes to "0" rather than to empty text, so later parses in
        // btnAdd_Click see a number.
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
    }
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        // Parsed outside the try, so a non-numeric selection throws out of the handler.
        int SubjectID = int.Parse(ddlSubject.SelectedValue);             
        try
        {
            // An empty box counts as 0. Any other non-numeric text throws, and the outer catch
            // ends the handler without a message, after which the labels are refreshed at the end.
            int RadioButtons = 0;
            if (txtRadioButtons.Text != "")
            {
                RadioButtons = int.Parse(txtRadioButtons.Text);      //小计
            }
            int RadioEasy = 0;
            if (txtRadioEasy.Text != "")
            {
                RadioEasy = int.Parse(txtRadioEasy.Text);          //容易特分数
            }
            int RadioCommonly = 0;
            if (txtRadioCommonly.Text != "")
            {
                RadioCommonly = int.Parse(txtRadioCommonly.Text);     //一般特分数
            }
            int RadioHard = 0;
            if (txtRadioHard.Text != "")
            {
                RadioHard = int.Parse(txtRadioHard.Text);          //困难特分数
            }
            int CheckBoxs = 0;
            if (txtCheckBoxs.Text != "")
            {
                CheckBoxs = int.Parse(txtCheckBoxs.Text);         //小计
            }
            int CheckEasy = 0;
            if (txtCheckEasy.Text != "")
            {
                CheckEasy = int.Parse(txtCheckEasy.Text);            //容易特分数
            }
            int CheckCommonly = 0;
            if (txtCheckCommonly.Text != "")
            {
                CheckCommonly = int.Parse(txtCheckCommonly.Text);        //一般特分数
            }
            int CheckHard = 0;
            if (txtCheckHard.Text != "")
            {
                CheckHard = int.Parse(txtCheckHard.Text);           //困难特分数
            }
            int Opinions = 0;
            if (txtOpinions.Text != "")
            {
                Opinions = int.Parse(txtOpinions.Text);          //小计
            }
            int OpinionsEasy = 0;
            if (txtOpinionsEasy.Text != "")
            {
                OpinionsEasy = int.Parse(txtOpinionsEasy.Text);            //容易特分数
            }
            int OpinionsCommonly = 0;
            if (txtOpinionsCommonly.Text != "")
            {
                OpinionsCommonly = int.Parse(txtOpinionsCommonly.Text);       //一般特分数
            }
            int OpinionsHard = 0;
            if (txtOpinionsHard.Text != "")
            {
                OpinionsHard = int.Parse(txtOpinionsHard.Text);          //困难特分数
            }
            int Answer = 0;
            if (txtAnswer.Text != "")
            {
                Answer = int.Parse(txtAnswer.Text);             //小计
            }
            int AnswerEasy = 0;
            if (txtAnswerEasy.Text != "")
            {
                AnswerEasy = int.Parse(txtAnswerEasy.Text);        //容易特分数
            }
            int AnswerCommonly = 0;
            if (txtAnswerCommonly.Text != "")
            {
                AnswerCommonly = int.Parse(txtAnswerCommonly.Text);    //一般特分数
            }
            int AnswerHard = 0;
            if (txtAnswerHard.Text != "")
            {
                AnswerHard = int.Parse(txtAnswerHard.Text);        //困难特分数
            }

            // Each type's subtotal must equal the sum of its easy, common and hard counts. For
            // example, a single-choice total of 10 split as 3, 4 and 2 sums to 9 and fails. Every
            // check runs, so each mismatch gets its own message before the single return. An
            // all-zero form also fails.
            string Error = "";
            if (RadioButtons != (RadioEasy + RadioCommonly + RadioHard))
            {
                js.MessageBox(page, "单选题量总数不等各类型的和,请重新设计!");
                Error += "1";
            }
            if (CheckBoxs != (CheckEasy + CheckCommonly + CheckHard))
            {
                js.MessageBox(page, "多选题量总数不等各类型的和,请重新设计!");
                Error += "1";
            }
            if (Opinions != (OpinionsEasy + OpinionsCommonly + OpinionsHard))
            {
                js.MessageBox(page, "判断题总数不等各类型的和,请重新设计!");
                Error += "1";
            }
            if (Answer != (AnswerEasy + AnswerCommonly + AnswerHard))
            {
                js.MessageBox(page, "问答题总数不等各类型的和,请重新设计!");
                Error += "1";
            }
            if ((RadioButtons + CheckBoxs + Opinions + Answer) == 0)
            {
                js.MessageBox(page, "题目总数不能为0,请重新设计!");
                Error += "1";
            }
            if (Error != "")
            {
                return;
            }
            // With flag null, as Page_Load leaves it, no type may exceed the remaining labels from
            // ShowExamSetMessage, as adjusted by KeepCheck when editing. These checks re-parse the
            // trimmed text, so an empty box that passed above as 0 throws here and lands in the
            // outer catch. Returns inside the try skip the label refresh at the end.
            if (ViewState["flag"] == null)
            {
                string flag7 = "";
                if (int.Parse(txtRadioButtons.Text.Trim()) > int.Parse(lblNum9.Text))
                {
                    js.MessageBox(page, "单选题数超过单选剩余题数,请重新设计!");
                    flag7 += "1";
                }
                if (int.Parse(txtCheckBoxs.Text.Trim()) > int.Parse(lblNum10.Text))
                {
                    js.MessageBox(page, "多选题数超过多选剩余题数,请重新设计!");
                    flag7 += "1";
                }
                if (int.Parse(txtOpinions.Text.Trim()) > int.Parse(lblNum11.Text))
                {
                    js.MessageBox(page, "判断题数超过判断剩余题数,请重新设计!");
                    flag7 += "1";
                }
                if (int.Parse(txtAnswer.Text.Trim()) > int.Parse(lblNum12.Text))
                {
                    js.MessageBox(page, "问答题数超过简答剩余题数,请重新设计!");
                    flag7 += "1";
                }
                if (flag7 != "")
                {
                    return;
                }
            }

            // A null Add means no saved split was loaded for this course; RequestBindData sets it
            // when one was found.
            if (ViewState["Add"] == null)//新增状态
            {
                LMS.Model.JobInterviewSetJoinTable Model = new JobInterviewSetJoinTable();
                Model.JobID = int.Parse(ViewState["examid"].ToString());
                Model.CourseID = SubjectID;
                Model.RadioButtons = RadioButtons;
                Model.RadioEasy = RadioEasy;
                Model.RadioCommonly = RadioCommonly;
                Model.RadioHard = RadioHard;
                Model.CheckBoxs = CheckBoxs;
                Model.CheckEasy = CheckEasy;
                Model.CheckCommonly = CheckCommonly;
                Model.CheckHard = CheckHard;
                Model.Opinions = Opinions;
                Model.OpinionsEasy = OpinionsEasy;
                Model.OpinionsCommonly = OpinionsCommonly;
                Model.OpinionsHard = OpinionsHard;
                Model.Answer = Answer;
                Model.AnswerEasy = AnswerEasy;
                Model.AnswerCommonly = AnswerCommonly;
                Model.AnswerHard = AnswerHard;
                // A positive count from this overload means the course already has a split for
                // this exam, so a duplicate insert is refused.
                int val = JobInterviewSetBFL.Instance.SelectAloneExamSetNum(SubjectID,int.Parse(ViewState["examid"].ToString()));
                if (val > 0)
                {
                    js.MessageBox(page, "该科设置已经存在，请修改设置！");
                    return;
                }
                try
                {
                    // Changes here pass 0 to StopJobExam before saving. It receives 1 only in
                    // btnEnd_Click, after the totals match.
                    JobInterviewSetBFL.Instance.StopJobExam(int.Parse(ViewState["examid"].ToString()),0);
                    JobInterviewSetBFL.Instance.AddJobInterviewSetJoinTable(Model);
                    js.MessageBox(page, "新增成功！");
                    // After saving, the boxes are reset and the subject dropdown is set to value
                    // "0". Add keeps its value until the next course is loaded.
                    ClearTxt();
                    ddlSubject.SelectedValue = Convert.ToString(0);
                }
                catch
                {
                    js.MessageBox(page, "新增失败！");
                }
            }
            else//修改
            {
                LMS.Model.JobInterviewSetJoinTable Model = new JobInterviewSetJoinTable();
                Model.JobID = int.Parse(ViewState["examid"].ToString());
                Model.CourseID = SubjectID;
                Model.RadioButtons = RadioButtons;
                Model.RadioEasy = RadioEasy;
                Model.RadioCommonly = RadioCommonly;
                Model.RadioHard = RadioHard;
                Model.CheckBoxs = CheckBoxs;
                Model.CheckEasy = CheckEasy;
                Model.CheckCommonly = CheckCommonly;
                Model.CheckHard = CheckHard;
                Model.Opinions = Opinions;
                Model.OpinionsEasy = OpinionsEasy;
                Model.OpinionsCommonly = OpinionsCommonly;
                Model.OpinionsHard = OpinionsHard;
                Model.Answer = Answer;
                Model.AnswerEasy = AnswerEasy;
                Model.AnswerCommonly = AnswerCommonly;
                Model.AnswerHard = AnswerHard;
                try
                {
                    JobInterviewSetBFL.Instance.StopJobExam(int.Parse(ViewState["examid"].ToString()), 0);
                    JobInterviewSetBFL.Instance.UpdateJobInterviewSetJoinTable(Model);
                    js.MessageBox(page, "修改成功！"); 
                    ClearTxt();
                    ddlSubject.SelectedValue = Convert.ToString(0);
                }
                catch
                {
                    js.MessageBox(page, "修改失败！");
                }
            }
        }
        catch { }
        // Reached after a save attempt or a swallowed exception. It reloads the assigned and
        // remaining labels from the database.
        ShowExamSetMessage();
    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
    }

    protected void ddlSubject_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Loads the chosen course's figures and mirrors its id into the hidden field.
        CourseMessage();
        hidden.Value = ddlSubject.SelectedValue;
    }
    private void CourseMessage()
    {
        // The order matters. FindNumber needs its twelve rows. ClearTxt zeroes the form so a
        // course without a saved split shows zeros. ShowExamSetMessage fills the labels that
        // KeepCheck inside RequestBindData then adjusts for this course's own counts.
        DataSet ds2 = AchievementBFL.Instance.FindExamNum(int.Parse(ddlSubject.SelectedValue));
        FindNumber(ds2);
         ClearTxt();
        ShowExamSetMessage();
        RequestBindData(int.Parse(ddlSubject.SelectedValue));
    }
    private void ShowPlanExamSet()
    {
        // Reads the same SelectAloneExamSetNumber result as ShowExamSetMessage, but takes the num
        // column of rows 0 to 3 in the order lblRadio, lblCheck, lblOptions, lblAnswer. Empty
        // values show as 0, and fewer than four rows throws.
        DataSet ds = JobInterviewSetBFL.Instance.SelectAloneExamSetNumber(int.Parse(ViewState["examid"].ToString()));
        if (ds.Tables[0].Rows[0]["num"].ToString().Trim() == "")
        {
            lblRadio.Text = "0";
        }
        else
        {
            lblRadio.Text = ds.Tables[0].Rows[0]["num"].ToString();
        }
        if (ds.Tables[0].Rows[1]["num"].ToString().Trim() == "")
        {
            lblCheck.Text = "0";
        }
        else
        {
            lblCheck.Text = ds.Tables[0].Rows[1]["num"].ToString();
        }
        if (ds.Tables[0].Rows[2]["num"].ToString().Trim() == "")
        {
            lblOptions.Text = "0";
        }
        else
        {
            lblOptions.Text = ds.Tables[0].Rows[2]["num"].ToString();
        }
        if (ds.Tables[0].Rows[3]["num"].ToString().Trim() == "")
        {
            lblAnswer.Text = "0";
        }
        else
        {
            lblAnswer.Text = ds.Tables[0].Rows[3]["num"].ToString();
        }
    }
    private void KeepCheck()
    {
        // Removes this course's own counts from the assigned totals, so an edit is checked only
        // against what other courses use. For example, with 20 single-choice questions configured
        // and 12 assigned, 5 of them to this course, lblNum5 becomes 7 and lblNum9 becomes 13, so
        // this course may go up to 13. The boxes must hold numbers, as RequestBindData has just
        // written.
        lblNum5.Text = (int.Parse(lblNum5.Text) - int.Parse(txtRadioButtons.Text)).ToString();
        lblNum6.Text = (int.Parse(lblNum6.Text) - int.Parse(txtCheckBoxs.Text)).ToString();
        lblNum7.Text = (int.Parse(lblNum7.Text) - int.Parse(txtOpinions.Text)).ToString();
        lblNum8.Text = (int.Parse(lblNum8.Text) - int.Parse(txtAnswer.Text)).ToString();

        lblNum9.Text = (int.Parse(lblNum1.Text) - int.Parse(lblNum5.Text)).ToString();
        lblNum10.Text = (int.Parse(lblNum2.Text) - int.Parse(lblNum6.Text)).ToString();
        lblNum11.Text = (int.Parse(lblNum3.Text) - int.Parse(lblNum7.Text)).ToString();
        lblNum12.Text = (int.Parse(lblNum4.Text) - int.Parse(lblNum8.Text)).ToString();

        // Applies the same full/empty image rule as ShowExamSetMessage, using the adjusted
        // remaining counts.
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
    }

    protected void btnAddMarkSet_Click(object sender, EventArgs e)
    {

    }

    protected void btnGetQuestion_Click(object sender, ImageClickEventArgs e)
    {
        // Needs a saved exam. The step-four data is loaded here, not in ibrnStepOne1_Click.
        if (int.Parse(ViewState["examid"].ToString()) != 0)
        {
            PanelStepOne.Visible = false;
            PanelStepTwo.Visible = false;
            PanelStepThree.Visible = false;
            PanelStepFour.Visible = true;
            PanelAddCourse.Visible = false;

            ViewState["delCourse"] = "";
            ViewState["Num"] = 0;
            // The exam's saved questions replace the question table in ViewState, so their columns
            // must match the ones Page_Load and gvQuestion_RowCommand build. The id is appended to
            // the filter text.
            DataTable dt = JobInterviewSetBFL.Instance.GetJobInterviewQuestionDS("JobID=" + int.Parse(ViewState["examid"].ToString())).Tables[0];
            gvQuestion.DataSource = dt;
            gvQuestion.DataBind();
            
            // The bank grid stays empty until a course is chosen in ddlCourse.
            gvDataSource.DataSource = null;
            gvDataSource.DataBind();
            PanelDS.Height = 70;
        
            ViewState["question"] = dt;
            int num1 = 0;//单选设题
            int num2 = 0;//多选设题
            int num3 = 0;//判断设题
            int num4 = 0;//问答设体
            // Counts existing questions per type by their Type text; only exact matches with the
            // four labels are counted. gvDataSource_RowCommand increments these counters and
            // gvQuestion_RowCommand decrements them.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i]["Type"].ToString() == "单选题")
                {
                    num1++;
                }
                if (dt.Rows[i]["Type"].ToString() == "多选题")
                {
                    num2++;
                }
                if (dt.Rows[i]["Type"].ToString() == "判断题")
                {
                    num3++;
                }
                if (dt.Rows[i]["Type"].ToString() == "问答题")
                {
                    num4++;
                }
            }
            ViewState["num1"] = num1;
            ViewState["num2"] = num2;
            ViewState["num3"] = num3;
            ViewState["num4"] = num4;
        }
        else
        {
            js.MessageBox(page, "不存在考试设置，不能生成考题！");
            return;
        }
    }
    private string GetType(int ID)
    {
        // Maps a numeric type code to its label: 1 single-choice, 2 multiple-choice, 3 true/false,
        // and any other value, not only 4, question-answer. The row-command handlers compare cell
        // text against these labels.
        switch (ID)       //1单选题,2多选题,3判断题,4简答题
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
    private string GetDifferent(int ID)
    {
        // 1 maps to easy, 2 to normal, and any other value to hard.
        switch (ID)
        {
            case 1:
                return "容易";
            case 2:
                return "普通";
            default:
                return "困难";
        }
    }
    protected void btnEnd_Click(object sender, ImageClickEventArgs e)
    {
        if (int.Parse(ViewState["examid"].ToString()) == 0)
        {
            js.MessageBox(page, "请添加考试基本信息！"); 
            return;
        }
        // Rows 0 to 3 of the num column must hold the per-type counts in the same order that
        // ShowPlanExamSet reads. Each must equal the count saved with the exam, and the first
        // mismatch stops the handler. For example, a saved single-choice count of 10 with 8
        // configured blocks completion.
        DataSet ds=JobInterviewSetBFL.Instance.SelectSetQuestionNum(int.Parse(ViewState["examid"].ToString()));
        LMS.Model.JobInterviewSet model=JobInterviewSetBFL.Instance.GetJobInterviewSet(int.Parse(ViewState["examid"].ToString()));
        if (model != null)
        {
            if (model.RadioButtons != int.Parse(ds.Tables[0].Rows[0]["num"].ToString()))
            {
                js.MessageBox(page, "配置的单选题数不等于设置的单选题数！"); 
                return;
            }
            if (model.CheckBoxs != int.Parse(ds.Tables[0].Rows[1]["num"].ToString()))
            {
                js.MessageBox(page, "配置的多选题数不等于设置的多选题数！"); 
                return;
            }
            if(model.Opinions!=int.Parse(ds.Tables[0].Rows[2]["num"].ToString()))
            {
                js.MessageBox(page, "配置的判断题数不等于设置的判断题数！"); 
                return;
            }
            if (model.Answer != int.Parse(ds.Tables[0].Rows[3]["num"].ToString()))
            {
                js.MessageBox(page, "配置的问答题数不等于设置的问答题数！"); 
                return;
            }
        }
        else
        {
            js.MessageBox(page, "没有考试设置！");
        }
        // Writes the current id back to ExamID and passes 1 to StopJobExam.
        ExamID = int.Parse(ViewState["examid"].ToString());
        JobInterviewSetBFL.Instance.StopJobExam(ExamID,1);
        js.MessageBox(page, "保存成功！"); 
    }

    protected void ddlCourse_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Value "0" stands for no course and empties the bank grid. Any other value loads that
        // course's questions and enlarges the panel from the 70 set in btnGetQuestion_Click to
        // 200.
        if (ddlCourse.SelectedValue != "0")
        {
            DataSet ds = JobInterviewSetBFL.Instance.SelectQuestion(int.Parse(ddlCourse.SelectedValue));
            gvDataSource.DataSource = ds;
            gvDataSource.DataBind();
            PanelDS.Height = 200;
        }
        else
        {
            gvDataSource.DataSource = null;
            gvDataSource.DataBind();
        }
    }
    //布局GridView的时候调用。
    protected void gvDataSource_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[1].Attributes.Add("style", "word-break :break-all ; word-wrap:break-word");
            //加入鼠标事件处理
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            // Cells 2 and 3 arrive as numeric codes and are replaced by labels; Convert.ToInt32
            // throws on empty or non-numeric text. gvDataSource_RowCommand later reads the cell 2
            // label to decide the question type.
            e.Row.Cells[2].Text = GetType(Convert.ToInt32(e.Row.Cells[2].Text.Trim()));
            e.Row.Cells[3].Text = GetDifferent(Convert.ToInt32(e.Row.Cells[3].Text.Trim()));
        }
    }
    protected void gvDataSource_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string CourseID = string.Empty;
        string ID = string.Empty;
        LinkButton lbtn = new LinkButton();
        int index = -1;
        // DataKeys value 0 is the course id and value 1 is the question id.
        try
        {
            Control ctl = e.CommandSource as Control;
            GridViewRow gr = ctl.NamingContainer as GridViewRow;
            index = gr.RowIndex;
            CourseID = gvDataSource.DataKeys[index].Values[0].ToString();
            ID = gvDataSource.DataKeys[index].Values[1].ToString();
        }
        catch { }
        if (e.CommandName.ToLower().Equals("add"))
        {
            // A question already in the list, matched by ThemaID, is refused and its add link is
            // disabled.
            DataTable dtTest = ViewState["question"] as DataTable;
            for(int i=0;i<dtTest.Rows.Count;i++)
            {
                if (dtTest.Rows[i]["ThemaID"].ToString() == ID)
                {
                    js.MessageBox(page, "此题已经添加！");
                    lbtn = (LinkButton)gvDataSource.Rows[index].FindControl("lbtnAdd");
                    lbtn.Enabled = false;
                    return;
                }
            }
                // The type label in cell 2 picks which counter to check. The limit comes from step
                // one's text box, not from the saved record. For example, with txtRadioNumber at
                // 10 and num1 at 10, another single-choice question is refused; with num1 at 9 it
                // is accepted and num1 becomes 10. A label matching none of the four leaves every
                // counter unchanged.
                if (gvDataSource.Rows[index].Cells[2].Text == "单选题")
                {
                    if (int.Parse(ViewState["num1"].ToString()) >= int.Parse(txtRadioNumber.Text))
                    {
                        js.MessageBox(page, "单选题设置数量已满！");
                        return;
                    }
                    ViewState["num1"] = int.Parse(ViewState["num1"].ToString()) + 1;
                }
                if(gvDataSource.Rows[index].Cells[2].Text == "多选题")
                {
                    if (int.Parse(ViewState["num2"].ToString()) >= int.Parse(txtCheckNumber.Text))
                    {
                        js.MessageBox(page, "多选题设置数量已满！");
                        return;
                    }
                    ViewState["num2"] = int.Parse(ViewState["num2"].ToString()) + 1;
                }
                if (gvDataSource.Rows[index].Cells[2].Text == "判断题")
                {
                    if (int.Parse(ViewState["num3"].ToString()) >= int.Parse(txtOptionsNumber.Text))
                    {
                        js.MessageBox(page, "判断题设置数量已满！");
                        return;
                    }
                    ViewState["num3"] = int.Parse(ViewState["num3"].ToString()) + 1;
                }
                if (gvDataSource.Rows[index].Cells[2].Text == "问答题")
                {
                    if (int.Parse(ViewState["num4"].ToString()) >= int.Parse(txtAnswerNumber.Text))
                    {
                        js.MessageBox(page, "问答题设置数量已满！");
                        return;
                    }
                    ViewState["num4"] = int.Parse(ViewState["num4"].ToString()) + 1;
                }
                // The new row copies the displayed cell texts, so Type and Difficulty hold labels,
                // which is what gvQuestion_RowCommand compares. The table is stored back and
                // rebound to gvQuestion.
                DataTable dt = ViewState["question"] as DataTable;
                DataRow drNew = dt.NewRow();
                drNew["CourseID"] = int.Parse(CourseID);
                drNew["ThemaID"] = int.Parse(ID);

                drNew["Name"] = gvDataSource.Rows[index].Cells[0].Text;
                drNew["Question"] = gvDataSource.Rows[index].Cells[1].Text;
                drNew["Type"] = gvDataSource.Rows[index].Cells[2].Text;
                drNew["Difficulty"] = gvDataSource.Rows[index].Cells[3].Text;
                dt.Rows.Add(drNew);
                ViewState["question"] = dt;
                gvQuestion.DataSource = dt;
                gvQuestion.DataBind();

                // Disables the row's add link once its question is in the list.
                lbtn = (LinkButton)gvDataSource.Rows[index].FindControl("lbtnAdd");
                lbtn.Enabled = false;
        }
    }
    //布局GridView的时候调用。
    protected void gvQuestion_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[1].Attributes.Add("style", "word-break :break-all ; word-wrap:break-word");
            //加入鼠标事件处理
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
        }
    }
    protected void gvQuestion_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string ID = string.Empty;
        int index = 0;
        try
        {
            Control ctl = e.CommandSource as Control;
            GridViewRow gr = ctl.NamingContainer as GridViewRow;
            index = gr.RowIndex;
            // DataKeys value 1 is the ThemaID of the row to drop.
            ID = gvQuestion.DataKeys[index].Values[1].ToString();
        }
        catch { }
        if(e.CommandName.ToLower().Equals("del"))
        {
            // At least one question must remain, so the last row cannot be removed.
            if(gvQuestion.Rows.Count<=1)
            {
                js.MessageBox(page, "必须最少选择一个考题！");
                return;
            }
            // Builds a fresh table with the same columns and copies every row whose ThemaID
            // differs, which drops all rows carrying that id.
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("CourseID", typeof(int)));
            dt.Columns.Add(new DataColumn("ThemaID", typeof(int)));
            dt.Columns.Add(new DataColumn("Name", typeof(string)));
            dt.Columns.Add(new DataColumn("Question", typeof(string)));
            dt.Columns.Add(new DataColumn("Type", typeof(string)));
            dt.Columns.Add(new DataColumn("Difficulty", typeof(string)));

            DataTable dtLast = ViewState["question"] as DataTable;
            for (int i = 0; i < dtLast.Rows.Count; i++)
            {
                if (dtLast.Rows[i]["ThemaID"].ToString() != ID)
                {
                    DataRow dr = dt.NewRow();
                    dr["CourseID"] = int.Parse(dtLast.Rows[i]["CourseID"].ToString());
                    dr["ThemaID"] = int.Parse(dtLast.Rows[i]["ThemaID"].ToString());
                    dr["Name"] = dtLast.Rows[i]["Name"].ToString();
                    dr["Question"] = dtLast.Rows[i]["Question"].ToString();
                    dr["Type"] = dtLast.Rows[i]["Type"].ToString();
                    dr["Difficulty"] = dtLast.Rows[i]["Difficulty"].ToString();
                    dt.Rows.Add(dr);
                }
            }
            // The removed row's type label in cell 2 decides which counter goes down by one. That
            // frees room for gvDataSource_RowCommand to add another question of that type.
            if (gvQuestion.Rows[index].Cells[2].Text == "单选题")
            {
                ViewState["num1"] = int.Parse(ViewState["num1"].ToString()) -1;
            }
            if (gvQuestion.Rows[index].Cells[2].Text == "多选题")
            {
                ViewState["num2"] = int.Parse(ViewState["num2"].ToString()) - 1;
            }
            if (gvQuestion.Rows[index].Cells[2].Text == "判断题")
            {
                ViewState["num3"] = int.Parse(ViewState["num3"].ToString()) - 1;
            }
            if (gvQuestion.Rows[index].Cells[2].Text == "问答题")
            {
                ViewState["num4"] = int.Parse(ViewState["num4"].ToString()) - 1;
            }
            ViewState["question"] = dt;
            gvQuestion.DataSource = dt;
            gvQuestion.DataBind();
        }
    }

    protected void btnSaveQuestion_Click(object sender, EventArgs e)
    {
        // Saving replaces rather than merges: the exam's saved questions are deleted first. Then
        // every row of gvQuestion is added, using its DataKeys values 0 and 1 as course and
        // question id. The same model object is reused, with its two ids overwritten for each row.
        // If an add throws, rows already added stay saved, the rest are skipped and the handler
        // returns.
        JobInterviewSetBFL.Instance.StopJobExam(int.Parse(ViewState["examid"].ToString()), 0);
        JobInterviewSetBFL.Instance.DeleteJobInterviewQuestion(int.Parse(ViewState["examid"].ToString()));
        LMS.Model.JobInterviewQuestion Model = new JobInterviewQuestion();
        Model.JobID = int.Parse(ViewState["examid"].ToString());
        foreach (GridViewRow gr in gvQuestion.Rows)
        {
            Model.CourseID = int.Parse(gvQuestion.DataKeys[gr.RowIndex].Values[0].ToString());
            Model.ThemaID = int.Parse(gvQuestion.DataKeys[gr.RowIndex].Values[1].ToString());
            try
            {
            JobInterviewSetBFL.Instance.AddJobInterviewQuestion(Model);
            }
            catch
            {
                js.MessageBox(page, "添加失败！请重新添加！");
                return;
            }
        }
        js.MessageBox(page, "添加成功！");
    }
}

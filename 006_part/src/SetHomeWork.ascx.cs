/*
 * Drives a four-step user control that configures a homework set: basic totals and pass mark,
 * per-course question counts split by type and difficulty, optional points per type, and a drawn
 * list of question ids that is saved for the homework. Each step is a panel, and the click
 * handlers switch which panel is visible and refill it from HomeWorkSetBFL queries. The current
 * homework id lives in ViewState["HomeWorkid"], where 0 means nothing is saved yet; HomeWorkID
 * seeds it when set before the first Page_Load, and the page reference set through Count goes to
 * every message call. Drawn ids pass from GetQuestion through ViewState["id"] and the dataset in
 * Session["ds"] to btnSave_Click. btnEnd_Click then checks that configured, assigned and saved
 * counts agree before calling StopHomeWork(id, 1), while every edit to a course split first calls
 * it with 0.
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
using Tool = SMART.Web.Tool;
using System.Data.SqlClient;
public partial class UserControls_SetHomeWork : System.Web.UI.UserControl
{
    /// <summary>
    /// Raised only by btnAddBase_Click after a new homework set is inserted, carrying the new id as
    /// a string; updates do not raise it.
    /// </summary>
    public event FinishPlanHomeWorkSetHandler FinishPlanHomeWorkSetEvent;
    /// <summary>
    /// Page reference exposed through Count; every Tool.js.MessageBox call in this control receives
    /// it as its first argument.
    /// </summary>
    private System.Web.UI.Page page;
    /// <summary>
    /// Plain field, so its value lasts only for the current request; handlers read
    /// ViewState["HomeWorkid"] instead, and this field matters only before the first Page_Load, for
    /// RequestBindData, and at the end of btnEnd_Click.
    /// </summary>
    private int HomeWorkid;
   /// <summary>
   /// 调用页指针
   /// </summary>
    public System.Web.UI.Page Count
    {
        get { return page; }
        set { page = value; }
    }
    /// <summary>
    /// 作业设置ID
    /// </summary>
    public int HomeWorkID
    {
        // Read by Page_Load on first load and by RequestBindData; setting it later changes nothing
        // shown until RequestBindData is called.
        get 
        {
            return HomeWorkid;
        }
        set
        { HomeWorkid = value; }
    }
   
    /// <summary>
    /// 基本信息
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ibrnStepOne_Click(object sender, ImageClickEventArgs e)
    {
        // Shows the basic-information panel and refreshes lblRadio, lblCheck, lblOptions and
        // lblAnswer, which btnAddBase_Click uses as lower bounds when updating an existing set.
        PanelStepOne.Visible = true;
        PanelStepTwo.Visible = false;
        PanelStepThree.Visible = false;
        PanelStepFour.Visible = false;
        PanelAddCourse.Visible = false;
        
        ShowPlanExamSet();
        
    }
    /// <summary>
    /// 科目设置
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ibtnStepTwo_Click(object sender, ImageClickEventArgs e)
    {
        
        // Switching to step two rebinds the course grid for the current homework id; while the id
        // is 0 the query is made with 0.
        PanelStepOne.Visible = false;
        PanelStepTwo.Visible = true;
        PanelStepThree.Visible = false;
        PanelStepFour.Visible = false;
        PanelAddCourse.Visible = false;
        BindCourseDate();

        // Copied into the hidden field only when ViewState["Courseid"] holds a value; otherwise
        // hidden keeps what the last course selection put there.
        if (ViewState["Courseid"] != null)
        {
            hidden.Value = ViewState["Courseid"].ToString();
        }
        
    }
    /// <summary>
    /// 判断是否可以进行作业分数设置
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ddlSetMarkType_SelectedIndexChanged(object sender, EventArgs e)
    {
        
        // Mark type "2" means points per question type and exposes the two buttons leading to step
        // three; any other value hides them, and btnEnd_Click then skips its points check.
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
   /// 转到分数设置页面
   /// </summary>
   /// <param name="sender"></param>
   /// <param name="e"></param>
    protected void ibrnStepOne0_Click(object sender, ImageClickEventArgs e)
    {
        PanelStepOne.Visible = false;
        PanelStepTwo.Visible = false;
        PanelStepThree.Visible = true;
        PanelStepFour.Visible = false;
        PanelAddCourse.Visible = false;
        // Copies the current step-one totals, not the saved ones, into txtNum1–txtNum4;
        // btnAddMarkSet_Click multiplies the per-type points by these boxes, so they must hold
        // whole numbers by then.
        txtNum1.Text = txtRadioNumber.Text.Trim();
        txtNum2.Text = txtCheckNumber.Text.Trim();
        txtNum3.Text = txtOptionsNumber.Text.Trim();
        txtNum4.Text = txtAnswerNumber.Text.Trim();
    }
    /// <summary>
    /// 生成试题
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ibrnStepOne1_Click(object sender, ImageClickEventArgs e)
    {
        // Only switches panels; unlike btnGetQuestion_Click it draws nothing and leaves the
        // question grid as last bound.
        PanelStepOne.Visible = false;
        PanelStepTwo.Visible = false;
        PanelStepThree.Visible = false;
        PanelStepFour.Visible = true;
        PanelAddCourse.Visible = false;
        

    }
    /// <summary>
    /// 作业试题管理：
    ///               1：作业题量设置各类题型设置
    ///               2：按科目设置各类型题目的数目
    ///               3：按分数设置判断单选、多选、判断、问答题型的分数
    ///               4：生成作业（可以生成唯一的作业，也可以每个人生成不同的作业）
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Attached on every request; the browser posts back only if CheckSelect does not return
        // false.
        btnDel.Attributes.Add("onclick", "return CheckSelect();");
        // Everything below runs on first load only; on postbacks the list, the ViewState keys and
        // the boxes keep their posted values.
        if (!IsPostBack)
        {
            //初始化科目列表
            DataSet da = ExamQuestionBFL.Instance.GetCourseID("State=1");
            // The list holds active courses (State=1) with CourseID as value; btnAdd_Click and
            // CourseMessage parse the selected value as the course id.
            ddlSubject.DataSource = da;
            ddlSubject.DataValueField = "CourseID";
            ddlSubject.DataTextField = "Name";
            ddlSubject.DataBind();
            ViewState["Add"] = null;
            // Id 0 marks an unsaved homework: btnAddBase_Click inserts instead of updating, and
            // btnAddCourse_Click, btnGetQuestion_Click and btnEnd_Click refuse to go on while it
            // stays 0.
            ViewState["HomeWorkid"] = 0;
            // Left null here, which makes btnAdd_Click apply its remaining-count limits.
            ViewState["flag"] = null;
            
            // HomeWorkid is non-zero only if the host set HomeWorkID before this first load; then
            // the form is filled and the step-one counts shown.
            if (HomeWorkid!=0)
            {
                ViewState["HomeWorkid"] = HomeWorkid;
                RequestBindData();
                //对已经加载进来的科目进行显示
                ShowPlanExamSet();
            }
        }
    }
    /// <summary>
    /// 新增作业试卷基本信息设置
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnAddBase_Click(object sender, EventArgs e)
    {
        // The four type totals are parsed with int.Parse outside any try, so empty or non-numeric
        // text throws out of the handler before the name check; only the pass mark defaults to 0
        // when empty.
        string strPlanName = txtName.Text.Trim();
        int radio = int.Parse(txtRadioNumber.Text);
        int check = int.Parse(txtCheckNumber.Text);
        int options = int.Parse(txtOptionsNumber.Text);
        int answer = int.Parse(txtAnswerNumber.Text);
        int strMark = 0;
        int SetMarkType = int.Parse(ddlSetMarkType.SelectedValue);
        if (txtPassMark.Text != "")
        {
            strMark =int.Parse( txtPassMark.Text.Trim());
        }
        // The name is the only required field, and it is checked after trimming, so a name made of
        // spaces is refused.
        if (strPlanName == "")
        {
            Tool.js.MessageBox(page, "作业名称不能为空！");
            return;
        }
        // Id 0 inserts a new set; any other id updates the set with that id.
        if (int.Parse(ViewState["HomeWorkid"].ToString()) == 0)
        {
            HomeWorkSet exam = new HomeWorkSet();
            exam.HomeWorkName = strPlanName;
            exam.Mark = strMark;
            exam.SetMarkType = SetMarkType;
            exam.Answer = answer;
            exam.CheckBoxs = check;
            exam.RadioButtons = radio;
            exam.Opinions = options;
            try
            {
                // A duplicate name is refused only when SelectPlanExam returns a positive count;
                // if that call throws, the empty catch lets the insert go ahead.
                int num = HomeWorkSetBFL.Instance.SelectPlanExam(strPlanName);
                if (num > 0)
                {
                    Tool.js.MessageBox(page, "该作业名称已经存在，请修改作业名称！");
                    return;
                }
            }
            catch
            { }
            try
            {
                // AddHomeWorkSet's result becomes the current id, so later steps work on the new
                // set; an insert returning 42 raises the event with "42".
                ViewState["HomeWorkid"] = HomeWorkSetBFL.Instance.AddHomeWorkSet(exam);
                if (FinishPlanHomeWorkSetEvent != null)
                {
                    FinishPlanHomeWorkSetEvent(this, ViewState["HomeWorkid"].ToString());
                }
                Tool.js.MessageBox(page, "新增成功！");
            }
            catch
            {
                Tool.js.MessageBox(page, "新增失败！");
            }
        }
        else
        {
            HomeWorkSet exam = new HomeWorkSet();
            exam.HomeWorkID = int.Parse(ViewState["HomeWorkid"].ToString());
            exam.HomeWorkName = strPlanName;
            exam.Mark = strMark;
            exam.SetMarkType = SetMarkType;
            exam.Answer = answer;
            exam.CheckBoxs = check;
            exam.RadioButtons = radio;
            exam.Opinions = options;
            // On update no type total may fall below the count already spread over courses, shown
            // in lblRadio–lblAnswer by ShowPlanExamSet; lblRadio 6 with a new radio total of 4
            // stops the save, while equal values pass.
            if (int.Parse(txtRadioNumber.Text.Trim()) < int.Parse(lblRadio.Text))
            {
                Tool.js.MessageBox(page, "单选数小于已设题数！");
                return;
            }
            if (int.Parse(txtCheckNumber.Text.Trim()) < int.Parse(lblCheck.Text))
            {
                Tool.js.MessageBox(page, "多选数小于已设题数！");
                return;
            }
            if (int.Parse(txtOptionsNumber.Text.Trim()) < int.Parse(lblOptions.Text))
            {
                Tool.js.MessageBox(page, "判断数小于已设题数！");
                return;
            }
            if (int.Parse(txtAnswerNumber.Text.Trim()) < int.Parse(lblAnswer.Text))
            {
                Tool.js.MessageBox(page, "问答题数小于已设题数！");
                return;
            }
            try
            {
                HomeWorkSetBFL.Instance.UpdateHomeWorkSet(exam);
                Tool.js.MessageBox(page, "修改成功！");
            }
            catch
            {
                Tool.js.MessageBox(page, "修改失败！");
            }
        }
    }
    /// <summary>
    /// 绑定基本试卷信息
    /// </summary>
    public void RequestBindData()
    {
        // Reads the HomeWorkid field, not ViewState, so a caller sets HomeWorkID first; with 0 it
        // resets the id to 0, zeroes the sixteen per-course boxes and loads nothing.
        if (HomeWorkid!=0)
        {
             ViewState["HomeWorkid"] = HomeWorkid; 
        }
        else
        {
             ViewState["HomeWorkid"] = 0; 
             ClearTxt();
              return;
        }
        HomeWorkSet exam = HomeWorkSetBFL.Instance.GetHomeWorkSet(int.Parse(ViewState["HomeWorkid"].ToString()));
        ViewState["planexamset"] = exam;
        // A null result leaves the form as it was and only raises the lookup-failure message.
        if (exam != null)
        {
            txtName.Text = exam.HomeWorkName;
            // The stored type must match one of the list's values; the button visibility below
            // then follows it as ddlSetMarkType_SelectedIndexChanged does.
            ddlSetMarkType.SelectedValue = exam.SetMarkType.ToString();
            txtPassMark.Text = exam.Mark.ToString();
            txtRadioNumber.Text = exam.RadioButtons.ToString();
            txtCheckNumber.Text = exam.CheckBoxs.ToString();
            txtOptionsNumber.Text = exam.Opinions.ToString();
            txtAnswerNumber.Text = exam.Answer.ToString();
            if (ddlSetMarkType.SelectedValue == "2")
            {
                ibrnStepThree.Visible = true;
                ibtnTwo.Visible = true;
                // The stored points are only loaded when the mark type is "2"; without a saved
                // points row the boxes keep their text.
                SetMarkBindData(int.Parse(ViewState["HomeWorkid"].ToString()),2);
            }
            else
            {
                ibrnStepThree.Visible =false;
                ibtnTwo.Visible=false;
            }
        }
        else
        {
            Tool.js.MessageBox(page, "查找失败！");
        }
    }
    /// <summary>
    /// 对科目的数量进行修改
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvExemOptionsSetting_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Both keys start empty, so a failed lookup below leaves them blank and ends in the
        // no-data message.
        string CourseSettingID = string.Empty;
        string CourseID = string.Empty;
        try
        {
            // The command source's naming container is its grid row; DataKeys gives the first key
            // through Value and the course id at index 1, and any failure here is swallowed.
            Control ctrl = e.CommandSource as Control;
            GridViewRow row = ctrl.NamingContainer as GridViewRow;
            int RowIndex = row.RowIndex;
            CourseSettingID = gvExemOptionsSetting.DataKeys[RowIndex].Value.ToString();
            CourseID = gvExemOptionsSetting.DataKeys[RowIndex].Values[1].ToString();
        }
        catch
        { }
        if (CourseSettingID == "" || CourseSettingID == null)
        {
            Tool.js.MessageBox(page, "列表中没有数据！");
            return;
        }
        // Only "modify" is handled, compared case-insensitively; any other command does nothing
        // after the key lookup.
        if (e.CommandName.ToLower().Equals("modify"))
        {
            // Editing needs the course to be active and not deleted; otherwise the handler stops
            // with the panels unchanged.
            DataSet ds = ExamQuestionBFL.Instance.GetCourseID("State=1 and Deleted=0 and CourseID="+CourseID);
            if (ds.Tables[0].Rows.Count > 0)
            {
                PanelAddCourse.Visible = true;
                PanelStepTwo.Visible = false;
                ShowExamSetMessage();
            }
            else
            {
                Tool.js.MessageBox(page, "该科目已经停用不能进行设置！");
                return;
            }
            
            // The dropdown is set to the row's course before CourseMessage because CourseMessage
            // reads the course id from ddlSubject; it then loads the saved split, which sets
            // ViewState["Add"] so saving updates instead of inserting.
            ddlSubject.SelectedValue = CourseID.ToString();
            hidden.Value = ddlSubject.SelectedValue;
            CourseMessage();
        }
    }
    /// <summary>
    /// 对当前记录进行显示
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvExemOptionsSetting_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Only data rows get the hover highlight and the deleted label; header and footer rows
        // pass through.
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            // GridView renders an empty bound cell as "&nbsp;", so an empty first column is shown
            // as deleted.
            if (e.Row.Cells[0].Text.ToString().Trim() == "&nbsp;")
            {
                e.Row.Cells[0].Text = "已删除";
            }
        }
    }
    /// <summary>
    /// 新增科目，对科目的数量进行设置
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnAddCourse_Click(object sender, EventArgs e)
    {
        // Needs a saved homework; the editor opens with the remaining-count labels filled, but the
        // boxes, the course selection and ViewState["Add"] are not reset here; choosing a course
        // in ddlSubject does that through CourseMessage.
        if (int.Parse(ViewState["HomeWorkid"].ToString()) != 0)
        {
            PanelAddCourse.Visible = true;
            PanelStepTwo.Visible = false;
            ShowExamSetMessage();
            
        }
        else
        {
            Tool.js.MessageBox(page, "没有添加作业设置，请先添加作业设置！");
        }
    }
    /// <summary>
    /// 删除科目  
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnDel_Click(object sender, EventArgs e)
    {
        try
        {
            // Each checked data row removes one course split: the first data key goes to
            // StopHomeWork with 0, as btnAdd_Click does with the homework id, and the third key
            // goes to DeleteHomeWorkSetJoinTable.
            foreach (GridViewRow row in gvExemOptionsSetting.Rows)
            {
                CheckBox chk = (CheckBox)row.FindControl("chkSel");
                //获取是否选择的复像框的值
                if (chk.Checked && (row.RowType == DataControlRowType.DataRow))
                {
                    HomeWorkSetBFL.Instance.StopHomeWork(int.Parse(gvExemOptionsSetting.DataKeys[row.RowIndex].Values[0].ToString()), 0);
                    HomeWorkSetBFL.Instance.DeleteHomeWorkSetJoinTable(int.Parse(gvExemOptionsSetting.DataKeys[row.RowIndex].Values[2].ToString()));
                }
            }
            // An exception on any row jumps to the failure message, rows handled before it stay
            // deleted, and the grid is rebound only on success.
            Tool.js.MessageBox(page, "删除成功!");
            BindCourseDate();
        }
        catch
        {
            Tool.js.MessageBox(page, "删除失败!");
        }
    }

    /// <summary>
    /// 科目列表
    /// </summary>
    private void BindCourseDate()
    {
        // Fills the course grid with the splits saved for the current homework id.
        DataSet ds = HomeWorkSetBFL.Instance.SelectExamCourse(int.Parse(ViewState["HomeWorkid"].ToString()));
        gvExemOptionsSetting.DataSource = ds;
        gvExemOptionsSetting.DataBind();
    }
    /// <summary>
    /// 对作业每个科目的题型与数量进行显示
    /// </summary>
    private void ShowExamSetMessage()
    { 
        //得到该科目设置的总量
        DataSet dsnum = HomeWorkSetBFL.Instance.SelectExamSetNumber(int.Parse(ViewState["HomeWorkid"].ToString()));
        // lblNum1–lblNum4 take the four totals from SelectExamSetNum and lblNum5–lblNum8 the
        // figures from SelectExamSetNumber, which btnEnd_Click requires to match; both reads
        // expect at least one row.
        DataSet dsnumber = HomeWorkSetBFL.Instance.SelectExamSetNum(int.Parse(ViewState["HomeWorkid"].ToString()));
        lblNum1.Text = dsnumber.Tables[0].Rows[0]["RadioButtons"].ToString();
        lblNum2.Text = dsnumber.Tables[0].Rows[0]["CheckBoxs"].ToString();
        lblNum3.Text = dsnumber.Tables[0].Rows[0]["Opinions"].ToString();
        lblNum4.Text = dsnumber.Tables[0].Rows[0]["Answer"].ToString();
        // A blank value is shown as 0 so that the subtractions below can parse it.
        if (dsnum.Tables[0].Rows[0]["radiobuttons"].ToString().Trim() == "")
        {
            lblNum5.Text = "0";
        }
        else
        {
            lblNum5.Text = dsnum.Tables[0].Rows[0]["radiobuttons"].ToString();
        }
        if (dsnum.Tables[0].Rows[0]["checkboxs"].ToString().Trim() == "")
        {
            lblNum6.Text = "0";
        }
        else
        {
            lblNum6.Text = dsnum.Tables[0].Rows[0]["checkboxs"].ToString();
        }
        if (dsnum.Tables[0].Rows[0]["opinions"].ToString().Trim() == "")
        {
            lblNum7.Text = "0";
        }
        else
        {
            lblNum7.Text = dsnum.Tables[0].Rows[0]["opinions"].ToString();
        }
        if (dsnum.Tables[0].Rows[0]["Answer"].ToString().Trim() == "")
        {
            lblNum8.Text = "0";
        }
        else
        {
            lblNum8.Text = dsnum.Tables[0].Rows[0]["Answer"].ToString();
        }
        // Remaining per type is total minus already assigned, e.g. 10 radio questions with 7
        // assigned leaves 3 in lblNum9; btnAdd_Click caps a new split by these four labels.
        lblNum9.Text = (int.Parse(lblNum1.Text) - int.Parse(lblNum5.Text)).ToString();
        lblNum10.Text = (int.Parse(lblNum2.Text) - int.Parse(lblNum6.Text)).ToString();
        lblNum11.Text = (int.Parse(lblNum3.Text) - int.Parse(lblNum7.Text)).ToString();
        lblNum12.Text = (int.Parse(lblNum4.Text) - int.Parse(lblNum8.Text)).ToString();
        // full.gif only when exactly nothing remains; a positive or negative remainder shows
        // empty.gif.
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
    /// <summary>
    /// Loads one course's saved split for the current homework into the sixteen boxes; a found row
    /// switches btnAdd_Click to update mode and adds its own counts back to the remaining labels,
    /// while no row switches to insert mode and leaves the boxes as they were.
    /// </summary>
    private void RequestBindData(int Courseid)
    {
  
        HomeWorkSetJoinTable course = HomeWorkSetBFL.Instance.GetHomeWorkSetJoinTable(int.Parse(ViewState["HomeWorkid"].ToString()), Courseid);
        if (course != null )
        {
            txtRadioButtons.Text = course.RadioButtons.ToString();
            txtRadioEasy.Text = course.RadioEasy.ToString();
            txtRadioCommonly.Text = course.RadioCommonly.ToString();
            txtRadioHard.Text = course.RadioHard.ToString();
            txtCheckBoxs.Text = course.CheckBoxs.ToString();
            txtCheckEasy.Text = course.CheckEasy.ToString();
            txtCheckCommonly.Text = course.CheckCommonly.ToString();
            txtCheckHard.Text = course.CheckHard.ToString();
            txtOpinions.Text = course.Opinions.ToString();
            txtOpinionsEasy.Text = course.OpinionsEasy.ToString();
            txtOpinionsCommonly.Text = course.OpinionsCommonly.ToString();
            txtOpinionsHard.Text = course.OpinionsHard.ToString();
            txtAnswer.Text = course.Answer.ToString();
            txtAnswerEasy.Text = course.AnswerEasy.ToString();
            txtAnswerCommonly.Text = course.AnswerCommonly.ToString();
            txtAnswerHard.Text = course.AnswerHard.ToString();
            ViewState["Add"] = "add";
            // KeepCheck needs labels freshly filled by ShowExamSetMessage and the boxes just
            // filled above, which is why CourseMessage calls this method last.
            KeepCheck();
            
        }
        else
        {
            ViewState["Add"] = null;
            
        }
       }
    /// <summary>
    /// 设置试题的数额
    /// </summary>
    /// <param name="ds"></param>
    private void FindNumber(DataSet ds)
    {
        // Needs at least twelve rows with a count in column 0, read in groups of three: rows 0–2
        // into lbl1–lbl3 summed in lbl4, 3–5 into lbl5–lbl7 with lbl8, 6–8 into lbl9–lbl11 with
        // lbl12, 9–11 into lbl14–lbl16 with lbl17, and all twelve into lbl13; counts 1 to 12 give
        // lbl4 6 and lbl13 78.
        lbl13.Text = (int.Parse(ds.Tables[0].Rows[0][0].ToString()) + int.Parse(ds.Tables[0].Rows[1][0].ToString()) + int.Parse(ds.Tables[0].Rows[2][0].ToString()) + int.Parse(ds.Tables[0].Rows[3][0].ToString()) + int.Parse(ds.Tables[0].Rows[4][0].ToString()) + int.Parse(ds.Tables[0].Rows[5][0].ToString()) + int.Parse(ds.Tables[0].Rows[6][0].ToString()) + int.Parse(ds.Tables[0].Rows[7][0].ToString()) + int.Parse(ds.Tables[0].Rows[8][0].ToString()) + int.Parse(ds.Tables[0].Rows[9][0].ToString()) + int.Parse(ds.Tables[0].Rows[10][0].ToString()) + int.Parse(ds.Tables[0].Rows[11][0].ToString())).ToString();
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
    }
    private void ClearTxt()
    {
        // Resets to "0" rather than to empty text, so the later parses in btnAdd_Click and
        // KeepCheck see numbers.
        txtRadioButtons.Text="0";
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
    /// <summary>
    /// 新增作业题型
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        // The course id is parsed outside the try, so a non-numeric selection throws out of the
        // handler; everything after it sits inside a catch that swallows any error without a
        // message.
        int Courseid = int.Parse(ddlSubject.SelectedValue);
        try
        {
            // An empty box counts as 0; non-numeric text throws into the silent catch, which skips
            // straight to the final refresh.
            int RadioButtons = 0;
            if (txtRadioButtons.Text != "")
            {
                RadioButtons = int.Parse(txtRadioButtons.Text);
            }
            int RadioEasy = 0;
            if (txtRadioEasy.Text !="")
            {
               RadioEasy = int.Parse(txtRadioEasy.Text);
            }
            int RadioCommonly =0;
            if (txtRadioCommonly.Text !="")
            {
                 RadioCommonly = int.Parse(txtRadioCommonly.Text);
            }
            int RadioHard =0 ;
            if (txtRadioHard.Text !="")
            {
                RadioHard = int.Parse(txtRadioHard.Text);
            }
            int CheckBoxs =0 ;
            if (txtCheckBoxs.Text !="")
            {
                CheckBoxs = int.Parse(txtCheckBoxs.Text);
            }
            int CheckEasy =0 ;
            if (txtCheckEasy.Text !="")
            {
                CheckEasy = int.Parse(txtCheckEasy.Text);
            }
            int CheckCommonly=0;
            if (txtCheckCommonly.Text !="")
            {
              CheckCommonly = int.Parse(txtCheckCommonly.Text);
            }
            int CheckHard =0;
            if (txtCheckHard.Text !="")
            {
                CheckHard = int.Parse(txtCheckHard.Text);
            }
            int Opinions =0 ;
            if (txtOpinions.Text !="")
            {
                Opinions = int.Parse(txtOpinions.Text);
            }
            int OpinionsEasy =0 ;
            if (txtOpinionsEasy.Text !="")
            {
                OpinionsEasy = int.Parse(txtOpinionsEasy.Text);
            }
            int OpinionsCommonly=0;
            if (txtOpinionsCommonly.Text !="")
            {
              OpinionsCommonly = int.Parse(txtOpinionsCommonly.Text);
            }
            int OpinionsHard =0 ;
            if (txtOpinionsHard.Text !="")
            {
                OpinionsHard = int.Parse(txtOpinionsHard.Text);
            }
            int Answer =0 ;
            if (txtAnswer.Text !="")
            {
                Answer = int.Parse(txtAnswer.Text);
            }
            int AnswerEasy =0 ;
            if (txtAnswerEasy.Text !="")
            {
                AnswerEasy = int.Parse(txtAnswerEasy.Text);
            }
            int AnswerCommonly=0;
            if (txtAnswerCommonly.Text !="")
            {
              AnswerCommonly = int.Parse(txtAnswerCommonly.Text);
            }
            int AnswerHard =0 ;
            if (txtAnswerHard.Text !="")
            {
                AnswerHard = int.Parse(txtAnswerHard.Text);
            }
            //进行三类型试题的赋值
            string strflag="";
            // Each type's total must equal its easy, ordinary and hard parts, e.g. 5 radio split
            // 2+2+2 fails; every failing check raises its own message before the return, so one
            // postback can raise several, and strflag only records that something failed.
            if (RadioButtons != (RadioEasy + RadioCommonly + RadioHard))
            {
                Tool.js.MessageBox(page, "单选题量总数不等各类型的和,请重新设计!");
                strflag = strflag + "1";
            }
            if (CheckBoxs != (CheckEasy + CheckCommonly + CheckHard))
            {
               
                 Tool.js.MessageBox(page, "多选题量总数不等各类型的和,请重新设计!");
                 strflag = strflag + "1";
                
            }
            if (Opinions != (OpinionsEasy + OpinionsCommonly + OpinionsHard))
            {
                Tool.js.MessageBox(page, "判断题总数不等各类型的和,请重新设计!");
                strflag = strflag + "1";
            }
            if (Answer != (AnswerEasy + AnswerCommonly + AnswerHard))
            {
                Tool.js.MessageBox(page, "问答题总数不等各类型的和,请重新设计!");
                strflag = strflag + "1";
                
            }
            // A split with no questions of any type is refused too.
            if ((RadioButtons + CheckBoxs + Opinions + Answer) == 0)
            {
                Tool.js.MessageBox(page, "题目总数不能为0,请重新设计!");
                strflag = strflag + "1";
            }
            if (strflag != "")
            {
                return;
            }
            // With ViewState["flag"] null, new totals may not exceed the remaining counts in
            // lblNum9–lblNum12; in update mode KeepCheck has already added this course's own
            // counts back, so saving unchanged values passes; these parses read the boxes
            // directly, so an empty total box throws into the silent catch.
            if (ViewState["flag"]==null) 
            {
                strflag = "";
                if (int.Parse(txtRadioButtons.Text.ToString().Trim()) > int.Parse(lblNum9.Text))
                {
                    Tool.js.MessageBox(page, "单选题数超过单选剩余题数,请重新设计!");
                    strflag = strflag + "1";
                }
                if (int.Parse(txtCheckBoxs.Text.ToString().Trim()) > int.Parse(lblNum10.Text))
                {
                    Tool.js.MessageBox(page, "多选题数超过多选剩余题数,请重新设计!");
                    strflag = strflag + "1";
                }
                if (int.Parse(txtOpinions.Text.ToString().Trim()) > int.Parse(lblNum11.Text))
                {
                    Tool.js.MessageBox(page, "判断题数超过判断剩余题数,请重新设计!");
                    strflag = strflag + "1";
                }
                if (int.Parse(txtAnswer.Text.ToString().Trim()) > int.Parse(lblNum12.Text))
                {
                    Tool.js.MessageBox(page, "问答题数超过简答剩余题数,请重新设计!");
                    strflag = strflag + "1";
                }
                if (strflag != "")
                {
                    return;
                }
            }
            // Null means no saved split was found for the selected course, so insert; "add" means
            // update.
            if (ViewState["Add"] == null)//新增科目
            {

                HomeWorkSetJoinTable course = new HomeWorkSetJoinTable();
                course.HomeWorkID = int.Parse(ViewState["HomeWorkid"].ToString());
                course.CourseID = Courseid;
                course.RadioButtons = RadioButtons;
                course.RadioEasy = RadioEasy;
                course.RadioCommonly = RadioCommonly;
                course.RadioHard = RadioHard;
                course.CheckBoxs = CheckBoxs;
                course.CheckEasy = CheckEasy;
                course.CheckCommonly = CheckCommonly;
                course.CheckHard = CheckHard;
                course.Opinions = Opinions;
                course.OpinionsEasy = OpinionsEasy;
                course.OpinionsCommonly = OpinionsCommonly;
                course.OpinionsHard = OpinionsHard;
                course.Answer = Answer;
                course.AnswerEasy = AnswerEasy;
                course.AnswerCommonly = AnswerCommonly;
                course.AnswerHard = AnswerHard;
                //判断该科目在该科目里是否已经有相同的设置，如果有则提示科目设置已经存在
                int number = HomeWorkSetBFL.Instance.SelectPlanExamSetNum(Courseid,int.Parse(ViewState["HomeWorkid"].ToString()));
                if (number > 0)
                {
                    Tool.js.MessageBox(page, "该科设置已经存在，请修改设置！");
                    return;
                }
                try
                {
                    // Any split change first calls StopHomeWork with 0 for the homework;
                    // btnEnd_Click calls it with 1 again only after all its checks pass, so it has
                    // to run again after each edit.
                    HomeWorkSetBFL.Instance.StopHomeWork(int.Parse(ViewState["HomeWorkid"].ToString()), 0);
                    HomeWorkSetBFL.Instance.AddHomeWorkSetJoinTable(course);
                    Tool.js.MessageBox(page, "新增成功！");
                    // After success the boxes return to "0" and the course list to the item whose
                    // value is "0".
                    ClearTxt();
                    ddlSubject.SelectedValue = "0";
                    
                }
                catch
                {
                    Tool.js.MessageBox(page, "新增失败！");
                }
            }
            else
            {
                HomeWorkSetJoinTable course = new HomeWorkSetJoinTable();
                course.HomeWorkID = int.Parse(ViewState["HomeWorkid"].ToString());
                course.CourseID = Courseid;
                course.RadioButtons = RadioButtons;
                course.RadioEasy = RadioEasy;
                course.RadioCommonly = RadioCommonly;
                course.RadioHard = RadioHard;
                course.CheckBoxs = CheckBoxs;
                course.CheckEasy = CheckEasy;
                course.CheckCommonly = CheckCommonly;
                course.CheckHard = CheckHard;
                course.Opinions = Opinions;
                course.OpinionsEasy = OpinionsEasy;
                course.OpinionsCommonly = OpinionsCommonly;
                course.OpinionsHard = OpinionsHard;
                course.Answer = Answer;
                course.AnswerEasy = AnswerEasy;
                course.AnswerCommonly = AnswerCommonly;
                course.AnswerHard = AnswerHard;
                try
                {
                    // Update follows the same order: reset the homework state, then write the
                    // split keyed by homework and course.
                    HomeWorkSetBFL.Instance.StopHomeWork(int.Parse(ViewState["HomeWorkid"].ToString()), 0);
                    HomeWorkSetBFL.Instance.UpdateHomeWorkSetJoinTable(course);
                    Tool.js.MessageBox(page, "修改成功！");
                    ClearTxt();
                    ddlSubject.SelectedValue = "0";
                }
                catch
                {
                    Tool.js.MessageBox(page, "修改失败！");
                }
            }
        }
        catch
        {

        }
        //对题目设置显示进行处理
        ShowExamSetMessage();
    }
    /// <summary>
    /// 返回
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnReturn_Click(object sender, EventArgs e)
    {
       
    }
    /// <summary>
    /// 显示科目各个科目设置情况
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ddlSubject_SelectedIndexChanged(object sender, EventArgs e)
    {
        
        // Reloads the counts, remaining labels and saved split for the chosen course, then copies
        // its id into hidden, as the modify command also does.
        CourseMessage();
        hidden.Value = ddlSubject.SelectedValue;
    }
    /// <summary>
    /// 对所选科目的题目数量进行显示
    /// </summary>
    private void CourseMessage()
    {
        // Order matters: the FindExamNum counts come first, ClearTxt wipes the previous course's
        // boxes, ShowExamSetMessage refills the labels from the database, and only then may
        // RequestBindData load this course's split and let KeepCheck adjust those fresh labels; in
        // another order a course without a split would show old numbers, or KeepCheck would
        // subtract from stale labels.
        DataSet ds = AchievementBFL.Instance.FindExamNum(int.Parse(ddlSubject.SelectedValue));
        FindNumber(ds);
        ClearTxt();
        ShowExamSetMessage();
        RequestBindData(int.Parse(ddlSubject.SelectedValue));
    }
   /// <summary>
   /// 统计试题
   /// </summary>
    private void ShowPlanExamSet()
    {
        //ds是所设置科目的题目数量
        DataSet ds = HomeWorkSetBFL.Instance.SelectExamSetNumber(int.Parse(ViewState["HomeWorkid"].ToString()));
        // Fills lblRadio–lblAnswer from the same SelectExamSetNumber row that ShowExamSetMessage
        // puts in lblNum5–lblNum8, with blanks shown as 0; these labels bound the totals
        // btnAddBase_Click may save.
        if (ds.Tables[0].Rows[0]["radiobuttons"].ToString().Trim() == "")
        {
            lblRadio.Text = "0";
        }
        else
        {
            lblRadio.Text = ds.Tables[0].Rows[0]["radiobuttons"].ToString();
        }
        if (ds.Tables[0].Rows[0]["checkboxs"].ToString().Trim() == "")
        {
            lblCheck.Text = "0";
        }
        else
        {
            lblCheck.Text = ds.Tables[0].Rows[0]["checkboxs"].ToString();
        }
        if (ds.Tables[0].Rows[0]["opinions"].ToString().Trim() == "")
        {
            lblOptions.Text = "0";
        }
        else
        {
            lblOptions.Text = ds.Tables[0].Rows[0]["opinions"].ToString();
        }
        if (ds.Tables[0].Rows[0]["Answer"].ToString().Trim() == "")
        {
            lblAnswer.Text = "0";
        }
        else
        {
            lblAnswer.Text = ds.Tables[0].Rows[0]["Answer"].ToString();
        }
    }
    private void KeepCheck()
    {
        // Takes the selected course's saved counts out of the assigned figures and recomputes
        // remaining, so its own questions count as available again: total 10, assigned 7 of which
        // this course has 4, gives assigned 3 and remaining 7; a second call without a fresh
        // ShowExamSetMessage would subtract again.
        lblNum5.Text=(int.Parse(lblNum5.Text)-int.Parse(txtRadioButtons.Text)).ToString();
        lblNum6.Text = (int.Parse(lblNum6.Text) - int.Parse(txtCheckBoxs.Text)).ToString();
        lblNum7.Text = (int.Parse(lblNum7.Text) - int.Parse(txtOpinions.Text)).ToString();
        lblNum8.Text = (int.Parse(lblNum8.Text) - int.Parse(txtAnswer.Text)).ToString();
        lblNum9.Text = (int.Parse(lblNum1.Text) - int.Parse(lblNum5.Text)).ToString();
        lblNum10.Text = (int.Parse(lblNum2.Text) - int.Parse(lblNum6.Text)).ToString();
        lblNum11.Text = (int.Parse(lblNum3.Text) - int.Parse(lblNum7.Text)).ToString();
        lblNum12.Text = (int.Parse(lblNum4.Text) - int.Parse(lblNum8.Text)).ToString();
        // Same image rule as in ShowExamSetMessage, applied to the recomputed remainders.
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
    /// <summary>
    /// 添加分数设置
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnAddMarkSet_Click(object sender, EventArgs e)
    {
        // The four points are parsed outside any try, so empty or non-numeric boxes throw out of
        // the handler; the record's ID is the homework id.
        int Radio = int.Parse(txtRadio.Text);
        int Check = int.Parse(txtCheck.Text);
        int Options = int.Parse(txtOptions.Text);
        int Answers = int.Parse(txtAnswers.Text);
        HomeWorkQuestionMark exam = new HomeWorkQuestionMark();
        exam.ID = int.Parse(ViewState["HomeWorkid"].ToString());
        exam.Radio = Radio;
        exam.Check = Check;
        exam.Options = Options;
        exam.Answer = Answers;
        exam.LastWriteTime = DateTime.Now;
        // With mark type "2" the points times the counts in txtNum1–txtNum4 must equal the pass
        // mark exactly: 2×10 + 3×5 + 1×10 + 10×5 = 95 against 100 is refused; other types save the
        // points unchecked.
        if (ddlSetMarkType.SelectedValue == "2")
        { 
            if (Radio * int.Parse(txtNum1.Text) + Check * int.Parse(txtNum2.Text) + Options * int.Parse(txtNum3.Text) + Answers * int.Parse(txtNum4.Text) != int.Parse(txtPassMark.Text.Trim()))
            {
                Tool.js.MessageBox(page, "总分数不等设置分数，请重新设计！");
                return;
            }
        }
        try
        {
            HomeWorkSetBFL.Instance.AddMarkSet(exam);
            Tool.js.MessageBox(page, "保存成功！");
        }
        catch
        {
            Tool.js.MessageBox(page, "保存失败！");
        }
        
    }
    private void SetMarkBindData(int ID,int Type)
    {
        // ID is the homework id; the Radio, Check, Options and Answer columns of the first
        // returned row fill the four point boxes.
        DataSet ds = HomeWorkSetBFL.Instance.GetExamQuestionMarkDateSet(ID);
        if (ds.Tables[0].Rows.Count > 0)
        {
            txtRadio.Text = ds.Tables[0].Rows[0]["Radio"].ToString();
            txtCheck.Text = ds.Tables[0].Rows[0]["Check"].ToString();
            txtOptions.Text = ds.Tables[0].Rows[0]["Options"].ToString();
            txtAnswers.Text = ds.Tables[0].Rows[0]["Answer"].ToString();
        }

    }
    /// <summary>
    /// 生成试题
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnGetQuestion_Click(object sender, ImageClickEventArgs e)
    {
        // Drawing needs a saved homework; the deleted-course flag is cleared so that only rows
        // from this draw can set it, and ViewState["Num"] restarts at 0.
        if (int.Parse(ViewState["HomeWorkid"].ToString()) != 0)
        {
            PanelStepOne.Visible = false;
            PanelStepTwo.Visible = false;
            PanelStepThree.Visible = false;
            PanelStepFour.Visible = true;
            PanelAddCourse.Visible = false;
            ViewState["delCourse"] = "";
            ViewState["Num"] = 0;
            GetQuestion();
        }
        else
        {
            Tool.js.MessageBox(page, "不存在作业设置，不能生成作业！");
        }
    }
    private string GetType(int ID)
    {
        // Codes 1, 2 and 3 map to single choice, multiple choice and true/false; any other code, 4
        // and 0 included, maps to question-and-answer; GetQuestion draws with the same codes 1 to
        // 4.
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
        return "问答题";
    }
    private string GetDifferent(int ID)
    {
        // Level 1 is easy, 2 ordinary, and every other value hard.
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
    /// 随机抽题
    /// </summary>
    private void GetQuestion()
    {
        // Loads every course split of the current homework; each row gives a course id and twelve
        // counts, one per type and difficulty.
        DataSet ds = HomeWorkSetBFL.Instance.GetPlanExemSetDS("HomeWorkID=" + int.Parse(ViewState["HomeWorkid"].ToString()));
        int Number = 0;
        // The four type totals summed over all splits go to ViewState["Num"]; splits of 5+3+2+1
        // and 4+0+0+2 give 17.
        for (int t = 0; t < ds.Tables[0].Rows.Count; t++)
        {
            Number = Number+int.Parse(ds.Tables[0].Rows[t]["RadioButtons"].ToString()) + int.Parse(ds.Tables[0].Rows[t]["CheckBoxs"].ToString()) + int.Parse(ds.Tables[0].Rows[t]["Opinions"].ToString()) + int.Parse(ds.Tables[0].Rows[t]["Answer"].ToString());
             
        }
         ViewState["Num"] = Number;
        ArrayList al = new ArrayList();
        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {
            // Sized to the requested counts, but replaced by ExamMessage's result whenever the
            // count is positive; when it is 0 nothing from the array is added.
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
            int CourseID = int.Parse(ds.Tables[0].Rows[i]["CourseID"].ToString());
            // One try per split: if any draw fails, a message is raised and the whole method
            // returns, so ids from earlier splits are dropped and ViewState["id"] and the grid
            // keep the previous draw.
            try
            {
                int RadioButtons = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["RadioEasy"].ToString())>0)
                { 
                    // ExamMessage(course, count, type, level) returns ids for one type and level;
                    // the twelve draws run in a fixed order, single choice, multiple choice,
                    // true/false, then Q&A, each easy, ordinary, hard.
                    radioEasy = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["RadioEasy"].ToString()), 1, 1);
                    for (int j = 0; j < radioEasy.Length; j++)
                    {
                        al.Add(radioEasy[j]);
                    }
                    RadioButtons = radioEasy.Length;
                }
                int RadioButtons1 = RadioButtons;
                int RadioButtons2 = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["RadioCommonly"].ToString())>0)
                {
                    radioCommonly = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["RadioCommonly"].ToString()), 1, 2);
                    // The running offsets only shift the loop bounds: j minus the offset always
                    // runs from 0 to the array's length, so each draw is appended whole and in
                    // order; with 3 easy ids already in, j runs from 3 and reads radioCommonly
                    // from index 0.
                    RadioButtons1 = RadioButtons;
                    RadioButtons2 = radioCommonly.Length;
                    for (int j = RadioButtons1; j < RadioButtons1 + RadioButtons2; j++)
                    {
                        al.Add(radioCommonly[j - RadioButtons1]);
                    } 
                    RadioButtons1 = RadioButtons1 + RadioButtons2; 
                }
                int RadioNum = RadioButtons1;
                int RadioNum1 = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["RadioHard"].ToString())>0)
                {
                    radioHard = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["RadioHard"].ToString()), 1, 3);
                    RadioNum1 = radioHard.Length;
                    for (int j = RadioNum; j < RadioNum + RadioNum1; j++)
                    {
                        al.Add(radioHard[j - RadioNum]);
                    }
                    RadioNum += RadioNum1;
                }
                int CheckBoxs1 = RadioNum;
                int CheckBoxs2 = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["CheckEasy"].ToString())>0)
                {
                    checkEasy = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["CheckEasy"].ToString()), 2, 1);
                    CheckBoxs2 = checkEasy.Length;
                    for (int j = CheckBoxs1; j < CheckBoxs1 + CheckBoxs2; j++)
                    {
                        al.Add(checkEasy[j - CheckBoxs1]);
                    }
                    CheckBoxs1 += CheckBoxs2;
                }
                int CheckBoxs = CheckBoxs1;
                int CheckBoxs3 = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["CheckCommonly"].ToString())>0)
                {
                    checkCommonly = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["CheckCommonly"].ToString()), 2, 2);
                    CheckBoxs3 = checkCommonly.Length;
                    for (int j = CheckBoxs; j < CheckBoxs + CheckBoxs3; j++)
                    {
                        al.Add(checkCommonly[j - CheckBoxs]);
                    }
                    CheckBoxs += CheckBoxs3;
                }
                int CheckBoxNum = CheckBoxs;
                int CheckBoxs4 = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["CheckHard"].ToString())>0)
                {
                    checkHard = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["CheckHard"].ToString()), 2, 3);
                    CheckBoxs4 = checkHard.Length;
                    for (int j = CheckBoxNum; j < CheckBoxNum + CheckBoxs4; j++)
                    {
                        al.Add(checkHard[j - CheckBoxNum]);
                    }
                    CheckBoxNum += CheckBoxs4;
                }
                int Opinions1 = CheckBoxNum;
                int Opinions2 = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["OpinionsEasy"].ToString())>0)
                {
                    opinionsEasy = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["OpinionsEasy"].ToString()), 3, 1);
                    Opinions2 = opinionsEasy.Length;
                    for (int j = Opinions1; j < Opinions1 + Opinions2; j++)
                    {
                        al.Add(opinionsEasy[j - Opinions1]);
                    }
                    Opinions1 += Opinions2;
                }
                int Opinions = Opinions1;
                int Opinions3 = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["OpinionsCommonly"].ToString())>0)
                {
                    opinionsCommonly = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["OpinionsCommonly"].ToString()), 3, 2);
                    Opinions3 = opinionsCommonly.Length;
                    for (int j = Opinions; j < Opinions + Opinions3; j++)
                    {
                        al.Add(opinionsCommonly[j - Opinions]);
                    }
                    Opinions += Opinions3;
                }
                int Opinions4 = Opinions;
                int Opinions5 = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["OpinionsHard"].ToString())>0)
                {
                    opinionsHard = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["OpinionsHard"].ToString()), 3, 3);
                    Opinions5 = opinionsHard.Length;
                    for (int j = Opinions4; j < Opinions4 + Opinions5; j++)
                    {
                        al.Add(opinionsHard[j - Opinions4]);
                    }
                    Opinions4 += Opinions5;
                }
                int opinions = Opinions4;
                int AnswerNum = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["AnswerEasy"].ToString())>0)
                {
                    answerEasy = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["AnswerEasy"].ToString()), 4, 1);
                    AnswerNum = answerEasy.Length;
                    for (int j = opinions; j < opinions + AnswerNum; j++)
                    {
                        al.Add(answerEasy[j - opinions]);
                    }
                    opinions += AnswerNum;
                }
                int Answer = opinions;
                int Answers = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["AnswerCommonly"].ToString())>0)
                {
                    answerCommonly = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["AnswerCommonly"].ToString()), 4, 2);
                    Answers = answerCommonly.Length;
                    for (int j = opinions; j < opinions + Answers; j++)
                    {
                        al.Add(answerCommonly[j - opinions]);
                    }
                    opinions += Answers;
                }
                int Answer4 = opinions;
                int Answer5 = 0;
                if (int.Parse(ds.Tables[0].Rows[i]["AnswerHard"].ToString())>0)
                {
                    answerHard = AchievementBFL.Instance.ExamMessage(CourseID, int.Parse(ds.Tables[0].Rows[i]["AnswerHard"].ToString()), 4, 3);
                    Answer5 = answerHard.Length;
                    for (int j = Answer4; j < Answer4 + Answer5; j++)
                    {
                        al.Add(answerHard[j - Answer4]);
                    }
                    Answer4 += Answer5;
                }
                
            }
            catch
            {
                Tool.js.MessageBox(page, "试题读取失败，请重新读取！");
                return;
            }
        }
        // Joins all ids with commas and trims the last one, so ids 12, 7 and 30 give "12,7,30";
        // with no ids the string stays empty and BindData stops with a message.
        string strid = "";
        for (int i = 0; i < al.Count; i++)
        {
           strid = strid + al[i].ToString() + ",";
        }
       
        strid = strid.TrimEnd(new char[] { ',' });
        // Kept in ViewState so that paging rebinds this same draw instead of drawing again.
        ViewState["id"] = strid;
        BindData(strid);
    }
    /// <summary>
    /// 绑定数据
    /// </summary>
    /// <param name="strid"></param>
    private void BindData(string strid)
    {
        // An empty id list leaves the grid and Session["ds"] as they were.
        if (strid=="")
        { 
            Tool.js.MessageBox(page, "没有设置试题数量！");
            return;
        }
        string strWhere = "";
        if (strid.Length > 0)
        {
          // The clause begins with " and " and restricts ThemaID to the integers drawn by
          // GetQuestion.
          strWhere = " and ThemaID in (" + strid + ")";
        }
        DataSet ds = ExemOptionsSettingBFL.Instance.GetSameQuestionDS(strWhere);
        // The whole result, not just the visible page, goes to the session; btnSave_Click saves
        // every row of it.
        Session["ds"] = ds;
        // The pager counts all rows, and its info text shows that count in red.
        myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount.ToString() + "</font> 条记录";
        gvSameQuestion.DataSource = ds;
        gvSameQuestion.DataBind();
       

        
    }
    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // Pager pages start at 1 and GridView pages at 0, so new page 3 becomes PageIndex 2; the
        // rebind reruns the query for the stored ids without drawing again.
        gvSameQuestion.PageIndex = e.NewPageIndex - 1;
        myAspNetPager.CurrentPageIndex = e.NewPageIndex;
        BindData(ViewState["id"].ToString());
    }
    protected void gvSameQuestion_RowCommand(object sender, GridViewCommandEventArgs e)
    {

    }
    protected void gvSameQuestion_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
      
                    
                    // Cell 0 empty ("&nbsp;") is shown as a deleted course and sets
                    // ViewState["delCourse"], which blocks btnSave_Click; only
                    // btnGetQuestion_Click clears it, so it stays set across btnSecond_Click
                    // redraws and page changes.
                    e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
                    e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                    if (e.Row.Cells[0].Text.ToString() == "&nbsp;")
                    {
                        e.Row.Cells[0].Text = "该课程已删除";
                        ViewState["delCourse"] = "yes";
                    }
                    // Cells 1 and 2 arrive as numeric type and level codes and are replaced by
                    // their names; Convert.ToInt32 throws on text that is not a number.
                    e.Row.Cells[1].Text = GetType(Convert.ToInt32(e.Row.Cells[1].Text.Trim()));
                    e.Row.Cells[2].Text = GetDifferent(Convert.ToInt32(e.Row.Cells[2].Text.Trim()));
           
        }

    }
    /// <summary>
    /// 将题目保存到数据库里
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // The flag reads as empty when no draw was made since the page was loaded. A refused save
        // keeps the saved questions.
        if (Convert.ToString(ViewState["delCourse"]) == "yes")
        {
            Tool.js.MessageBox(page, "作业设置中存在停用的科目！不能生成考题！"); 
            return;
        }
        // Old saved questions for the homework are deleted first; a failure here is reported, but
        // the method still goes on to add the new rows.
        try
        {
            //先删除以前生成过的相同题库里的题目;
            
            HomeWorkSetBFL.Instance.DeleteSameQuestion(int.Parse(ViewState["HomeWorkid"].ToString().ToString()));
        }
        catch
        {
            Tool.js.MessageBox(page, "读取失败！");
            
        }
        try
        {
            // Saves from the dataset BindData last put in Session["ds"], one row per question with
            // its course and ThemaID; a missing session entry throws into the outer catch.
            DataSet ds = (DataSet)Session["ds"];
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                SameHomeWorkQuestion exam = new SameHomeWorkQuestion();
                exam.HomeWorkID = int.Parse(ViewState["HomeWorkid"].ToString());
                exam.CourseID = int.Parse(ds.Tables[0].Rows[i]["CourseID"].ToString());
                exam.ThemaID = int.Parse(ds.Tables[0].Rows[i]["ThemaID"].ToString());
                // A failed row raises its own message and the loop continues, so the final success
                // message appears even when some rows were not added.
                try
                {
                   
                    HomeWorkSetBFL.Instance.AddSameQuestion(exam);
                    
                }
                catch
                {
                    Tool.js.MessageBox(page, "新增失败！");
                }
            }
            Tool.js.MessageBox(page, "保存题目成功!");
        }
        catch
        {
         
            Tool.js.MessageBox(page, "保存题目失败!");
        }
    }
    protected void btnSecond_Click(object sender, EventArgs e)
    {
        // Draws a new set for the same splits without clearing ViewState["delCourse"] first.
        GetQuestion();
    }
    protected void ddlGetType_SelectedIndexChanged(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// 生成作业
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnEnd_Click(object sender, ImageClickEventArgs e)
    {
        #region 对各类型题与分数进行验证
        int radio = 0;
        int check = 0;
        int options = 0;
        int answer = 0;
        // Checks run in a fixed order and stop at the first failure: saved homework, questions
        // generated, a points row for type "2", configured equal to assigned per type, points sum
        // equal to the pass mark, and generated counts equal to configured per type.
        if (int.Parse(ViewState["HomeWorkid"].ToString())==0)
        {
            Tool.js.MessageBox(page, "请添加作业基本信息！");
            return;
        }
        // A count of 0 or less is reported as no questions generated for this homework.
        int numm = HomeWorkSetBFL.Instance.FindOneTypeQuestion(int.Parse(ViewState["HomeWorkid"].ToString()));
        if (numm <= 0)
        {
            Tool.js.MessageBox(page, "该作业是统一试题考试！您没有生成试题！");
            return;
        }
        //找到该作业生成的题目的数量信息
        DataSet dsHomeWorkget = HomeWorkSetBFL.Instance.SelectHomeWorkGetNumber(int.Parse(ViewState["HomeWorkid"].ToString()));
        // With type "2" the stored points per type are required; without a points row finishing
        // stops.
        if (ddlSetMarkType.SelectedValue == "2")
        {
            DataSet ds = HomeWorkSetBFL.Instance.GetExamQuestionMarkDateSet(int.Parse(ViewState["HomeWorkid"].ToString()));
            if (ds.Tables[0].Rows.Count > 0)
            {
                radio = int.Parse(ds.Tables[0].Rows[0]["Radio"].ToString());
                check = int.Parse(ds.Tables[0].Rows[0]["Check"].ToString());
                options = int.Parse(ds.Tables[0].Rows[0]["Options"].ToString());
                answer = int.Parse(ds.Tables[0].Rows[0]["Answer"].ToString());
            }
            else
            {
                Tool.js.MessageBox(page, "没有设置分数！");
                return;
               
            }
        }
        // Type "1" drops any stored points row for the homework before the count checks run.
        if (ddlSetMarkType.SelectedValue == "1")
        {
            HomeWorkSetBFL.Instance.DeleteHomeWorkMarkSet(int.Parse(ViewState["HomeWorkid"].ToString()));
        }
        //找到该作业的设置数量信息
        DataSet dsnum = HomeWorkSetBFL.Instance.SelectExamSetNumber(int.Parse(ViewState["HomeWorkid"].ToString()));
        //对各个类型的数量进行比较
        DataSet dsnumber = HomeWorkSetBFL.Instance.SelectExamSetNum(int.Parse(ViewState["HomeWorkid"].ToString()));
        // Counts are compared as strings, totals from SelectExamSetNum against sums from
        // SelectExamSetNumber, so a blank sum differs even from a total of "0".
        if (dsnumber.Tables[0].Rows[0]["RadioButtons"].ToString() != dsnum.Tables[0].Rows[0]["radiobuttons"].ToString())
        {
            Tool.js.MessageBox(page, "该作业设置的单选题数不等已设作业的单选题数！");
            return;
        }
        if (dsnumber.Tables[0].Rows[0]["CheckBoxs"].ToString() != dsnum.Tables[0].Rows[0]["checkboxs"].ToString())
        {
            Tool.js.MessageBox(page, "该作业设置的多选题数不等已设作业的多选题数！");
            return;
        }
        if (dsnumber.Tables[0].Rows[0]["Opinions"].ToString() != dsnum.Tables[0].Rows[0]["opinions"].ToString())
        {
            Tool.js.MessageBox(page, "该作业设置的判断题数不等已设作业的判断题数！");
            return;
        }
        if (dsnumber.Tables[0].Rows[0]["Answer"].ToString() != dsnum.Tables[0].Rows[0]["Answer"].ToString())
        {
            Tool.js.MessageBox(page, "该作业设置的问答题数不等已设作业的问答题数！");
            return;
        }
        // The points check is repeated with the stored points: points 2, 3, 1, 10 with counts 10,
        // 5, 10, 5 give 95, which must equal the pass mark text, and that text must parse.
        if (ddlSetMarkType.SelectedValue == "2" && radio * int.Parse(dsnumber.Tables[0].Rows[0]["RadioButtons"].ToString()) + check * int.Parse(dsnumber.Tables[0].Rows[0]["CheckBoxs"].ToString()) +options * int.Parse( dsnumber.Tables[0].Rows[0]["Opinions"].ToString()) + answer * int.Parse(dsnumber.Tables[0].Rows[0]["Answer"].ToString()) != int.Parse(txtPassMark.Text.Trim()))
        {
            Tool.js.MessageBox(page, "各题分数设置和不等设置分数，请重新设计！");
            return;
        }
        // Rows 0–3 of SelectHomeWorkGetNumber hold the generated counts for the four types in that
        // order, each compared as text with the configured total.
        if (dsnumber.Tables[0].Rows[0]["RadioButtons"].ToString() !=dsHomeWorkget.Tables[0].Rows[0][0].ToString())
        {
            Tool.js.MessageBox(page, "该作业生成的单选题数不等已设作业的单选题数！");
            return;
        }
        if (dsnumber.Tables[0].Rows[0]["CheckBoxs"].ToString() !=dsHomeWorkget.Tables[0].Rows[1][0].ToString())
        {
            Tool.js.MessageBox(page, "该作业生成的多选题数不等已设作业的多选题数！");
            return;
        }
        if (dsnumber.Tables[0].Rows[0]["Opinions"].ToString() !=dsHomeWorkget.Tables[0].Rows[2][0].ToString())
        {
            Tool.js.MessageBox(page, "该作业生成的判断题数不等已设作业的判断题数！");
            return;
        }
        if (dsnumber.Tables[0].Rows[0]["Answer"].ToString() !=dsHomeWorkget.Tables[0].Rows[3][0].ToString())
        {
            Tool.js.MessageBox(page, "该作业生成的问答题数不等已设作业的问答题数！");
            return;
        }
        #endregion

        #region 生成试卷结束，开卷，以前强制交卷的停止使其正常交卷
        // Reached only after every check passes; the field is refreshed from ViewState first
        // because it does not survive postbacks, then StopHomeWork is called with 1.
        HomeWorkid = int.Parse(ViewState["HomeWorkid"].ToString());
        HomeWorkSetBFL.Instance.StopHomeWork(HomeWorkid, 1);
        #endregion 
        Tool.js.MessageBox(page, "保存成功！");

    }

    /// <summary>
    /// 通过基本信息设置获取按钮触发事件
    /// </summary>
    public void GoStepOne()
    {
        // Lets the host switch to step one; null event args do no harm because ibrnStepOne_Click
        // does not read its arguments.
        ibrnStepOne_Click(this, null);
    }
}

/*
 * Lets a user pick a department, an employee and an active course, then pages through that
 * employee's answers from that course's exam, one grid row per question, with the right answer,
 * the user's answer and the options. The same data load runs from the query string on first load,
 * from the search button, and on every pager change. Each load resets the row counter in
 * ViewState["Num"] and puts a fresh string[rows, 8] array in Session["Question"]. RowDataBound
 * then fills one array row per grid row, and RowCommand later reads it to pick which option file
 * the media player control plays.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Reflection;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using LMS.BFL;
using Wuqi.Webdiyer;
using LMS.Model;
using SMART.Web.Tool;
using SMART_Authority.Model;

/// <summary>
/// Page code-behind. Exam selection state is kept in ViewState (UserID, CourseID, dex, Num) and
/// option media paths in Session, so it survives postbacks.
/// </summary>
public class Exam_UserExamResume : LMS.PageBase
{
    #region 属性
    /// <summary>
    /// One-based pager page for the current request. It starts at 1 on each request and is changed
    /// only by AspNetPager1_PageChanging before BindDate reads it.
    /// </summary>
    private int pageIndex = 1;
    /// <summary>
    /// Service client shared by InitData (organization list) and BindUser (users of a department).
    /// </summary>
    private AuthorityServiceClient client = new AuthorityServiceClient();
    #endregion
    /// <summary>
    /// Maps the numeric question type in grid cell 2 to display text: 1 is single choice, 2 is
    /// multiple choice, and any other value, such as 0 or 7, becomes true/false. RowDataBound
    /// compares against these exact strings, so changing one text means changing those checks too.
    /// </summary>
    private string GetType(int ID)
    {
        if (ID == 1)
        {
            return "单选题";
        }
        else if (ID == 2)
        {
            return "多选题";
        }
        else
        {
            return "判断题";
        }
    }

    #region 消息处理
    protected void Page_Load(object sender, EventArgs e)
    {
        // Returning false from the client CheckSelect function cancels the postback, so the server
        // click handler only runs when that check passes.
        btnSearch.Attributes.Add("onclick", "return CheckSelect();");
        if (!IsPostBack)
        {
            // The department list must be bound before BindUser, which reads
            // ddlDepartment.SelectedValue to fill the name list.
            InitData();
            BindUser();
            // "dex" is the zero-based GridView page and "Num" is the one-based question counter
            // used by RowDataBound. UserID and CourseID stay empty until a search or query string
            // sets them.
            ViewState["dex"] = 0;
            ViewState["Num"] = 1;
            ViewState["UserID"] = "";
            ViewState["CourseID"] = "";
            Session["Question"] = null;
            // Only courses with State=1 are offered in the subject list.
            string Where = "State=1";
            DataSet dsCourse = ExamQuestionBFL.Instance.GetCourseID(Where);
            this.ddlSubject.DataSource = dsCourse;
            this.ddlSubject.DataValueField = "CourseID";
            this.ddlSubject.DataTextField = "Name";
            this.ddlSubject.DataBind();

            // Both parameters are needed to open a review directly. A CourseID that is not an
            // integer makes int.Parse throw.
            if(Request.QueryString["UserID"] != null && Request.QueryString["CourseID"] != null )
            {
                ViewState["UserID"] = Request.QueryString["UserID"].ToString();
                ViewState["CourseID"] = Request.QueryString["CourseID"].ToString();

                DataSet ds = AchievementBFL.Instance.FindUserMark(ViewState["UserID"].ToString(), int.Parse(ViewState["CourseID"].ToString()));

                if (ds.Tables[0].Rows.Count > 0)
                {
                    // An exammark below -1 means the user has no exam to review. For example, -2
                    // is rejected here, while -1 goes on and is later shown as 0.
                    if (int.Parse(ds.Tables[0].Rows[0]["exammark"].ToString()) < -1)
                    {
                        js.MessageBox(this,"该用户没有参加该课程考试，不能复查试题！");
                        gvShowWrongQuestion.DataSource = null;
                        gvShowWrongQuestion.DataBind();
                        PanelShow.Visible = false;
                        return;
                    }
                    // If no mark row exists for the user and course, nothing below runs and the
                    // grid stays unbound.
                    DataSet ds1 = ExamQuestionBFL.Instance.SelectUserResume(Request.QueryString["UserID"].ToString(), int.Parse(Request.QueryString["CourseID"].ToString()));

                    if (ds1.Tables[0].Rows.Count > 0)
                    {
                        // The course id is taken back from the answer data itself. RowDataBound
                        // embeds it in each row's study button.
                        ViewState["CourseID"] = ds1.Tables[0].Rows[0]["CourseID"].ToString();
                        // One array row per answer record and eight columns for options A–H. Only
                        // the first rows of the current page are filled, because the index is the
                        // row's position on that page.
                        string[,] arr = new string[ds1.Tables[0].Rows.Count, 8];
                        Session["Question"] = arr;
                        BindDate(ds1);
                        string mark = ds.Tables[0].Rows[0]["exammark"].ToString();
                        // A negative mark that passed the check above (only -1 can) is displayed
                        // as 0.
                        if (int.Parse(ds.Tables[0].Rows[0]["exammark"].ToString()) < 0)
                        {
                            mark = "0";
                        }
                        // The message depends on whether any active course exists, not on the mark
                        // row.
                        if (dsCourse.Tables[0].Rows.Count > 0)
                        {
                            lblMessage.Text = "该课程为：" + ds.Tables[0].Rows[0]["name"].ToString() + "；成绩为：" + mark;
                        }
                        else
                        {
                            lblMessage.Text = "该用户的成绩已删除！";
                        }
                    }
                    else
                    {
                        js.MessageBox(this,"没有此员工的该课程考试信息！");
                        gvShowWrongQuestion.DataSource = null;
                        gvShowWrongQuestion.DataBind();
                        lblMessage.Text = "";
                    }
                    PanelShow.Visible = false;
                }
            }
            else
            {
                gvShowWrongQuestion.DataSource = null;
                gvShowWrongQuestion.DataBind();
            }
        }     
    }
    #endregion
    #region 返回页面信息
    /// <summary>
    /// Binds the answer set to the grid and updates the pager. Columns 1–4 are visible only while
    /// DataBind runs, so RowDataBound can read their cell text. They are hidden again before
    /// rendering, so the raw title, type and answer values never appear.
    /// </summary>
    private void BindDate(DataSet ds)
    {
        gvShowWrongQuestion.Columns[1].Visible = true;
        gvShowWrongQuestion.Columns[2].Visible = true;
        gvShowWrongQuestion.Columns[3].Visible = true;
        gvShowWrongQuestion.Columns[4].Visible = true;

        // GridView pages are zero-based, while the pager index set below is one-based.
        gvShowWrongQuestion.PageIndex = int.Parse(ViewState["dex"].ToString());
        // The pager total is the full row count of the answer set, not the rows on one page.
        this.myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
        this.myAspNetPager.CurrentPageIndex = pageIndex;
        this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + this.myAspNetPager.RecordCount + "</font> 条记录";
        gvShowWrongQuestion.DataSource = ds;
        gvShowWrongQuestion.DataBind();

        gvShowWrongQuestion.Columns[1].Visible = false;
        gvShowWrongQuestion.Columns[2].Visible = false;
        gvShowWrongQuestion.Columns[3].Visible = false;
        gvShowWrongQuestion.Columns[4].Visible = false;
    }
    #endregion

    #region 分页
    /// <summary>
    /// Reloads the same user and course when the pager moves. Num is reset so question numbering
    /// and the array rows restart for the new page. For example, NewPageIndex 3 gives GridView
    /// PageIndex 2, and the first question on that page is numbered 1 again.
    /// </summary>
    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        ViewState["dex"] = e.NewPageIndex - 1;
        pageIndex = e.NewPageIndex;
        ViewState["Num"] = 1;
        // UserID and CourseID come from ViewState, so an earlier load must have set CourseID to an
        // integer string, or int.Parse throws.
        DataSet ds = ExamQuestionBFL.Instance.SelectUserResume(ViewState["UserID"].ToString(), int.Parse(ViewState["CourseID"].ToString()));

        if (ds.Tables[0].Rows.Count > 0)
        {
            ViewState["CourseID"] = ds.Tables[0].Rows[0]["CourseID"].ToString();
            // A new array replaces the session one, so option paths from the previous page are not
            // reused.
            string[,] arr = new string[ds.Tables[0].Rows.Count, 8];
            Session["Question"] = arr;
            BindDate(ds);
        }
        else
        {
           js.MessageBox(this, "没有此员工的该课程考试信息！");
        }
    }
    #endregion
    #region GV事件
    /// <summary>
    /// Runs once per bound row, in row order. It turns the hidden cells (1 title, 2 type, 3 user
    /// answer, 4 right answer) into the visible labels and lays out the options for the question's
    /// option type. It also advances ViewState["Num"] so the next row uses the next array row.
    /// </summary>
    protected void gvShowWrongQuestion_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            Button btn = (Button)e.Row.FindControl("btnStudy");
            // The study button passes the current course id to the client LockCourse function.
            // Returning false from it cancels the postback.
            btn.Attributes.Add("onclick", "return LockCourse('" + ViewState["CourseID"].ToString() + "');");
            string[,] arr = (string[,])Session["Question"]; ;
            // Cell 2 must hold an integer type code, or Convert.ToInt32 throws. After this line
            // the cell holds the type text.
            e.Row.Cells[2].Text = GetType(Convert.ToInt32(e.Row.Cells[2].Text.Trim()));

            Label lblNumber = (Label)e.Row.FindControl("lblNumber");
            lblNumber.Text = e.Row.Cells[2].Text.Trim();

            Label lblRAnswer = (Label)e.Row.FindControl("lblRAnswer");
            // True/false answers are stored as letters: "A" is shown as true (对), and any other
            // value is shown as false (错).
            if (e.Row.Cells[2].Text.Trim() == "判断题")
            {
                if (e.Row.Cells[4].Text.Trim() == "A")
                {
                    lblRAnswer.Text = "对";
                }
                else
                {
                    lblRAnswer.Text = "错";
                }
            }
            else
            {
                lblRAnswer.Text = e.Row.Cells[4].Text.Trim();
            }
            
            Label lblUAnswer = (Label)e.Row.FindControl("lblUAnswer");
            // An empty bound value reaches the cell as "&nbsp;", so both forms mean the question
            // was left unanswered (未做).
            if (e.Row.Cells[3].Text.Trim() == "" || e.Row.Cells[3].Text.Trim() == "&nbsp;")
            {
                lblUAnswer.Text = "未做";
            }
            else if (e.Row.Cells[2].Text.Trim() == "判断题")
            {
                if (e.Row.Cells[3].Text.Trim() == "A")
                {
                    lblUAnswer.Text = "对";
                }
                else
                {
                    lblUAnswer.Text = "错";
                }
            }
            else
            {
                lblUAnswer.Text = e.Row.Cells[3].Text.Trim();
            }
            // The raw letters in cells 3 and 4 are compared, not the translated labels. A matching
            // true/false answer therefore also turns green.
            if (e.Row.Cells[4].Text.Trim() == e.Row.Cells[3].Text.Trim())
            {
                lblUAnswer.ForeColor = System.Drawing.Color.Green;
            }
          
            Label lblTitle = (Label)e.Row.FindControl("lblTitle");
            // Because Num starts at 1 before each bind and goes up once per data row, num - 1
            // equals this row's RowIndex on the page. RowCommand relies on that when it reads the
            // array.
            int num = (int)ViewState["Num"];
            lblTitle.Text = num.ToString() + "." + e.Row.Cells[1].Text.Trim();
            // The title text is cleared so it shows only once, through lblTitle.
            e.Row.Cells[1].Text = "";

            // The row's data key is parsed as the question id. FindQuestion returns one row per
            // option, in A–H order.
            int questionID = int.Parse(gvShowWrongQuestion.DataKeys[e.Row.RowIndex].Value.ToString());
            DataSet dsQuestion = ExamQuestionBFL.Instance.FindQuestion(questionID);

            Label lblA = (Label)e.Row.FindControl("lblA");
            Label lblAnswerA = (Label)e.Row.FindControl("lblAnswerA");
            Label lblB = (Label)e.Row.FindControl("lblB");
            Label lblAnswerB = (Label)e.Row.FindControl("lblAnswerB");
            Label lblC = (Label)e.Row.FindControl("lblC");
            Label lblAnswerC = (Label)e.Row.FindControl("lblAnswerC");
            Label lblD = (Label)e.Row.FindControl("lblD");
            Label lblAnswerD = (Label)e.Row.FindControl("lblAnswerD");
            Label lblE = (Label)e.Row.FindControl("lblE");
            Label lblAnswerE = (Label)e.Row.FindControl("lblAnswerE");
            Label lblF = (Label)e.Row.FindControl("lblF");
            Label lblAnswerF = (Label)e.Row.FindControl("lblAnswerF");
            Label lblG = (Label)e.Row.FindControl("lblG");
            Label lblAnswerG = (Label)e.Row.FindControl("lblAnswerG");
            Label lblH = (Label)e.Row.FindControl("lblH");
            Label lblAnswerH = (Label)e.Row.FindControl("lblAnswerH");

            Image imgA = (Image)e.Row.FindControl("imgA");
            Image imgB = (Image)e.Row.FindControl("imgB");
            Image imgC = (Image)e.Row.FindControl("imgC");
            Image imgD = (Image)e.Row.FindControl("imgD");
            Image imgE = (Image)e.Row.FindControl("imgE");
            Image imgF = (Image)e.Row.FindControl("imgF");
            Image imgG = (Image)e.Row.FindControl("imgG");
            Image imgH = (Image)e.Row.FindControl("imgH");

            Button btnA = (Button)e.Row.FindControl("btnA");
            Button btnB = (Button)e.Row.FindControl("btnB");
            Button btnC = (Button)e.Row.FindControl("btnC");
            Button btnD = (Button)e.Row.FindControl("btnD");
            Button btnE = (Button)e.Row.FindControl("btnE");
            Button btnF = (Button)e.Row.FindControl("btnF");
            Button btnG = (Button)e.Row.FindControl("btnG");
            Button btnH = (Button)e.Row.FindControl("btnH");
            // True/false questions hide the A–D option labels. The placeholder "1" marks the array
            // row as used.
            if (e.Row.Cells[2].Text == "判断题")
            {
                lblA.Visible = false;
                lblAnswerA.Visible = false;
                lblB.Visible = false;
                lblAnswerB.Visible = false;
                lblC.Visible = false;
                lblAnswerC.Visible = false;
                lblD.Visible = false;
                lblAnswerD.Visible = false;
                arr[num - 1, 0] = "1";
            }
            else
            {
                // Row 0's OptionType decides the layout for the whole question. Rows 0 and 1 are
                // always read, so at least two option rows are expected. Type 3 also passes
                // through here, and the block at the end then adjusts it.
                if (dsQuestion.Tables[0].Rows[0]["OptionType"].ToString() == "1" || dsQuestion.Tables[0].Rows[0]["OptionType"].ToString() == "3")
                {
                    arr[num - 1, 0] = "1";
                    lblAnswerA.Text = dsQuestion.Tables[0].Rows[0]["Content"].ToString();
                    lblAnswerB.Text = dsQuestion.Tables[0].Rows[1]["Content"].ToString();
                    if (dsQuestion.Tables[0].Rows.Count >= 3)
                    {
                        lblAnswerC.Text = dsQuestion.Tables[0].Rows[2]["Content"].ToString();
                        lblC.Visible = true;
                        lblAnswerC.Visible = true;
                    }
                    if (dsQuestion.Tables[0].Rows.Count >= 4)
                    {
                        lblAnswerD.Text = dsQuestion.Tables[0].Rows[3]["Content"].ToString();
                        lblD.Visible = true;
                        lblAnswerD.Visible = true;

                    }
                    if (dsQuestion.Tables[0].Rows.Count >= 5)
                    {
                        lblAnswerE.Text = dsQuestion.Tables[0].Rows[4]["Content"].ToString();
                        lblE.Visible = true;
                        lblAnswerE.Visible = true;
                    }
                    if (dsQuestion.Tables[0].Rows.Count >= 6)
                    {
                        lblAnswerF.Text = dsQuestion.Tables[0].Rows[5]["Content"].ToString();
                        lblF.Visible = true;
                        lblAnswerF.Visible = true;
                    }
                    if (dsQuestion.Tables[0].Rows.Count >= 7)
                    {
                        lblAnswerG.Text = dsQuestion.Tables[0].Rows[6]["Content"].ToString();
                        lblG.Visible = true;
                        lblAnswerG.Visible = true;
                    }
                    // Unlike the other checks, H is filled only when there are exactly eight
                    // option rows.
                    if (dsQuestion.Tables[0].Rows.Count == 8)
                    {
                        lblAnswerH.Text = dsQuestion.Tables[0].Rows[7]["Content"].ToString();
                        lblH.Visible = true;
                        lblAnswerH.Visible = true;
                    }
                }

                // For type 2, the option content is used as an image URL, and the text labels are
                // hidden further down.
                if (dsQuestion.Tables[0].Rows[0]["OptionType"].ToString() == "2")
                {
                    arr[num - 1, 0] = "1";
                    imgA.ImageUrl = dsQuestion.Tables[0].Rows[0]["Content"].ToString();
                    imgB.ImageUrl = dsQuestion.Tables[0].Rows[1]["Content"].ToString();
                    imgA.Visible = true;
                    imgB.Visible = true;

                    if (dsQuestion.Tables[0].Rows.Count >= 3)
                    {
                        imgC.ImageUrl = dsQuestion.Tables[0].Rows[2]["Content"].ToString();
                        imgC.Visible = true;
                        lblC.Visible = true;
                    }
                    if (dsQuestion.Tables[0].Rows.Count >= 4)
                    {
                        imgD.ImageUrl = dsQuestion.Tables[0].Rows[3]["Content"].ToString();
                        imgD.Visible = true;
                        lblD.Visible = true;
                    }
                    if (dsQuestion.Tables[0].Rows.Count >= 5)
                    {
                        imgE.ImageUrl = dsQuestion.Tables[0].Rows[4]["Content"].ToString();
                        imgE.Visible = true;
                        lblE.Visible = true;
                    }
                    if (dsQuestion.Tables[0].Rows.Count >= 6)
                    {
                        imgF.ImageUrl = dsQuestion.Tables[0].Rows[5]["Content"].ToString();
                        imgF.Visible = true;
                        lblF.Visible = true;
                    }
                    if (dsQuestion.Tables[0].Rows.Count >= 7)
                    {
                        imgG.ImageUrl = dsQuestion.Tables[0].Rows[6]["Content"].ToString();
                        imgG.Visible = true;
                        lblG.Visible = true;
                    }
                    if (dsQuestion.Tables[0].Rows.Count >= 8)
                    {
                        imgH.ImageUrl = dsQuestion.Tables[0].Rows[7]["Content"].ToString();
                        imgH.Visible = true;
                        lblH.Visible = true;
                    }

                    lblAnswerA.Visible = false;
                    lblAnswerB.Visible = false;
                    lblAnswerC.Visible = false;
                    lblAnswerD.Visible = false;
                    lblAnswerE.Visible = false;
                    lblAnswerF.Visible = false;
                    lblAnswerG.Visible = false;
                    lblAnswerH.Visible = false;
                }

                // For type 3, each option's content goes into the array row instead of a label.
                // This overwrites the "1" set above. The matching button lets RowCommand play that
                // entry in the media player.
                if (dsQuestion.Tables[0].Rows[0]["OptionType"].ToString() == "3")
                {
                    arr[num - 1, 0] = dsQuestion.Tables[0].Rows[0]["Content"].ToString();
                    arr[num - 1, 1] = dsQuestion.Tables[0].Rows[1]["Content"].ToString();
                    btnA.Visible = true;
                    btnB.Visible = true;
                    if (dsQuestion.Tables[0].Rows.Count >= 3)
                    {
                        btnC.Visible = true;
                        lblC.Visible = true;
                        arr[num - 1, 2] = dsQuestion.Tables[0].Rows[2]["Content"].ToString();
                    }
                    if (dsQuestion.Tables[0].Rows.Count >= 4)
                    {
                        btnD.Visible = true;
                        lblD.Visible = true;
                        arr[num - 1, 3] = dsQuestion.Tables[0].Rows[3]["Content"].ToString();
                    }
                    if (dsQuestion.Tables[0].Rows.Count >= 5)
                    {
                        btnE.Visible = true;
                        lblE.Visible = true;
                        arr[num - 1, 4] = dsQuestion.Tables[0].Rows[4]["Content"].ToString();
                    }
                    if (dsQuestion.Tables[0].Rows.Count >= 6)
                    {
                        btnF.Visible = true;
                        lblF.Visible = true;
                        arr[num - 1, 5] = dsQuestion.Tables[0].Rows[5]["Content"].ToString();
                    }
                    if (dsQuestion.Tables[0].Rows.Count >= 7)
                    {
                        btnG.Visible = true;
                        lblG.Visible = true;
                        arr[num - 1, 6] = dsQuestion.Tables[0].Rows[6]["Content"].ToString();
                    }
                    if (dsQuestion.Tables[0].Rows.Count >= 8)
                    {
                        lblH.Visible = true;
                        btnH.Visible = true;
                        arr[num - 1, 7] = dsQuestion.Tables[0].Rows[7]["Content"].ToString();
                    }
                    
                    WinMediaPlayer.Visible = true;
                    lblAnswerA.Visible = false;
                    lblAnswerB.Visible = false;
                    lblAnswerC.Visible = false;
                    lblAnswerD.Visible = false;
                }
            }
            // The counter and array are written back so the next row's RowDataBound and later
            // RowCommand postbacks see them.
            num = num + 1;
            ViewState["Num"] = num;
            this.Session["Question"] = arr;           
        }
    }
    #endregion
    #region 按钮事件
    /// <summary>
    /// Plays the option chosen by a row button. The command name letter a–h, in any case, selects
    /// array column 0–7 of the row the button sits in. For example, a command named "C" from the
    /// third row on the page sets MovePath to arr[2, 2].
    /// </summary>
    protected void gvShowWrongQuestion_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string[,] arr = (string[,])Session["Question"];
        // If the source control or its naming container cannot be read as a grid row, the
        // exception is swallowed and key1 keeps this starting value.
        int key1 = -5;
        try
        {
            Control ctl = e.CommandSource as Control;
            // The naming container of a button inside a template field is the GridViewRow, whose
            // RowIndex matches the array row filled during binding.
            GridViewRow row = ctl.NamingContainer as GridViewRow;
            key1 = row.RowIndex;
        }
        catch
        {

        }
        if (e.CommandName.ToLower().Equals("a"))
        {
            WinMediaPlayer.MovePath=arr[key1, 0];
        }
        if (e.CommandName.ToLower().Equals("b"))
        {
            WinMediaPlayer.MovePath = arr[key1, 1];
        }
        if (e.CommandName.ToLower().Equals("c"))
        {
            WinMediaPlayer.MovePath = arr[key1, 2];
        }
        if (e.CommandName.ToLower().Equals("d"))
        {

            WinMediaPlayer.MovePath =arr[key1, 3];
        }
        if (e.CommandName.ToLower().Equals("e"))
        {
            WinMediaPlayer.MovePath = arr[key1, 4];
        }
        if (e.CommandName.ToLower().Equals("f"))
        {
            WinMediaPlayer.MovePath = arr[key1, 5];
        }
        if (e.CommandName.ToLower().Equals("g"))
        {
            WinMediaPlayer.MovePath = arr[key1, 6];
        }
        if (e.CommandName.ToLower().Equals("h"))
        {
            WinMediaPlayer.MovePath = arr[key1, 7];
        }
    }
    #endregion
    #region 返回按钮
    /// <summary>
    /// Leaves the review and goes back to the plan inspection page.
    /// </summary>
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("../Plan/PlanInspect.aspx");
    }
    #endregion
    /// <summary>
    /// Loads the organization list from the service and binds the department dropdown from it. The
    /// "id", "preid" and "cname" columns exist because ConvertToDataSet turns Organization's public
    /// properties into columns.
    /// </summary>
    private void InitData()
    {
        System.Collections.Generic.IList<Organization> list =
             client.GetOrganizationListByTypeId("");
            
        DataSet ds = ConvertToDataSet<Organization>(list);

        Common.BindDropDownList(ddlDepartment, ds, "0", "id", "preid", "cname", -1, "");

    }
    /// <summary>
    /// Turns a list of objects into a DataSet with one table named after T. It has one column per
    /// public instance property and one row per non-null item. A null or empty list returns null
    /// rather than an empty set.
    /// </summary>
    public static DataSet ConvertToDataSet<T>(IList<T> list)
    {
        if (list == null || list.Count <= 0)
        {
            return null;
        }
        DataSet dsReturn = new DataSet();
        DataTable dt = new DataTable(typeof(T).Name);
        DataColumn column;
        DataRow row;
        PropertyInfo[] myPropertyInfo = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
        foreach (T t in list)
        {
            // Null items are skipped. If every item is null, the table ends up with no columns and
            // no rows.
            if (t == null)
            {
                continue;
            }
            row = dt.NewRow();
            for (int i = 0, j = myPropertyInfo.Length; i < j; i++)
            {
                PropertyInfo pi = myPropertyInfo[i];

                string name = pi.Name;

                // Columns are created while the first non-null item is copied. For later items the
                // lookup finds the column that already exists.
                if (dt.Columns[name] == null)
                {
                    column = new DataColumn(name);
                    dt.Columns.Add(column);
                }

                row[name] = pi.GetValue(t, null);
            }
            dt.Rows.Add(row);
        }
        dsReturn.Tables.Add(dt);
        return dsReturn;
    }
    /// <summary>
    /// Changing the department reloads the employee list for the new selection.
    /// </summary>
    protected void ddlDepartment_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindUser();
    }
    /// <summary>
    /// Fills the name dropdown with the users of the selected department. It shows usercname and
    /// uses id as the value that searches store in ViewState["UserID"].
    /// </summary>
    private void BindUser()
    {
        ddlName.DataSource = client.GetUserByCon(ddlDepartment.SelectedValue, "", "");
        ddlName.DataTextField = "usercname";
        ddlName.DataValueField = "id";
        ddlName.DataBind();

    }

    #region 查询
    /// <summary>
    /// Runs a new search for the selected employee and course. It resets the counter and grid page
    /// first, so results always start on page one with question 1.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        ViewState["Num"] = 1;
        ViewState["dex"] = 0;
        string courseid=ddlSubject.SelectedValue ;
        if (ddlName.SelectedValue == ""|| ddlName.SelectedValue == null)
        {
            js.MessageBox(this, "姓名不能为空！"); 
            gvShowWrongQuestion.DataSource = null;
            gvShowWrongQuestion.DataBind();
            lblMessage.Text = "";
            return;
        }
        ViewState["UserID"] = ddlName.SelectedValue;

        // The subject value is parsed as an integer course id. A non-numeric value makes this
        // throw.
        DataSet dsMark = AchievementBFL.Instance.FindUserMark(ViewState["UserID"].ToString(), int.Parse(ddlSubject.SelectedValue));

        if (dsMark.Tables[0].Rows.Count > 0)
        {
            DataSet ds = ExamQuestionBFL.Instance.SelectUserResume(ddlName.SelectedValue, int.Parse(courseid));

            // Same rule as on first load: a mark below -1 blocks the review. Here the answer query
            // has already run before the check.
            if (int.Parse(dsMark.Tables[0].Rows[0]["exammark"].ToString()) < -1)
            {
                js.MessageBox(this, "该用户没有参加该课程考试，不能复查试题！");
                gvShowWrongQuestion.DataSource = null;
                gvShowWrongQuestion.DataBind();
                return;
            }

            if (ds.Tables[0].Rows.Count > 0)
            {
                ViewState["CourseID"] = ds.Tables[0].Rows[0]["CourseID"].ToString();
                // The session array is rebuilt for the new result set before BindDate triggers
                // RowDataBound, which writes into it.
                string[,] arr = new string[ds.Tables[0].Rows.Count, 8];
                Session["Question"] = arr;

                BindDate(ds);

                string mark = dsMark.Tables[0].Rows[0]["exammark"].ToString();
                // For example, an exammark of 85 shows as "85" and -1 shows as "0".
                if (int.Parse(dsMark.Tables[0].Rows[0]["exammark"].ToString()) < 0)
                {
                    mark = "0";
                }
                if (dsMark.Tables[0].Rows.Count > 0)
                {
                    lblMessage.Text = "该课程为：" + dsMark.Tables[0].Rows[0]["name"].ToString() + "；成绩为：" + mark;
                }
                else
                {
                    lblMessage.Text = "该用户的成绩已删除！";
                }
            }
        }
        else
        {
            js.MessageBox(this, "没有此员工的该课程考试信息！");
            gvShowWrongQuestion.DataSource = null;
            gvShowWrongQuestion.DataBind();
            // RecordCount is not reset here, so the total text repeats the count from the last
            // successful bind.
            this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + this.myAspNetPager.RecordCount + "</font> 条记录";
            lblMessage.Text = "";
        }
    }
    #endregion

    #region 用戶控制項

    /// <summary>
    /// Page controls, matched to the markup by their field names. WinMediaPlayer is the user
    /// control whose MovePath RowCommand sets.
    /// </summary>
    protected HtmlHead Head1;
    protected Label lblHead;
    protected UserControls_WinMediaPlayer WinMediaPlayer;
    protected DropDownList ddlSubject;
    protected DropDownList ddlDepartment;
    protected DropDownList ddlName;
    protected Button btnSearch;
    protected Button btnReturn;
    protected Panel PanelShow;
    protected Label lblMessage;
    protected GridView gvShowWrongQuestion;
    protected Wuqi.Webdiyer.AspNetPager myAspNetPager;
    protected HtmlForm form1;

    #endregion

    /// <summary>
    ///  Web 应用程序的特定于客户端和浏览器的信息。
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            // Returns the request's profile cast to the default profile type.
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
}

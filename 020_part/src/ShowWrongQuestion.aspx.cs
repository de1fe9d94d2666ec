/*
 * Lists the questions a user answered wrongly, taken from an id string in Session["WrongID"], with
 * each question's options, images or media buttons. Page_Load and the pager handler load the
 * questions and call BindDate, which binds the grid. RowDataBound then loads each question's
 * options and fills Session["Question"], a table with eight columns per question. ViewState
 * carries the grid page (dex), a running row number (Num), the course id and the return URL
 * between postbacks. RowCommand reads Session["Question"] to point WinMediaPlayer at the clicked
 * option's path, so it depends on the rows having been bound in the same order.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using LMS.BFL;
using System.Security;
using SMART_Authority.Model;

public partial class Exam_ShowWrongQuestion: LMS.PageBase
{
    /// <summary>
    /// Pager page, 1-based; set back to 1 on every request and changed only by the pager handler
    /// before BindDate.
    /// </summary>
    private int pageIndex = 1;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            // Saved once, so the return button goes back to the referring page, or reloads this
            // URL when no referrer was sent.
            ViewState["BackUrl"] = Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : Request.RawUrl;
            if (Request.QueryString["ID"] == "1")
            {
                gvShowWrongQuestion.Columns[0].HeaderText = "本次练习错误试题";
            }
            // dex is the grid's 0-based page index, and Num is the 1-based number given to the
            // next bound row.
            ViewState["dex"] = 0;
            ViewState["Num"] = 1;
            // ToString on a missing Session value throws, and Rows[0] needs at least one row; that
            // row's course id feeds every Study button.
            string s = Session["WrongID"].ToString();
            ViewState["WrongID"] = s;
            DataSet ds = ExamQuestionBFL.Instance.SelectUserCourse(s);
            ViewState["CourseID"] = ds.Tables[0].Rows[0]["CourseID"].ToString(); 
            // One row of eight columns per question, for options A to H; it is sized to all
            // questions, not to one page, and stored in Session before binding.
            string[,] Question = new string[ds.Tables[0].Rows.Count, 8];
            Session["Question"] = Question; 
            BindDate(ds);
        }
    }

    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindDate(DataSet ds)
    {
        // Columns 1 and 2 hold the title and the type. A hidden GridView column gets no cell text,
        // so both are shown during DataBind for RowDataBound to read and hidden again afterward.
        gvShowWrongQuestion.Columns[1].Visible = true;
        gvShowWrongQuestion.Columns[2].Visible = true;
        // The grid pages over the whole data set; dex is one less than the 1-based pager page, so
        // pager page 3 selects grid page index 2.
        gvShowWrongQuestion.PageIndex = int.Parse(ViewState["dex"].ToString());
        myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
        myAspNetPager.CurrentPageIndex = pageIndex;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";

        gvShowWrongQuestion.DataSource = ds;
        gvShowWrongQuestion.DataBind();
        gvShowWrongQuestion.Columns[1].Visible = false;
        gvShowWrongQuestion.Columns[2].Visible = false;
    }
    /// <summary>
    /// Reloads the questions from the id saved in ViewState rather than from Session, and resets
    /// Num to 1 so the rows of the new page are numbered from 1 again, matching the GridView row
    /// indexes that RowCommand uses.
    /// </summary>
    protected void AspNetPager1_PageChanging(Object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        ViewState["dex"] = e.NewPageIndex-1;
        pageIndex = e.NewPageIndex;
        ViewState["Num"] = 1;
        string s = ViewState["WrongID"].ToString();
        DataSet ds = ExamQuestionBFL.Instance.SelectUserCourse(s);
        ViewState["CourseID"] = ds.Tables[0].Rows[0]["CourseID"].ToString();
        int count = ds.Tables[0].Rows.Count;
        BindDate(ds);
    }
    /// <summary>
    /// Turns a numeric question type into its label: 1 单选题 (single choice), 2 多选题 (multiple
    /// choice), 3 判断题 (true/false), 4 问答题 (question and answer); any other number, including 0 or
    /// 5, gives 填空题 (fill in the blank).
    /// </summary>
    private string GetType(int ID)
    {
        switch (ID)
        {
            case 1:
                return "单选题";
            case 2:
                return "多选题";
            case 3:
                return "判断题";
            case 4:
                return "问答题";
            default:
                return "填空题";
        }
    }
    /// <summary>
    /// Runs once per data row during DataBind, so ViewState["Num"] advances row by row and ties
    /// each row to one line of Session["Question"].
    /// </summary>
    protected void gvShowWrongQuestion_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            Button Study = (Button)e.Row.FindControl("btnStudy");
            // The client function LockCourse receives the course id of the first loaded question,
            // and its return value decides whether the button posts back.
            Study.Attributes.Add("onclick", "return LockCourse('" + ViewState["CourseID"] + "');");
            string[,] Question = (string[,])Session["Question"];
            // Cell 2 holds the numeric type, and Convert.ToInt32 throws on non-numeric text. The
            // resulting label is placed in the cell and in lblNumber, and the branches below test
            // it.
            e.Row.Cells[2].Text = GetType(Convert.ToInt32(e.Row.Cells[2].Text.Trim()));
            Label No = (Label)e.Row.FindControl("lblNumber");
            No.Text = e.Row.Cells[2].Text.Trim();

            Label Title = (Label)e.Row.FindControl("lblTitle");
            // i is this row's 1-based position within the current bind, and Question row i-1
            // belongs to it, so the third row bound uses Question[2,*].
            int i = (int)ViewState["Num"];
            Label No1 = (Label)e.Row.FindControl("lblCount");
            No1.Text = i.ToString();
            Title.Text = e.Row.Cells[1].Text.Trim(); 
            
            // The title moves into lblTitle and the cell is blanked; the column is hidden after
            // binding in any case.
            e.Row.Cells[1].Text = "";

            //导入数据库中某道题的全部内容
            int ID = int.Parse(gvShowWrongQuestion.DataKeys[e.Row.RowIndex].Value.ToString());
            DataSet ds = ExamQuestionBFL.Instance.FindQuestion(ID);

            Label optiona = (Label)e.Row.FindControl("lblA"); //标签
            Label optionanswera = (Label)e.Row.FindControl("lblAnswerA"); //答案1
            Label optionb = (Label)e.Row.FindControl("lblB");//标签
            Label optionanswerb = (Label)e.Row.FindControl("lblAnswerB");//答案2
            Label optionc = (Label)e.Row.FindControl("lblC");                 //标签c
            Label optionanswerc = (Label)e.Row.FindControl("lblAnswerC");    //答案3
            Label optiond = (Label)e.Row.FindControl("lblD");                 //标签d
            Label optionanswerd = (Label)e.Row.FindControl("lblAnswerD");  //答案4
            Label optione = (Label)e.Row.FindControl("lblE");                 //标签e
            Label optionanswere = (Label)e.Row.FindControl("lblAnswerE");  //答案5
            Label optionf = (Label)e.Row.FindControl("lblF");                 //标签f
            Label optionanswerf = (Label)e.Row.FindControl("lblAnswerF");  //答案6
            Label optiong = (Label)e.Row.FindControl("lblG");                 //标签g
            Label optionanswerg = (Label)e.Row.FindControl("lblAnswerG");  //答案7
            Label optionh = (Label)e.Row.FindControl("lblH");                 //标签h
            Label optionanswerh = (Label)e.Row.FindControl("lblAnswerH");  //答案8

            Image Optiona = (Image)e.Row.FindControl("imgA");
            Image Optionb = (Image)e.Row.FindControl("imgB");
            Image Optionc = (Image)e.Row.FindControl("imgC");
            Image Optiond = (Image)e.Row.FindControl("imgD");
            Image Optione = (Image)e.Row.FindControl("imgE");
            Image Optionf = (Image)e.Row.FindControl("imgF");
            Image Optiong = (Image)e.Row.FindControl("imgG");
            Image Optionh = (Image)e.Row.FindControl("imgH");
            Button BtnA = (Button)e.Row.FindControl("btnA");
            Button BtnB = (Button)e.Row.FindControl("btnB");
            Button BtnC = (Button)e.Row.FindControl("btnC");
            Button BtnD = (Button)e.Row.FindControl("btnD");
            Button BtnE = (Button)e.Row.FindControl("btnE");
            Button BtnF = (Button)e.Row.FindControl("btnF");
            Button BtnG = (Button)e.Row.FindControl("btnG");
            Button BtnH = (Button)e.Row.FindControl("btnH");
            // Fill-in and question-and-answer questions show no option labels or texts and leave
            // their Question row empty.
            if (e.Row.Cells[2].Text == "填空题")
            {
                optionanswera.Visible = false;
                optionanswerb.Visible = false;
                optionanswerc.Visible = false;
                optionanswerd.Visible = false;
                optionanswere.Visible = false;
                optionanswerf.Visible = false;
                optionanswerg.Visible = false;
                optionanswerh.Visible = false;
                optionb.Visible = false;
                optiona.Visible = false;
                optionc.Visible = false;
                optiond.Visible = false;
                optione.Visible = false;
                optionf.Visible = false;
                optiong.Visible = false;
                optionh.Visible = false;
            }
            else if (e.Row.Cells[2].Text == "问答题")
            {
                optionanswera.Visible = false;
                optionanswerb.Visible = false;
                optionanswerc.Visible = false;
                optionanswerd.Visible = false;
                optionanswere.Visible = false;
                optionanswerf.Visible = false;
                optionanswerg.Visible = false;
                optionanswerh.Visible = false;
                optionb.Visible = false;
                optiona.Visible = false;
                optionc.Visible = false;
                optiond.Visible = false;
                optione.Visible = false;
                optionf.Visible = false;
                optiong.Visible = false;
                optionh.Visible = false;
            }
            else if (e.Row.Cells[2].Text == "判断题")
            {
                optiona.Visible = false;
                optionanswera.Visible = false;
                optionb.Visible = false;
                optionanswerb.Visible = false;
                optionc.Visible = false;
                optionanswerc.Visible = false;
                optiond.Visible = false;
                optionanswerd.Visible = false;
                Question[i-1,0]="1";
            }
            else
            {
                // Choice questions branch on OptionType: 1 shows text, 2 shows images, and 3 first
                // runs the text block and then the media block, so its E to H texts stay visible
                // while A to D are hidden again.
                if (ds.Tables[0].Rows[0]["OptionType"].ToString() == "1" || ds.Tables[0].Rows[0]["OptionType"].ToString() == "3")
                {
                    Question[i - 1, 0] = "1";
                    optionanswera.Text = ds.Tables[0].Rows[0]["Content"].ToString();
                    // Each option from C onward is filled and shown only when that many rows
                    // exist, while A and B keep their current visibility; a question with three
                    // options fills A, B and C.
                    if (ds.Tables[0].Rows.Count >= 2)
                    {
                        optionanswerb.Text = ds.Tables[0].Rows[1]["Content"].ToString();
                    }
                    if (ds.Tables[0].Rows.Count >= 3)
                    {
                        optionanswerc.Text = ds.Tables[0].Rows[2]["Content"].ToString();
                        optionc.Visible = true;
                        optionanswerc.Visible = true;
                    }
                    if (ds.Tables[0].Rows.Count >= 4)
                    {
                        optionanswerd.Text = ds.Tables[0].Rows[3]["Content"].ToString();
                        optiond.Visible = true;
                        optionanswerd.Visible = true;
                    }
                    if (ds.Tables[0].Rows.Count >= 5)
                    {
                        optionanswere.Text = ds.Tables[0].Rows[4]["Content"].ToString();
                        optione.Visible = true;
                        optionanswere.Visible = true;
                    }
                    if (ds.Tables[0].Rows.Count >= 6)
                    {
                        optionanswerf.Text = ds.Tables[0].Rows[5]["Content"].ToString();
                        optionf.Visible = true;
                        optionanswerf.Visible = true;
                    }


                    if (ds.Tables[0].Rows.Count >= 7)
                    {
                        optionanswerg.Text = ds.Tables[0].Rows[6]["Content"].ToString();
                        optiong.Visible = true;
                        optionanswerg.Visible = true;
                    }
                    // H is filled only when there are exactly eight rows, while the options before
                    // it need at least their count.
                    if (ds.Tables[0].Rows.Count==8)
                    {
                        optionanswerh.Text = ds.Tables[0].Rows[7]["Content"].ToString();
                        optionh.Visible = true;
                        optionanswerh.Visible = true;
                    }
                }
                // Image options read rows 0 and 1 unconditionally, so the question needs at least
                // two rows. Each Content becomes an ImageUrl, and all eight text answers are
                // hidden.
                if (ds.Tables[0].Rows[0]["OptionType"].ToString() == "2")
                {
                    Question[i - 1, 0] = "1";
                    Optiona.ImageUrl = ds.Tables[0].Rows[0]["Content"].ToString();
                    Optionb.ImageUrl = ds.Tables[0].Rows[1]["Content"].ToString();
                    Optiona.Visible = true;
                    Optionb.Visible = true;
                    if (ds.Tables[0].Rows.Count >= 3)
                    {
                        Optionc.ImageUrl = ds.Tables[0].Rows[2]["Content"].ToString();
                        Optionc.Visible = true;
                        optionc.Visible = true;
                    }
                    if (ds.Tables[0].Rows.Count >= 4)
                    {
                        Optiond.ImageUrl = ds.Tables[0].Rows[3]["Content"].ToString();
                        Optiond.Visible = true;

                        optiond.Visible = true;
                    }
                    if (ds.Tables[0].Rows.Count >= 5)
                    {
                        Optione.ImageUrl = ds.Tables[0].Rows[4]["Content"].ToString();
                        Optione.Visible = true;
                        optione.Visible = true;
                    }
                    if (ds.Tables[0].Rows.Count >= 6)
                    {

                        Optionf.ImageUrl = ds.Tables[0].Rows[5]["Content"].ToString();
                        Optionf.Visible = true;

                        optionf.Visible = true;
                    }
                    if (ds.Tables[0].Rows.Count >= 7)
                    {
                        Optiong.ImageUrl = ds.Tables[0].Rows[6]["Content"].ToString();
                        Optiong.Visible = true;
                        optiong.Visible = true;
                    }
                    if (ds.Tables[0].Rows.Count >= 8)
                    {
                        Optionh.ImageUrl = ds.Tables[0].Rows[7]["Content"].ToString();
                        Optionh.Visible = true;
                        optionh.Visible = true;
                    }
                    optionanswera.Visible = false;
                    optionanswerb.Visible = false;
                    optionanswerc.Visible = false;
                    optionanswerd.Visible = false;
                    optionanswere.Visible = false;
                    optionanswerf.Visible = false;
                    optionanswerg.Visible = false;
                    optionanswerh.Visible = false;
                }
                // Media options overwrite the marker in column 0 with row 0's Content and store
                // each row's Content in its option column, 0 for A through 7 for H; RowCommand
                // later hands these values to WinMediaPlayer.MovePath.
                if (ds.Tables[0].Rows[0]["OptionType"].ToString() == "3")
                {
                    Question[i - 1, 0] = ds.Tables[0].Rows[0]["Content"].ToString();
                    Question[i - 1, 1] = ds.Tables[0].Rows[1]["Content"].ToString();
                    BtnA.Visible = true;
                    BtnB.Visible = true;
                    if (ds.Tables[0].Rows.Count >= 3)
                    {
                        BtnC.Visible = true;
                        optionc.Visible = true;
                        Question[i - 1, 2] = ds.Tables[0].Rows[2]["Content"].ToString();
                    }
                    if (ds.Tables[0].Rows.Count >= 4)
                    {
                        BtnD.Visible = true;
                        optiond.Visible = true;
                        Question[i - 1, 3] = ds.Tables[0].Rows[3]["Content"].ToString();
                    }
                    if (ds.Tables[0].Rows.Count >= 5)
                    {
                        BtnE.Visible = true;
                        optione.Visible = true;
                        Question[i - 1, 4] = ds.Tables[0].Rows[4]["Content"].ToString();
                    }
                    if (ds.Tables[0].Rows.Count >= 6)
                    {
                        BtnF.Visible = true;
                        optionf.Visible = true;
                        Question[i - 1, 5] = ds.Tables[0].Rows[5]["Content"].ToString();
                    }
                    if (ds.Tables[0].Rows.Count >= 7)
                    {
                        BtnG.Visible = true;
                        optiong.Visible = true;
                        Question[i - 1, 6] = ds.Tables[0].Rows[6]["Content"].ToString();
                    }
                    if (ds.Tables[0].Rows.Count >= 8)
                    {
                        optionh.Visible = true;
                        BtnH.Visible = true;
                        Question[i - 1, 7] = ds.Tables[0].Rows[7]["Content"].ToString();
                    }
                    // The player shows only for media questions; the A to D texts are hidden,
                    // while the E to H texts set by the text block remain.
                    WinMediaPlayer.Visible = true;
                    optionanswera.Visible = false;
                    optionanswerb.Visible = false;
                    optionanswerc.Visible = false;
                    optionanswerd.Visible = false;
                }
            }
            // Saves the next row number and the updated table so the following row and later
            // postbacks see them.
            i = i + 1;
            ViewState["Num"] = i;
            Session["Question"] = Question;
        }
    }

    /// <summary>
    /// Maps the command names a to h, in any letter case, to Question columns 0 to 7 of the clicked
    /// row. If the row is not found, index stays -5, the array access throws and the empty catch
    /// leaves the player unchanged; the same happens when the session table is gone.
    /// </summary>
    protected void gvShowWrongQuestion_RowCommand(Object sender, GridViewCommandEventArgs e)
    {
        int index = -5;
        //触发命令源 
        try
        {
            Control myControl = e.CommandSource as Control;
            //包含触发源的行 
            GridViewRow row = myControl.NamingContainer as GridViewRow;
            index = row.RowIndex;
        }
        catch
        {
            //没触发 
        }
        try
        {
            //用返回的索引号访问绑定的列表中的项目
            string[,] Question = (string[,])Session["Question"];
            #region 判断选项是否被选
            if (e.CommandName.ToLower().Equals("a"))
            {
                WinMediaPlayer.MovePath = Question[index, 0];
            }
            if (e.CommandName.ToLower().Equals("b"))
            {
                WinMediaPlayer.MovePath = Question[index, 1];
            }
            if (e.CommandName.ToLower().Equals("c"))
            {
                WinMediaPlayer.MovePath = Question[index, 2];
            }
            if (e.CommandName.ToLower().Equals("d"))
            {
                WinMediaPlayer.MovePath = Question[index, 3];
            }
            if (e.CommandName.ToLower().Equals("e"))
            {
                WinMediaPlayer.MovePath = Question[index, 4];
            }
            if (e.CommandName.ToLower().Equals("f"))
            {
                WinMediaPlayer.MovePath = Question[index, 5];
            }

            if (e.CommandName.ToLower().Equals("g"))
            {
                WinMediaPlayer.MovePath = Question[index, 6];
            }
            if (e.CommandName.ToLower().Equals("h"))
            {
                WinMediaPlayer.MovePath = Question[index, 7];
            }
            #endregion
        }
        catch { }
    }
    /// <summary>
    /// Goes back to the address saved on first load.
    /// </summary>
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect(ViewState["BackUrl"].ToString());
    }
}

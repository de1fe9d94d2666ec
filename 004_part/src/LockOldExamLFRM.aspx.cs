/*
 * Shows one user's recorded answer sheet for a chosen exam and lets an operator overwrite the
 * stored score. A search, either from the dropdowns in btnSearch_Click or from the userid, examid
 * and examtype query-string values in BindData, loads three things in order: the user's mark
 * record, the question rows answered at that exam time, and the points per question type. It then
 * binds the rows through BindDate. ViewState carries the selected user, exam, exam type, exam
 * time, grid page and a running row counter between postbacks, so paging can repeat the same
 * query. RowDataBound formats each row and stores audio option paths in a per-row string array
 * kept in Session, which RowCommand reads to play a clicked option. btnSave_Click writes the score
 * typed in txtScore to the first matching mark record.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using LMS.BFL;
using LMS.Model;
using System.Reflection;

public partial class Exam_LockOldExamLFRM : LMS.PageBase
{
    #region 变量
    /// <summary>
    /// One-based page number handed to the pager in BindDate. A new page instance is built per
    /// request, so this is 1 unless AspNetPager1_PageChanging has set it earlier in the same
    /// request.
    /// </summary>
    int pageIndex = 1;
    #endregion 变量
    /// <summary>
    /// Client for the organization list behind the department dropdown and for the users of a
    /// department. It is created with the page instance, so each request uses its own.
    /// </summary>
    AuthorityServiceClient client = new AuthorityServiceClient();
    #region 页面事件
    /// <summary>
    /// 获取问题的类型
    /// </summary>
    /// <param name="ID">问题类型ID</param>
    /// <returns>问题类型</returns>
    private string GetType(int ID)
    {
        // Maps the numeric type code read from grid cell 2 to its display label. Codes 1 to 4 each
        // get their own label, and every other value, including 0 or negatives, falls to the
        // fill-in-the-blank label. RowDataBound compares these exact label strings to choose its
        // branches, so changing a label here means changing those comparisons too.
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
    /// Runs on every request, and the rights check comes first. Response.Redirect with one argument
    /// ends the response, so nothing below runs for a user without the LockOldExamSEE right. On the
    /// first GET the page either loads a result straight from the query string (when userid is
    /// present) or prepares an empty search form.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        //判断是否有此菜单权限
        if (!CheckRight("LockOldExamSEE"))
        {
            Response.Redirect("~/Err_NoRight.aspx");
        }
        // A false return from the client-side CheckSelect function cancels the search postback;
        // when it returns true the server-side checks in btnSearch_Click still run.
        this.btnSearch.Attributes.Add("onclick", "return CheckSelect();");
        if (!IsPostBack)
        {
            if (Request.QueryString["userid"] != null)
            {
                // Query-string mode: BindData also reads examid and examtype from the URL and
                // hides the search table.
                BindData();
            }
            else
            {
                // Departments are bound before users because BindUser reads
                // ddlDepartment.SelectedValue to pick whose users to list.
                InitData();
                this.BindUser();
                // Seeds the state that paging and binding read: grid page 0, row counter 1, and a
                // placeholder exam time that DateTime.Parse accepts. A successful search replaces
                // the time before paging can use it, and the Session array is cleared until a
                // search allocates one.
                this.ViewState["dex"] = 0;
                this.ViewState["Num"] = 1;
                this.ViewState["Date"] = "1900-1-1";
                Session["Question"] = null;
                myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
                // Binding a null source renders the grid empty until a search is made.
                gvShowWrongQuestion.DataSource = null;
                gvShowWrongQuestion.DataBind();
                txtStartTime.Value = DateTime.Now.ToString();
            }
        }
    }

    #region 分页
    /// <summary>
    /// Binds the question rows to the grid and the pager. RowDataBound reads columns 1 to 5 as cell
    /// text: title, type code, user answer, correct answer and stored mark. A hidden bound field
    /// gets no cell text on binding, so these columns are switched on for DataBind and hidden again
    /// afterwards. Removing the first half leaves RowDataBound reading empty cells; removing the
    /// second shows the raw columns.
    /// </summary>
    private void BindDate(System.Data.DataSet ds)
    {
        gvShowWrongQuestion.Columns[1].Visible = true;
        gvShowWrongQuestion.Columns[2].Visible = true;
        gvShowWrongQuestion.Columns[3].Visible = true;
        gvShowWrongQuestion.Columns[4].Visible = true;
        gvShowWrongQuestion.Columns[5].Visible = true;
        //给gvShowWrongQuestion设置当前页
        gvShowWrongQuestion.PageIndex = int.Parse(ViewState["dex"].ToString());
        // The pager counts every row of the data set, while the grid's own zero-based PageIndex
        // (from ViewState "dex") picks the slice shown. For example, pager page 3 pairs with grid
        // PageIndex 2.
        myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
        myAspNetPager.CurrentPageIndex = pageIndex;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        gvShowWrongQuestion.DataSource = ds;//绑定数据
        gvShowWrongQuestion.DataBind();
        gvShowWrongQuestion.Columns[1].Visible = false;
        gvShowWrongQuestion.Columns[2].Visible = false;
        gvShowWrongQuestion.Columns[3].Visible = false;
        gvShowWrongQuestion.Columns[4].Visible = false;
        gvShowWrongQuestion.Columns[5].Visible = false;
    }
    /// <summary>
    /// Repeats the last search for the requested page. The pager is one-based and the grid
    /// zero-based, so NewPageIndex 3 stores 2 in "dex". "Num" is reset to 1 because RowDataBound
    /// uses it as the array slot of the next bound row.
    /// </summary>
    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        this.ViewState["dex"] = e.NewPageIndex - 1;
        pageIndex = e.NewPageIndex;
        this.ViewState["Num"] = 1;
        System.Data.DataSet ds = null;
        // ddlExamType is stored only by a search (btnSearch_Click or BindData). Without it there
        // is no query to repeat, so the handler alerts and stops.
        if (this.ViewState["ddlExamType"] == null)
        {
            Js.InfoArtMsg(this, "ddlExamType未读取");
            return;
        }
        // Exam type codes map to the numeric argument passed to the data layer: "1" gives 3, "2"
        // gives 2, "3" gives 4 and "4" gives 1. The same mapping appears in BindData and
        // btnSearch_Click and must stay in step across all three. User, exam and exam time come
        // from the ViewState saved by the search.
        switch (this.ViewState["ddlExamType"].ToString())
        {
            case "1":
                ds = ExamQuestionBFL.Instance.SelectUserAloneResume(this.ViewState["strUserId"].ToString(), int.Parse(this.ViewState["strExamid"].ToString()), DateTime.Parse(this.ViewState["Date"].ToString()), 3);//根据用户获得考卷信息

                break;
            case "2":
                ds = ExamQuestionBFL.Instance.SelectUserAloneResume(this.ViewState["strUserId"].ToString(), int.Parse(this.ViewState["strExamid"].ToString()), DateTime.Parse(this.ViewState["Date"].ToString()), 2);//根据用户获得考卷信息
                break;
            case "3":
                ds = ExamQuestionBFL.Instance.SelectUserAloneResume(this.ViewState["strUserId"].ToString(), int.Parse(this.ViewState["strExamid"].ToString()), DateTime.Parse(this.ViewState["Date"].ToString()), 4);//根据用户获得考卷信息
                break;
            case "4":
                ds = ExamQuestionBFL.Instance.SelectUserElectiveResume(this.ViewState["strUserId"].ToString(), int.Parse(this.ViewState["strExamid"].ToString()), DateTime.Parse(this.ViewState["Date"].ToString()), 1);//根据用户获得考卷信息

                break;
        }

        // A fresh array replaces the Session copy before binding, with one row per question and
        // eight columns for options A to H, because RowDataBound writes into it during DataBind.
        if (ds.Tables[0].Rows.Count > 0)
        {
            this.ViewState["ExamID"] = ds.Tables[0].Rows[0]["ExamNameID"].ToString();
            string[,] strQuestion = new string[ds.Tables[0].Rows.Count, 8];
            Session["Question"] = strQuestion;
            this.BindDate(ds);
        }
        else
        {
            Js.InfoArtMsg(this, "没有此员工的该课程考试信息！");
        }
    }
    #endregion

    #region RowDataBound
    /// <summary>
    /// Formats each data row. It turns the type code into a label, renders the correct and user
    /// answers, highlights a matching answer, shows full and earned points, and lays out the
    /// options returned by FindQuestion. It writes the row's option data into the Session array at
    /// slot Num-1 and then advances Num, so rows must bind in order after Num has been reset to 1.
    /// </summary>
    protected void gvShowWrongQuestion_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Saves the current background in a page-level script variable c on mouse over and
            // restores it on mouse out.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            Label lblCount = (Label)e.Row.FindControl("lblCount");
            // Numbering restarts at 1 on each page because RowIndex is relative to the page shown.
            lblCount.Text = (e.Row.RowIndex + 1).ToString();
            String[,] strQuestion = (String[,])Session["Question"];
            // Cells[2] holds the type code. It is overwritten here with the label, and every later
            // test in this method compares that label text rather than the number.
            e.Row.Cells[2].Text = GetType(Convert.ToInt32(e.Row.Cells[2].Text.Trim()));
            Label lblNumber = (Label)e.Row.FindControl("lblNumber");
            lblNumber.Text = e.Row.Cells[2].Text.Trim();
            Label lblRAnswer = (Label)e.Row.FindControl("lblRAnswer");
            // True/false answers are stored as letters: "A" shows as the true label and any other
            // value as the false label.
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
                // Multi-part answers are stored joined by the token |ALLAN|. For example,
                // "A|ALLAN|C" is shown as "A,C".
                lblRAnswer.Text = e.Row.Cells[4].Text.Trim().Replace("|ALLAN|", ",");
            }
            Label lblUAnswer = (Label)e.Row.FindControl("lblUAnswer");
            // An empty bound field renders as "&nbsp;", so both forms count as unanswered.
            if (e.Row.Cells[3].Text.Trim() == "" || e.Row.Cells[3].Text.Trim() == "&nbsp;")
            {
                lblUAnswer.Text = "未做";
            }
            else
            {
                if (e.Row.Cells[2].Text.Trim() == "判断题")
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
                    lblUAnswer.Text = e.Row.Cells[3].Text.Trim().Replace("|ALLAN|", ",");
                }
            }
            // Compares the raw cell texts from before the label conversions, so "A|ALLAN|C"
            // matches only an identical stored string. An exact match is shown in bold green.
            if (e.Row.Cells[4].Text.Trim() == e.Row.Cells[3].Text.Trim())
            {
                lblUAnswer.ForeColor = System.Drawing.Color.Green;
                lblUAnswer.Font.Bold = true;
            }
            Label lblTitle = (Label)e.Row.FindControl("lblTitle");
            // This row's slot in the Session array, counted from 1 for the first row bound since
            // the last reset.
            int borough = (int)(this.ViewState["Num"]);

            // Moves the title into the template label and blanks the bound cell, which BindDate
            // hides after binding anyway.
            lblTitle.Text = e.Row.Cells[1].Text.Trim();
            e.Row.Cells[1].Text = "";
            // The grid's first data key is the question id. FindQuestion returns one row per
            // option, and the OptionType of its first row selects text, image or audio rendering
            // below. This costs one data-layer call per bound row.
            int questionID = int.Parse(gvShowWrongQuestion.DataKeys[e.Row.RowIndex].Value.ToString());
            DataSet dsAnswer = ExamQuestionBFL.Instance.FindQuestion(questionID);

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
            Label lblQuestionAnswer = (Label)e.Row.FindControl("lblQuestionAnswer");
            Label lblMark2 = (Label)e.Row.FindControl("lblMark2");
            Label lblUserAnswer = (Label)e.Row.FindControl("lblUserAnswer");
            Label lblMark = (Label)e.Row.FindControl("lblGetMark");
            Label lblGetMark = (Label)e.Row.FindControl("lblGetMark2");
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
            Panel panelNotCloze;
            // Fill-in-the-blank rows hide the options panel but still pass through the option
            // handling in the final else branch.
            if (e.Row.Cells[2].Text == "填空题")
            {
                panelNotCloze = (Panel)e.Row.FindControl("panelNotCloze");
                panelNotCloze.Visible = false;
            }
            if (e.Row.Cells[2].Text == "问答题")
            {
                // Essay rows show the reference answer from SelectRightAnswer, keeping the earlier
                // label text when it returns no row. They blank and hide the user-answer labels,
                // hide options A to D, and put the user's text into lblQuestionAnswer. Full points
                // come from the "Answer" setting, and the earned points are the stored mark cell
                // as is.
                DataSet tempds = ExamQuestionBFL.Instance.SelectRightAnswer(questionID);
                if (tempds.Tables[0].Rows.Count > 0)
                {
                    lblRAnswer.Text = tempds.Tables[0].Rows[0]["Content"].ToString();
                }
                lblUAnswer.Text = "";
                lblA.Visible = false;
                lblAnswerA.Visible = false;
                lblB.Visible = false;
                lblAnswerB.Visible = false;
                lblC.Visible = false;
                lblAnswerC.Visible = false;
                lblD.Visible = false;
                lblAnswerD.Visible = false;
                lblUserAnswer.Visible = false;
                strQuestion[borough - 1, 0] = "1";
                lblMark2.Text = this.ViewState["Answer"].ToString();
                lblQuestionAnswer.Text = e.Row.Cells[3].Text.Trim();
                lblMark.Visible = true;
                lblGetMark.Visible = true;
                lblGetMark.Text = e.Row.Cells[5].Text;

            }
            else if (e.Row.Cells[2].Text == "判断题")
            {
                // True/false rows hide option labels A to D and take full points from the
                // "Options" setting. Their earned points are recalculated rather than taken from
                // the stored cell: the Options value when the raw answers match exactly, otherwise
                // 0.
                lblA.Visible = false;
                lblAnswerA.Visible = false;
                lblB.Visible = false;
                lblAnswerB.Visible = false;
                lblC.Visible = false;
                lblAnswerC.Visible = false;
                lblD.Visible = false;
                lblAnswerD.Visible = false;

                strQuestion[borough - 1, 0] = "1";
                lblMark2.Text = this.ViewState["Options"].ToString();
                lblMark.Visible = true;
                lblGetMark.Visible = true;
                lblGetMark.Text = e.Row.Cells[5].Text;

                if (e.Row.Cells[4].Text.Trim() == e.Row.Cells[3].Text.Trim())
                {
                    lblGetMark.Text = this.ViewState["Options"].ToString();
                }
                else
                {
                    lblGetMark.Text = "0";
                }
            }
            else
            {
                // Choice and fill-in rows also recalculate the earned points, overriding the
                // stored mark cell: the "Options" value on an exact answer match, otherwise 0.
                // Full points come from "raido" for single choice, "Cloze" for fill-in and
                // "Checks" for the remaining case, multiple choice.
                lblMark.Visible = true;
                lblGetMark.Visible = true;
                lblGetMark.Text = e.Row.Cells[5].Text;
                if (e.Row.Cells[4].Text.Trim() == e.Row.Cells[3].Text.Trim())
                {
                    lblGetMark.Text = this.ViewState["Options"].ToString();
                }
                else
                {
                    lblGetMark.Text = "0";
                }
                if (e.Row.Cells[2].Text == "单选题")
                {
                    lblMark2.Text = this.ViewState["raido"].ToString();
                }
                else if (e.Row.Cells[2].Text == "填空题")
                {
                    lblMark2.Text = this.ViewState["Cloze"].ToString();
                }
                else
                {
                    lblMark2.Text = this.ViewState["Checks"].ToString();
                }
                // OptionType 1 (text) and 3 (audio) both fill the text labels. Labels C to H
                // appear only when enough option rows exist; for example, four rows show A to D.
                // The question needs at least one option row, since row 0 is read without a count
                // check.
                if (dsAnswer.Tables[0].Rows[0]["OptionType"].ToString() == "1" || dsAnswer.Tables[0].Rows[0]["OptionType"].ToString() == "3")
                {
                    // Column 0 gets "1" here; audio questions overwrite it below with the first
                    // option's path.
                    strQuestion[borough - 1, 0] = "1";
                    lblAnswerA.Text = dsAnswer.Tables[0].Rows[0]["Content"].ToString();
                    if (dsAnswer.Tables[0].Rows.Count >= 2)
                    {
                        lblAnswerB.Text = dsAnswer.Tables[0].Rows[1]["Content"].ToString();
                    }

                    if (dsAnswer.Tables[0].Rows.Count >= 3)
                    {
                        lblAnswerC.Text = dsAnswer.Tables[0].Rows[2]["Content"].ToString();
                        lblC.Visible = true;
                        lblAnswerC.Visible = true;
                    }
                    if (dsAnswer.Tables[0].Rows.Count >= 4)
                    {
                        lblAnswerD.Text = dsAnswer.Tables[0].Rows[3]["Content"].ToString();
                        lblD.Visible = true;
                        lblAnswerD.Visible = true;
                    }
                    if (dsAnswer.Tables[0].Rows.Count >= 5)
                    {
                        lblAnswerE.Text = dsAnswer.Tables[0].Rows[4]["Content"].ToString();
                        lblE.Visible = true;
                        lblAnswerE.Visible = true;
                    }
                    if (dsAnswer.Tables[0].Rows.Count >= 6)
                    {
                        lblAnswerF.Text = dsAnswer.Tables[0].Rows[5]["Content"].ToString();
                        lblF.Visible = true;
                        lblAnswerF.Visible = true;
                    }
                    if (dsAnswer.Tables[0].Rows.Count >= 7)
                    {
                        lblAnswerG.Text = dsAnswer.Tables[0].Rows[6]["Content"].ToString();
                        lblG.Visible = true;
                        lblAnswerG.Visible = true;
                    }
                    // The H label is filled only when there are exactly eight option rows.
                    if (dsAnswer.Tables[0].Rows.Count == 8)
                    {
                        lblAnswerH.Text = dsAnswer.Tables[0].Rows[7]["Content"].ToString();
                        lblH.Visible = true;
                        lblAnswerH.Visible = true;
                    }

                }
                // OptionType 2 turns each option's Content into an image URL and hides the text
                // answer labels. Rows 0 and 1 are read unconditionally, so such a question needs
                // at least two option rows.
                if (dsAnswer.Tables[0].Rows[0]["OptionType"].ToString() == "2")
                {
                    strQuestion[borough - 1, 0] = "1";
                    imgA.ImageUrl = dsAnswer.Tables[0].Rows[0]["Content"].ToString();
                    imgB.ImageUrl = dsAnswer.Tables[0].Rows[1]["Content"].ToString();
                    imgA.Visible = true;
                    imgB.Visible = true;
                    if (dsAnswer.Tables[0].Rows.Count >= 3)
                    {
                        imgC.ImageUrl = dsAnswer.Tables[0].Rows[2]["Content"].ToString();
                        imgC.Visible = true;
                        lblC.Visible = true;
                    }
                    if (dsAnswer.Tables[0].Rows.Count >= 4)
                    {
                        imgD.ImageUrl = dsAnswer.Tables[0].Rows[3]["Content"].ToString();
                        imgD.Visible = true;
                        lblD.Visible = true;
                    }
                    if (dsAnswer.Tables[0].Rows.Count >= 5)
                    {
                        imgE.ImageUrl = dsAnswer.Tables[0].Rows[4]["Content"].ToString();
                        imgE.Visible = true;
                        lblE.Visible = true;
                    }
                    if (dsAnswer.Tables[0].Rows.Count >= 6)
                    {
                        imgF.ImageUrl = dsAnswer.Tables[0].Rows[5]["Content"].ToString();
                        imgF.Visible = true;
                        lblF.Visible = true;
                    }
                    if (dsAnswer.Tables[0].Rows.Count >= 7)
                    {
                        imgG.ImageUrl = dsAnswer.Tables[0].Rows[6]["Content"].ToString();
                        imgG.Visible = true;
                        lblG.Visible = true;
                    }
                    if (dsAnswer.Tables[0].Rows.Count >= 8)
                    {
                        imgH.ImageUrl = dsAnswer.Tables[0].Rows[7]["Content"].ToString();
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
                // OptionType 3 also stores each option's Content in the Session array, in slot
                // borough-1, columns 0 to 7 for A to H. It shows one play button per option and
                // makes the page's player visible. RowCommand reads these paths back by row index,
                // so the column order here must match its letter-to-column mapping.
                if (dsAnswer.Tables[0].Rows[0]["OptionType"].ToString() == "3")
                {
                    strQuestion[borough - 1, 0] = dsAnswer.Tables[0].Rows[0]["Content"].ToString();
                    strQuestion[borough - 1, 1] = dsAnswer.Tables[0].Rows[1]["Content"].ToString();
                    btnA.Visible = true;
                    btnB.Visible = true;
                    if (dsAnswer.Tables[0].Rows.Count >= 3)
                    {
                        btnC.Visible = true;
                        lblC.Visible = true;
                        strQuestion[borough - 1, 2] = dsAnswer.Tables[0].Rows[2]["Content"].ToString();
                    }
                    if (dsAnswer.Tables[0].Rows.Count >= 4)
                    {
                        btnD.Visible = true;
                        lblD.Visible = true;
                        strQuestion[borough - 1, 3] = dsAnswer.Tables[0].Rows[3]["Content"].ToString();
                    }
                    if (dsAnswer.Tables[0].Rows.Count >= 5)
                    {
                        btnE.Visible = true;
                        lblE.Visible = true;
                        strQuestion[borough - 1, 4] = dsAnswer.Tables[0].Rows[4]["Content"].ToString();
                    }
                    if (dsAnswer.Tables[0].Rows.Count >= 6)
                    {
                        btnF.Visible = true;
                        lblF.Visible = true;
                        strQuestion[borough - 1, 5] = dsAnswer.Tables[0].Rows[5]["Content"].ToString();
                    }
                    if (dsAnswer.Tables[0].Rows.Count >= 7)
                    {
                        btnG.Visible = true;
                        lblG.Visible = true;
                        strQuestion[borough - 1, 6] = dsAnswer.Tables[0].Rows[6]["Content"].ToString();
                    }
                    if (dsAnswer.Tables[0].Rows.Count >= 8)
                    {
                        lblH.Visible = true;
                        btnH.Visible = true;
                        strQuestion[borough - 1, 7] = dsAnswer.Tables[0].Rows[7]["Content"].ToString();
                    }
                    WinMediaPlayer.Visible = true;
                    lblAnswerA.Visible = false;
                    lblAnswerB.Visible = false;
                    lblAnswerC.Visible = false;
                    lblAnswerD.Visible = false;

                }
            }
            // Advances the counter and stores the array back, so later rows and RowCommand see
            // this row's entries.
            borough = borough + 1;
            this.ViewState["Num"] = borough;
            Session["Question"] = strQuestion;
        }

    }
    #endregion

    #region 播放声音
    /// <summary>
    /// Plays an audio option. The clicked row is found through the command source's naming
    /// container, and its RowIndex is the row read from the Session array. The command name "a" to
    /// "h", in any case, picks column 0 to 7, and that path becomes the player's MovePath.
    /// RowDataBound restarts its counter at each binding, so RowIndex and the array row line up for
    /// the page that was last bound.
    /// </summary>
    protected void gvShowWrongQuestion_RowCommand(Object sender, GridViewCommandEventArgs e)
    {
        // If the row cannot be resolved, index stays -5, the array read throws, and the second
        // catch leaves MovePath unchanged.
        int index = -5;
        try
        {
            Control ctl = e.CommandSource as Control;
            GridViewRow gvr = ctl.NamingContainer as GridViewRow;
            index = gvr.RowIndex;
            int id = int.Parse(gvShowWrongQuestion.DataKeys[index].Values[1].ToString());
        }
        catch { }
        try
        {
            // If no search has stored an array, the cast yields null, the read throws, and the
            // catch swallows it.
            String[,] strQuestion = (String[,])Session["Question"];
            if (e.CommandName.ToLower().Equals("a"))
            {
                WinMediaPlayer.MovePath = strQuestion[index, 0];
            }
            if (e.CommandName.ToLower().Equals("b"))
            {
                WinMediaPlayer.MovePath = strQuestion[index, 1];
            }
            if (e.CommandName.ToLower().Equals("c"))
            {
                WinMediaPlayer.MovePath = strQuestion[index, 2];
            }
            if (e.CommandName.ToLower().Equals("d"))
            {
                WinMediaPlayer.MovePath = strQuestion[index, 3];
            }
            if (e.CommandName.ToLower().Equals("e"))
            {
                WinMediaPlayer.MovePath = strQuestion[index, 4];
            }
            if (e.CommandName.ToLower().Equals("f"))
            {
                WinMediaPlayer.MovePath = strQuestion[index, 5];
            }
            if (e.CommandName.ToLower().Equals("g"))
            {
                WinMediaPlayer.MovePath = strQuestion[index, 6];
            }
            if (e.CommandName.ToLower().Equals("h"))
            {
                WinMediaPlayer.MovePath = strQuestion[index, 7];
            }
        }
        catch { }
    }
    #endregion

    #region 返回
    protected void btnReturn_Click(object sender, EventArgs e)
    {

    }
    #endregion
    #endregion

    /// <summary>
    /// Fills the department dropdown from the full organization list. The list is converted to a
    /// DataSet so Common.BindDropDownList can read its id, preid and cname columns. An empty or
    /// null list reaches that call as a null DataSet.
    /// </summary>
    private void InitData()
    {
        IList<SMART_Authority.Model.Organization> tempList = client.GetOrganizationListByTypeId("");
        DataSet ds = ConvertToDataSet(tempList);
        Common.BindDropDownList(ddlDepartment, ds, "0", "id", "preid", "cname", -1, "");
    }
    /// <summary>
    /// Turns a list into a one-table DataSet by reflection. The table is named after T, each public
    /// instance property becomes a column created with the default string type, and each non-null
    /// item becomes one row holding its property values. A null or empty list returns null rather
    /// than an empty set. A list holding only null items returns a set with one table that has no
    /// columns and no rows.
    /// </summary>
    public static DataSet ConvertToDataSet<T>(IList<T> list)
    {
        if (list == null || list.Count <= 0)
        {
            return null;
        }
        DataSet ds = new DataSet();
        DataTable dt = new DataTable(typeof(T).Name);
        DataColumn column;
        DataRow row;

        PropertyInfo[] myPropertyInfo = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);

        foreach (T t in list)
        {
            if (t == null)
            {
                continue;
            }

            row = dt.NewRow();

            for (int i = 0, j = myPropertyInfo.Length; i < j; i++)
            {
                PropertyInfo pi = myPropertyInfo[i];

                string name = pi.Name;

                // Columns are added lazily while the first non-null item is copied, so later items
                // find them already present and the column order follows GetProperties.
                if (dt.Columns[name] == null)
                {
                    column = new DataColumn(name);
                    dt.Columns.Add(column);
                }

                row[name] = pi.GetValue(t, null);
            }

            dt.Rows.Add(row);
        }
        ds.Tables.Add(dt);
        return ds;
    }
    protected void ddlDepartment_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The user list depends on the selected department, so it is rebound on every change.
        BindUser();
    }
    private void BindUser()
    {
        // Binds the users of the selected department, showing usercname and using id as the value
        // that a search stores as the user id.
        ddlName.DataSource = client.GetUserByCon(ddlDepartment.SelectedValue,"","");
        ddlName.DataTextField = "usercname";
        ddlName.DataValueField = "id";
        ddlName.DataBind();
    }
    private void BindData()
    {
        // Query-string entry point. It hides the search table and runs the same load as
        // btnSearch_Click, using userid, examid and examtype from the URL, and also pre-fills
        // txtScore with the current mark. Type, user and exam go into ViewState so paging can
        // repeat the query. The ids are echoed into the labels that btnSave_Click parses.
        this.tableSearch.Visible = false;
        this.ViewState["Num"] = 1;
        this.ViewState["dex"] = 0;
        this.txtStartTime.Value = "1900-1-1";
        // examid and examtype must also be present in the URL, since ToString on a missing value
        // throws. examid must be an integer for int.Parse.
        string userID = Request.QueryString["userid"].ToString();
        string examID = Request.QueryString["examid"].ToString();
        string examType = Request.QueryString["examtype"].ToString();
        this.ViewState["ddlExamType"] = examType;
        this.ViewState["strUserId"] = userID;
        this.ViewState["strExamid"] = examID;
        lblUserId.Text = Request.QueryString["userid"].ToString();
        lblExamId.Text = Request.QueryString["examid"].ToString();
        System.Data.DataSet UserExamMark = null;
        // Same exam type mapping as in the pager: "1" gives 3, "2" gives 2, "3" gives 4 and "4"
        // gives 1.
        switch (examType)
        {
            case "1":
                UserExamMark = AchievementBFL.Instance.SelectUserAbleExamMark(userID, int.Parse(examID), 3);
                break;
            case "2":
                UserExamMark = AchievementBFL.Instance.SelectUserPlanExamMark(userID, int.Parse(examID), 2);
                break;
            case "3":
                UserExamMark = AchievementBFL.Instance.SelectUserAloneExamMark(userID, int.Parse(examID), 4);
                break;
            case "4":
                UserExamMark = AchievementBFL.Instance.SelectUserElectiveExamMark(userID, int.Parse(examID), 1);
                break;
        }
        // The first mark row supplies the exam time that selects which sitting's answers are
        // loaded, and its exam id and time are kept for paging.
        this.ViewState["ds"] = UserExamMark;
        if (UserExamMark.Tables[0].Rows.Count > 0)
        {
            System.Data.DataSet ds = null;
            switch (examType)
            {
                case "1":
                    ds = ExamQuestionBFL.Instance.SelectUserAloneResume(userID, int.Parse(examID), DateTime.Parse(UserExamMark.Tables[0].Rows[0]["examtime"].ToString()), 3);
                    break;
                case "2":
                    ds = ExamQuestionBFL.Instance.SelectUserAloneResume(userID, int.Parse(examID), DateTime.Parse(UserExamMark.Tables[0].Rows[0]["examtime"].ToString()), 2);
                    break;
                case "3":
                    ds = ExamQuestionBFL.Instance.SelectUserAloneResume(userID, int.Parse(examID), DateTime.Parse(UserExamMark.Tables[0].Rows[0]["examtime"].ToString()), 4);
                    break;
                case "4":
                    ds = ExamQuestionBFL.Instance.SelectUserElectiveResume(userID, int.Parse(examID), DateTime.Parse(UserExamMark.Tables[0].Rows[0]["examtime"].ToString()), 1);
                    break;
            }
            this.ViewState["markid"] = UserExamMark.Tables[0].Rows[0]["examid"].ToString();
            // The exam time is kept as a DateTime; the pager converts it back to text and parses
            // it again.
            this.ViewState["Date"] = DateTime.Parse(UserExamMark.Tables[0].Rows[0]["ExamTime"].ToString());
            if (ds.Tables[0].Rows.Count > 0)
            {
                System.Data.DataSet dsSet = null;
                switch (examType)
                {
                    case "1":
                        dsSet = AchievementBFL.Instance.SelectExamMarkSet(int.Parse(examID), 3);
                        break;
                    case "2":
                        dsSet = AchievementBFL.Instance.SelectExamMarkSet(int.Parse(examID), 2);
                        break;
                    case "3":
                        dsSet = AchievementBFL.Instance.SelectExamMarkSet(int.Parse(examID), 4);
                        break;
                    case "4":
                        dsSet = AchievementBFL.Instance.SelectExamMarkSet(int.Parse(examID), 1);
                        break;
                }
                // Points per question type come from the exam's settings row when one exists.
                // Otherwise every type gets 100 divided by the question count with integer
                // division: 30 questions give 3 points each, and more than 100 questions give 0.
                if (dsSet.Tables[0].Rows.Count > 0)
                {
                    this.ViewState["raido"] = dsSet.Tables[0].Rows[0]["Radio"].ToString();
                    this.ViewState["Checks"] = dsSet.Tables[0].Rows[0]["Check"].ToString();
                    this.ViewState["Options"] = dsSet.Tables[0].Rows[0]["Options"].ToString();
                    this.ViewState["Answer"] = dsSet.Tables[0].Rows[0]["Answer"].ToString();
                    this.ViewState["Cloze"] = dsSet.Tables[0].Rows[0]["Cloze"].ToString();
                }
                else
                {
                    this.ViewState["raido"] = (100 / ds.Tables[0].Rows.Count).ToString();
                    this.ViewState["Checks"] = (100 / ds.Tables[0].Rows.Count).ToString();
                    this.ViewState["Options"] = (100 / ds.Tables[0].Rows.Count).ToString();
                    this.ViewState["Answer"] = (100 / ds.Tables[0].Rows.Count).ToString();
                    this.ViewState["Cloze"] = (100 / ds.Tables[0].Rows.Count).ToString();
                }
                // Allocated before BindDate because binding triggers RowDataBound, which writes
                // into this array.
                string[,] strQuestion = new string[ds.Tables[0].Rows.Count, 8];
                Session["Question"] = strQuestion;
                this.BindDate(ds);
                if (UserExamMark.Tables[0].Rows.Count > 0)//根据用户获得考卷信息
                {
                    // A negative stored mark is displayed and pre-filled for editing as 0; for
                    // example, -5 shows as "0". int.Parse requires ExamMark to be an integer
                    // string.
                    string tempMark =  UserExamMark.Tables[0].Rows[0]["ExamMark"].ToString();
                    if (int.Parse(UserExamMark.Tables[0].Rows[0]["ExamMark"].ToString()) < 0)

                    {
                        tempMark = "0";
                    }
                    
                    lblMessage.Text = "该考试为：" + UserExamMark.Tables[0].Rows[0]["ExamName"].ToString() + "；现成绩为：";
                    lblMessage2.Text = tempMark ;
                    txtScore.Text = tempMark;
                }
                else
                {
                    lblMessage.Text = "该用户的成绩不存在！";
                    lblMessage2.Text = "";
                }
            }
        }
        else
        {
            // No mark record for this user and exam: the grid is cleared, the pager is reset to
            // zero records on page 1, and both messages are blanked.
            Js.InfoArtMsg(this, "没有此员工的该课程考试信息！");
            gvShowWrongQuestion.DataSource = null;
            gvShowWrongQuestion.DataBind();
            myAspNetPager.RecordCount = 0;
            myAspNetPager.CurrentPageIndex = 1;
            myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
            lblMessage.Text = "";
            lblMessage2.Text = "";
        }
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Resets to the first grid page and the first array slot before any binding.
        this.ViewState["Num"] = 1;
        this.ViewState["dex"] = 0;
        this.txtStartTime.Value = "1900-1-1";
        // An empty user selection also clears any earlier result.
        if (String.IsNullOrEmpty(ddlName.SelectedValue))
        {
            Js.InfoArtMsg(this, "姓名/时间不能为空！");
            gvShowWrongQuestion.DataSource = null;
            gvShowWrongQuestion.DataBind();
            lblMessage.Text = "";
            lblMessage2.Text = "";
            return;
        }
        if (ddlExamType.SelectedValue == "0")
        {
            Js.InfoArtMsg(this, "请选择考试类型！");
            return;
        }
        this.ViewState["ddlExamType"] = ddlExamType.SelectedValue;
        this.ViewState["strUserId"] = ddlName.SelectedValue;
        this.ViewState["strExamid"] = ddlSubject.SelectedValue;
        // "0" is the placeholder item that ddlExamType_SelectedIndexChanged adds ahead of the
        // exams.
        if (ddlSubject.SelectedValue == "0")
        {
            Js.InfoArtMsg(this, "请选择考试！");
            return;
        }
        try
        {
            // btnSave_Click later parses these labels, so a save targets the user and exam of the
            // last search.
            lblUserId.Text = ddlName.SelectedValue;
            lblExamId.Text = ddlSubject.SelectedValue;
        }
        catch { }

        System.Data.DataSet UserExamMark = null;
        // Same exam type mapping and load sequence as BindData, except that txtScore is not
        // pre-filled here.
        switch (ddlExamType.SelectedValue)
        {
            case "1":
                UserExamMark = AchievementBFL.Instance.SelectUserAbleExamMark(ddlName.SelectedValue, int.Parse(ddlSubject.SelectedValue), 3);
                break;
            case "2":
                UserExamMark = AchievementBFL.Instance.SelectUserPlanExamMark(ddlName.SelectedValue, int.Parse(ddlSubject.SelectedValue), 2);
                break;
            case "3":
                UserExamMark = AchievementBFL.Instance.SelectUserAloneExamMark(ddlName.SelectedValue, int.Parse(ddlSubject.SelectedValue), 4);
                break;
            case "4":
                UserExamMark = AchievementBFL.Instance.SelectUserElectiveExamMark(ddlName.SelectedValue, int.Parse(ddlSubject.SelectedValue), 1);
                break;
        }
        this.ViewState["ds"] = UserExamMark;
        if (UserExamMark.Tables[0].Rows.Count > 0)
        {
            System.Data.DataSet ds = null;
            switch (ddlExamType.SelectedValue)
            {
                case "1":
                    ds = ExamQuestionBFL.Instance.SelectUserAloneResume(ddlName.SelectedValue, int.Parse(ddlSubject.SelectedValue), DateTime.Parse(UserExamMark.Tables[0].Rows[0]["examtime"].ToString()), 3);
                    break;
                case "2":
                    ds = ExamQuestionBFL.Instance.SelectUserAloneResume(ddlName.SelectedValue, int.Parse(ddlSubject.SelectedValue), DateTime.Parse(UserExamMark.Tables[0].Rows[0]["examtime"].ToString()), 2);
                    break;
                case "3":
                    ds = ExamQuestionBFL.Instance.SelectUserAloneResume(ddlName.SelectedValue, int.Parse(ddlSubject.SelectedValue), DateTime.Parse(UserExamMark.Tables[0].Rows[0]["examtime"].ToString()), 4);
                    break;
                case "4":
                    ds = ExamQuestionBFL.Instance.SelectUserElectiveResume(ddlName.SelectedValue, int.Parse(ddlSubject.SelectedValue), DateTime.Parse(UserExamMark.Tables[0].Rows[0]["examtime"].ToString()), 1);
                    break;
            }
            this.ViewState["markid"] = UserExamMark.Tables[0].Rows[0]["examid"].ToString();
            this.ViewState["Date"] = DateTime.Parse(UserExamMark.Tables[0].Rows[0]["ExamTime"].ToString());
            if (ds.Tables[0].Rows.Count > 0)
            {
                System.Data.DataSet dsSet = null;
                switch (ddlExamType.SelectedValue)
                {
                    case "1":
                        dsSet = AchievementBFL.Instance.SelectExamMarkSet(int.Parse(ddlSubject.SelectedValue), 3);
                        break;
                    case "2":
                        dsSet = AchievementBFL.Instance.SelectExamMarkSet(int.Parse(ddlSubject.SelectedValue), 2);
                        break;
                    case "3":
                        dsSet = AchievementBFL.Instance.SelectExamMarkSet(int.Parse(ddlSubject.SelectedValue), 4);
                        break;
                    case "4":
                        dsSet = AchievementBFL.Instance.SelectExamMarkSet(int.Parse(ddlSubject.SelectedValue), 1);
                        break;
                }
                // Same settings fallback as BindData: each type gets 100 divided by the question
                // count when no settings row exists.
                if (dsSet.Tables[0].Rows.Count > 0)
                {
                    this.ViewState["raido"] = dsSet.Tables[0].Rows[0]["Radio"].ToString();
                    this.ViewState["Checks"] = dsSet.Tables[0].Rows[0]["Check"].ToString();
                    this.ViewState["Options"] = dsSet.Tables[0].Rows[0]["Options"].ToString();
                    this.ViewState["Answer"] = dsSet.Tables[0].Rows[0]["Answer"].ToString();
                    this.ViewState["Cloze"] = dsSet.Tables[0].Rows[0]["Cloze"].ToString();
                }
                else
                {
                    this.ViewState["raido"] = (100 / ds.Tables[0].Rows.Count).ToString();
                    this.ViewState["Checks"] = (100 / ds.Tables[0].Rows.Count).ToString();
                    this.ViewState["Options"] = (100 / ds.Tables[0].Rows.Count).ToString();
                    this.ViewState["Answer"] = (100 / ds.Tables[0].Rows.Count).ToString();
                    this.ViewState["Cloze"] = (100 / ds.Tables[0].Rows.Count).ToString();
                }
                string[,] strQuestion = new string[ds.Tables[0].Rows.Count, 8];
                Session["Question"] = strQuestion;
                this.BindDate(ds);
                if (UserExamMark.Tables[0].Rows.Count > 0)//根据用户获得考卷信息
                {
                    string tempMark =  UserExamMark.Tables[0].Rows[0]["ExamMark"].ToString() ;
                    // Negative marks display as 0, as in BindData.
                    if (int.Parse(UserExamMark.Tables[0].Rows[0]["ExamMark"].ToString()) < 0)

                    {
                        tempMark = "0";
                    }
                    lblMessage.Text = "该考试为：" + UserExamMark.Tables[0].Rows[0]["ExamName"].ToString() + "；现成绩为：";
                    lblMessage2.Text = tempMark;
                }
                else
                {
                    lblMessage.Text = "该用户的成绩不存在！";
                    lblMessage2.Text = "";
                }
            }
        }
        else
        {
            // No mark record: the grid, pager and messages are cleared, as in BindData.
            Js.InfoArtMsg(this, "没有此员工的该课程考试信息！");
            gvShowWrongQuestion.DataSource = null;
            gvShowWrongQuestion.DataBind();
            myAspNetPager.RecordCount = 0;
            myAspNetPager.CurrentPageIndex = 1;
            myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
            lblMessage.Text = "";
            lblMessage2.Text = "";
        }
    }
    /// <summary>
    /// Reloads the exam list for the chosen type. Each of the four types reads its own settings
    /// source, all called with an empty argument. The "0" placeholder added first is the value
    /// btnSearch_Click rejects. Bound items use ExamID as the value and ExamName as the text.
    /// </summary>
    protected void ddlExamType_SelectedIndexChanged(object sender, EventArgs e)
    {
        DataSet ds = null;
        if (ddlExamType.SelectedValue == "1")
        {
            ds = ExemOptionsSettingBFL.Instance.GetEnableExemSetDS("");
        }
        if (ddlExamType.SelectedValue == "2")
        {
            ds = ExemOptionsSettingBFL.Instance.GetPlanExamSetDS("");
        }
        if (ddlExamType.SelectedValue == "3")
        {
            ds = ExemOptionsSettingBFL.Instance.GetAloneExemSetDataSet("");
        }
        if (ddlExamType.SelectedValue == "4")
        {
            ds = ExemOptionsSettingBFL.Instance.GetElectiveExemSetDataSet("");
        }
        ddlSubject.Items.Clear();
        ddlSubject.Items.Add(new ListItem("请选择", "0"));
        ddlSubject.DataSource = ds;
        ddlSubject.DataValueField = "ExamID";
        ddlSubject.DataTextField = "ExamName";
        ddlSubject.DataBind();
    }
    /// <summary>
    /// Overwrites the stored score. Both ids come from the labels set by the last search, and
    /// non-numeric ids stop with the not-found message. The first record matching the exam and user
    /// receives the integer typed in txtScore. A non-integer score or a failing update shows the
    /// failure message instead of the success one.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        int examId;
        long userId;
        if (!int.TryParse(lblExamId.Text, out examId) || !long.TryParse(lblUserId.Text, out userId))
        {
            Js.InfoArtMsg(this, "未找到用户成绩数据！");
            return;
        }
        // The filter is a condition fragment built from the two parsed numbers; if several records
        // match, only the first in the list is updated.
        IList<UserExamMark> list = AchievementBFL.Instance.GetAchievementList(" and examid=" + examId + " and userid=" + userId);
        if (list.Count > 0)
        {
            try
            {
                AchievementBFL.Instance.UpdateMarkUnusual(list[0].ID, Int32.Parse(txtScore.Text));
                Js.InfoArtMsg(this, "修改成绩成功！", "succeed");
            }
            catch
            {
                Js.InfoArtMsg(this, "修改成绩失败 ！", "error");
            }
        }
        else
        {
            Js.InfoArtMsg(this, "未找到用户成绩数据！"); 
        }
    }
}

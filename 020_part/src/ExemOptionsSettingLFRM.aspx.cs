/*
 * Lists exam settings for the chosen subject ten rows per page, deletes checked rows, links to the
 * edit and uniform-question pages, and switches a course's must-exam flag on or off. Every handler
 * ends in BindData, which reads the subject dropdown, the course-name textbox and the pageIndex
 * field, so those controls carry the state between events. RowDataBound turns stored integer codes
 * into Chinese labels and looks up each row's course to show whether it is enabled. The change
 * command only enables a course after CheckExamSet confirms the question bank holds enough
 * questions of every type and difficulty.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LMS.BFL;
using LMS.Model;
using SMART.Web.Tool;

public partial class ExemOptionsSettingLFRM : LMS.PageBase
{
    /// <summary>
    /// The page object is rebuilt on each request, so this starts at 1 every time and only the
    /// pager event moves it before rebinding; searching or changing subject therefore shows the
    /// first page.
    /// </summary>
    int pageIndex = 1;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Users without the view right are redirected away before any data is loaded.
        if (!CheckRight("ExemOptionsSettingSEE"))
        {
            Response.Redirect("~/Err_NoRight.aspx");
        }
        
        if (!IsPostBack)
        {
            BindData();

            // Only courses with State=1 are offered as subjects, and they are bound only on the
            // first request so a user's choice survives postbacks.
            string stringWhere = "State=1";
            DataSet ds= ExamQuestionBFL.Instance.GetCourseID(stringWhere);
            ddlSubject.DataSource = ds;
            ddlSubject.DataValueField = "CourseID";
            ddlSubject.DataTextField = "Name";
            ddlSubject.DataBind();
        }
    }


    /// <summary>
    /// 管理方式
    /// </summary>
    private string GetMarkType(int ID)
    {
        // Any value other than 1 reads as individual setting.
        if (ID==1)
        {
            return "统一设置";
        }
        return "单独设置";
    }

    /// <summary>
    /// 设置方式
    /// </summary>
    private string GetSetType(int ID)
    {
        // The same code is compared with "1" in RowCommand to refuse the uniform-question page for
        // random papers.
        if (ID==1)
        {
            return "随机试题";
        }
        return "统一试题";
    }

    /// <summary>
    /// 类型
    /// </summary>
    private string GetType(int ID)
    {
        // 1 reads as allowed and every other value as not allowed; this int overload sits beside
        // object.GetType and is chosen by its argument.
        if (ID==1)
        {
            return "允许";
        }
        return "不许";
    }

    /// <summary>
    /// 显示数据
    /// </summary>
    private void BindData()
    {
        int pageCount;
        int recordCount;
        int PageSize = 10;
        // Filters by the selected subject ID and the course-name text; the second table of the
        // result holds the page's rows and recordCount drives the pager, and a non-integer
        // dropdown value makes int.Parse throw.
        DataSet ds = ExemOptionsSettingBFL.Instance.GetExemDSOne(int.Parse(ddlSubject.SelectedValue), PageSize, this.pageIndex, out recordCount, out pageCount,txtCourseName.Text);
        this.myAspNetPager.RecordCount = recordCount;
        this.myAspNetPager.PageSize = PageSize;
        this.myAspNetPager.CurrentPageIndex = pageIndex;
        // For example, 23 records show "共 23 条记录" and, at ten per page, three pages.
        this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        this.gvExemOptionsSetting.DataSource = ds.Tables[1];
        this.gvExemOptionsSetting.DataBind();
    }

    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        pageIndex = e.NewPageIndex;
        BindData();
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        BindData();
    }

    /// <summary>
    /// 删除
    /// </summary>
    protected void btnDel_Click(object sender, EventArgs e)
    {
        try
        {
            // Deletes each checked data row by its first data key, one call per row; an exception
            // stops the remaining deletes, rows already deleted stay deleted, and the failure
            // message shows without rebinding.
            foreach (GridViewRow gvr in gvExemOptionsSetting.Rows)
            {
                CheckBox chk = (CheckBox)gvr.FindControl("chkSel");
                if (chk.Checked && (gvr.RowType == DataControlRowType.DataRow))
                {
                    LMS.BFL.ExemOptionsSettingBFL.Instance.DeleteExemOptionsSetting(int.Parse(gvExemOptionsSetting.DataKeys[gvr.RowIndex].Value.ToString()));
                }
            }
            js.MessageBox(this, "删除成功!");
            BindData();
        }
        catch (Exception)
        {
            js.MessageBox(this, "删除失败!");
        }
        // Runs after success and failure alike, setting the dropdown to value 0 after the grid was
        // already bound with the previous selection.
        ddlSubject.SelectedValue = Convert.ToString(0);
    }

    protected void gvExemOptionsSetting_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string strID = string.Empty;
        string strCourseId = string.Empty;
        string strSetType = string.Empty;

            // The clicked control's naming container is its grid row; that row's DataKeys give the
            // setting ID first, the course ID at index 1 and the set type at index 2.
            Control ctl = e.CommandSource as Control;
            GridViewRow row = ctl.NamingContainer as GridViewRow;
            int index = row.RowIndex;

             strID = gvExemOptionsSetting.DataKeys[index].Value.ToString();
             strCourseId = gvExemOptionsSetting.DataKeys[index].Values[1].ToString();
             strSetType = gvExemOptionsSetting.DataKeys[index].Values[2].ToString();

        if (strID==""||strID==null)
        {
            js.MessageBox(this, "列表中没有数据！");
            return;
        }

        // Command names are compared in lower case, so the markup's casing does not matter.
        if (e.CommandName.ToLower().Equals("modify"))
        {
            Response.Redirect("AddExamSet.aspx?from="+1+"&CourseId="+strCourseId+"&id=" + strID + "&page="+ViewState["page"]+"");
        }

        if (e.CommandName.ToLower().Equals("get"))
        {
            // Set type "1" is random generation, so no single shared question set can be picked.
            if (strSetType=="1")
            {
                SMART.Web.Tool.js.MessageBox(this, "考卷生成方式是随机生成,不能统一考题！");
                
            }
            else
            {
                Response.Redirect("SameQuestionLFRM.aspx?id=" + strID + "&page=" + ViewState["page"] + "");
            }
        }
        if (e.CommandName.ToLower().Equals("change"))
        {
            HiddenField hideState = (HiddenField)row.FindControl("hideState");
            int state;
            
            // hideState holds the value RowDataBound wrote: "0" means currently disabled, so this
            // click enables and must first pass the question-count check, while any other value
            // disables without a check.
            if (hideState.Value == "0")
            {
                if (!CheckExamSet(strID, strCourseId))    // 检查该考卷设置中的题目数量够不够设定的数量
                {
                    Js.InfoArtMsg(this, "题库中该科目题目数量不足，无法启用！请重新设置。");
                    return;
                }
                state = 1;
            }
            else
            {
                state =0;
            }
            try
            {
                // The flag lives on the course rather than the setting, so every setting row for
                // that course shows the new state after rebinding.
                Course objCourse = LMS.BFL.CourseBFL.Instance.GetCourse(int.Parse(strCourseId));
                objCourse.IsMustExam = state;
                LMS.BFL.CourseBFL.Instance.UpdateCourse(objCourse);
                BindData();
                Js.InfoArtMsg(this, "改变状态成功！","succeed");
            }
            catch 
            {
                Js.InfoArtMsg(this, "改变状态失败！","error");
            }
        }
    }

    /// <summary>
    /// 检查考卷设置中的题目数量够不够
    /// </summary>
    private bool CheckExamSet(string strExamId, string strCourseId)
    {
        // Table 0 needs at least 15 rows with an integer first column or the row indexer or
        // int.Parse throws; rows map by position in groups of easy, common and hard for radio,
        // check, opinions, answer and cloze questions.
        DataSet dsQuestionType = AchievementBFL.Instance.FindExamNum(int.Parse(strCourseId)); //获取次科目中试题的难易程度和题型
        ExemOptionsSetting examSet = ExemOptionsSettingBFL.Instance.GetExemOptionsSet(int.Parse(strExamId));
        int count = 0;
        //count==题库中数量少于试卷设定数量的项数
        if (int.Parse(dsQuestionType.Tables[0].Rows[0][0].ToString()) < int.Parse(examSet.RadioEasy.ToString()))
        {
            count = count + 1;
        }
        if (int.Parse(dsQuestionType.Tables[0].Rows[1][0].ToString()) < int.Parse(examSet.RadioCommonly.ToString()))
        {
            count = count + 1;
        }
        if (int.Parse(dsQuestionType.Tables[0].Rows[2][0].ToString()) < int.Parse(examSet.RadioHard.ToString()))
        {
            count = count + 1;
        }

        if (int.Parse(dsQuestionType.Tables[0].Rows[3][0].ToString()) < int.Parse(examSet.CheckEasy.ToString()))
        {
            count = count + 1;
        }
        if (int.Parse(dsQuestionType.Tables[0].Rows[4][0].ToString()) < int.Parse(examSet.CheckCommonly.ToString()))
        {
            count = count + 1;
        }
        if (int.Parse(dsQuestionType.Tables[0].Rows[5][0].ToString()) < int.Parse(examSet.CheckHard.ToString()))
        {
            count = count + 1;
        }

        if (int.Parse(dsQuestionType.Tables[0].Rows[6][0].ToString()) < int.Parse(examSet.OpinionsEasy.ToString()))
        {
            count = count + 1;
        }
        if (int.Parse(dsQuestionType.Tables[0].Rows[7][0].ToString()) < int.Parse(examSet.OpinionsCommonly.ToString()))
        {
            count = count + 1;
        }
        if (int.Parse(dsQuestionType.Tables[0].Rows[8][0].ToString()) < int.Parse(examSet.OpinionsHard.ToString()))
        {
            count = count + 1;
        }

        if (int.Parse(dsQuestionType.Tables[0].Rows[9][0].ToString()) < int.Parse(examSet.AnswerEasy.ToString()))
        {
            count = count + 1;
        }
        if (int.Parse(dsQuestionType.Tables[0].Rows[10][0].ToString()) < int.Parse(examSet.AnswerCommonly.ToString()))
        {
            count = count + 1;
        }
        if (int.Parse(dsQuestionType.Tables[0].Rows[11][0].ToString()) < int.Parse(examSet.AnswerHard.ToString()))
        {
            count = count + 1;
        }

        if (int.Parse(dsQuestionType.Tables[0].Rows[12][0].ToString()) < int.Parse(examSet.ClozeEasy.ToString()))
        {
            count = count + 1;
        }
        if (int.Parse(dsQuestionType.Tables[0].Rows[13][0].ToString()) < int.Parse(examSet.ClozeCommonly.ToString()))
        {
            count = count + 1;
        }
        if (int.Parse(dsQuestionType.Tables[0].Rows[14][0].ToString()) < int.Parse(examSet.ClozeHard.ToString()))
        {
            count = count + 1;
        }

        // True only when every one of the fifteen bank counts reaches its required number.
        if (count > 0)
        {
            return false;
        }
        return true;
    }

    protected void gvExemOptionsSetting_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The mouseover script saves the current background in a page-level script variable c
            // so mouseout can restore it.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            // Cells are read by fixed position, so reordering grid columns changes which values
            // get mapped, and each cell must hold integer text or Convert.ToInt32 throws.
            e.Row.Cells[1].Text = GetType(Convert.ToInt32(e.Row.Cells[1].Text.Trim()));
            e.Row.Cells[3].Text = GetType(Convert.ToInt32(e.Row.Cells[3].Text.Trim()));
            e.Row.Cells[4].Text = GetType(Convert.ToInt32(e.Row.Cells[4].Text.Trim()));
            e.Row.Cells[8].Text = GetMarkType(Convert.ToInt32(e.Row.Cells[8].Text.Trim()));
            e.Row.Cells[9].Text = GetSetType(Convert.ToInt32(e.Row.Cells[9].Text.Trim()));

            Label lblState = (Label)e.Row.FindControl("lblState");
            HiddenField hideState = (HiddenField)e.Row.FindControl("hideState");
            // One course lookup per data row, keyed by the course ID at DataKeys index 1.
            Course objCourse = LMS.BFL.CourseBFL.Instance.GetCourse(int.Parse(gvExemOptionsSetting.DataKeys[e.Row.RowIndex].Values[1].ToString()));
            // Defaults to "0", so a missing course or an IsMustExam other than 0 or 1 shows as
            // disabled while hideState and lblState keep what the markup gave them.
            string state = "0";
            if (objCourse != null)
            {
                if (objCourse.IsMustExam == 0 && objCourse.IsMustExam != null)
                {
                    hideState.Value = "0";
                    state = "0";
                    lblState.Text = "<font color='Red'>停用</font>";
                }
                else if (objCourse.IsMustExam == 1 && objCourse.IsMustExam != null)
                {
                    hideState.Value = "1";
                    state = "1";
                    lblState.Text = "<font color='Green'>启用</font>";
                }
            }
            int buttonState =Int32.Parse( state );
            LinkButton btnState = (LinkButton)e.Row.FindControl("lbtnChangeState");
            // Cell 6 shows the current state and the button names the opposite action.
            switch(buttonState)
            {
                case 1:
                        e.Row.Cells[6].Text = "<font color=green>启用</font>";
                        btnState.Text = "<font color=green>改为停用</font>";
                        break;
                case 0:
                        e.Row.Cells[6].Text = "<font color=Maroon>停用</font>";
                        btnState.Text = "<font color=Maroon>改为启用</font>";
                        break;
            }
        }
    }
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        // New settings open the same edit page as modify, but without id or CourseId.
        Response.Redirect("AddExamSet.aspx?from="+1+"&page=" + ViewState["page"] + "");
    }
    protected void ddlSubject_SelectedIndexChanged(object sender, EventArgs e)
    {
        ViewState["dex"] = 1;
        // Rebinds for the new subject starting from page 1.
        BindData();
    }
}

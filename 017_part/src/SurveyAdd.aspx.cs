/*
 * Serves a page that creates a survey or edits an existing one, along with its questions. Without
 * an "id" query value, btnSeve_Click inserts a new survey and keeps its key in ViewState["id"].
 * With an "id", the page loads that survey and updates it in place. Two panels are switched by
 * their display style: divzhu for the theme and maturity date, and divtwo for the paged question
 * grid. The divNum/LayerAll popup edits one question. ViewState["sid"] holds the question being
 * edited, where "" means a new question, and ViewState["page"] holds the grid page. Options are
 * stored as "letter&text|" strings with a matching "letter&0|" counter string, and
 * gvSyrveySubject_RowCommand parses them back.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LMS.BFL;
using LMS.Model;

public partial class Survey_SurveyAdd : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The right check runs before any other work, and the redirect stops the rest of the
        // request.
        if (!CheckRight("SurveyAddSEE"))
            Response.Redirect("~/Err_NoRight.aspx");
         
        if (!IsPostBack)
        {
            
            divtwo.Style.Add("display", "none");
            divzhu.Style.Add("display", "block");
            // New-survey mode. ViewState["id"] stays null, so BindData shows no questions, and the
            // enable button and image stay hidden until a survey has been saved.
            if (Request.QueryString["id"] == null)
            {
             
                // An empty sid means the first question saved will be an insert, not an update.
                ViewState["sid"] = "";
                btnOk.Visible = false;
                ImgOne.Visible = false;
                
            }
            else
            {
                
                // Edit mode. int.Parse throws on a non-numeric id, and Rows[0] assumes the survey
                // row still exists.
                DataTable dt = SurveyBFL.Instance.GetSurveyDS("id=" + int.Parse(Request.QueryString["id"])).Tables[0];
                txtName.Text = dt.Rows[0]["Theme"].ToString();
                // Normalises the stored value to the picker's format, e.g. "2024/3/5 9:07:00"
                // becomes "2024-03-05 09:07".
                txtMatureTime.Value = DateTime.Parse(dt.Rows[0]["Maturity"].ToString()).ToString("yyyy-MM-dd HH:mm");
                // num is the survey State passed by the management page. State 1 is an enabled
                // survey, whose theme is locked so that only the date can change.
                if (Request.QueryString["num"] == "1")
                    txtName.Enabled = false;
                else
                    txtName.Enabled = true;
                // Stored as a string; BindData concatenates it into the SurveyID filter, and
                // btnOk_Click parses it back to an int.
                ViewState["id"] = dt.Rows[0]["ID"].ToString();
                 btnOk.Visible = true;
                ImgOne.Visible = true;
            }
            // The page number in Session belongs to the list page, so the question list always
            // starts at page 1.
            ViewState["page"] = 1;
       
        }
        // Runs on every request, postbacks included, so the grid is bound before any event handler
        // runs. Handlers that change questions call BindData again to show the result.
        BindData();
    }

    /// <summary>
    /// Binds one page of this survey's questions into the grid and the pager. It does nothing until
    /// a survey id is known. The filter is passed as a fragment starting with "and", together with
    /// the page size and the 1-based page number, and the BFL returns the total row count through
    /// the out parameters.
    /// </summary>
    private void BindData()
    {
        if (ViewState["id"] != null)
        {
            int count, pageCount;
            int pageSize = 5;
            string where = "and SurveyID=" + ViewState["id"];
            DataTable dt = SurveySubjectBFL.Instance.GetSubjectArray(where, pageSize, int.Parse(ViewState["page"].ToString()), out count, out pageCount);
            gvSyrveySubject.DataSource = dt;
            gvSyrveySubject.DataBind();
            myAspNetPager.RecordCount = count;
            myAspNetPager.PageSize = pageSize;
            // The pager is 1-based while GridView.PageIndex is 0-based, so page 3 maps to
            // PageIndex 2.
            gvSyrveySubject.PageIndex = int.Parse(ViewState["page"].ToString()) - 1;
            myAspNetPager.CurrentPageIndex = int.Parse(ViewState["page"].ToString());
            myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
            ViewState["page"] = int.Parse(ViewState["page"].ToString());
        }
    }
    /// <summary>
    /// The pager supplies the new 1-based page number; keeping it in ViewState lets later rebinds
    /// stay on that page.
    /// </summary>
    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        ViewState["page"] = e.NewPageIndex;
        BindData();
    }
    /// <summary>
    /// Returns to the survey header panel. In edit mode it first reloads the theme and date from
    /// the database, discarding unsaved edits. If the survey row is gone, it shows an alert and
    /// keeps the current panel.
    /// </summary>
    protected void ibtzhu_Click(object sender, ImageClickEventArgs e)
    {
        if (Request.QueryString["id"] != null)
        {
            DataTable dtIsTrue = SurveyBFL.Instance.GetSurveyDS("ID=" + int.Parse(Request.QueryString["id"])).Tables[0];
            if (dtIsTrue.Rows.Count > 0)
            {
                Survey model = SurveyBFL.Instance.GetSurvey(int.Parse(Request.QueryString["id"]));
                txtName.Text = model.Theme;
                txtMatureTime.Value = DateTime.Parse(model.Maturity.ToString()).ToString("yyyy-MM-dd HH:mm");
            }
            else
            {
                Js.InfoArtMsg(this, "该调查可能被终止了！请查看调查主页面信息。");
                return;
            }
        }

        divtwo.Style.Add("display", "none");
        divzhu.Style.Add("display", "block");
    }
    /// <summary>
    /// Switches to the question panel. An enabled survey (num=1) is refused, and in new mode a
    /// survey must already have been saved so that questions have a SurveyID.
    /// </summary>
    protected void ibtti_Click(object sender, ImageClickEventArgs e)
    {
        if (Request.QueryString["num"] == "1")
        {
            Js.InfoArtMsg(this, "该调查已经启用，只能修改日期！");
            return;
        }
        if (Request.QueryString["id"] == null)
        {
            if (ViewState["id"] == null)
            {
                Js.InfoArtMsg(this, "请添加调查主题后在发布问题！");
                return;
            }
            divtwo.Style.Add("display", "block");
            divzhu.Style.Add("display", "none");
        }
        else
        {
            // Checks that the survey still exists before showing its questions, then rebinds so
            // the grid reflects the current data.
            DataTable dtIsTrue = SurveyBFL.Instance.GetSurveyDS("ID=" + int.Parse(Request.QueryString["id"])).Tables[0];
            if (dtIsTrue.Rows.Count > 0)
            {
                divtwo.Style.Add("display", "block");
                divzhu.Style.Add("display", "none");
                BindData();
            }
            else
            {
                Js.InfoArtMsg(this, "该调查可能被终止了！请查看调查主页面信息。");
                return;
            }
        }
    }
    /// <summary>
    /// Saves the survey header. Without a query id it inserts a new survey in state 0 and moves the
    /// user on to adding questions; with one it updates the existing row.
    /// </summary>
    protected void btnSeve_Click(object sender, EventArgs e)
    {
        if (txtName.Text.Trim() == "")
        {
            Js.InfoArtMsg(this, "请填写主题！");
            return;
        }
        if (txtMatureTime.Value == "")
        {
            Js.InfoArtMsg(this, "请选择时间！");
            return;
        }
        if (Request.QueryString["id"] == null)
        {
            string Theme = txtName.Text;
            // DateTime.Parse throws on text the picker did not produce; that exception is not
            // caught here.
            DateTime Maturity = DateTime.Parse(txtMatureTime.Value);
            Survey model = new Survey();
            model.Theme = Theme;
            model.Publisher = SysAccess.UserId;
            model.Published = DateTime.Now;
            model.Maturity = Maturity;
            model.LastWriteTime = DateTime.Now;
            model.State = 0;
            // Rejects a theme that already exists. Doubling single quotes keeps the literal
            // intact, e.g. O'Neil becomes 'O''Neil'.
            DataTable dtIsTrue = SurveyBFL.Instance.GetSurveyDS(" Theme='" + Theme.Replace("'", "''") + "'").Tables[0];
            if (dtIsTrue.Rows.Count > 0)
            {
                Js.InfoArtMsg(this, "调查主题不能重复！");
                return;
            }
            try
            {
                // AddSurvey returns a result set whose first cell is the new survey's key. That
                // key becomes the SurveyID for the questions added afterwards.
                int id = int.Parse(SurveyBFL.Instance.AddSurvey(model).Tables[0].Rows[0][0].ToString());
                ViewState["id"] = id;
                btnOk.Visible = true;
                ImgOne.Visible = true;

                Js.InfoArtMsg(this, "添加成功,请添加问题！");

                divtwo.Style.Add("display", "block");
                divzhu.Style.Add("display", "none");
            }
            catch
            {
                Js.InfoArtMsg(this, "添加失败！");
            }
        }
        else
        {

            // The update keeps Publisher, Published and State from the stored row and changes only
            // the theme, the maturity date and LastWriteTime.
            DataTable dt = SurveyBFL.Instance.GetSurveyDS("id=" + int.Parse(Request.QueryString["id"])).Tables[0];
            if (dt.Rows.Count > 0)
            {
                string Theme = txtName.Text;
                DateTime Maturity = DateTime.Parse(txtMatureTime.Value);
                Survey model = new Survey();
                model.ID = int.Parse(Request.QueryString["id"]);
                model.Theme = Theme;
                model.Publisher = dt.Rows[0]["Publisher"].ToString();
                model.Published = DateTime.Parse(dt.Rows[0]["Published"].ToString());
                model.Maturity = Maturity;
                model.LastWriteTime = DateTime.Now;
                model.State = int.Parse(dt.Rows[0]["State"].ToString());
                try
                {
                    SurveyBFL.Instance.UpdateSurvey(model);
                    Js.InfoArtMsg(this, "修改成功！", "succeed");
                }
                catch
                {
                    Js.InfoArtMsg(this, "修改失败！");
                }
            }
            else
            {
                Js.InfoArtMsg(this, "该调查可能被终止了！请查看调查主页面信息。");
            }
        }
    }
    /// <summary>
    /// Opens the question popup for a new question. Clearing sid makes btnq_Click insert rather
    /// than update, and the type and count lists are reset to their "-1" placeholders.
    /// </summary>
    protected void btnTian_Click(object sender, EventArgs e)
    {
        ViewState["sid"] = "";
        divNum.Style.Add("display", "block");
        LayerAll.Style.Add("display", "block");
        txtTName.Text = "";
        ddlNumber.SelectedValue = "-1";
        ddltype.SelectedValue = "-1";
        if (ddltype.SelectedValue == "1" || ddltype.SelectedValue == "2")
        {

            numberOne.Style.Add("display", "block");

            int num = int.Parse(ddlNumber.SelectedValue);
            DataTable dtTemp = new DataTable();
            dtTemp.Columns.Add("Letters", Type.GetType("System.String"));
            dtTemp.Columns.Add("txtinfo", Type.GetType("System.String"));

            int len = 65;
            for (int i = 0; i < num; i++)
            {
                DataRow drNew = dtTemp.NewRow();
                char cc = (char)len;
                drNew["Letters"] = cc;
                drNew["txtinfo"] = "";
                dtTemp.Rows.Add(drNew);
                len++;
            }
            dlistOne.DataSource = dtTemp;
            dlistOne.DataBind();
        }
        else
        {
            numberOne.Style.Add("display", "none");
        }
    }
    /// <summary>
    /// Types 1 and 2 have options, so the count selector is shown. Any other type hides both the
    /// selector and the option rows, and btnq_Click saves no options for type 0.
    /// </summary>
    protected void ddltype_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddltype.SelectedValue == "1")
        {

            numberId.Style.Add("display", "block");
        }
        else if (ddltype.SelectedValue == "2")
        {

            numberId.Style.Add("display", "block");
        }
        else
        {

            numberId.Style.Add("display", "none");
            numberOne.Style.Add("display", "none");
        }
    }
    /// <summary>
    /// Rebuilds blank option rows whenever the count changes, so option text already typed is lost.
    /// Only types 1 and 2 get rows.
    /// </summary>
    protected void ddlNumber_SelectedIndexChanged(object sender, EventArgs e)
    {

        if (ddltype.SelectedValue == "1" || ddltype.SelectedValue == "2")
        {

            numberOne.Style.Add("display", "block");

            // The selected count must be numeric here. The "-1" placeholder gives zero rows,
            // because the loop does not run.
            int num = int.Parse(ddlNumber.SelectedValue);
            DataTable dtTemp = new DataTable();
            dtTemp.Columns.Add("Letters", Type.GetType("System.String"));
            dtTemp.Columns.Add("txtinfo", Type.GetType("System.String"));

            // 65 is the character code of 'A', so a count of 3 produces rows lettered A, B and C
            // with empty text.
            int len = 65;
            for (int i = 0; i < num; i++)
            {
                DataRow drNew = dtTemp.NewRow();
                char cc = (char)len;
                drNew["Letters"] = cc;
                drNew["txtinfo"] = "";
                dtTemp.Rows.Add(drNew);
                len++;
            }
            dlistOne.DataSource = dtTemp;
            dlistOne.DataBind();
        }
        else
        {
            numberOne.Style.Add("display", "none");
        }
    }
    /// <summary>
    /// Saves the question in the popup. It validates the question text, the type, the option count
    /// (not needed for type 0) and every option text before writing anything.
    /// </summary>
    protected void btnq_Click(object sender, EventArgs e)
    {

        if (txtTName.Text.Trim() == "")
        {
            Js.InfoArtMsg(this, "请填写问题！");
            return;
        }
        if (ddltype.SelectedValue == "-1")
        {
            Js.InfoArtMsg(this, "请选择问题类型！");
            return;
        }
        if (ddlNumber.SelectedValue == "-1" && ddltype.SelectedValue != "0")
        {
            Js.InfoArtMsg(this, "请选择问题数量！");
            return;
        }
        // Type 0 counts as zero options, so the option checks and loops are skipped and empty
        // option strings are built.
        int count = ddltype.SelectedValue == "0" ? 0 : dlistOne.Items.Count;

        for (int i = 0; i < count; i++)
        {

            TextBox txtoN = (TextBox)dlistOne.Items[i].FindControl("txtoN");
            if (txtoN.Text == "")
            {
                Js.InfoArtMsg(this, "问题答案不能为空！");
                return;
            }

        }

        string Question = txtTName.Text;
        int InvestigationTypes = int.Parse(ddltype.SelectedValue);
        int id = 0;
        // The survey key comes from ViewState in new mode, set by btnSeve_Click, and from the
        // query string in edit mode.
        if (Request.QueryString["id"] == null)
            id = int.Parse(ViewState["id"].ToString());
        else
            id = int.Parse(Request.QueryString["id"]);

        // An empty sid means a new question; otherwise sid is the subject row being edited, set by
        // gvSyrveySubject_RowCommand.
        if (ViewState["sid"].ToString() == "")
        {
            SurveySubject model = new SurveySubject();
            SurveyOption omodel = new SurveyOption();
            model.SurveyID = id;
            model.InvestigationTypes = InvestigationTypes;
            model.LastWriteTime = DateTime.Now;
            model.Questions = Question;



            string contents = "";
            string times = "";
            for (int i = 0; i < count; i++)
            {
                Label lblNum = (Label)dlistOne.Items[i].FindControl("lblNum");
                TextBox txtoN = (TextBox)dlistOne.Items[i].FindControl("txtoN");

                // Compares this option with every other row, so options A "Yes" and C "Yes" are
                // rejected. The comparison is exact and case-sensitive.
                for (int j = count; j > 0; j--)
                {
                    if (i != j - 1)
                    {
                        TextBox bb = (TextBox)dlistOne.Items[j - 1].FindControl("txtoN");
                        if (txtoN.Text == bb.Text)
                        {
                            Js.InfoArtMsg(this, "选项答案不能重复！");
                            return;
                        }
                    }
                }
                // '|' separates options and '&' separates a letter from its text in the stored
                // string, so option text may not contain either.
                if (txtoN.Text.IndexOf("|") >= 0 || txtoN.Text.IndexOf("&") >= 0)
                {
                    Js.InfoArtMsg(this, "选项答案中不能存在“|”，“&”符号！");
                    return;
                }
                // With options A "Yes" and B "No", contents becomes "A&Yes|B&No|" and times
                // becomes "A&0|B&0|", so every counter starts at zero.
                contents += lblNum.Text + "&" + txtoN.Text + "|";
                times += lblNum.Text + "&0" + "|";
            }
            omodel.times = times;
            omodel.Contents = contents;
            omodel.LastWriteTime = DateTime.Now;
            try
            {


                // A type 0 question is saved without an option row; the other types save the
                // subject and its option string together.
                if (ddltype.SelectedValue == "0")
                {
                    SurveySubjectBFL.Instance.AddSurveySubject(model);
                }
                else
                {
                    SurveySubjectBFL.Instance.AddSurveyZO(model, omodel);
                }
                Js.InfoArtMsg(this, "问题添加成功！", "succeed");
                txtTName.Text = "";
                divNum.Style.Add("display", "none");
                LayerAll.Style.Add("display", "none");
                // Closes the popup and rebinds so the new question appears on the current grid
                // page.
                BindData();
            }
            catch
            {
                Js.InfoArtMsg(this, "问题添加失败！");
            }
        }
        else
        {
            SurveySubject model = new SurveySubject();
            SurveyOption omodel = new SurveyOption();
            // Update path. sid identifies both the subject row and the option row through
            // SubjectID.
            model.ID = int.Parse(ViewState["sid"].ToString());
            model.SurveyID = id;
            model.InvestigationTypes = InvestigationTypes;
            model.LastWriteTime = DateTime.Now;
            model.Questions = Question;

            omodel.SubjectID = int.Parse(ViewState["sid"].ToString());
            string contens = "";
            string timess = "";
            for (int i = 0; i < count; i++)
            {
                Label lblNum = (Label)dlistOne.Items[i].FindControl("lblNum");
                TextBox txtoN = (TextBox)dlistOne.Items[i].FindControl("txtoN");

                for (int j = count; j > 0; j--)
                {
                    if (i != j - 1)
                    {
                        TextBox bb = (TextBox)dlistOne.Items[j - 1].FindControl("txtoN");
                        if (txtoN.Text == bb.Text)
                        {
                            Js.InfoArtMsg(this, "选项答案不能重复！");
                            return;
                        }
                    }
                }
                if (txtoN.Text.IndexOf("|") >= 0 || txtoN.Text.IndexOf("&") >= 0)
                {
                    Js.InfoArtMsg(this, "选项答案中不能存在“|”，“&”符号！");
                    return;
                }
                contens += lblNum.Text + "&" + txtoN.Text + "|";
                // Each counter is rebuilt as "&0", so saving an edited question resets its stored
                // counts to zero.
                timess += lblNum.Text + "&0" + "|";
            }
            omodel.Contents = contens;
            omodel.times = timess;
            omodel.LastWriteTime = DateTime.Now;
            try
            {
                SurveySubjectBFL.Instance.UpdateSurveyZO(model, omodel);
                Js.InfoArtMsg(this, "修改问题成功", "succeed");
                txtTName.Text = "";
                divNum.Style.Add("display", "none");
                LayerAll.Style.Add("display", "none");
                BindData();

            }
            catch
            {
                Js.InfoArtMsg(this, "修改问题失败！");
            }
        }
    }
    /// <summary>
    /// Cancels the popup without saving and keeps the question panel visible.
    /// </summary>
    protected void btnd_Click(object sender, EventArgs e)
    {
        divNum.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");
        divtwo.Style.Add("display", "block");
    }
    /// <summary>
    /// Handles the per-row delete and edit commands. The question key comes from the grid's
    /// DataKeys for the clicked row. Every command reloads the subject and its options first, so a
    /// row deleted elsewhere is reported instead of acted on. Types other than 0 also need their
    /// option row.
    /// </summary>
    protected void gvSyrveySubject_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string id = string.Empty;
        Control ctrl = e.CommandSource as Control;
        GridViewRow gridViewRow = ctrl.NamingContainer as GridViewRow;
        int rowIndex = gridViewRow.RowIndex;
        id = gvSyrveySubject.DataKeys[rowIndex].Value.ToString();
        DataTable dt = SurveySubjectBFL.Instance.GetSurveySubjectDS("ID=" + id).Tables[0];
        DataTable dtOption = SurveyOptionBFL.Instance.GetSurveyOptionDS("SubjectID=" + id).Tables[0];
        string contens = "";
        if (dt.Rows.Count <= 0)
        {
            Js.InfoArtMsg(this, "你操作的数据可能已经被更改！");
            return;
        }
        if (dt.Rows[0]["InvestigationTypes"].ToString() != "0")
        {
            if (dtOption.Rows.Count <= 0)
            {
                Js.InfoArtMsg(this, "数据异常，可能你操作的数据被强制删除，请与管理员联系！", "error");
                return;
            }
            contens = dtOption.Rows[0]["Contents"].ToString();
        }
        // Deletes the subject together with its options. Returning to page 1 avoids rebinding to a
        // page that may no longer exist after the delete.
        if (e.CommandName.ToLower().Equals("revocation"))
        {
            try
            {

                SurveySubjectBFL.Instance.DeleteSurveyZO(int.Parse(id));

                Js.InfoArtMsg(this, "删除成功！");
                ViewState["page"] = 1;
                BindData();
            }
            catch
            {
                Js.InfoArtMsg(this, "删除失败！");
            }
        }
        // Opens the popup filled from the stored question. Setting sid makes the next btnq_Click
        // an update of this subject.
        if (e.CommandName.ToLower().Equals("edits"))
        {
            divNum.Style.Add("display", "block");
            LayerAll.Style.Add("display", "block");
            txtTName.Text = dt.Rows[0]["Questions"].ToString();
            ddltype.SelectedValue = dt.Rows[0]["InvestigationTypes"].ToString();
            if (int.Parse(dt.Rows[0]["InvestigationTypes"].ToString()) == 0)
            {
                numberId.Style.Add("display", "none");
                numberOne.Style.Add("display", "none");
                ViewState["sid"] = id;
            }
            else if (int.Parse(dt.Rows[0]["InvestigationTypes"].ToString()) == 1)
            {
                numberId.Style.Add("display", "block");
                numberOne.Style.Add("display", "block");

                DataTable dtTemp = new DataTable();
                dtTemp.Columns.Add("Letters", Type.GetType("System.String"));
                dtTemp.Columns.Add("txtinfo", Type.GetType("System.String"));

                // Removes the trailing '|' before splitting, so "A&Yes|B&No|" gives two entries,
                // and ddlNumber is set to "2". That value must exist in the list, or setting
                // SelectedValue throws.
                contens = contens.Substring(0, contens.Length - 1);
                string[] conten = contens.Split('|');
                ddlNumber.SelectedValue = conten.Length.ToString();
                for (int i = 0; i < conten.Length; i++)
                {
                    // Each entry splits into its letter and its text, which refill the option rows
                    // in stored order.
                    string[] conte = conten[i].Split('&');
                    DataRow drNew = dtTemp.NewRow();
                    drNew["Letters"] = conte[0];
                    drNew["txtinfo"] = conte[1];
                    dtTemp.Rows.Add(drNew);
                }
                dlistOne.DataSource = dtTemp;
                dlistOne.DataBind();
                ViewState["sid"] = id;
            }
            else if (int.Parse(dt.Rows[0]["InvestigationTypes"].ToString()) == 2)
            {
                numberId.Style.Add("display", "block");
                numberOne.Style.Add("display", "block");

                DataTable dtTemp = new DataTable();
                dtTemp.Columns.Add("Letters", Type.GetType("System.String"));
                dtTemp.Columns.Add("txtinfo", Type.GetType("System.String"));

                contens = contens.Substring(0, contens.Length - 1);
                string[] conten = contens.Split('|');
                ddlNumber.SelectedValue = conten.Length.ToString();
                for (int i = 0; i < conten.Length; i++)
                {
                    string[] conte = conten[i].Split('&');
                    DataRow drNew = dtTemp.NewRow();
                    drNew["Letters"] = conte[0];
                    drNew["txtinfo"] = conte[1];
                    dtTemp.Rows.Add(drNew);
                }
                dlistOne.DataSource = dtTemp;
                dlistOne.DataBind();
                ViewState["sid"] = id;
            }
        }
    }
    /// <summary>
    /// Adds a confirm prompt to each delete link and replaces the numeric type code in column 2
    /// with its display label.
    /// </summary>
    protected void gvSyrveySubject_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {

            LinkButton lbt = (LinkButton)e.Row.FindControl("ibtnRevocation");
            lbt.Attributes.Add("onclick", "return confirm('确认要删除吗?')");

            if (e.Row.Cells[2].Text == "0")
            {
                e.Row.Cells[2].Text = "问答题";
            }
            if (e.Row.Cells[2].Text == "1")
            {
                e.Row.Cells[2].Text = "单选题";
            }
            if (e.Row.Cells[2].Text == "2")
            {
                e.Row.Cells[2].Text = "多选题";
            }

        }
    }
    /// <summary>
    /// Leaves the editor and returns to the survey list.
    /// </summary>
    protected void btnDel_Click(object sender, EventArgs e)
    {
        Response.Redirect("SurveyManagement.aspx");

    }
    /// <summary>
    /// Enables the survey by setting its state to 1, but only after checking that it has at least
    /// one question. ViewState["id"] must already be set, which holds once btnOk is visible.
    /// </summary>
    protected void btnOk_Click(object sender, EventArgs e)
    {
        DataTable dt = SurveySubjectBFL.Instance.GetSurveySubjectDS(" SurveyID=" + int.Parse(ViewState["id"].ToString())).Tables[0];
        if (dt.Rows.Count < 1)
        {
            Js.InfoArtMsg(this, "该调查还没有添加提问！");
            return;
        }
        try
        {
            SurveyBFL.Instance.UpdateState(int.Parse(ViewState["id"].ToString()), 1);
            Js.InfoArtMsg(this, "启用成功！", "succeed");
           
        }
        catch
        {
            Js.InfoArtMsg(this, "启用失败！");
        }
    }
}

/*
 * Manages point grades, each with a rank, a name and a low-to-high point range. BindData lists
 * them ten per page through GradeBFL and switches the page into list mode, while the add handlers
 * and row editing switch it into the form panel. The ViewState keys isEditing and originalName
 * decide whether btnSave_Click updates or inserts and how it checks for duplicate names. For a new
 * grade, InitRank_Highlimit proposes the next rank and low limit from the latest stored grade.
 * gvGrade_RowDataBound enables a row's delete link only for the last record overall.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Wuqi.Webdiyer;
using LMS;
using LMS.Model;
using LMS.BFL;
using System.Collections.Generic;

/// <summary>
/// 创建"积分等级管理"页面的后台代码
/// 修改"积分等级管理"页面的后台代码
/// 实现积分等级的基本功能
/// </summary>
public partial class Knowledge_GradeManage : PageBase
{
    SMART.Web.Tool.str str = new SMART.Web.Tool.str();

    /// <summary>
    /// 记录数量
    /// </summary>
    private int recordCount;

    /// <summary>
    /// A new page instance starts at 1 on every request; only AspNetPager1_PageChanging changes it
    /// before rebinding.
    /// </summary>
    private int pageIndex = 1;

    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {
        
            // Checked only on the first GET; users without GradeManageSEE are redirected to the
            // no-right page.
            if (!CheckRight("GradeManageSEE"))
            {
                Response.Redirect("~/Err_NoRight.aspx");
            }

            BindData();
         

        }

    }

    /// <summary>
    /// 加载数据
    /// </summary>
    private void BindData()
    {
        BindData("");
    }

    /// <summary>
    /// 加载数据
    /// </summary>
    private void BindData(string condition)
    {
        int pageCount;
        // gvGrade_RowDataBound multiplies by a literal 10 for its row position, so the two values
        // must stay equal.
        int pageSize = 10;

        //带条件检索
        if (this.ViewState["Condition"]!=null)
        {
            // Any saved condition is appended after the condition passed in.
            condition +=ViewState["Condition"].ToString();
        }

        // recordCount is set through the out parameter before DataBind, so RowDataBound sees the
        // current total.
        DataTable dt = GradeBFL.Instance.GetGradeList(condition, pageSize, pageIndex, out recordCount, out pageCount);

        gvGrade.DataSource = dt;
        gvGrade.DataBind();


        this.myAspNetPager.RecordCount = recordCount;
        this.myAspNetPager.PageSize = pageSize;
        this.myAspNetPager.CurrentPageIndex = pageIndex;
        this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";

     
            // Every bind also returns the page to list mode and clears both mode flags.
            panelGrid.Visible = true;
            panelAdd_Edit.Visible = false;
            this.ViewState["isEditing"] = false;
            this.ViewState["isAdd"] = false;
            lblNav.Text = "积分等级列表";
      
    }

    /// <summary>
    /// 返回按钮
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        panelGrid.Visible = true;
        panelAdd_Edit.Visible = false;
        this.ViewState["isEditing"] = false;
        this.ViewState["isAdd"] = false;
        BindData();
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(Common.ReplaceBadChar(txtName.Text.Trim())))
        {
            Js.InfoArtMsg(this, "请输入名称。");
            return;
        }
        if (string.IsNullOrEmpty(Common.ReplaceBadChar(txtHighLimit.Text.Trim())))
        {
            Js.InfoArtMsg(this, "请输入积分范围。");
            return;
        }


         // The low limit comes from the label, which InitRank_Highlimit or InitTextbox filled; it
         // is not user-editable.
         int lowlimit =Convert.ToInt32(lblLowLimit.Text.Trim());
        int highlimit;
        // A non-numeric upper limit gets the same message as an empty one.
        if (!int.TryParse(txtHighLimit.Text.Trim(), out highlimit))
        {
            Js.InfoArtMsg(this, "请输入积分范围。");
            return;
        }

        ///积分等级
        if (string.IsNullOrEmpty(highlimit.ToString()))
        {
            Js.InfoArtMsg(this, "请输入条件。");
            return;
        }
        // The upper limit must be strictly greater. For example, a low limit of 101 with a high
        // limit of 101 is rejected.
        if(highlimit<=lowlimit)
        {
            Js.InfoArtMsg(this, "您的积分上限值必须要大于下限值。");
            return;
        }

        // Rebuilds the grade from the form; the rank and low limit are re-parsed from their
        // labels.
        Grade grade = GetQuestionsFromTextbox();//获得文本框的内容

        //如果是编辑模式
        if (Convert.ToBoolean(this.ViewState["isEditing"]))
        {
            //检测名称是否重复，如果重复了，出现提示
            string name = this.ViewState["originalName"].ToString();
            // The duplicate lookup runs only when the name differs from the one loaded for
            // editing. A match is tolerated if its ID is the record being edited, and only the
            // first returned row is compared.
            if (name != grade.Name)
            {

                // Single quotes in the name are doubled so the name stays one quoted literal in
                // the filter string.
                DataSet ds = GradeBFL.Instance.GetGradeDS(string.Format(" Name='{0}'", grade.Name.Replace("'", "''")));
                if (ds.Tables[0].Rows.Count > 0 && Convert.ToInt32(ds.Tables[0].Rows[0]["ID"]) != Convert.ToInt32(this.txtProductID.Text))
                {
                    Js.InfoArtMsg(this, "名称重复。");
                    return;
                }

            }


            try
            {
                // The id comes from txtProductID, which gvGrade_RowEditing or the add path set.
                grade.ID=int.Parse(txtProductID.Text);
              
                GradeBFL.Instance.UpdateGrade(grade);
                Js.InfoArtMsg(this, "更新成功。","succeed");

                // After an update the form stays open, and "continue adding" becomes available.
                btnAddGoOn.Visible = true;
                lblNav.Text = "积分等级编辑";
            }
            catch
            {
                Js.InfoArtMsg(this, "编辑信息出错，请稍候再试或与技术部相关人员联系。");

            }

        }
        else
        {
            try
            {
                //检测名称是否重复，如果重复了，出现提示
                DataSet ds = GradeBFL.Instance.GetGradeDS(string.Format(" Name='{0}'", grade.Name.Replace("'", "''")));
                // In add mode, any existing row with the same name blocks the insert.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    Js.InfoArtMsg(this, "名称重复。");
                    return;
                }

              // The new id is kept in txtProductID, but isEditing is not changed here. btnNo_Click
              // is the handler that switches the form to edit mode for this id.
              int gID= GradeBFL.Instance.AddGrade(grade);
              txtProductID.Text=gID.ToString();
                Js.InfoArtMsg(this, "保存成功！");


                lblNav.Text = "积分等级编辑";
            }
            catch
            {
                Js.InfoArtMsg(this, "添加信息出错，请稍候再试或与技术部相关人员联系。");
            }

        }

    }




    /// <summary>
    /// 获得积分等级信息文本框的内容
    /// </summary>
    /// <returns>积分等级等级信息</returns>
    private Grade GetQuestionsFromTextbox()
    {
        Grade grade = new Grade();

        // int.Parse and Convert.ToInt32 throw on empty label text, so the labels must have been
        // filled by InitTextbox or InitRank_Highlimit.
        grade.Rank = int.Parse(Common.ReplaceBadChar(lblRank.Text.Trim()));
        grade.Name = Common.ReplaceBadChar(txtName.Text.Trim());
        grade.LowLimit = Convert.ToInt32(lblLowLimit.Text.Trim());
        grade.HighLimit =Convert.ToInt32( txtHighLimit.Text.Trim());

        return grade;
    }

    protected void AspNetPager1_PageChanging(object src, PageChangingEventArgs e)
    {

        // Sets the page index first because BindData reads the field.
        pageIndex = e.NewPageIndex;
        BindData();

    }

    /// <summary>
    /// 添加按钮
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        Grade grade = new Grade();

        // InitTextbox disables txtHighLimit; InitRank_Highlimit, called last, enables it again, so
        // this order matters.
        InitTextbox(grade);
        panelGrid.Visible = false;
        panelAdd_Edit.Visible = true;
        this.ViewState["isEditing"] = false;
        this.ViewState["isAdd"] = true;

        btnAddGoOn.Visible = false;

        lblNav.Text = "积分等级添加";
        this.ViewState["imgRow"] = false;
        this.ViewState["urlPath"] = "";
        InitRank_Highlimit();
    }

    /// <summary>
    /// 初始化等级与积分下限值（添加时显示下一条记录的下限值）
    /// </summary>
    private void InitRank_Highlimit()
    {
        // A latest rank of 0 is treated as "no grades", giving rank 1; otherwise the next rank is
        // latest plus one. For example, 3 becomes 4.
        int latestRank = GradeBFL.Instance.GetLatestGrade();
        int latestHighLimit;
        if (latestRank != 0)
        {
            int rank = latestRank = latestRank + 1;
            lblRank.Text = rank.ToString();
        }
        else
        {
            lblRank.Text = "1";
        }

        // The next low limit is the latest high limit plus one, so 100 gives 101. A latest high
        // limit of 0 shows 0, the same as having no grades.
        latestHighLimit = GradeBFL.Instance.GetLatestGradeHighLimit();
        if (latestHighLimit != 0)
        {
            int lowLimit = latestHighLimit = latestHighLimit + 1;
            lblLowLimit.Text = lowLimit.ToString();
        }
        else
        {
            lblLowLimit.Text = "0";
        }

        // Only a new grade gets an editable upper limit.
        txtHighLimit.Enabled = true;
    }

    /// <summary>
    /// 绑定文本框
    /// </summary>
    /// <param name="grade">积分等级信息</param>
    private void InitTextbox(Grade grade)
    {
        txtName.Text = grade.Name;
        txtHighLimit.Text = grade.HighLimit.ToString();
        // Left disabled here, so when editing the upper limit is read-only in the browser.
        txtHighLimit.Enabled = false;
        lblLowLimit.Text = grade.LowLimit.ToString();
        lblRank.Text = grade.Rank.ToString();
    }

    /// <summary>
    /// 删除按钮
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnDel_Click(object sender, EventArgs e)
    {
        try
        {
            CheckBox chk;
            // Deletes each checked data row by its data key. If one delete throws, earlier deletes
            // remain and the failure message is shown.
            foreach (GridViewRow row in gvGrade.Rows)
            {
                chk = (CheckBox)row.FindControl("chkSel");
                if (chk.Checked && row.RowType == DataControlRowType.DataRow)
                {
                    GradeBFL.Instance.DeleteGrade(int.Parse(gvGrade.DataKeys[row.RowIndex].Value.ToString()));
                }
            }

            Js.InfoArtMsg(this, "删除成功!", "succeed");
            BindData();
        }
        catch
        {
            Js.InfoArtMsg(this, "删除失败!");
        }
    }

    /// <summary>
    /// 网格的行绑定事件
    /// </summary>
    protected void gvGrade_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The row colour is saved in a script variable on mouse-over and restored on
            // mouse-out.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#BED4E9'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            LinkButton lb = null;
            if (e.Row.Cells[e.Row.Cells.Count - 1].Controls.Count > 0)
            {
                // Expects the delete LinkButton to be the third control in the last cell.
                lb = e.Row.Cells[e.Row.Cells.Count - 1].Controls[2] as LinkButton;
                //只允许删除最后一条记录
                if (lb != null && ((pageIndex - 1) * 10 + (e.Row.RowIndex + 1)) == recordCount)
                {
                    lb.Attributes.Add("onclick", "return confirm('您确定要删除吗？');");
                    lb.Enabled = true;
                }
                else
                {
                    lb.Enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// 编辑
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvGrade_RowEditing(object sender, GridViewEditEventArgs e)
    {
        lblNav.Text = "积分等级编辑";
        this.ViewState["isEditing"] = true;
        // The grade is loaded by data key into the separate form panel; the grid's own EditIndex
        // is not set.
        int id = Convert.ToInt32(gvGrade.DataKeys[e.NewEditIndex].Value);
        Grade grade = GradeBFL.Instance.GetGrade(id);
        if (grade == null)
        {
            Js.InfoArtMsg(this, "未找到此信息，重新加载列表以查看此信息是否已经被删除。", "error");
            return;
        }

        txtProductID.Text = id.ToString();
        InitTextbox(grade);

        panelGrid.Visible = false;
        panelAdd_Edit.Visible = true;
        // Used by btnSave_Click to skip the duplicate check when the name is unchanged.
        this.ViewState["originalName"] = grade.Name;
        if (!string.IsNullOrEmpty(grade.ImageUrl))
        {
            this.ViewState["imgRow"] = true;
            this.ViewState["urlPath"] = grade.ImageUrl;
        }
        else
        {
            this.ViewState["imgRow"] = false;
            this.ViewState["urlPath"] = "";
        }
    }

    /// <summary>
    /// 删除等级
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvGrade_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // The id comes from the grid's data keys; any exception from the delete produces the
        // not-found message.
        int id = Convert.ToInt32(gvGrade.DataKeys[e.RowIndex].Value);
        try
        {
            GradeBFL.Instance.DeleteGrade(id);
            BindData();
            panelGrid.Visible = true;
            panelAdd_Edit.Visible = false;
        }
        catch
        {
            Js.InfoArtMsg(this, "未找到此信息，重新加载列表以查看此信息是否已经被删除。", "error");
        }
    }

    /// <summary>
    /// 继续添加按钮
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnAddGoOn_Click(object sender, EventArgs e)
    {
        Grade grade = new Grade();

        // Same reset as btnAdd_Click; InitRank_Highlimit runs after InitTextbox, so the upper
        // limit is editable again.
        InitTextbox(grade);
        panelGrid.Visible = false;
        panelAdd_Edit.Visible = true;
        this.ViewState["isEditing"] = false;
        this.ViewState["isAdd"] = true;

        btnAddGoOn.Visible = false;

        lblNav.Text = "积分等级添加";
        InitRank_Highlimit();
        this.ViewState["imgRow"] = false;
        this.ViewState["urlPath"] = "";
    }

    /// <summary>
    /// 获得选中的数据的编号
    /// </summary>
    /// <returns></returns>
    private string GetBatchID()
    {
        // Builds a comma-separated list of checked ids. For example, ids 3 and 5 give ",3,5", then
        // the leading comma is removed to give "3,5"; no checked rows give "".
        string ids = "";
        CheckBox chk;
        foreach (GridViewRow row in gvGrade.Rows)
        {
            chk = (CheckBox)row.FindControl("chkSel");
            if (chk.Checked && row.RowType == DataControlRowType.DataRow)
            {
                ids = ids + "," + gvGrade.DataKeys[row.RowIndex].Value.ToString();
            }
        }
        if (ids.Length > 0)
        {
            ids = ids.Remove(0, 1);
        }

        return ids;
    }

    #region 隐藏字段

    /// <summary>
    /// 新增
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnYes_Click(object sender, EventArgs e)
    {
        Grade grade = new Grade();

        // Same add-mode reset as btnAdd_Click.
        InitTextbox(grade);
        panelGrid.Visible = false;
        panelAdd_Edit.Visible = true;
        this.ViewState["isEditing"] = false;
        this.ViewState["isAdd"] = true;

        btnAddGoOn.Visible = false;

        lblNav.Text = "积分等级添加";
        this.ViewState["imgRow"] = false;
        this.ViewState["urlPath"] = "";

        InitRank_Highlimit();
    }

    /// <summary>
    /// 放弃更改
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnNo_Click(object sender, EventArgs e)
    {
        // Switches the open form into edit mode for the current record. The current name becomes
        // originalName, so the next save checks duplicates only if the name changes.
        this.ViewState["isEditing"] = true;
        btnAddGoOn.Visible = true;
        lblNav.Text = "积分等级编辑";
        txtHighLimit.Enabled = false;
        this.ViewState["originalName"] = txtName.Text;
    }

    #endregion

}

/*
 * Lists the plans the current user can still apply for, ten per page, filtered by plan type and a
 * name fragment. On the first load the page number comes from the query string and is kept in
 * ViewState, and the pager handler and the detail redirect read it from there. BindData runs
 * before InitData, so the first bind sees an empty type list and filters by name and exclusion
 * only.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LMS.Model;
using LMS.BFL;
using Wuqi.Webdiyer;

public partial class Plan_ApplyPlanLFRM : LMS.PageBase
{
    /// <summary>
    /// The field is reset to 1 on every request. Only the first load and the pager handler set it
    /// before BindData, so a search postback binds page 1.
    /// </summary>
    int pageIndex = 1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Request.QueryString["pageIndex"] != null)
            {
                ViewState["pageIndex"] = int.Parse(Request.QueryString["pageIndex"].ToString());
                pageIndex = int.Parse(ViewState["pageIndex"].ToString());
            }
            else
            {
                ViewState["pageIndex"] = 1;
            }
            // The drop-down is still empty here, so its SelectedValue is "" and the type filter is
            // skipped on this bind.
            BindData();

            InitData();
        }
    }
    private void InitData()
    {
        // The inserted entry with value "0" is the option that BindData treats as no type filter.
        ddlState.Items.Insert(0, new ListItem("全部", "0"));

        DataSet ds = PlanTypeBFL.Instance.GetPlanTypeDS("");
        Common.BindDropDownList(this.ddlState, ds, "-1", "TypeID", "ParentID", "Name", -1, "");
    }
    private void BindData()
    {
        int rpage;
        int rp;

        int rprintpage = 10;

        //绑定计划列表
        //条件中加一个，过滤掉已通过或已申请的计划
        string condition = " and PlanID not in (select PlanID from ApplyPlan where IsPass<>2 and UserID ='" + base.SysAccess.UserId + "')";
        // Single quotes are doubled so the name fragment stays inside the LIKE literal. The
        // condition built just above hides plans for which this user has an ApplyPlan row whose
        // IsPass is not 2.
        string txtname = txtName.Text.Trim().Replace("'", "''");


        // The type filter applies only to a real type id, not to the inserted "0" entry or to an
        // empty value. With an empty name box the else branch adds LIKE '%%', which matches any
        // non-null name.
        if (ddlState.SelectedValue != "" && ddlState.SelectedValue != "0")
        {
            if (txtName.Text != "" && txtName.Text != null)
            {
                condition = condition + " and b.Typeid=" + int.Parse(ddlState.SelectedValue) + " and PlanName like '%" + txtname + "%'";
            }
            else
            {
                condition = condition + " and b.Typeid=" + int.Parse(ddlState.SelectedValue);
            }
        }
        else
        {
            condition = condition + " and PlanName like '%" + txtname + "%' ";
        }

        // The second table of the returned set holds the page rows, and rpage comes back as the
        // total used for the pager's record count.
        DataTable dt = ApplyPlanBFL.Instance.GetAllPlan(condition, rprintpage, pageIndex, out rpage, out rp).Tables[1];
        this.myAspNetPager.RecordCount = rpage;
        this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + this.myAspNetPager.RecordCount + "</font> 条记录";
        // The grid page index is zero-based, while the pager and ViewState count from 1.
        this.gvPlan.PageIndex = int.Parse(ViewState["pageIndex"].ToString()) - 1;
        this.myAspNetPager.PageSize = rprintpage;
        this.myAspNetPager.CurrentPageIndex = pageIndex;

        this.gvPlan.DataSource = dt;
        this.gvPlan.DataBind();
    }

    protected void AspNetPager1_PageChanging(Object src, PageChangingEventArgs e)
    {
        pageIndex = e.NewPageIndex;
        // Saving the page lets the detail redirect carry it.
        ViewState["pageIndex"] = pageIndex;

        this.BindData();
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {   //搜索页面
        this.BindData();
    }
    protected void gvPlan_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#BED4E9'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            // Text of 20 or more characters in the third cell is cut with Common.CutString. Cells
            // 3 and 4 hold dates whose fixed sentinel texts are replaced by the no-time-limit
            // label.
            if (e.Row.Cells[2].Text.Length >= 20)
            {
                e.Row.Cells[2].Text = Common.CutString(e.Row.Cells[2].Text, 20);
            }

            if (e.Row.Cells[3].Text == "2000/1/1")
            {
                e.Row.Cells[3].Text = "无时效性";
            }
            if (e.Row.Cells[4].Text == "2100/1/1")
            {
                e.Row.Cells[4].Text = "无时效性";
            }
        }
    }
    protected void gvPlan_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string planID=string.Empty ;
        // If the command source is not inside a grid row, the error is swallowed and planID stays
        // empty, so the redirect below still runs with an empty id.
        try
        {
            //获取当前LinkButton
            Control ctl = e.CommandSource as Control;

            //得到当前GRIDVIEW的行
            GridViewRow row = ctl.NamingContainer as GridViewRow;

            //获取当前的行数
            int index = row.RowIndex;

            planID = gvPlan.DataKeys[index].Value.ToString();
        }
        catch
        { }

        if (e.CommandName.ToLower().Equals("look"))
        {//查看计划详情
            // Sends the current list page index along with the plan id.
            Response.Redirect("ApplyPlanInfo.aspx?pageIndex=" + ViewState["pageIndex"] + "&id=" + planID);
        }
    }
}

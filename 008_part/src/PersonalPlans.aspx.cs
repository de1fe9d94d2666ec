/*
 * Shows the plans the current user takes part in, as a paged and searchable grid with a button on
 * each row to enter the plan. BindData reads the user's plans, joins each one to its plan type,
 * filters by the search box, sorts, and binds the grid. The pager and the search button both call
 * BindData again, and the page always rebuilds the full list before it applies the filter.
 * RowDataBound and RowCommand then work on each bound row: the first disables entry outside the
 * plan's time window, and the second redirects to the plan's activity page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Wuqi.Webdiyer;
using LMS.Model;
using LMS.BFL;

public partial class Plan_PersonalPlans : LMS.PageBase
{
    /// <summary>
    /// The pager counts pages from 1 and the GridView counts from 0, so BindData subtracts one: for
    /// example, pager page 3 becomes GridView PageIndex 2. This field is not kept between requests,
    /// so each new request, including a search, starts again at page 1.
    /// </summary>
    int pageIndex = 1; //计划记录初始化

    protected void Page_Load(object sender, System.EventArgs e)
    {
        if (!IsPostBack)
        {
            // The numfos query value only chooses the breadcrumb text. Any value other than 1 or 2
            // leaves the label as it is set in the markup.
            if (Request.QueryString["numfos"] != null)
            {
                if (Request.QueryString["numfos"] == "1")
                {
                    lblnum.Text = "系统首页 > 参与的计划";
                }
                else if (Request.QueryString["numfos"] == "2")
                {
                    lblnum.Text = "我的计划 > 参与的计划";
                }
            }
            else
            {
                lblnum.Text = "参与的计划";
            }
            // The grid is bound only on the first load, and later postbacks rely on view state.
            // The pager and search handlers call BindData themselves.
            BindData();
        }
    }

    private void BindData()
    {
        // Table 0 holds the plans for this user id and position.
        DataTable dt = PlanBFL.Instance.GetPlanOfUser(SysAccess.UserId, SysAccess.Position).Tables[0];
        IList<PlanType> planTypes = PlanTypeBFL.Instance.GetPlanTypeList("");

        // The join is inner, so a plan whose TypeID matches no plan type is left out. The cast to
        // int? gives both sides of equals the same type. The query is deferred and only runs at
        // DataBind.
        var result = from c in dt.AsEnumerable()
                     join p in planTypes on (int?)c.Field<int>("TypeID") equals p.TypeID
                     select new
                     {
                         PlanID = c.Field<int>("PlanID"),
                         PlanName = c.Field<string>("PlanName"),
                         PlanType = p.Name,
                         Descrip = c.Field<string>("Descrip"),
                         BeginTime = c.Field<DateTime>("BeginTime"),
                         EndTime = c.Field<DateTime>("EndTime"),
                         IsCanUse = DateTime.Now < c.Field<DateTime>("BeginTime") || DateTime.Now > c.Field<DateTime>("EndTime") ? false : true
                     };

        // The filter compares the trimmed text as a substring, with case mattering. An empty box
        // keeps every plan.
        if (txtName.Text.Trim() != "")
        {
            result = from r in result
                     where r.PlanName.Contains(txtName.Text.Trim())
                     select r;
        }

        //绑定数据
        this.gvTrainingPlan.PageIndex = this.pageIndex - 1;
        this.myAspNetPager.RecordCount = dt.Rows.Count;
        this.myAspNetPager.CurrentPageIndex = this.pageIndex;
        // Plans that can be used come first, then each group runs from the earliest EndTime. For
        // example, a plan in use that ends sooner sorts above one in use that ends later, and both
        // sort above an expired plan.
        this.gvTrainingPlan.DataSource = from r in result
                                         orderby r.IsCanUse descending, r.EndTime
                                         select r;

        this.gvTrainingPlan.DataBind();
    }

    //计划分页
    protected void AspNetPager1_PageChanging(object src, PageChangingEventArgs e)
    {
        this.gvTrainingPlan.PageIndex = e.NewPageIndex - 1;
        this.pageIndex = e.NewPageIndex;
        this.BindData();
    }

    //进入训练项目 
    protected void gvTrainingPlan_RowCommand(object sender, System.Web.UI.WebControls.GridViewCommandEventArgs e)
    {
        //使用传递进来的 事件参数e 获取传递进来的CommandSource属性，可以获取引发控件
        System.Web.UI.Control control = e.CommandSource as System.Web.UI.Control;

        //NamingContainer可以获取包含这个控制的那个控件 (如果该控件没有包含控件，这为 null). 不是父控件，是容器控件 
        //也就是说，当一个控件(A)的唯一标识在命名容器(B)中时，所以容器中的控件都可以得到 A控件的唯一标识  
        System.Web.UI.WebControls.GridViewRow row = control.NamingContainer as System.Web.UI.WebControls.GridViewRow;

        //RowIndex获取GridViewRow对象在GridView控件中的索引所在行的行。  
        int rowindex = row.RowIndex;

        // 获取选中行主键的值
        string Id = gvTrainingPlan.DataKeys[rowindex].Value.ToString();
        // The command name is compared in lower case, so "Enter" and "ENTER" also redirect.
        if (e.CommandName.ToLower().Equals("enter"))
        {
            Response.Redirect("PersonalActivity.aspx?Id=" + Id);
        }
    }

    protected void gvTrainingPlan_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
    {
        if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
        {
            // The row's old background is saved in a page-level script variable c, so onmouseout
            // can restore it.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");//.Attributes（属性）"onMouseOver"（鼠标经过时）
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");//.Attributes（属性）"onMouseOut"（鼠标离开时）
            // A begin cell showing the placeholder begin date, the one PlanInfoEFRM stores when no
            // begin time is entered, is shown as no time limit.
            if (e.Row.Cells[2].Text == "2000年1月1日")
            {
                e.Row.Cells[2].Text = "无时效性";
            }
            // The end cell is handled the same way, using the placeholder end date.
            if (e.Row.Cells[3].Text == "2100年1月1日")
            {
                e.Row.Cells[3].Text = "无时效性";
            }
            // Both times are read back from labels in cell 1 and parsed, so those labels must hold
            // parseable date text.
            System.Web.UI.WebControls.Label lblBT = (System.Web.UI.WebControls.Label)e.Row.Cells[1].FindControl("lblBeginTime");
            System.Web.UI.WebControls.Label lblET = (System.Web.UI.WebControls.Label)e.Row.Cells[1].FindControl("lblEndTime");
            DateTime beginTime = DateTime.Parse(lblBT.Text);
            DateTime endTime = DateTime.Parse(lblET.Text);
            System.Web.UI.WebControls.LinkButton ibtn = (System.Web.UI.WebControls.LinkButton)e.Row.Cells[4].FindControl("ibtn");
            // This uses the same window rule as IsCanUse, so rows outside their window get a
            // disabled button with a "cannot enter" text.
            if (DateTime.Now < beginTime || DateTime.Now > endTime)
            {
                ibtn.Text = "不可进入";
                ibtn.Enabled = false;
            }
        }
    }

    protected void btnSearch_Click(object sender, System.EventArgs e)
    {
        BindData();
    }

    /// <summary>
    /// 获取简介的简要介绍
    /// </summary>
    public string GetDes(string str)
    {
        // A description that is blank after trimming is replaced with a "no introduction yet"
        // text. Either text is then passed to Common.CutString with a limit of 50.
        if (str.Trim() == "")
        {
            str = "暂无介绍...";
        }
        return Common.CutString(str, 50);
    }
}

/*
 * Lists training plans ten per page, filtered by plan type, name and state, and lets an authorized
 * user search, delete, edit, assign and turn plans on or off. Page_Load checks the "PlanSEE"
 * right, sets the breadcrumb and, only when plan types exist, fills the filters and binds the
 * grid. BindData builds a filter string from the controls, fetches one page, joins plan type names
 * and feeds the grid and pager. Row commands redirect to the wizard or target pages, or switch a
 * plan's state after checking its activities and completion conditions. RowDataBound turns raw
 * values into labels, colors and tooltips.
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
using SMART.Web.Tool;

using Wuqi.Webdiyer;
using LMS.Model;
using LMS.BFL;
using System.Drawing;

public partial class Plan_TrainingPlanLFRM : LMS.PageBase
{
    /// <summary>
    /// A 1-based page number. It is reset to 1 on each request, and only the pager handler sets it
    /// to another page before BindData runs, so searches and filter changes show page 1.
    /// </summary>
    private int pageIndex = 1;
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // Users without the right are sent to the error page before anything is bound.
        if (!base.CheckRight("PlanSEE"))
        {
            this.Response.Redirect("~/Err_NoRight.aspx");
        }
        if (!this.IsPostBack)
        {
            // "numfos" chooses the breadcrumb text; values other than "1" and "2" leave the label
            // unchanged.
            if (Request.QueryString["numfos"] != null)
            {
                if (Request.QueryString["numfos"] == "1")
                {
                    lblnum.Text = "学习管理 > 学习计划 > 管理学习计划";
                    
                }
                else if (Request.QueryString["numfos"] == "2")
                {
                    lblnum.Text = "管理首页 &gt; 安排培训计划 ";
                }
                
            }
            else
            {
                lblnum.Text = "管理培训计划 ";                
            }
            // The list is only built when at least one plan type exists; otherwise the message
            // sends the user to the plan type page.
            DataSet ds = PlanTypeBFL.Instance.GetPlanTypeDS("");
            if(ds.Tables[0].Rows.Count>0)
            {
                btnDel.Attributes.Add("onclick", "return CheckSelect('请选择您要删除的项！','您确定要删除所选项吗？');");

                InitData();
                BindData(); 
            }
            else
            {
                js.MessageBox(this, "没有计划类型数据，请先添加！", "PlanTypeLFRM.aspx");
            }
        }
    }
    #region 
    private void InitData()
    {
        ddlPlanType.DataSource = PlanTypeBFL.Instance.GetPlanTypeDS("");
        ddlPlanType.DataTextField = "Name";
        ddlPlanType.DataValueField = "TypeID";
        ddlPlanType.DataBind();
        // An empty value stands for "all", and BindData then adds no condition for that filter.
        ddlPlanType.Items.Insert(0, new ListItem("全部", ""));

        ddlState.Items.Insert(0, new ListItem("全部", ""));
        ddlState.Items.Insert(1, new ListItem("启用", "1"));
        ddlState.Items.Insert(2, new ListItem("停用", "0"));
    }
    private void BindData()
    {
        try
        {
            int totalRowCount, rowCurrent;
            string strWhere = "";
            // Each filter adds an " and ..." clause. The type and state values come from the
            // drop-downs and are added as they are, while the name has single quotes doubled, so
            // O'Neil becomes planname like '%O''Neil%'.
            if (ddlPlanType.SelectedValue != "")
            {
                strWhere += " and TypeID=" + ddlPlanType.SelectedValue;
            }
            if (txtPlanName.Text.Trim().Length > 0)
            {
                strWhere += " and planname like '%" + txtPlanName.Text.Trim().Replace("'", "''") + "%'";
            }
            if (ddlState.SelectedValue != "")
            {
                strWhere += " and state=" + ddlState.SelectedValue;
            }
            // Fetches one page of 10 rows and returns the total row count for the pager.
            DataTable dt = PlanBFL.Instance.GetDataPageList(strWhere, 10, pageIndex, out totalRowCount, out rowCurrent);

            // An inner join, so plan rows whose TypeID matches no plan type are left out of the
            // grid.
            var query = from c in dt.AsEnumerable()
                        join p in PlanTypeBFL.Instance.GetPlanTypeList("") on c.Field<int>("TypeID") equals p.TypeID
                        select new
                        {
                            PlanID = c.Field<int>("PlanID"),
                            PlanName = c.Field<string>("PlanName"),
                            TypeName = p.Name,
                            Descrip = c.Field<string>("Descrip"),
                            BeginTime = c.Field<DateTime>("BeginTime"),
                            EndTime = c.Field<DateTime>("EndTime"),
                            IsCanApply = c.Field<int>("IsCanApply"),
                            State = c.Field<int>("State"),  
                            LastWriteTime = c.Field<DateTime>("LastWriteTime")
                        };

            gvTrainingPlan.PageIndex = pageIndex - 1;
            myAspNetPager.RecordCount = totalRowCount;
            myAspNetPager.CurrentPageIndex = pageIndex;
            myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
            gvTrainingPlan.DataSource = query;
            gvTrainingPlan.DataBind();

        }
        catch (Exception)
        {
            // Any failure while reading or binding shows a message and redirects to the plan list
            // page.
            Js.InfoArtMsg(this, "读取数据失败，已经自动刷新页面！");
            this.Response.Redirect("PlanLFRM.aspx");
            
        }
    }
    protected void AspNetPager1_PageChanging(Object src, PageChangingEventArgs e)
    {
        gvTrainingPlan.PageIndex = e.NewPageIndex - 1;
        pageIndex = e.NewPageIndex;
        BindData();
    }
    #endregion


    protected void btnSearch_Click(object sender, EventArgs e)
    {
        this.BindData();
    }
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        Response.Redirect("PlanWizard.aspx");
    }
    protected void btnDel_Click(object sender, EventArgs e)
    {
        try
        {
            // Deletes each checked data row by its key. If one delete throws, plans deleted before
            // it stay deleted and the failure message is shown.
            foreach (GridViewRow gr in gvTrainingPlan.Rows)
            {
                CheckBox cb = (CheckBox)gr.FindControl("chkSel");
                if (cb.Checked && gr.RowType == DataControlRowType.DataRow)
                {
                    PlanBFL.Instance.DeletePlan(int.Parse(gvTrainingPlan.DataKeys[gr.RowIndex].Value.ToString()));
                }
            }
            Js.InfoArtMsg(this, "删除成功!", "succeed");
            this.BindData();
        }
        catch
        {
            Js.InfoArtMsg(this, "删除失败!");
        }
    }
    protected void gvTrainingPlan_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Resolves the clicked row's plan ID from the grid's data keys before the command name is
        // checked.
        Control c = e.CommandSource as Control;
        GridViewRow gvr = (GridViewRow)c.NamingContainer;
        int iCur = gvr.RowIndex;
        string ID = gvTrainingPlan.DataKeys[iCur].Value.ToString();
        if (e.CommandName.ToLower().Equals("edit"))
        {
            Response.Redirect("PlanWizard.aspx?planid=" + ID);
        }
        if (e.CommandName.ToLower().Equals("assign"))
        {
            Response.Redirect("PlanTarget.aspx?id=" + ID);
        }
        if (e.CommandName.ToLower().Equals("change"))//改变状态
        {
            int state;
            // The argument carries the current state. A plan at 0 is switched on only when it has
            // no unconfigured activities and at least one completion condition; any other value
            // switches it off.
            if (e.CommandArgument.ToString() == "0")//当前是0,要改为1
            {
                if (PlanBFL.Instance.GetUnSetActivityOfPlan(ID) > 0)
                {
                    Js.InfoArtMsg(this, "此计划中还有未配置好的活动，不能设为启用！");
                    return;
                }
                if (PlanBFL.Instance.GetDoneConditionCountOfPlan(ID) <= 0)
                {
                    Js.InfoArtMsg(this, "此计划中没有计划的完成条件，不能设为启用！");
                    return;
                }
                state = 1;
            }
            else
            {
                state = 0;
            }
            PlanBFL.Instance.UpdateState(int.Parse(ID), state);
            this.BindData();
        }
    }
    protected void gvTrainingPlan_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");


            if (e.Row.Cells.Count > 0)
            {
                // Line breaks in the description become </br> and the text is JavaScript-string
                // encoded before it is placed in the showtip call on cell 2.
                string tip = ((Label)e.Row.FindControl("lblDescrip")).Text.Replace("\r\n", "</br>");
                
                e.Row.Cells[2].Attributes["onmouseover"] = "javascript:showtip('" + HttpUtility.JavaScriptStringEncode(tip) + "')";
                e.Row.Cells[2].Attributes["onmouseout"] = "javascript:hidetip()";

            }

            // Begin and end cells whose formatted text equals these exact strings are shown as
            // "无时效性" instead.
            if (e.Row.Cells[3].Text == "2000年1月1日")
            {
                e.Row.Cells[3].Text = "无时效性";
            }
            if (e.Row.Cells[4].Text == "2100年1月1日")
            {
                e.Row.Cells[4].Text = "无时效性";
            }

            Label lblIsCanApply = (Label)e.Row.FindControl("lblIsCanApply");
            if (lblIsCanApply.Text.Trim() == "1")
            {
                lblIsCanApply.Text = "是";
                lblIsCanApply.ForeColor = Color.Green;
            }
            else
            {
                lblIsCanApply.Text = "否";
                lblIsCanApply.ForeColor = Color.Red;
            }

            // Cell 6 must hold an integer state. Values 1 and 0 set the colored label and the
            // toggle text, and any other value keeps the cell text and leaves the button text
            // unchanged.
            int state = int.Parse(e.Row.Cells[6].Text);
            LinkButton lbtnChangeState = (LinkButton)e.Row.FindControl("lbtnChangeState");
            switch (state)
            {
                case 1:
                    e.Row.Cells[6].Text = "<font color=green>启用</font>";
                    lbtnChangeState.Text = "<font color=green>改为停用</font>";
                    break;
                case 0:
                    e.Row.Cells[6].Text = "<font color=Maroon>停用</font>";
                    lbtnChangeState.Text = "<font color=Maroon>改为启用</font>";
                    break;

            }

        }
    }
    protected void ddlPlanType_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindData();
    }
}

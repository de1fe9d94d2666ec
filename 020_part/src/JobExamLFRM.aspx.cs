/*
 * Lists job exam settings ten per page, optionally filtered by the post chosen in ddlSubject, for
 * users holding the JobExamSEE right. BindData fetches one page and its total from GetExemDS;
 * search, pager and dropdown changes all rebind with the current filter. A modify command and the
 * add button both open AddJobExamSet.aspx, with the row key as id for editing and no id for
 * adding.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.Model;
using SMART.Web.Tool;
using LMS.BFL;
using System.Data.OleDb;

public partial class Exam_JobExamLFRM : LMS.PageBase
{
    /// <summary>
    /// Starts at 1 on each request, so search and dropdown changes list the first page.
    /// </summary>
    private int pageIndex = 1;//第几页
    protected void Page_Load(object sender, EventArgs e)
    {
        // Redirect with true ends the request, so nothing below runs for a user without the right.
        if (this.CheckRight("JobExamSEE") == false)
        {
            this.Response.Redirect("~/Err_NoRight.aspx", true);
        }
        if (!this.IsPostBack)
        {
            //绑定数据
            BindData();
            // Posts are bound after the first BindData, so that first listing runs before the
            // dropdown has these items.
            DataSet ds = JobInterviewSetBFL.Instance.GetJobInterviewSetDS("");
            this.ddlSubject.DataSource = ds;
            this.ddlSubject.DataValueField = "JobID";
            this.ddlSubject.DataTextField = "Post";
            this.ddlSubject.DataBind();
           
        }
    }
    /// <summary>
    /// 绑定数据            
    /// </summary>
    private void BindData()
    {
        int intRow, RecordCount;
        int pagesize = 10;
        string post = "";
        // A selected value of "0" means no filter; otherwise the item's text, the post name, is
        // passed rather than its JobID value.
        if (ddlSubject.SelectedValue != "0")
        {
            post = ddlSubject.SelectedItem.ToString();
        }
        DataSet ds = JobInterviewSetBFL.Instance.GetExemDS(post, pagesize, pageIndex, out RecordCount, out intRow);
        myAspNetPager.RecordCount = RecordCount;
        myAspNetPager.PageSize = pagesize;
        myAspNetPager.CurrentPageIndex = pageIndex;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        gvExemOptionsSetting.DataSource = ds.Tables[1];
        gvExemOptionsSetting.DataBind();
    }
    /// <summary>
    /// 分页事件
    /// </summary>
    /// <param name="src"></param>
    /// <param name="e"></param>
    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        pageIndex = e.NewPageIndex;
        BindData();
    }
    //查找
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        BindData();
    }

  
    /// <summary>
    /// gvExemOptionsSetting编辑操作
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvExemOptionsSetting_RowCommand(object sender, GridViewCommandEventArgs e)
    {

        string id = string.Empty;
        try
        {
            //获取被点击按钮所在的行索引
            System.Web.UI.Control ctl = e.CommandSource as System.Web.UI.Control;
            GridViewRow gvRow = ctl.NamingContainer as GridViewRow;
            int index = gvRow.RowIndex;
            // The key comes from DataKeys at the clicked row's index; any failure on the way
            // leaves id empty, and the user is told the list has no data.
            id = gvExemOptionsSetting.DataKeys[index].Value.ToString();
        }
        catch { }
        if (id == "" || id == null)
        {
            js.MessageBox(this, "列表中没有数据！");
            return;
        }
        else if (e.CommandName.ToLower().Equals("modify"))//编辑
        {
            // Only the modify command acts; other commands with a valid id do nothing.
            this.Response.Redirect("AddJobExamSet.aspx?id=" + id);//跳转到编辑页面  
        }

    }

    //给gvExemOptionsSetting加鼠标经过效果和鼠标离开效果
    protected void gvExemOptionsSetting_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {

            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'"); //移到行上的颜色
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c"); //离开后显示的颜色

        }
    }


    protected void btnAdd_Click(object sender, EventArgs e)
    {
        this.Response.Redirect("AddJobExamSet.aspx", true);
    }
    protected void ddlSubject_SelectedIndexChanged(object sender, EventArgs e)
    {
        ViewState["dex"] = 1;
        BindData();
    }
}

/*
 * Lists candidates' job interview results for administrators, filtered and paged one page at a
 * time by the data layer. Page_Load checks the viewing right, fills the exam dropdown with job
 * sets in state 1 on the first load, and binds the first page. Searches and pager clicks rebind
 * through BindData using whatever the filter controls hold. Row binding turns the numeric result
 * in the fifth column into coloured passed or not passed text.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using LMS.BFL;
using SMART.Web.Tool;

public partial class Exam_AdminLockUserMark : LMS.PageBase
{
    /// <summary>
    /// One-based page number sent to the query; as an instance field it starts at 1 on every
    /// request, so a search always shows the first page and only the pager handler changes it
    /// before binding.
    /// </summary>
    int pageIndex = 1;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Users without the AdminLockUserMarkSEE right are sent to the no-right page.
        if (!CheckRight("AdminLockUserMarkSEE"))
        {
            Response.Redirect("~/Err_NoRight.aspx");
        }  
        if (!IsPostBack)
        {



            DataSet ds = JobInterviewSetBFL.Instance.GetJobInterviewSetDS("State=1");
            this.ddlExam.DataSource = ds;
            this.ddlExam.DataValueField = "JobID";
            this.ddlExam.DataTextField = "JobName";
            this.ddlExam.DataBind();
                             
            BindData();
        }
    }
    void BindData()
    { 
        int rowCount;
        int totalPageCount;
        int pageSize=10;
        // The query pages on the server: it takes the filters plus pageSize and pageIndex and
        // reports the total matching rows through rowCount, which drives the pager's count.
        DataSet ds = JobInterviewSetBFL.Instance.AdminSelectJobIDMark(ProcessSqlStr(this.txtPostName.Text.ToString().Trim()).Trim(), ddlExam.SelectedValue, ddlPass.SelectedValue, ProcessSqlStr(this.txtName.Text.ToString().Trim()).Trim(), txtExamTimeStart.Value, txtExamTimeEnd.Value, pageSize, this.pageIndex, out rowCount, out totalPageCount);
        this.myAspNetPager.RecordCount = rowCount;
        myAspNetPager.PageSize = pageSize;
        this.myAspNetPager.CurrentPageIndex = this.pageIndex;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";

        // The grid shows the second table of the returned set.
        gvAchievement.DataSource = ds.Tables[1];
        gvAchievement.DataBind();
    }

    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        this.pageIndex = e.NewPageIndex;
        BindData();
    }
  
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Dates are only compared when both are filled; with either one empty the search runs with
        // the range as entered, and a start later than the end shows the message and leaves the
        // grid unchanged.
        if (txtExamTimeStart.Value != "" && txtExamTimeEnd.Value != "")
        {
            if (Convert.ToDateTime(txtExamTimeStart.Value) > Convert.ToDateTime(txtExamTimeEnd.Value))
            {
                js.MessageBox(this, "开始时间不能大于结束时间！");
              
            }
            else
            {
                BindData();
            }
        }
        else
        { 
            BindData();
        }
        
    }
    protected void gvAchievement_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            //当鼠标停留时更改背景色
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            //当鼠标移开时还原背景色
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            //绑定裁决结果

            switch (e.Row.Cells[4].Text.Trim())
            {
                // Cell 4 holds the result code: "1" becomes passed in green, "2" becomes not
                // passed in maroon, and any other value is left as bound.
                case "1": e.Row.Cells[4].Text = "已通过"; e.Row.Cells[4].ForeColor = System.Drawing.Color.Green; break;
                case "2": e.Row.Cells[4].Text = "未通过"; e.Row.Cells[4].ForeColor = System.Drawing.Color.Maroon; break;
                default: break;
            }
          
        }
    }
}

/*
 * Lists the current user's course records from ApplyCourseBFL.SelectUserMarkElective in a grid of
 * ten rows per page. Each bind reloads the whole table, gives PagedDataSource the slice for
 * pageIndex, and gives the pager the total row count.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using LMS.Model;
using LMS;

public partial class Course_MyCourse : LMS.PageBase
{
    //分页对象
    private int pageIndex = 1;
    /// <summary>
    /// pageIndex is 1 on every fresh request, so the first page shows until the pager raises
    /// PageChanging.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.BindData();
        }
    }
    //分页事件
    protected void AspNetPager1_PageChanging(Object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // The pager's index is 1-based, and BindData subtracts 1 for the 0-based PagedDataSource;
        // page 3 shows rows 20 to 29.
        this.pageIndex = e.NewPageIndex;
        this.BindData(); //重新绑定
    }
    //绑定数据
    private void BindData()
    {
        DataTable dt = ApplyCourseBFL.Instance.SelectUserMarkElective(this.SysAccess.UserId);
        PagedDataSource pds = new PagedDataSource();
        pds.DataSource = dt.DefaultView;
        pds.AllowPaging = true;
        pds.PageSize = 10;
        pds.CurrentPageIndex = pageIndex - 1;
        gvCourse.DataSource = pds;
        gvCourse.DataBind();

        this.myAspNetPager.PageSize = 10;
        this.myAspNetPager.CurrentPageIndex = pageIndex;
        this.myAspNetPager.RecordCount = dt.Rows.Count;
        myAspNetPager.CustomInfoHTML = "共 " + "<font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
    }
}

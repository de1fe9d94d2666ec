/*
 * Lists a user's plans for a post in a grid, five per page, with each plan's type name joined in.
 * Plans whose name appears in the done-plan set are shown green with a pass image. Page_Load reads
 * postID and userID on every request. BindData runs on the first load and again whenever the pager
 * changes page.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using LMS.BFL;
using LMS.Model;

public partial class Repoort_PersonalPlan : System.Web.UI.Page
{
    /// <summary>
    /// One-based, like the pager. It resets to 1 each request, and the pager handler sets it before
    /// rebinding.
    /// </summary>
    private int pageIndex = 1;
    private string postID;
    private string userID;

    protected void Page_Load(object sender, EventArgs e)
    {
        this.postID = Request.QueryString["postID"];
        this.userID = Request.QueryString["userID"];

        if (!IsPostBack)
        {
            BindData();
        }
    }

    public void BindData()
    {
        // If either query value is missing, nothing is bound and the grid stays empty.
        if (string.IsNullOrEmpty(this.postID) || string.IsNullOrEmpty(this.userID)) return;

        DataTable dt = PlanBFL.Instance.GetPlanOfUser(this.userID,this.postID).Tables[0];
         IList<PlanType> types = PlanTypeBFL.Instance.GetPlanTypeList(string.Empty);
         // This is an inner join, so a plan row whose TypeID matches no plan type is left out of
         // the list.
         var list = (from c in dt.AsEnumerable()
                     join p in types
                     on c.Field<int>("TypeID") equals p.TypeID
                     select new
                     {
                         PlanID = c.Field<int>("PlanID"),
                         PlanName = c.Field<string>("PlanName"),
                         PlanTypeName = p.Name,
                         Desc = c.Field<string>("Descrip"),
                         BeginTime = c.Field<DateTime>("BeginTime"),
                         EndTime = c.Field<DateTime>("EndTime")
                     }).ToList();
         DataSet ds = PlanBFL.Instance.GetDonePlan(userID, postID);
         // Stored here so gvTrainingPlan_RowDataBound, which fires during DataBind below, can read
         // it; it must be set before the grid binds.
         ViewState["PassDS"] = ds;
         // The grid is zero-based, so pager page 2 becomes grid index 1, showing rows 6 to 10.
         gvTrainingPlan.PageIndex = this.pageIndex - 1;
         myAspNetPager.PageSize = 5;
         // The count comes from the raw table, not the joined list.
         myAspNetPager.RecordCount = dt.Rows.Count;
         myAspNetPager.CurrentPageIndex = this.pageIndex;
         myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
         gvTrainingPlan.PageSize = 5;
         gvTrainingPlan.DataSource = list;
         gvTrainingPlan.DataBind();
    }

    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        gvTrainingPlan.PageIndex = e.NewPageIndex - 1;
        pageIndex = e.NewPageIndex;
        this.BindData();
    }

    protected void gvTrainingPlan_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            Label lblName = (Label)e.Row.FindControl("lblName");
            Image imgname = (Image)e.Row.FindControl("ImageName");
            if (ViewState["PassDS"] != null)
            {
                DataSet ds = (DataSet)ViewState["PassDS"];
                foreach (DataRow drDone in ds.Tables[0].Rows)
                {
                    // Plans are matched by name text, not by ID, so a done plan marks every listed
                    // plan with the same name.
                    if (drDone["PlanName"].ToString() == lblName.Text) // 比较是否有相同计划，如果有则变绿
                    {
                        lblName.ForeColor = System.Drawing.Color.Green;
                        imgname.ImageUrl = "../Images/ok.gif";
                        imgname.ToolTip = "通过";
                    }
                }
            }
        }
    }
}

/*
 * Shows the current user's courses under one license chosen in ddlAble, and turns the score and
 * pass-status columns into labels and colors. The first request fills ddlAble from GetLicenseDS
 * and then binds, so BindData finds a selected license value. Paging keeps two indexes in step.
 * ViewState["dex1"] holds the zero-based grid page across postbacks. pagaIndex holds the one-based
 * pager page for the current request only.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using LMS.BFL;
using System.Data.SqlClient;
public partial class Exam_AllUserAbleMarkLFRM : LMS.PageBase
{
    /// <summary>
    /// This is an instance field, so it is 1 again on every request unless
    /// AspNetPager1_PageChanging sets it before BindData runs.
    /// </summary>
    private int pagaIndex = 1;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.ViewState["dex1"] = 0;
            // The string is passed to GetLicenseDS as a condition on the deleted column.
            DataSet ds = AchievementBFL.Instance.GetLicenseDS(" deleted=0");
            ddlAble.DataSource = ds;
            ddlAble.DataValueField = "ID";
            ddlAble.DataTextField = "Name";
            ddlAble.DataBind();
            BindData();
        }

    }

    private void BindData()
    {
        DataSet ds = AchievementBFL.Instance.GetCourseInLicense(SysAccess.UserId, int.Parse(ddlAble.SelectedValue), SysAccess.Position);
        // PageIndex is set before DataBind, so the grid pages through the whole result set that
        // RecordCount counts.
        gvAchievement.PageIndex = int.Parse(this.ViewState["dex1"].ToString());
        myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        myAspNetPager.CurrentPageIndex = pagaIndex;
        gvAchievement.DataSource = ds;
        gvAchievement.DataBind();
    }

    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // Pager pages are one-based and grid pages are zero-based. Choosing pager page 3 stores 2
        // in dex1 and 3 in pagaIndex.
        this.ViewState["dex1"] = e.NewPageIndex - 1;
        pagaIndex = e.NewPageIndex;
        BindData();
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        this.ViewState["dex1"] = 0;
        BindData();
    }
    protected void gvAchievement_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            // An empty bound cell renders as "&nbsp;", and this is how a missing score is detected
            // here.
            if (e.Row.Cells[3].Text.Trim() == "&nbsp;")
            {
                e.Row.Cells[3].Text = "未考试";
            }
            else if (e.Row.Cells[3].Text.Trim() == "-1")
            {
                e.Row.Cells[3].Text = "0";
            }
            // After the mapping above, the cell holds either the not-examined label or a number. A
            // score of 60 or more turns green, so "-1" becomes "0" and stays uncolored.
            if (e.Row.Cells[3].Text != "未考试")
            {
                if (int.Parse(e.Row.Cells[3].Text.Trim()) >= 60)
                {
                    e.Row.Cells[3].ForeColor = Color.Green;
                    e.Row.Cells[3].Font.Bold = false;
                }
            }

            if (e.Row.Cells[4].Text.Trim() == "&nbsp;")
            {
                e.Row.Cells[4].Text = "未考试";
                return;
            }
            // Status "1" and "2" get labels and colors, and any other value is left as bound.
            switch (e.Row.Cells[4].Text.Trim())
            {
                case "1":
                    e.Row.Cells[4].Text = "已通过";
                    e.Row.Cells[4].ForeColor = Color.Green;
                    break;
                case "2":
                    e.Row.Cells[4].Text = "未通过";
                    e.Row.Cells[4].ForeColor = Color.Maroon;
                    break;
            }
         
        }
    }
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("UserMarkInToLFRM.aspx");
    }
}

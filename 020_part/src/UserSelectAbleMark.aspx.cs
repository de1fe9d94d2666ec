/*
 * Lists the users tied to the licence picked in a drop-down, with each user's exam time, mark and
 * pass result, paged by an AspNetPager. Page_Load fills the licence list once, then BindData binds
 * the grid; the pager and the drop-down set ViewState["dex1"] and call BindData again. As each row
 * binds, RowDataBound looks up that user's exam record for the licence and swaps the user ID cell
 * for the name from the authority service.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LMS.BFL;

using LMS.Model;
using SMART_Authority.Model;

using System.Transactions;

public partial class Exam_UserSelectAbleMark : LMS.PageBase
{
    private AuthorityServiceClient client = new AuthorityServiceClient();
    /// <summary>
    /// A new page object serves each request, so this is 1 unless the PageChanging handler set it
    /// before calling BindData.
    /// </summary>
    private int pagaIndex = 1;

    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {
            // Zero-based grid page index, kept across postbacks for BindData.
            ViewState["dex1"] = 0;
            DataSet license = AchievementBFL.Instance.GetLicenseDS(" deleted=0");
            ddlAble.DataSource = license;
            ddlAble.DataValueField = "ID";
            ddlAble.DataTextField = "Name";
            ddlAble.DataBind();
            BindData();
        }
    }

    //绑定数据
    private void BindData()
    {
        // Column 7 is shown during binding so its cells get the licence ID that RowDataBound
        // reads, then hidden so it does not render.
        gvAchievement.Columns[7].Visible = true;
        DataTable dt = AchievementBFL.Instance.GetUserIDbyLicenseID(int.Parse(ddlAble.SelectedValue));

        // dex1 is zero-based and the pager one-based: pager page 3 gives dex1 = 2.
        gvAchievement.PageIndex = int.Parse(ViewState["dex1"].ToString());
        myAspNetPager.RecordCount = dt.Rows.Count;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        myAspNetPager.CurrentPageIndex = pagaIndex;

        gvAchievement.DataSource = dt;
        gvAchievement.DataBind();
        gvAchievement.Columns[7].Visible = false;
    }

    //翻页
    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // Setting both indexes before rebinding keeps the grid and the pager on the same page.
        ViewState["dex1"] = e.NewPageIndex - 1;
        pagaIndex = e.NewPageIndex;
        BindData();

    }

    //查询
    protected void btnSearch_Click(object sender, EventArgs e)
    {


    }

    protected void gvAchievement_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            //鼠标效果
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");


            Label lblTime = (Label)e.Row.FindControl("lblTime");
            Label lblMark = (Label)e.Row.FindControl("lblMark");
            Label lblPass = (Label)e.Row.FindControl("lblPass");

            // Cells[1] holds the user ID and Cells[7] the licence ID, so the exam lookup runs only
            // when both are non-blank; "&nbsp;" is what an empty bound cell renders as.
            if (e.Row.Cells[1].Text.Replace("&nbsp;", "").Trim() != "" && e.Row.Cells[7].Text.Replace("&nbsp;", "").Trim() != "")
            {
                // Only the first returned row is used.
                DataSet ds = AchievementBFL.Instance.SelectExamMarkAble(e.Row.Cells[1].Text, int.Parse(e.Row.Cells[7].Text), 3);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    lblTime.Text = ds.Tables[0].Rows[0]["ExamTime"].ToString();
                    lblMark.Text = ds.Tables[0].Rows[0]["ExamMark"].ToString();
                    lblPass.Text = ds.Tables[0].Rows[0]["IsPass"].ToString();
                    // A stored mark of -1 is shown as 0.
                    if (lblMark.Text == "-1")
                    {
                        lblMark.Text = "0";
                    }
                    // Any IsPass value other than "1" shows as not passed.
                    if (lblPass.Text == "1")
                    {
                        lblPass.Text = "通过";
                    }
                    else
                    {
                        lblPass.Text = "未通过";
                    }
                }
                else
                { 
                    // With no exam row, placeholder text is shown.
                    lblTime.Text = "未考试";
                    lblMark.Text = "无";
                    lblPass.Text = "未通过";
                }
            }
            if (e.Row.Cells[1].Text != "")
            {
                // If the returned user is null, reading UserCName throws and the catch keeps the
                // ID; errors from GetUserById itself are outside the try.
                User user = client.GetUserById(e.Row.Cells[1].Text.Trim());
                try
                {
                    e.Row.Cells[1].Text = user.UserCName;
                }
                catch
                {
                    e.Row.Cells[1].Text = e.Row.Cells[1].Text;
                }
            }

        }
    }
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("MarkInToLFRM.aspx");
    }
    protected void ddlAble_SelectedIndexChanged(object sender, EventArgs e)
    {
        // A new licence starts back on the first page.
        ViewState["dex1"] = 0;
        BindData();
    }
    
}

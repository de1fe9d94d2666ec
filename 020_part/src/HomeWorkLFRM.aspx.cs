/*
 * Lists users' submissions for one homework of a chosen training plan, with an optional start-date
 * filter, their read status and a link to open each one. The plan list is filled on first load,
 * and picking a plan fills the homework list. A search or a pager change reloads the grid. The
 * grid's zero-based page index is kept in ViewState["dex"] across postbacks, while the pager's
 * one-based index is held in a field that is reset on every request.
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
using SMART.Web.Tool;
using System.Drawing;
using Wuqi.Webdiyer;

public partial class Exam_HomeWorkLFRM : LMS.PageBase
{
    AuthorityServiceClient client = new AuthorityServiceClient();
    /// <summary>
    /// Starts at 1 on every request and is only changed by the pager event before it calls
    /// BindDate, so a search always puts the pager on page 1.
    /// </summary>
    int pageIndex = 1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!CheckRight("HomeWorkMessageSEE"))
        {
            Response.Redirect("~/Err_NoRight.aspx");
        }
        if (!IsPostBack)
        {
            this.ViewState["dex"] = 0;

            DataSet ds = HomeWorkSetBFL.Instance.GetPlanDS(" deleted=0");
            this.ddlExamType.DataSource = ds;
            this.ddlExamType.DataValueField = "PlanID";
            this.ddlExamType.DataTextField = "PlanName";
            this.ddlExamType.DataBind();

            myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";

            // Binding null shows an empty grid until a search is made.
            this.gvExam.DataSource = null;        
            this.gvExam.DataBind();
        }
    }

    private void BindDate()
    {
        // The value "0" means nothing is chosen in either list, matching the leading item added to
        // the homework list.
        if (ddlExamType.SelectedValue == "0")
        {
            js.MessageBox(this, "请选择培训计划！");
            return;
        }

        if (ddlSubject.SelectedValue == "0")
        {
            js.MessageBox(this, "请选择作业！");
            return;
        }

        string time = "";
        if (txtStartTime.Value != "")
        {
            // The date is turned into yyyy-MM-dd form before the lookup; text that DateTime.Parse
            // cannot read throws FormatException.
            time = DateTime.Parse(txtStartTime.Value).ToString("yyyy-MM-dd");
        }

       

        DataSet ds = HomeWorkSetBFL.Instance.GetAbleExemUser(int.Parse(ddlSubject.SelectedValue), time);
        // The full result is bound each time: the grid's PageIndex comes from ViewState, and the
        // pager's RecordCount is the total row count.
        this.gvExam.PageIndex = int.Parse(ViewState["dex"].ToString());

        myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
        myAspNetPager.CurrentPageIndex = pageIndex;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";

        this.gvExam.DataSource = ds;
        this.gvExam.DataBind();
    }

    protected void AspNetPager1_PageChanging(Object src, PageChangingEventArgs e)
    {
        // Example: moving to pager page 3 stores grid index 2 and pager index 3.
        ViewState["dex"] = e.NewPageIndex - 1;
        pageIndex = e.NewPageIndex;
        BindDate();

    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        ViewState["dex"] = 0;
        BindDate();
    }

    protected void gvExam_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            if (e.Row.Cells[0].Text != "")
            {
                // Cell 0 holds a user ID that is replaced by the user's name; when the service
                // returns no user, the catch keeps the ID.
                SMART_Authority.Model.User u = client.GetUserById(e.Row.Cells[0].Text.Trim());
                try
                {
                    e.Row.Cells[0].Text = u.UserCName;
                }
                catch
                {
                    e.Row.Cells[0].Text = e.Row.Cells[0].Text;
                }
            }


            Label lblName = (Label)e.Row.FindControl("lblName");
            LinkButton btnLock = (LinkButton)e.Row.FindControl("ibtnLock");

            // Every row shows the homework name from the current selection in the homework list.
            lblName.Text = ddlSubject.SelectedItem.ToString();
            // A status of "1" reads as read and disables the row's link button; anything else
            // reads as unread, in red.
            if (e.Row.Cells[3].Text == "1")
            {
                e.Row.Cells[3].Text = "已阅";
                btnLock.Enabled = false;
            }
            else
            {
                e.Row.Cells[3].Text = "未阅";
                e.Row.Cells[3].ForeColor = Color.Red;
            }
        }
       
    }

    protected void gvExam_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string key = string.Empty;
        string key1 = string.Empty;
        string key2 = string.Empty;
        string key3 = string.Empty;
        // The four data key values of the clicked row are passed on as UserID, Examid, ExamTime
        // and ExamMark, in the order the grid's DataKeyNames lists them. Any failure while reading
        // them leaves key empty, so the empty-list message is shown.
        try
        {
            Control ctl = e.CommandSource as Control;
            GridViewRow gvrow = ctl.NamingContainer as GridViewRow;
            int rowIndex = gvrow.RowIndex;//行索引
            key = this.gvExam.DataKeys[rowIndex].Values[0].ToString();
            key1 = gvExam.DataKeys[rowIndex].Values[1].ToString();
            key2 = gvExam.DataKeys[rowIndex].Values[2].ToString();
             key3 = gvExam.DataKeys[rowIndex].Values[3].ToString();
        }
        catch
        {
        }
        if (string.IsNullOrEmpty(key))
        {
            js.MessageBox(this, "列表中没有数据！");
            return;
        }

        if (e.CommandName.ToLower().Equals("lock"))
        {
            Response.Redirect("HomeWorkMessageLFRM.aspx?UserID=" + key + "&Examid=" + key1 + "&ExamTime=" + key2 +"&ExamMark=" + key3);
        }
    
    }
    protected void ddlExamType_SelectedIndexChanged1(object sender, EventArgs e)
    {
        // Choosing the "0" plan leaves the homework list as it is.
        if (ddlExamType.SelectedValue != "0")
        {
            DataSet ds = HomeWorkSetBFL.Instance.GetHomeExem(int.Parse(ddlExamType.SelectedValue));

            this.ddlSubject.Items.Clear();
            this.ddlSubject.Items.Add(new ListItem("请选择", "0"));   
            this.ddlSubject.DataSource = ds;
            this.ddlSubject.DataValueField = "HomeWorkID";
            this.ddlSubject.DataTextField = "HomeWorkName";
            this.ddlSubject.DataBind();
        }
    }
}

/*
 * Serves a paged list of surveys, ten per page, leaving out those in state 2, with per-row
 * commands. Each row's state sets the label shown and which of enable, delete, edit and view are
 * active. Commands that leave the page store the current page in Session["page"], and Page_Load
 * restores it on return. Enable sets state 1 only when the survey has questions, and delete sets
 * state 2, which hides the survey from the list. Edit passes the current state to SurveyAdd.aspx
 * as "num".
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LMS.BFL;

public partial class Survey_SurveyManagement : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!CheckRight("SurveyManagementSEE"))
            Response.Redirect("~/Err_NoRight.aspx");
         
        if (!IsPostBack)
        {
            // Restores the page saved by a row command, then resets Session["page"] to 1 so that
            // later fresh visits start at the first page.
            if (Session["page"] != null)
                ViewState["page"] = Session["page"];
            else
                ViewState["page"] = 1;
            BindData();
            Session["page"] = 1;
        }
    }
    private void BindData()
    {
        int count, pageCount;
        int pageSize = 10;
        // The "State<>2" fragment keeps deleted surveys out of the list and out of the record
        // count.
        DataTable dt = SurveyBFL.Instance.GetSurveyArray(" and State<>2 ", pageSize, int.Parse(ViewState["page"].ToString()), out count, out pageCount);
        gvSyrvey.DataSource = dt;
        gvSyrvey.DataBind();
        myAspNetPager.RecordCount = count;
        myAspNetPager.PageSize = pageSize;
        gvSyrvey.PageIndex = int.Parse(ViewState["page"].ToString()) - 1;
        myAspNetPager.CurrentPageIndex = int.Parse(ViewState["page"].ToString());
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        ViewState["page"] = int.Parse(ViewState["page"].ToString());
    }
    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        ViewState["page"] = e.NewPageIndex;
        BindData();
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        Response.Redirect("SurveyAdd.aspx");

    }
    protected void gvSyrvey_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            LinkButton lbtnEnable = (LinkButton)e.Row.FindControl("ibtnEnable");
            LinkButton lbtnRevocation = (LinkButton)e.Row.FindControl("ibtnRevocation");
            LinkButton lbtnEdit = (LinkButton)e.Row.FindControl("ibtnEdit");
            LinkButton lbtnview = (LinkButton)e.Row.FindControl("ibtnview");
            lbtnEnable.Attributes.Add("onclick", "return confirm('确认要启用吗?')");
            lbtnRevocation.Attributes.Add("onclick", "return confirm('确认要删除吗?')");
            // State 0 allows enable, delete and edit but not view. State 1 turns off enable and
            // turns on delete and view, leaving edit as the markup sets it. State 2 turns off
            // every action except view.
            if (e.Row.Cells[2].Text == "0")
            {
                e.Row.Cells[2].Text = "停用";
                lbtnEnable.Enabled = true;
                lbtnRevocation.Enabled = true;
                lbtnEdit.Enabled = true;
                lbtnview.Enabled = false;
            }
            else if (e.Row.Cells[2].Text == "1")
            {
                e.Row.Cells[2].Text = "可用";
                lbtnEnable.Enabled = false;
                lbtnRevocation.Enabled = true;
                lbtnview.Enabled = true;
            }
            else if (e.Row.Cells[2].Text == "2")
            {
                e.Row.Cells[3].Text = "已删除";
                lbtnEnable.Enabled = false;
                lbtnRevocation.Enabled = false;
                lbtnEdit.Enabled = false;
                lbtnview.Enabled = true;
            }
        }
    }
    /// <summary>
    /// The survey key comes from DataKeys for the clicked row; each command compares CommandName
    /// case-insensitively.
    /// </summary>
    protected void gvSyrvey_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string id = string.Empty;
        Control ctrl = e.CommandSource as Control;
        GridViewRow gridViewRow = ctrl.NamingContainer as GridViewRow;
        int rowIndex = gridViewRow.RowIndex;
        id = gvSyrvey.DataKeys[rowIndex].Value.ToString();
        if (e.CommandName.ToLower().Equals("selects"))
        {
            Session["page"] = ViewState["page"];
            Response.Redirect("SurveyUsera.aspx?id=" + id);
        }
        if (e.CommandName.ToLower().Equals("views"))
        {
            Session["page"] = ViewState["page"];
            Response.Redirect("SurveyInfo.aspx?id=" + int.Parse(id));
        }
        if (e.CommandName.ToLower().Equals("enable"))
        {
            // Enabling requires at least one question, the same rule that SurveyAdd's enable
            // button applies.
            DataTable dt = SurveySubjectBFL.Instance.GetSurveySubjectDS(" SurveyID=" + int.Parse(id)).Tables[0];
            if (dt.Rows.Count < 1)
            {
                Js.InfoArtMsg(this, "该调查还没有添加提问！");
                return;
            }
            try
            {
                SurveyBFL.Instance.UpdateState(int.Parse(id), 1);
                Js.InfoArtMsg(this, "启用成功！");
                BindData();
               
            }
            catch
            {
                Js.InfoArtMsg(this, "启用失败！");
            }
        }
        if (e.CommandName.ToLower().Equals("edits"))
        {
            Session["page"] = ViewState["page"];
            // The survey's State is passed as num, and num=1 makes SurveyAdd lock the theme and
            // refuse question changes.
            DataTable dt = SurveyBFL.Instance.GetSurveyDS(" ID=" + int.Parse(id) + " ").Tables[0];
            string state = dt.Rows[0]["State"].ToString();
            Response.Redirect("SurveyAdd.aspx?id=" + int.Parse(id) + "&" + "num=" + state);
        }
        if (e.CommandName.ToLower().Equals("revocation"))
        {
            try
            {
                // Deletion only sets state 2, so the row stays in the database but drops out of
                // this list on the rebind.
                SurveyBFL.Instance.UpdateState(int.Parse(id), 2);
                Js.InfoArtMsg(this, "撤销成功！");
                BindData();
            }
            catch
            {
                Js.InfoArtMsg(this, "撤销失败！"); 
            }
        }
    }
}

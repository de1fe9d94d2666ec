/*
 * Lists the surveys that are enabled and not yet expired, ten per page, with each publisher's
 * display name. It lets the current user open a survey or view its answers. BindData fetches one
 * page of surveys, joins them with users from the authority service, and binds gvSyrvey and the
 * pager. The page number lives in ViewState during postbacks and is copied to Session before
 * navigating away, so Page_Load can restore it on return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using LMS.BFL;
using SMART.Web.Tool;
using System.Collections;
using Wuqi.Webdiyer;

public partial class Survey_SurveyAnswers : LMS.PageBase
{
     /// <summary>
     /// One service client per page instance, used by BindData to fetch users for the
     /// publisher-name join.
     /// </summary>
     AuthorityServiceClient client = new AuthorityServiceClient();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Restores the page number saved by gvSyrvey_RowCommand before it redirected; a first
            // visit starts at page 1.
            if (Session["page"] != null)
            {
                ViewState["page"] = Session["page"];
            }
            else
            {
                ViewState["page"] = 1;
            }
            BindData();
        }
    }

    #region 绑定数据
    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData()
    {
        int count, pageCount;
        int pagesize = 10;
        string conStr = "";
        // Keeps only State 1 surveys whose Maturity is later than the server's current time, which
        // is written into the literal in DateTime's default string form.
        conStr += " and State=1 and Maturity > '" + DateTime.Now + "'";
        // count and pageCount come back as out parameters; count feeds the pager's record total.
        DataTable dt = SurveyBFL.Instance.GetSurveyArray(conStr, pagesize, int.Parse(ViewState["page"].ToString()), out count, out pageCount);
        IList<SMART_Authority.Model.User> user = client.GetUserByCon("", "", "");
        // Inner join on Publisher and user ID: a survey whose publisher has no matching user is
        // left out of the grid, while the pager still counts it.
        var list = from Ba in dt.AsEnumerable()
                   join Ka in user on Ba.Field<string>("Publisher") equals Ka.ID
                   select new
                   {
                       Publisher1 = Ba.Field<string>("Publisher"),
                       ID = Ba.Field<int>("ID"),
                       Theme = Ba.Field<string>("Theme"),
                       PublisherName1 = Ka.UserCName,
                       Published = Ba.Field<DateTime>("Published"),
                       Maturity = Ba.Field<DateTime>("Maturity"),
                       State = Ba.Field<int>("State")
                   };

        gvSyrvey.DataSource = list.ToList();
        gvSyrvey.DataBind();
        myAspNetPager.RecordCount = count;
        myAspNetPager.PageSize = pagesize;
        // The page number is one-based for the pager and zero-based for the grid, so page 3 gives
        // grid index 2 and pager index 3.
        gvSyrvey.PageIndex = int.Parse(ViewState["page"].ToString()) - 1;
        myAspNetPager.CurrentPageIndex = int.Parse(ViewState["page"].ToString());
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        ViewState["page"] = int.Parse(ViewState["page"].ToString());
    }
    #endregion
    /// <summary>
    /// The pager reports the new one-based page, which is stored before the grid is rebound.
    /// </summary>
    protected void AspNetPager1_PageChanging(object src, PageChangingEventArgs e)
    {
        ViewState["page"] = e.NewPageIndex; 
        BindData(); 
    }

    #region Gridview绑定数据
    /// <summary>
    /// Gridview绑定数据
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvSyrvey_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            string id = gvSyrvey.DataKeys[e.Row.RowIndex].Value.ToString();
            // One query per grid row: any answer row of the current user for this survey disables
            // the edit link in this list.
            DataTable dt = SurveyAnswersBFL.Instance.GetSurveyAnswersDS("SurveyID=" + int.Parse(id) + " and userid='"+base.SysAccess.UserId+"'").Tables[0];
            LinkButton ibtn = (LinkButton)e.Row.FindControl("ibtnEdit");

            if (dt.Rows.Count > 0)
            {
                ibtn.Enabled = false;
            }
            // Column 4 holds State as text; 0, 1 and 2 become the disabled, available and deleted
            // labels, and other values stay as they are.
            if (e.Row.Cells[4].Text == "0")
            {
                e.Row.Cells[4].Text = "停用";
            }
            else if (e.Row.Cells[4].Text == "1")
            {
                e.Row.Cells[4].Text = "可用";
            }
            else if (e.Row.Cells[4].Text == "2")
            {
                e.Row.Cells[4].Text = "已删除";
            }

        }
    }
    #endregion

    //查看
    protected void gvSyrvey_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string ID = string.Empty;
        Control ctl = e.CommandSource as Control;
        // The row is found through the naming container of the clicked control, because DataKeys
        // is indexed by row index.
        GridViewRow gvr = ctl.NamingContainer as GridViewRow;
        int rowIndex = gvr.RowIndex;
        ID = gvSyrvey.DataKeys[rowIndex].Value.ToString();

        //修改
        if (e.CommandName.ToLower().Equals("views"))
        {
            // Saves the current page in Session so Page_Load restores it when the user comes back.
            Session["page"] = ViewState["page"];
            Response.Redirect("SurveyEdits.aspx?id=" + int.Parse(ID));
        }
        //查看回答
        if (e.CommandName.ToLower().Equals("answers"))
        {
            Session["page"] = ViewState["page"];
            Response.Redirect("SurveyAnswersInfo.aspx?id=" + int.Parse(ID));
        }
    }
}

/*
 * Lists announcements filtered by a name search, with paging, multi-row delete and links to the
 * add/edit page. The search text lives in ViewState["info"] and the 1-based page number in
 * ViewState["dex"]. Both are seeded from the query string on first load, so coming back from the
 * edit page restores the earlier view. BindData reads these two values, loads the whole filtered
 * list and lets the GridView show the requested page, while ViewState["page"] keeps the pager's
 * page for the outgoing links. Handlers that change the filter or page update ViewState first and
 * then call BindData.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LMS;
using LMS.BFL;
using SMART.Web.Tool;
using LMS.Model;
using System.Collections.Generic;

public partial class SysManage_AfficheLFRM : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect with a single argument ends the request, so a user without the
        // AfficheSEE right never reaches the binding code below.
        if (!CheckRight("AfficheSEE"))
            Response.Redirect("~/Err_NoRight.aspx");
        // The client-side CheckSelect result decides whether the delete postback is sent at all.
        btnDel.Attributes.Add("onclick", "return CheckSelect();");

        if (!IsPostBack)
        {
            
            if (Request.QueryString["info"] == null)
            {
                ViewState["info"] = "";

            }
            else
            {
                ViewState["info"] = Request.QueryString["info"];
                // The text box shows the decoded form, while ViewState keeps the value exactly as
                // it came in the query string.
                txtinfo.Value = Server.HtmlDecode(ViewState["info"].ToString());
            }
            if (Request.QueryString["page"] == null)
            {
                ViewState["dex"] = 1;
            }
            else
            {
                
                ViewState["dex"] = Request.QueryString["page"];
            }
            BindData();
        }
    }
    //数据绑定
    private void BindData()
    {
        IList<Affiche> aList = LMS.BFL.AfficheBFL.Instance.GetAfficheFindName(ViewState["info"].ToString());
        // The pager counts pages from 1 and the GridView from 0, so page=3 in the query string
        // becomes grid index 2 and pager index 3.
        gvAffiche.PageIndex = int.Parse(ViewState["dex"].ToString()) - 1;
        myAspNetPager.RecordCount = aList.Count;
        myAspNetPager.CurrentPageIndex = int.Parse(ViewState["dex"].ToString());
        ViewState["page"] = myAspNetPager.CurrentPageIndex;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        gvAffiche.DataSource = aList;
        gvAffiche.DataBind();
    }
    //分页
    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        ViewState["dex"] = e.NewPageIndex;
        BindData();
    }
    //新增
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        string NAME = ViewState["info"].ToString();
        Response.Redirect("AfficheAddEFRM.aspx?info=" + Server.HtmlEncode(NAME) + "&dex=" + Server.HtmlEncode(ViewState["dex"].ToString()) + "&page=" + ViewState["page"]);
    }
    //删除

    protected void btnDel_Click(object sender, EventArgs e)
    {
        try
        {
            foreach (GridViewRow row in gvAffiche.Rows)
            {

                CheckBox chkBox = (CheckBox)row.FindControl("chkSel");

                // Only checked data rows are deleted, each by the key stored in DataKeys at the
                // row's index. Any exception stops the loop and shows the failure message, and
                // rows deleted before it are not restored here.
                if (chkBox.Checked && row.RowType == DataControlRowType.DataRow)
                {
                    AfficheBFL.Instance.DeleteAffiche(int.Parse(gvAffiche.DataKeys[row.RowIndex].Value.ToString()));
                }
            }
            Js.InfoArtMsg(this, "删除成功!","succeed");
            BindData();
        }
        catch
        {
            Js.InfoArtMsg(this,"删除失败!");
        }
    }
    //编辑
    protected void gvAffiche_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string ID = string.Empty;
        Control control = e.CommandSource as Control;
        // The clicked control's NamingContainer is its GridViewRow, whose index selects the
        // matching entry in DataKeys.
        GridViewRow row = control.NamingContainer as GridViewRow;
        int rowindex = row.RowIndex;
        ID = gvAffiche.DataKeys[rowindex].Value.ToString();
        if (e.CommandName.ToLower().Equals("edit"))
        {
            string NAME = ViewState["info"].ToString();
            Response.Redirect("AfficheAddEFRM.aspx?Id=" + ID + "&info=" + Server.HtmlEncode(NAME) + "&page=" + ViewState["page"]);
        }
    }
    protected void gvAffiche_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {

            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c;");
        }
    }
    protected void btncha_Click(object sender, EventArgs e)
    {
        Response.Redirect("AfficheIndex.aspx");
    }

    //查询
    protected void btnOK_Click(object sender, EventArgs e)
    {
        string inn = Common.ReplaceBadChar(txtinfo.Value.Trim());
        ViewState["info"] = inn;
       // A new search always starts again from page 1, whatever page was shown before.
       ViewState["dex"] = 1;
        BindData();
    }
}

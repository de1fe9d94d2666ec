/*
 * Lists announcements that match a search text and pages them with an AspNetPager over a
 * PagedDataSource bound to the dlone DataList. The search text and the page number live in
 * ViewState under "info" and "page". They start from the query string and change through the
 * search button or the pager, and each change runs BindData again. Clicking an item carries the
 * id, search text and page on to AfficheInfo.aspx.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SMART.Web.Tool;
using LMS.BFL;
using System.Collections.Generic;
using LMS.Model;
using Wuqi.Webdiyer;

public partial class SysManage_AfficheSelect :  System.Web.UI.Page
{
  
    //页码
    private int PageIndex = 1;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Pressing Enter in the search box moves focus to the OK button and clicks it, so the
            // search posts back through btnOk_Click.
            txtinfo.Attributes.Add("onkeydown", "if(event.keyCode==13)   {document.all.btnOk.focus();   document.all.btnOk.click();}");

            if (Request.QueryString["info"] == null)
            {
                this.ViewState["info"] = "";
            }
            else
            {
                this.txtinfo.Value = Request.QueryString["info"];
                this.ViewState["info"] = Request.QueryString["info"];
            }
            if (Request.QueryString["page"] != null)
            {
                // ViewState keeps the page for the item link, while the PageIndex field is what
                // BindData reads on this request; on later postbacks the field starts at 1 again
                // unless the pager handler sets it.
                this.ViewState["page"] = int.Parse(Request.QueryString["page"]);
                PageIndex = int.Parse(this.ViewState["page"].ToString());
            }
            else
            {
                this.ViewState["page"] = 1;
            }

            BindData();
        }
    }

    private void BindData()
    {
        string sql = this.ViewState["info"].ToString();
        // An empty search text means no filter, and the label shows "所有"; otherwise the typed text
        // is HTML-encoded before it is echoed back.
        if (sql == "")
        {
            this.lblOne.Text = "所有";
        }
        else
        {
            this.lblOne.Text = Server.HtmlEncode(sql);
        }

        IList<Affiche> listAffiche = AfficheBFL.Instance.GetAfficheFind(sql);
        lbltwo.Text = listAffiche.Count.ToString();

        // With no matches the divt block is shown; with matches lbltext is hidden instead.
        if (listAffiche.Count==0)
        {
            this.divt.Style.Add("display", "block");
        }
        else 
        {
            this.lbltext.Visible = false;
        }

        this.myAspNetPager.RecordCount = listAffiche.Count;
        this.myAspNetPager.CurrentPageIndex = PageIndex;
        PagedDataSource pds = new PagedDataSource();
        pds.DataSource = listAffiche;
        pds.AllowPaging = true;
        // The pager counts pages from 1 and PagedDataSource from 0, so pager page 3 becomes index
        // 2, which with a page size of 10 shows items 20–29.
        pds.CurrentPageIndex = this.myAspNetPager.CurrentPageIndex - 1;
        pds.PageSize = this.myAspNetPager.PageSize;
        dlone.DataSource = pds;
        dlone.DataBind();
        this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + this.myAspNetPager.RecordCount
            + "</font> 条记录";
    }

    #region 分页
    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        PageIndex = e.NewPageIndex;
        this.ViewState["page"] = PageIndex;
        BindData();
    }
    #endregion

    protected void btnOk_Click(object sender, EventArgs e)
    {

        // The trimmed box text replaces the stored search; ViewState["page"] is left as it was,
        // while PageIndex is 1 on this postback.
        this.ViewState["info"] = "";
        string sql = this.txtinfo.Value.Trim();
        this.ViewState["info"] = sql;

        BindData();
    }


    protected void dlone_ItemCommand(object source, DataListCommandEventArgs e)
    {
        string id = string.Empty;
        try
        {
            // If the key lookup fails, the exception text is shortened and shown, and id stays
            // empty.
            id = this.dlone.DataKeys[e.Item.ItemIndex].ToString();
        }
        catch (Exception ex)
        {
            js.MessageBox(this, Common.SubLongInfo(ex.ToString()));
        }
        if (e.CommandName.ToLower().Equals("link"))
        {
            // The search text is URL-encoded so that spaces or "&" survive the round trip, and the
            // stored page is appended so the detail page can come back to the same list.
            Response.Redirect("AfficheInfo.aspx?id=" +id+ "&info=" + Server.UrlEncode(Convert.ToString(this.ViewState["info"]))+ "&page=" + this.ViewState["page"] + "");
        }
    }
}

// Stand-in for Wuqi.Webdiyer.AspNetPager, the paging control of the lists (not to be had here):
// it renders the page-number links of RecordCount rows in pages of PageSize, each posting back and
// raising PageChanging with the chosen 1-based page; the handler binds that page and sets
// CurrentPageIndex. CustomInfoHTML is shown beside the links.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Wuqi.Webdiyer
{
    public class PageChangingEventArgs : EventArgs
    {
        public PageChangingEventArgs(int newPageIndex)
        {
            NewPageIndex = newPageIndex;
        }

        public int NewPageIndex { get; private set; }
    }

    public delegate void PageChangingEventHandler(object src, PageChangingEventArgs e);

    public class AspNetPager : WebControl, IPostBackEventHandler
    {
        public event PageChangingEventHandler PageChanging;

        public int RecordCount
        {
            get { return (int)(ViewState["RecordCount"] ?? 0); }
            set { ViewState["RecordCount"] = value; }
        }

        public int PageSize
        {
            get { return (int)(ViewState["PageSize"] ?? 10); }
            set { ViewState["PageSize"] = value; }
        }

        public int CurrentPageIndex
        {
            get { return (int)(ViewState["CurrentPageIndex"] ?? 1); }
            set { ViewState["CurrentPageIndex"] = value; }
        }

        public string CustomInfoHTML
        {
            get { return (string)ViewState["CustomInfoHTML"] ?? ""; }
            set { ViewState["CustomInfoHTML"] = value; }
        }

        public int PageCount
        {
            get { return Math.Max(1, (RecordCount + PageSize - 1) / PageSize); }
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            if (PageChanging != null)
            {
                PageChanging(this, new PageChangingEventArgs(int.Parse(eventArgument)));
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<div id=\"" + ClientID + "\">" + CustomInfoHTML + " ");
            for (int i = 1; i <= PageCount; i++)
            {
                if (i == CurrentPageIndex)
                {
                    writer.Write("<b>" + i + "</b> ");
                }
                else
                {
                    writer.Write("<a href=\"javascript:" + Page.ClientScript.GetPostBackEventReference(this, i.ToString()) + "\">" + i + "</a> ");
                }
            }
            writer.Write("</div>");
        }
    }
}

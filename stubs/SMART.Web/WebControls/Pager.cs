// Stand-in for SMART.Web.WebControls.Pager, the paging control of the maker's web library
// (SMART.Web), as 022's AssignUser uses it: the page-number links of the AspNetPager stand-in,
// raising PageChanged with the chosen 1-based page instead of PageChanging.
using System;

namespace SMART.Web.WebControls
{
    public delegate void PageChangedEventHandler(object src, Pager.PageChangedEventArgs e);

    public class Pager : Wuqi.Webdiyer.AspNetPager
    {
        public class PageChangedEventArgs : EventArgs
        {
            public PageChangedEventArgs(int newPageIndex)
            {
                NewPageIndex = newPageIndex;
            }

            public int NewPageIndex { get; private set; }
        }

        public event PageChangedEventHandler PageChanged;

        public Pager()
        {
            PageChanging += delegate(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
            {
                if (PageChanged != null)
                {
                    PageChanged(this, new PageChangedEventArgs(e.NewPageIndex));
                }
            };
        }
    }
}

// Stand-in for ASP.NET's TreeView check events, which Mono's TreeView does not keep: Mono raises
// TreeNodeCheckChanged whenever TreeNode.Checked is set, also by the page's own code (so a handler that
// ticks parent nodes calls itself without end). ASP.NET raises it only after the posted ticks are read,
// once for each node whose tick the user changed. web.config maps asp:TreeView to this class.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.UI.WebControls;

namespace MonoCompat
{
    public class TreeView : System.Web.UI.WebControls.TreeView
    {
        private List<TreeNode> changed = new List<TreeNode>();
        private bool loading;

        protected override bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            loading = true;
            bool result = base.LoadPostData(postDataKey, postCollection);
            loading = false;
            return result || changed.Count > 0;
        }

        protected override void OnTreeNodeCheckChanged(TreeNodeEventArgs e)
        {
            if (loading && !changed.Contains(e.Node))
            {
                changed.Add(e.Node);
            }
        }

        protected override void RaisePostDataChangedEvent()
        {
            base.RaisePostDataChangedEvent();
            foreach (TreeNode node in changed)
            {
                base.OnTreeNodeCheckChanged(new TreeNodeEventArgs(node));
            }
        }
    }
}

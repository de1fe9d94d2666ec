/*
 * Keeps an attachment path set by the host page in a protected field for subclasses; this class
 * itself never reads it.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class UserControls_PDFreader : System.Web.UI.UserControl
{
    protected string _path = "";
    /// <summary>
    /// 附件路径
    /// </summary>
    public string Path
    {
        set { _path = value; }
    }
}

// Stand-in for the Silverlight host control (System.Web.UI.SilverlightControls.Silverlight of the
// Silverlight server controls) that Course_SilverligntAdjunct hosts its uploader in: it renders the
// plug-in tag with the package (Source) and its InitParameters.
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace System.Web.UI.SilverlightControls
{
    public class Silverlight : WebControl
    {
        public string Source
        {
            get { return (string)ViewState["Source"] ?? ""; }
            set { ViewState["Source"] = value; }
        }

        public string InitParameters
        {
            get { return (string)ViewState["InitParameters"] ?? ""; }
            set { ViewState["InitParameters"] = value; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<object id=\"" + ClientID + "\" data=\"data:application/x-silverlight-2,\" type=\"application/x-silverlight-2\" width=\""
                + Width.Value + "\" height=\"" + Height.Value + "\">");
            writer.Write("<param name=\"source\" value=\"" + HttpUtility.HtmlAttributeEncode(ResolveUrl(Source)) + "\" />");
            writer.Write("<param name=\"initParams\" value=\"" + HttpUtility.HtmlAttributeEncode(InitParameters) + "\" />");
            writer.Write("</object>");
        }
    }
}

public partial class UserControls_KnowledgeAttachment
{
    protected global::System.Web.UI.WebControls.GridView gvAttachment;
}

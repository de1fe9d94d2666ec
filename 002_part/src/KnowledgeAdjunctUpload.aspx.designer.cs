public partial class KnowledgeAdjunctUpload
{
    protected global::System.Web.UI.WebControls.FileUpload uploadFile;
    protected global::System.Web.UI.WebControls.Button btnUpload;
}

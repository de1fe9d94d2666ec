public partial class Course_CourseAdjunctUpload
{
    protected global::System.Web.UI.WebControls.FileUpload uploadFile;
    protected global::System.Web.UI.WebControls.Button btnUpload;
    protected global::System.Web.UI.WebControls.TextBox txtAdjunctDescription;
}

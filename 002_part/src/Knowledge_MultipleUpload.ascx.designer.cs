public partial class Knowledge_MultipleUpload {
    protected global::System.Web.UI.HtmlControls.HtmlInputFile File1;
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}

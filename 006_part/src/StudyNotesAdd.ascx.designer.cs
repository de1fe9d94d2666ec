public partial class UserControls_StudyNotesAdd
{
    protected global::System.Web.UI.WebControls.TextBox tbxMess;
}

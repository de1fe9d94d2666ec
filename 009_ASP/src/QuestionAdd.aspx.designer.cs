public partial class Learn_QuestionAdd
{
    protected global::System.Web.UI.WebControls.TextBox tbxMess;
}

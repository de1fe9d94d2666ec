public partial class UserControls_SatisfactionDegree
{
    protected global::System.Web.UI.WebControls.RadioButtonList rblfos;
}

public partial class UserControls_MyKnowledge
{
    protected global::System.Web.UI.WebControls.Repeater rptUserStatistics;
}

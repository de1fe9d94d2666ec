public partial class Repoort_MyKnowledge
{
    protected global::System.Web.UI.WebControls.Repeater rptUserStatistics;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divEmpty;
}

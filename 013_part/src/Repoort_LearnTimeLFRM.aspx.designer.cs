public partial class Repoort_LearnTimeLFRM
{
    protected global::System.Web.UI.WebControls.GridView gvAchievement;
    protected global::System.Web.UI.WebControls.GridView gvTotal;
}

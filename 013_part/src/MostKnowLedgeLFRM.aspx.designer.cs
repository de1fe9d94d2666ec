public partial class Repoort_MostKnowLedgeLFRM
{
    protected global::System.Web.UI.WebControls.GridView gvAchievement;
}

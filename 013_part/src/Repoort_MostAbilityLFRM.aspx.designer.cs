public partial class Repoort_MostAbilityLFRM
{
    protected global::System.Web.UI.WebControls.GridView gvAchievement;
}

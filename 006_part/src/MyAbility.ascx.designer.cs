public partial class UserControls_MyAbility
{
    protected global::System.Web.UI.WebControls.Label lblAbilityCount;
    protected global::System.Web.UI.WebControls.Label lAbility;
}

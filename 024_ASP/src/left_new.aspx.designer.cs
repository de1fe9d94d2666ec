public partial class left_new
{
    protected global::System.Web.UI.WebControls.Image imgPhoto;
    protected global::System.Web.UI.WebControls.Label lblCourse;
    protected global::System.Web.UI.WebControls.Label lblPlan;
    protected global::System.Web.UI.WebControls.Repeater repKnowledge;
}

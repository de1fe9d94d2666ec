public partial class Course_SilverligntAdjunct
{
    protected global::System.Web.UI.SilverlightControls.Silverlight Xaml1;
    protected global::System.Web.UI.WebControls.TextBox txtCourseID;
}

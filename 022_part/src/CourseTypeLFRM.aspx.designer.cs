public partial class Course_CourseTypeLFRM
{
    protected global::System.Web.UI.WebControls.Button btnBindData;
    protected global::System.Web.UI.WebControls.TextBox txtCourseTypetID;
    protected global::System.Web.UI.WebControls.XmlDataSource XmlDataSource1;
    protected global::System.Web.UI.WebControls.TreeView tree;
}

public partial class Course_CourseEFRM
{
    protected global::System.Web.UI.WebControls.TextBox txtName;
    protected global::System.Web.UI.WebControls.DropDownList ddlTypeID;
    protected global::System.Web.UI.WebControls.TextBox txtDescrip;
    protected global::System.Web.UI.WebControls.TextBox txtMinutes;
    protected global::System.Web.UI.WebControls.TextBox txtCost;
    protected global::System.Web.UI.WebControls.TextBox txtPoint;
    protected global::System.Web.UI.WebControls.TextBox txtCredit;
    protected global::System.Web.UI.WebControls.RadioButtonList rbtIsCanApply;
    protected global::System.Web.UI.WebControls.RadioButtonList rbtIsMustExam;
    protected global::System.Web.UI.WebControls.RadioButtonList rbtState;
    protected global::System.Web.UI.WebControls.TextBox txtRemark;
    protected global::System.Web.UI.HtmlControls.HtmlImage imgView;
    protected global::System.Web.UI.HtmlControls.HtmlInputFile fileImg;
}

public partial class exam_online
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divTitle;
    protected global::System.Web.UI.WebControls.Button Button1;
    protected global::System.Web.UI.WebControls.Button Button2;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl Span1;
    protected global::System.Web.UI.WebControls.RadioButton RadioButton1;
    protected global::System.Web.UI.WebControls.RadioButton RadioButton2;
    protected global::System.Web.UI.WebControls.RadioButton RadioButton3;
    protected global::System.Web.UI.WebControls.RadioButton RadioButton4;
    protected global::System.Web.UI.WebControls.Button Button3;
    protected global::System.Web.UI.WebControls.Button Button4;
    protected global::System.Web.UI.WebControls.Button Button5;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl Span3;
    protected global::System.Web.UI.WebControls.TextBox TextBox1;
    protected global::System.Web.UI.WebControls.Button Button6;
    protected global::System.Web.UI.WebControls.Button Button8;
    protected global::System.Web.UI.WebControls.Button Button9;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl Span2;
    protected global::System.Web.UI.WebControls.Button Button7;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl Span4;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}

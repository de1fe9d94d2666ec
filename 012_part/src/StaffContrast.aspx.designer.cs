public partial class SysManage_StaffContrast
{
    protected global::System.Web.UI.WebControls.CheckBoxList cbltype;
    protected global::System.Web.UI.WebControls.Label lblusers;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divfo;
    protected global::System.Web.UI.WebControls.DataList dlInfo;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerAll;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerShow;
    protected global::UserControl_ChooseUserAdvance ChooseUserAdvance1;
}

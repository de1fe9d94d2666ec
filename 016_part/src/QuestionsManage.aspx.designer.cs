public partial class Knowledge_PersonalQuestionsList
{
    protected global::System.Web.UI.WebControls.DropDownList ddlFieldName;
    protected global::System.Web.UI.WebControls.TextBox txtFieldValue;
    protected global::System.Web.UI.WebControls.RadioButtonList rblStatus;
    protected global::System.Web.UI.WebControls.TreeView tree;
    protected global::System.Web.UI.WebControls.XmlDataSource XmlDataSource1;
    protected global::System.Web.UI.WebControls.Panel panelGrid;
    protected global::System.Web.UI.WebControls.GridView gvQuestion;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}

public partial class Survey_SurveyAdd
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divzhu;
    protected global::System.Web.UI.WebControls.TextBox txtName;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtMatureTime;
    protected global::System.Web.UI.WebControls.Image ImgOne;
    protected global::System.Web.UI.WebControls.Button btnOk;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divtwo;
    protected global::System.Web.UI.WebControls.GridView gvSyrveySubject;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerAll;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divNum;
    protected global::System.Web.UI.WebControls.TextBox txtTName;
    protected global::System.Web.UI.WebControls.DropDownList ddltype;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl numberId;
    protected global::System.Web.UI.WebControls.DropDownList ddlNumber;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl numberOne;
    protected global::System.Web.UI.WebControls.DataList dlistOne;
}

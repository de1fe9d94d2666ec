public partial class Survey_SurveyUsera
{
    protected global::System.Web.UI.WebControls.Label lblzhu;
    protected global::System.Web.UI.WebControls.Label lblTime;
    protected global::System.Web.UI.WebControls.DataList dataListOne;
    protected global::System.Web.UI.WebControls.Label lblnum;
    protected global::System.Web.UI.WebControls.DataList gvAsan;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divt;
}

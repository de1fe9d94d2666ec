public partial class Knowledge_KnowledgeClassReport {
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    
    protected global::System.Web.UI.DataVisualization.Charting.Chart ChartVCount;
    
    protected global::System.Web.UI.WebControls.Label lbltext;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl nodata;
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}

/*
 * Shows a grid of the data LicenseBFL returns for the license Id and user uID in the query string,
 * then that license's name and description. All binding runs once, on the first request whose Id
 * is non-empty.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using LMS.Model;
/// <summary>
/// Career_LicenseStatisticsInfo 的摘要说明。
/// </summary>
public partial class Career_LicenseStatisticsInfo : System.Web.UI.Page
{
    private AuthorityServiceClient client = new AuthorityServiceClient();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack && !string.IsNullOrEmpty(Request.QueryString["Id"]))
        {
            // Id must parse as an integer and uID must be present, because both are read without
            // further checks once Id is non-empty.
            DataSet ds = LicenseBFL.Instance.GetLicenseforAbility(int.Parse(Request.QueryString["Id"].ToString()), Request.QueryString["uID"].ToString());
           
            gvLicense.DataSource = ds;
            gvLicense.DataBind();
           
            BindLicense();
        }
    }
    private void BindLicense()
    {
        if (Request.QueryString["Id"] != null)
        {
            int licenseId = int.Parse(Request.QueryString["Id"].ToString());
            License license = LicenseBFL.Instance.GetLicense(licenseId);
            lblName.Text = license.Name;
            lblDescrip.Text = license.Descrip;
        }
    }
}

/*
 * On each load, writes the user count that the authority service returns for a fixed organisation
 * id; the private test method has an empty body.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SMART;
using SMART_Authority ;
using SMART_Authority.Model ;

public partial class testcondition : System.Web.UI.Page
{
    AuthorityServiceClient client = new AuthorityServiceClient();
    protected void Page_Load(object sender, EventArgs e)
    {
        Response.Write(client.GetUserCountByOrgId("000005").ToString());
    }

    private void test(string strCondition)
    {
    }
}

/*
 * Page that writes the current time and a DemoBFL greeting on each load, and shows user data from
 * a 30-second cache in a grid when the button is clicked.
 */
using System;
using System.Data;

using LMS.BFL;

public partial class Demo : System.Web.UI.Page
{
    private AuthorityServiceClient client = new AuthorityServiceClient();
    protected void Page_Load(object sender, EventArgs e)
    {
        Response.Write(DateTime.Now.ToString());

        Response.Write(DemoBFL.Instance.GetHelloWorld());
    }



    protected void Button1_Click(object sender, EventArgs e)
    {
        if (Cache["C_DemoUserlist"] == null)
        {

            DataSet ds = DemoBFL.Instance.GetDataSmall();
            // The entry expires 30 seconds after insertion, with no sliding renewal, so the next
            // click after that reloads the data from DemoBFL.
            Cache.Insert("C_DemoUserlist",
            ds, null, DateTime.Now.AddSeconds(30), TimeSpan.Zero);

        }

        GridView1.DataSource = ((DataSet)Cache["C_DemoUserlist"]).Tables[0];
        GridView1.DataBind();
        Image1.Visible = true;

    }




}

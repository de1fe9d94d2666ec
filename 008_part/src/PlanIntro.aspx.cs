/*
 * A static plan intro page whose three link buttons redirect to the personal-plans,
 * application-list and completed-plans pages.
 */
using System;
using System.Data.SqlClient;

public partial class Plan_PlanIntro : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }
    protected void lbtnEnterPlan_Click(object sender, EventArgs e)
    {
        Response.Redirect("PersonalPlans.aspx");
    }
    protected void LinkButton2_Click(object sender, EventArgs e)
    {
        Response.Redirect("ApplyPlanLFRM.aspx");
    }
    protected void LinkButton1_Click(object sender, EventArgs e)
    {
        Response.Redirect("MyCompletePlan.aspx");
    }
    
   
}

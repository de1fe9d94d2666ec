/*
 * Writes the token of the online-check record found for the userid query value, or an empty string
 * when no record exists.
 */
using System;
using LMS;
using LMS.Model;
using LMS.BFL;

public partial class CheckToken : PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string userId = Request.QueryString["userid"].ToString();
        OnlineCheck onlinecheck = OnlineCheckBFL.Instance.GetOnlineCheck(userId);

        if (onlinecheck != null)
            Response.Write(onlinecheck.Token);
        else
            Response.Write("");

    }


}

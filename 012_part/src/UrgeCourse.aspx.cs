/*
 * Page class whose load handler and urge-button handler have empty bodies, so the page loads no
 * data and a button postback changes nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using LMS.Model;
using SMART.Web.Tool;
using Wuqi.Webdiyer;

public partial class SysManage_UrgeCourse : System.Web.UI.Page
{
  
    protected void Page_Load(object sender, EventArgs e)
    {
       
    }
  
    protected void btnUrge_Click(object sender, EventArgs e)
    {
    }
}

/*
 * Lets an operator send reminder messages to users who have not finished a selected plan, either
 * one row at a time or to all checked rows. A drop-down of plans with state 1 drives the list, and
 * BindData asks the plan service for one page of 10 unfinished entries, then adds user names from
 * the authority service. A row's "ed" command and the batch button open the same overlay and set
 * ViewState["cam"] to "1" or "2". The overlay's submit button reads that flag to choose single or
 * batch sending. ViewState also carries the current page and, in single mode, the recipient and
 * title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LMS;
using LMS.BFL;
using SMART.Web.Tool;
using SMART_Authority.Model;
using System.Data;
using LMS.Model;


public partial class SysManage_UrgePlan : System.Web.UI.Page
{
    /// <summary>
    /// One service client per page instance, shared by every BindData call on that request.
    /// </summary>
    AuthorityServiceClient client = new AuthorityServiceClient();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            ViewState["page"] = 1;
            btnUrge.Attributes.Add("onclick", "return CheckSelect();");
            DataTable dd = PlanBFL.Instance.GetPlanDS(" state=1 ").Tables[0];
            ddlist.DataSource = dd;
            ddlist.DataTextField = "PlanName";
            ddlist.DataValueField = "PlanID";
            ddlist.DataBind();
            BindData();
        }
    
    }
    public void BindData()
    {
     
            string nn = "";
            // When no plan is selected, for example when no plan has state 1, the yi element is
            // hidden and the grid is left unbound.
            if (ddlist.SelectedValue == "")
            {
                yi.Style.Add("display", "none");
                return;
            }
            nn = ddlist.SelectedValue;
            int total;
            int pageCount;
            int Pagesize = 10;

            // Paging is done by the service: it returns only the requested page and reports the
            // overall row count through total, which the pager then uses.
            DataTable licenseList = PlanBFL.Instance.GetUndonePlan(nn,Pagesize,int.Parse(ViewState["page"].ToString()),out total,out pageCount);
            IList<User> us = client.GetUserByCon("", "", "");
            // The join drops rows whose user id has no matching user, so a page can show fewer
            // than 10 rows.
            var lics = from c in licenseList.AsEnumerable()
                       join u in us on c.Field<string>("Userid") equals u.ID
                       select new { UserID = c.Field<string>("UserID"), UserCName = u.UserCName, PlanName = c.Field<string>("PlanName") };
            gvLicense.DataSource = lics.ToList();
            gvLicense.DataBind();
            myAspNetPager.RecordCount = total;
            myAspNetPager.PageSize = Pagesize;         
            gvLicense.PageIndex = int.Parse(ViewState["page"].ToString()) - 1;
            myAspNetPager.CurrentPageIndex = int.Parse(ViewState["page"].ToString());
            myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
            ViewState["page"] = int.Parse(ViewState["page"].ToString());
        

    }
    //分页
    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        ViewState["page"] = e.NewPageIndex;
        BindData();
    }
    protected void btnUrge_Click(object sender, EventArgs e)
    {
        LayerAll.Style.Add("display", "block");
        LayerShow.Style.Add("display", "block");
        ViewState["cam"] = "2";
    }
    protected void gvLicense_RowCommand(object sender, GridViewCommandEventArgs e)
    {
     
        string ID = string.Empty;
        Control control = e.CommandSource as Control;
        GridViewRow row = control.NamingContainer as GridViewRow;
        int rowindex = row.RowIndex;
        ID = gvLicense.DataKeys[rowindex].Value.ToString();
        // In single mode the recipient comes from the row's lblId label and the message title from
        // the row's data key.
        if (e.CommandName.ToLower().Equals("ed"))
        {
            LayerAll.Style.Add("display", "block");
            LayerShow.Style.Add("display", "block");
            Label lb = (Label)gvLicense.Rows[rowindex].FindControl("lblId");
            ViewState["userid"] = lb.Text;
            ViewState["name"] = ID;
            ViewState["cam"] = "1";

        }
    }
    protected void btnt_Click(object sender, EventArgs e)
    {
        // Text longer than 60 characters is rejected before any message is built.
        if (tbxMess.Text.Length > 60)
        {
            js.MessageBox(this, "督促内容不能超过30个字！");
            return;
        }
        if (ViewState["cam"].ToString() == "1")
        {
            // Single-mode messages carry Comefrom 2 and batch ones Comefrom 1; both are sent from
            // "sys" and start unread.
            SMessage sm = new SMessage();
            sm.SenderID = "sys";
            sm.RecID = ViewState["userid"].ToString();
            sm.Comefrom = 2;
            sm.Title = ViewState["name"].ToString();
            sm.Contents = tbxMess.Text;
            sm.LastWriteTime = DateTime.Now;
            sm.ReadState = 0;
            sm.SMSState = "0";
            try
            {
                SMessageBFL.Instance.AddByFilterSMessage(sm);
                // The overlay closes only after a successful single send.
                LayerAll.Style.Add("display", "none");
                LayerShow.Style.Add("display", "none");
                js.MessageBox(this, "提交成功！");
            }
            catch
            {
                js.MessageBox(this, "提交失败！");
            }
        }
        else if (ViewState["cam"].ToString() == "2")
        {
            // Each checked row gets its own message and its own success or failure box. A failure
            // on one row does not stop the rest, and this branch leaves the overlay open.
            foreach (GridViewRow row in gvLicense.Rows)
            {
            
               CheckBox chkBox = (CheckBox) row.FindControl("chkSel");

                if (chkBox.Checked && row.RowType == DataControlRowType.DataRow)
                {
                    Label lb = (Label)gvLicense.Rows[row.RowIndex].FindControl("lblId");
                    Label lbn = (Label)gvLicense.Rows[row.RowIndex].FindControl("lblZN");
                    SMessage sm = new SMessage();
                    sm.SenderID = "sys";
                    sm.RecID = lb.Text;
                    sm.Comefrom = 1;
                    sm.Title = lbn.Text;
                    sm.Contents = tbxMess.Text;
                    sm.LastWriteTime = DateTime.Now;
                    sm.ReadState = 0;
                    sm.SMSState = "0";
                    try
                    {
                        LMS.BFL.SMessageBFL.Instance.AddByFilterSMessage(sm);
                        js.MessageBox(this, "提交成功！");

                    }
                    catch
                    {
                        js.MessageBox(this, "提交失败！");
                    }
                }
            }
        }
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
        LayerShow.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");
    }
    protected void ddlist_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Rebinding keeps the page number already stored in ViewState.
        BindData();
    }
}

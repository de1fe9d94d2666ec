/*
 * Manages a paged list of LoginTimeUserUnLimit records, each holding a user ID and the time it was
 * written. The first request binds page 1, and the pager's PageChanging handler stores the new
 * page in ViewState["page"] and rebinds. A multi-select picker's confirm event keeps the chosen
 * comma-separated IDs and names in ViewState. btnt_Click then creates a record for each user
 * unless any of them already has one. Rows are deleted through a grid command guarded by a browser
 * confirm.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using SMART.Web.Tool;
using LMS.BFL;
using SMART_Authority.Model;
using LMS.Model;
using System.Data;

using System.Linq;
using Wuqi.Webdiyer;

public partial class SysManage_UserTimeLimit : System.Web.UI.Page
{
    private AuthorityServiceClient client = new AuthorityServiceClient();
    /// <summary>
    /// Picker handlers are attached on every request so their events fire on postbacks; the page
    /// number is set only on first load, so paging postbacks keep theirs.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        ChooseUserAdvance1.MutiChoose = true;
        this.ChooseUserAdvance1.CancelValueEvent += new CancelChooseHandler(ChooseUserAdvance1_CancelValueEvent);
        this.ChooseUserAdvance1.ConfirmValueEvent += new ConfirmChooseHandler(ChooseUserAdvance1_ConfirmValueEvent);
        if (!IsPostBack)
        {
            ViewState["page"] = 1;
            BindData();
        }
    }
    /// <summary>
    /// Stores IDs and names before any check, so btnt_Click uses this selection. The label shows at
    /// most six names and adds "..." when more were chosen, e.g. eight names show the first six.
    /// </summary>
    private void ChooseUserAdvance1_ConfirmValueEvent(object sender, string userID, string userName)
    {


        ViewState["id"]=userID;
        ViewState["names"]=userName;

        string names = "";
        if (userName != "")
        {
            string[] admins = userName.Split(',');

            if (admins.Length > 6)
            {
                for (int i = 0; i < 6; i++)
                {
                    names += "<img src='../images/people.gif'/>" + admins[i] + "";
                }
                lblUserid.Text = names + "...";
            }
            else if (admins.Length <= 6 && admins.Length > 0)
            {
                for (int i = 0; i < admins.Length; i++)
                {
                    names += "<img src='../images/people.gif'/>" + admins[i] + "";
                }
                lblUserid.Text = names;
            }
            else if (admins.Length < 0)
            {
                names = "暂无";
                lblUserid.Text = names;
            }
        }
        else
        {
            names = "暂无";
            lblUserid.Text = names;
            return;
        }
        
    }


    private void ChooseUserAdvance1_CancelValueEvent(object sender, System.EventArgs e)
    {

        LayerShow.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");
    }

    /// <summary>
    /// Fetches one page of ten records, then inner-joins them with the full user list from the
    /// authority service on userid = ID. A record whose user is not returned is left out of the
    /// grid but still counted in recount.
    /// </summary>
    public void BindData()
    {
        int recount;
        int pagecount;
        int size = 10;
        DataTable dt = LoginTimeUserUnLimitBFL.Instance.GettLoginTimeUserUnLimitArray("", size, int.Parse(ViewState["page"].ToString()), out recount, out pagecount);
        var userlist = client.GetUserByCon("", "", "");
        var querytable = from c in dt.AsEnumerable() join u in userlist on c.Field<string>("userid") equals u.ID select new { Id = c.Field<int>("id"), UserCName = u.UserCName, ScholarshipTime = c.Field<DateTime>("LastWriteTime") };
        gvUserTimeLimit.DataSource = querytable.ToList();
        gvUserTimeLimit.DataBind();
        myAspNetPager.RecordCount = recount;
        myAspNetPager.PageSize = size;
        // ViewState["page"] is 1-based while the grid's PageIndex is zero-based, hence the minus
        // one.
        gvUserTimeLimit.PageIndex = int.Parse(ViewState["page"].ToString()) - 1;
        myAspNetPager.CurrentPageIndex = int.Parse(ViewState["page"].ToString());
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
    }
    protected void btnUrge_Click(object sender, EventArgs e)
    {
        LayerShow.Style.Add("display", "block");
        LayerAll.Style.Add("display", "block");
    }
    protected void btnt_Click(object sender, EventArgs e)
    {
        // The placeholder means the picker last returned no names.
        if(lblUserid.Text=="暂无")
        {
           js.MessageBox(this, "请选择人员后再添加！");
            return;
        }
        string id = ViewState["id"].ToString();
        string name = ViewState["names"].ToString();
        string[] arry = id.Split(',');
        string[] names = name.Split(',');
        LoginTimeUserUnLimit model = new LoginTimeUserUnLimit();
        string titlename = "";
        // All selected users are checked before anything is added. Quotes are doubled because the
        // ID is placed inside a quoted filter expression. If any user already has a record, all
        // such names are reported together and none are added.
        for (int i = 0; i < arry.Length; i++)
        {
            DataTable dt = LoginTimeUserUnLimitBFL.Instance.GetLoginTimeUserUnLimitDS("UserID='" + arry[i].Replace("'", "''") + "'").Tables[0];
            if (dt.Rows.Count > 0)
            {
                titlename += names[i] + ",";
            }
        }
        if(titlename!="")
        {
            // Substring drops the trailing comma from the joined names.
            js.MessageBox(this, "”" + titlename.Substring(0,titlename.Length-1) +"“已经添加了限制！");
            return;
        }
        // One model instance is reused; each Add call receives the same object with its UserID and
        // time overwritten.
        for (int i = 0; i < arry.Length; i++)
        {
            model.UserID = arry[i];
            model.LastWriteTime = DateTime.Now;
            LoginTimeUserUnLimitBFL.Instance.AddLoginTimeUserUnLimit(model);
            js.MessageBox(this, "添加成功！");  
        }
        BindData();
        LayerShow.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");
    }
    /// <summary>
    /// The new index is stored as the 1-based page that BindData reads.
    /// </summary>
    protected void AspNetPager1_PageChanging(object src, PageChangingEventArgs e)
    {
        ViewState["page"] = e.NewPageIndex;
        BindData();
    }
    /// <summary>
    /// The record id comes from the grid's DataKeys for the clicked row. On an "ed" command,
    /// matched case-insensitively, the record is deleted and the grid returns to page 1; any
    /// exception shows a failure message instead.
    /// </summary>
    protected void gvUserTimeLimit_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string id = string.Empty;
        Control ctl = e.CommandSource as Control;
        GridViewRow gvRow = ctl.NamingContainer as GridViewRow;
        int selIndex = gvRow.RowIndex;
        id = gvUserTimeLimit.DataKeys[selIndex].Value.ToString();
        if (e.CommandName.ToLower().Equals("ed"))
        {
            try
            {
                LoginTimeUserUnLimitBFL.Instance.DeleteLoginTimeUserUnLimit(int.Parse(id));
                ViewState["page"] = 1;
                BindData();

            }
            catch
            {
                js.MessageBox(this, "删除失败！");
            }
        }
    }
    /// <summary>
    /// Adds a browser confirm to each data row's ibtnEdit link; returning false from it cancels the
    /// postback, so the delete command runs only after confirmation.
    /// </summary>
    protected void gvUserTimeLimit_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            LinkButton DbtnDelete = (LinkButton)e.Row.FindControl("ibtnEdit");
            DbtnDelete.Attributes.Add("onclick", "return confirm('确认要删除吗?')");
        }
    }
}

/*
 * Lists the users who should hold a chosen license but do not yet have it, and sends them reminder
 * messages. BindData finds the posts linked to the selected license and asks the authority service
 * for each post's users. It keeps only the users for whom CheckLicenseHave returns 0. The urge
 * button or a row's "ed" command opens a message layer and records in ViewState["cam"] whether one
 * user or all checked rows are the target; btnt_Click then checks the text and saves one SMessage
 * per recipient.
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
using SMART.Web.Tool;
using Wuqi.Webdiyer;

public partial class SysManage_UrgeLicense : LMS.PageBase
{
    /// <summary>
    /// One authority service client per page instance, used to look up the users of each post.
    /// </summary>
    AuthorityServiceClient client = new AuthorityServiceClient();
    #region 页面加载
    protected void Page_Load(object sender, EventArgs e)
    {
        // The UrgeLicenseSEE right is checked on every request, postbacks included, before
        // anything is bound.
        if (!base.CheckRight("UrgeLicenseSEE"))
        {
            // 页面转向
            Response.Redirect("~/Err_NoRight.aspx");
        }

        if (!IsPostBack)
        {
            this.ViewState["page"] = 1;

            // The button's client click runs CheckSelect, and the postback goes ahead only if that
            // returns true.
            btnUrge.Attributes.Add("onclick", "return CheckSelect();");

            // The dropdown is filled once, with licenses whose state is 1 and that are not
            // deleted; its first item becomes the initial selection for BindData.
            DataTable dt = LicenseBFL.Instance.GetLicenseDS(" state=1 and deleted=0 ").Tables[0];
            ddlist.DataSource = dt;
            ddlist.DataTextField = "Name";
            ddlist.DataValueField = "ID";
            ddlist.DataBind();

            BindData();
        }
    }
    #endregion

    #region 发证绑定数据
    public void BindData()
    {
        int LicenseID = 0;
        // With nothing selected, the "yi" element is hidden and the method returns at once, so the
        // grid and pager keep whatever they showed before.
        if (ddlist.SelectedValue == "")
        {
            yi.Style.Add("display", "none");
            LicenseID = -1;
            return ;
        }
        else
        {
            LicenseID = int.Parse(ddlist.SelectedValue);
        }
      
        int value = 0;
        int PageSize = 10;


        #region 发证

        // An in-memory table with userId and userName columns collects the users the grid will
        // show.
        DataTable dt = new DataTable();//用来绑定的datatable
        dt.Columns.Add("userId", Type.GetType("System.String"));
        dt.Columns.Add("userName", Type.GetType("System.String"));
  

        //获取该证书的岗位信息
        DataTable dtCou = AfficheBFL.Instance.GetPostIDByLicenseID(LicenseID).Tables[0];
        for (int i = 0; i < dtCou.Rows.Count; i++)
        {   //循环岗位
            string postId = dtCou.Rows[i]["PostID"].ToString();
            // The service returns the users of this post; the two empty strings leave its other
            // filters unset.
            SMART_Authority.Model.User[] userAr= client.GetUserByCon(postId, "", "");
            for (int j = 0; j < userAr.Length; j++)
            {
                //判断该用户是否已领自该证书
                if (LicenseBFL.Instance.CheckLicenseHave(userAr[j].ID, LicenseID.ToString()) == 0)
                {
                    DataRow drNew = dt.NewRow();
                    drNew["userId"] = userAr[j].ID;
                    drNew["userName"] = userAr[j].UserCName;
                    dt.Rows.Add(drNew);
                    // value counts the added rows and becomes the pager's record count.
                    value++;
                }
            }
        }
        gvLicense.DataSource = dt;
        gvLicense.DataBind();
        #endregion
        #region 分页
        this.myAspNetPager.RecordCount = value;
        this.myAspNetPager.PageSize = PageSize;
        // ViewState stores the page counting from 1, and GridView counts from 0, so stored page 2
        // becomes PageIndex 1 while the pager shows 2.
        this.gvLicense.PageIndex = int.Parse(this.ViewState["page"].ToString()) - 1;
        this.myAspNetPager.CurrentPageIndex = int.Parse(this.ViewState["page"].ToString());
        this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + this.myAspNetPager.RecordCount
            + "</font> 条记录";
        this.ViewState["page"] = int.Parse(this.ViewState["page"].ToString());
        #endregion

    }
    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // The new page number is stored and the whole list is rebuilt, which queries the service
        // again.
        this.ViewState["page"] = e.NewPageIndex;
        BindData();
    }
    #endregion

    #region 催促发证---选择全部用户
    protected void btnUrge_Click(object sender, EventArgs e)
    {
        this.LayerAll.Style.Add("display", "block");
        this.LayerShow.Style.Add("display", "block");
        // "2" tells btnt_Click to message every checked row rather than one stored user.
        this.ViewState["cam"] = "2";//发证全部
    }
    #endregion

    #region 催促发证---选择单个用户（暂时弃用）
    protected void gvLicense_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string Coursename = string.Empty;

        Control c = e.CommandSource as Control;

        // The clicked row is found through the naming container of the control that raised the
        // command.
        GridViewRow gr = c.NamingContainer as GridViewRow;
        int Rowindex = gr.RowIndex;

        Coursename = ddlist.SelectedItem.Text;

        if (e.CommandName.ToLower().Equals("ed"))
        {
            this.LayerAll.Style.Add("display", "block");
            this.LayerShow.Style.Add("display", "block");

          
            // The hidden lblId label in the row holds the user id; the selected license name
            // becomes the message title.
            Label lblId = (Label)gvLicense.Rows[Rowindex].FindControl("lblId");

            this.ViewState["userid"] = lblId.Text;
            this.ViewState["name"] = Coursename;
            this.ViewState["cam"] = "1";//单个用户催促考试
     
        }

    }
    #endregion

    #region 催促考试--输入催促内容
    protected void btnt_Click(object sender, EventArgs e)
    {
        // Text longer than 60 characters is rejected first; text that is empty or only spaces is
        // rejected next.
        if (this.tbxMess.Text.Length > 60)
        {
            SMART.Web.Tool.js.MessageBox(this, "督促内容不能超过30个字！");

            return;
        }
        if (tbxMess.Text.Trim() == "")
        {

            js.MessageBox(this, "督促内容不能为空！");

            return;
        }

        SMessage model;

        // ViewState["cam"] must already have been set by btnUrge_Click or by the row command; any
        // other value sends nothing.
        if (this.ViewState["cam"].ToString() == "1")//对单个用户进行催促
        {
            model = new SMessage();
            // Each reminder goes out from sender "sys" with Comefrom 1, ReadState 0 and SMSState
            // "0", stamped with the current time.
            model.SenderID = "sys";
            model.RecID = this.ViewState["userid"].ToString();
            model.Comefrom = 1;
            model.Title =this.ViewState["name"].ToString();
            model.Contents = this.tbxMess.Text;

            model.LastWriteTime = DateTime.Now;
            model.ReadState = 0;
            model.SMSState = "0";
            try
            {
                // The layers close only when the save succeeds; on failure a message is shown and
                // the layer stays open.
                SMessageBFL.Instance.AddByFilterSMessage(model);
                LayerAll.Style.Add("display", "none");
                LayerShow.Style.Add("display", "none");
                js.MessageBox(this, "提交成功！");
            }
            catch
            {
                js.MessageBox(this, "提交失败！");
            }

        }
        else if (this.ViewState["cam"].ToString() == "2")//对发证全体人员催促
        {
            foreach (GridViewRow gr in gvLicense.Rows)
            {
                CheckBox cb = (CheckBox)gr.FindControl("chkSel");
                // Only checked data rows are messaged; each one is saved in its own try, so one
                // failure does not stop the rest, and a message box is raised for every row.
                if (cb.Checked && gr.RowType == DataControlRowType.DataRow)
                {
                    Label lblId = (Label)gvLicense.Rows[gr.RowIndex].FindControl("lblId");
                 
                    model = new SMessage();
                    model.SenderID = "sys";
                    model.RecID = lblId.Text;
                    model.Comefrom = 1;
                    model.Title = ddlist.SelectedItem.Text;
                    model.Contents = this.tbxMess.Text;

                    model.LastWriteTime = DateTime.Now;
                    model.ReadState = 0;
                    model.SMSState = "0";
                    try
                    {
                        SMessageBFL.Instance.AddByFilterSMessage(model);
                        LayerAll.Style.Add("display", "none");
                        LayerShow.Style.Add("display", "none");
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
    #endregion

    #region 催促考试---催促内容窗口的关闭
    protected void btnReset_Click(object sender, EventArgs e)
    {
        // Closing only hides the layers; the stored cam value and the typed text stay in place.
        this.LayerShow.Style.Add("display", "none");
        this.LayerAll.Style.Add("display", "none");
    }
    #endregion

    protected void ddlist_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Choosing another license rebuilds the list but does not reset the stored page number.
        BindData();
    }
}

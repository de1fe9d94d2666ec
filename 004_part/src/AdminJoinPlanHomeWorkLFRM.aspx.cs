/*
 * Lists the homework assigned to the current user and routes each row's action link. BindData
 * shows the hidden columns 3 and 4 only while binding, so their cells receive the flag values that
 * RowDataBound reads, then hides them again. RowDataBound rewrites the link's CommandName from
 * those flags, and RowCommand acts on that name. "add" opens the homework page for the row's data
 * key, while "pass" and "notuse" only show a message.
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
using SMART.Web.Tool;
public partial class Exam_JoinPlanHomeWorkLFRM  : LMS.PageBase
{
    /// <summary>
    /// This is the one-based pager page for this request, and it starts at 1 on every request.
    /// </summary>
    private int pagaIndex = 1;
    #region 绑定作业
    /// <summary>
    /// 绑定作业
    /// </summary>
    private void BindData()
    {
        gvAchievement.Columns[3].Visible = true;   //显示隐藏的列
        gvAchievement.Columns[4].Visible = true;   //显示隐藏的列
        DataSet ds = AchievementBFL.Instance.GetHomeWorkInfoOfUser(SysAccess.UserId, SysAccess.Position);
        // ViewState["dex1"] must be set before the first call, which Page_Load does on the first
        // request.
        gvAchievement.PageIndex = int.Parse(this.ViewState["dex1"].ToString());
        myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        myAspNetPager.CurrentPageIndex = pagaIndex;
        gvAchievement.DataSource = ds;
        gvAchievement.DataBind();
        gvAchievement.Columns[3].Visible = false;   //隐藏列
        gvAchievement.Columns[4].Visible = false;   //隐藏列
        
    }
    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.ViewState["dex1"] = 0;
            BindData();
        }
    }
    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        this.ViewState["dex1"] = e.NewPageIndex - 1;
        pagaIndex = e.NewPageIndex;
        BindData();
    }
    protected void gvAchievement_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        //得到GridView里当前行的数据键id
        string id = string.Empty;
        // A command raised outside a data row has no GridViewRow naming container. In that case
        // the exception is caught and id stays empty.
        try
        {
            Control ctl = e.CommandSource as Control;
            GridViewRow gvr = ctl.NamingContainer as GridViewRow;
            int selIndex = gvr.RowIndex;
            id = gvAchievement.DataKeys[selIndex].Value.ToString();
        }
        catch (Exception)
        {

        }
        // ToLower makes the command names match regardless of case.
        if (e.CommandName.ToLower().Equals("add"))
        {
            Response.Redirect("../Exam/OnLineHomeWork.aspx" + "?ExamID=" + id);
        }
        if (e.CommandName.ToLower().Equals("pass"))
        {
            js.MessageBox(this, "作业没有配置，不能进行作业活动！");

        }
        if (e.CommandName.ToLower().Equals("notuse"))
        {
            js.MessageBox(this, "该作业停用，不能参加！");

        }
       
    }
    protected void gvAchievement_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            LinkButton ibtnEdit = (LinkButton)e.Row.FindControl("ibtnEdit");//绑定修改操作

            // Column 3 holds the configuration flag. When it is "0", the displayed name in column
            // 1 is replaced and the link only shows a message.
            if (e.Row.Cells[3].Text == "0")
            {
                e.Row.Cells[1].Text = "未配置"; ;//如果没有配置，就要设置显示内容和修改按钮命令名称
                ibtnEdit.CommandName = "pass";
            }
            // This is checked after the configuration flag, so a row with both flags "0" shows the
            // not-configured text but gets "notuse".
            if (e.Row.Cells[4].Text == "0")
            {
                ibtnEdit.CommandName = "notuse";
            }
          
        }
    }
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("../manframe.aspx");
    }
}

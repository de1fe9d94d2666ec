/*
 * Administers users by department, with the same department tree, name filter and AspNetPager
 * paging as the user list plus per-row commands. A row's repwd command resets that user's password
 * to the hashed DefaultPassWord app setting and saves it. The upd command and the add button move
 * to userEFRM.aspx, with or without the row's id. Every filter or page change rebinds by querying
 * the service again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SMART.Web.Tool;
using SMART_Authority.Model;
using System.Data;
using LMS;
using System.Reflection;

public partial class UserInfo_UserLFRM : PageBase
{
    private AuthorityServiceClient client = new AuthorityServiceClient();
    private str str = new str();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Users without the LMSUserSEE right are redirected before any data is loaded.
        if (!CheckRight("LMSUserSEE")) { Response.Redirect("../Err_NoRight.aspx"); }
        if (!IsPostBack)
        {
            InitData();
            BindData();
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void InitData()
    {
        IList<Organization> list = client.GetOrganizationList();
        DataSet ds = ConvertToDataSet<Organization>(list.ToArray());
        Common.BindDropDownList(ddlDepartment, ds, "0", "id", "preid", "cname", -1, "");
        // Removing the first bound item makes the first remaining department the default that
        // BindData filters on.
        if (ddlDepartment.Items.Count > 0) ddlDepartment.Items.RemoveAt(0);
    }

    /// <summary>  
    /// List转DataSet  
    /// </summary>  
    /// <typeparam name="T"></typeparam>  
    /// <param name="list"></param>  
    /// <returns></returns>  
    public static DataSet ConvertToDataSet<T>(IList<T> list) where T : class
    {
        // Returns null for a null or empty list; otherwise builds one table named after T, with
        // one string column per public instance property, skipping null items.
        if (list == null || list.Count <= 0)
        {
            return null;
        }
        DataSet ds = new DataSet();
        DataTable dt = new DataTable(typeof(T).Name);
        DataColumn column;
        DataRow row;

        System.Reflection.PropertyInfo[] myPropertyInfo = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);

        foreach (T t in list)
        {
            if (t == null)
            {
                continue;
            }
            row = dt.NewRow();
            for (int i = 0, j = myPropertyInfo.Length; i < j; i++)
            {
                System.Reflection.PropertyInfo pi = myPropertyInfo[i];

                string name = pi.Name;
                if (dt.Columns[name] == null)
                {
                    column = new DataColumn(name);
                    dt.Columns.Add(column);
                }
                // Null property values are stored as DBNull, the form a DataRow uses for a missing
                // value.
                row[name] = pi.GetValue(t, null) ?? DBNull.Value;
            }
            dt.Rows.Add(row);
        }
        ds.Tables.Add(dt);
        return ds;
    }

    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData()
    {
        string depid = this.ddlDepartment.SelectedValue;
        IList<User> list1 = client.GetUserByCon(depid, "", "");
        if (txtUser.Text.Trim().Length > 0)
        {
            // Blank search text lists the whole department; otherwise only users whose UserCName
            // contains the text exactly as typed, case included.
            var list2 = list1.Where(u => u.UserCName.Contains(txtUser.Text));

            myAspNetPager.RecordCount = list2.ToArray().Length;
            myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
            if (myAspNetPager.RecordCount == 0)
            {
                myAspNetPager.Visible = false;
            }
            else { myAspNetPager.Visible = true; }

            gvUser.DataSource = list2.ToArray();
            gvUser.DataBind();

        }
        else
        {
            myAspNetPager.RecordCount = list1.Count;
            myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
            if (myAspNetPager.RecordCount == 0)
            {

                myAspNetPager.Visible = false;
            }
            else { myAspNetPager.Visible = true; }

            gvUser.DataSource = list1;
            gvUser.DataBind();

        }

    }

    /// <summary>
    /// 分页事件
    /// </summary>
    protected void AspNetPager1_PageChanging(Object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // Pager pages start at 1 and grid pages at 0, e.g. pager page 2 sets grid PageIndex 1.
        gvUser.PageIndex = e.NewPageIndex - 1;
        myAspNetPager.CurrentPageIndex = e.NewPageIndex;
        BindData();
    }

    protected void ddlDepartment_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindData();
    }

    protected void gvUser_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string id = e.CommandArgument.ToString();
        // Command names are lower-cased before comparing, so 'RePwd' in markup still matches; the
        // two checks are independent.
        if (e.CommandName.ToLower().Equals("repwd"))
        {
            User u = client.GetUserById(id);

            // The reset value is read from the DefaultPassWord app setting on each command and
            // hashed with MD5.MD5.SetMD5 before saving.
            u.Password = MD5.MD5.SetMD5(System.Configuration.ConfigurationManager.AppSettings["DefaultPassWord"].ToString());
            try
            {
                client.UpdateUser(u);
                Js.InfoArtMsg(this, "还原密码成功!", "succeed");

            }
            catch
            {
                Js.InfoArtMsg(this, "还原密码失败");
            }
        }

        if (e.CommandName.ToLower().Equals("upd"))
        {
            // Response.Redirect ends the response here, so nothing after it in this request runs.
            Response.Redirect("userEFRM.aspx?id=" + id);
        }
    }
    protected void gvUser_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Hover highlight: the row's colour is saved in the script variable c and restored on
            // mouseout.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
        }
    }
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        Response.Redirect("userEFRM.aspx");
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        BindData();
    }
}

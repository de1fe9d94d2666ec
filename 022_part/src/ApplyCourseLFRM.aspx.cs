/*
 * Lists the courses the signed-in user may apply for, or has already applied for, and records new
 * applications. The list is paged through myAspNetPager and gvCourse. Search type, name filter and
 * page number are kept in ViewState between postbacks. Each filter, radio button, pager and
 * refresh handler updates that state and then calls BindData; the pager and refresh handlers pass
 * 10 as Top when rdbHot is checked. The "edit1" row command saves the course key in
 * ViewState["strId"] and opens the client-side showEdit form. btnEnter_Click then inserts or
 * updates the application for that key.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml.Xsl;
using System.Web.UI.WebControls.Expressions;
using LMS.BFL;
using LMS.Model;
using System.Data.SqlClient;
using ICSharpCode.SharpZipLib.Zip;
using SMART.Web.Tool;
using Wuqi.Webdiyer;


public partial class Course_ApplyCourseLFRM : LMS.PageBase
{
    /// <summary>
    /// Current 1-based page. A new page object is built on every request, so this starts at 1.
    /// Handlers that don't restore it from the pager event or from ViewState bind page 1.
    /// </summary>
    private int pagaIndex = 1; 
    #region 页面初始化
    protected void Page_Load(object sender, EventArgs e)
    {
        btnArtRefresh.Style["display"] = "none";//隐藏刷新按钮
        if (!IsPostBack)
        {
            InitData();
            // On a first request ViewState is still empty, so this seeds the search type and name
            // filter from the controls' starting values.
            if (ViewState["seach"] == null || ViewState["str"] == null)
            {
                ViewState["seach"] = ddlSearchType.SelectedValue;
                ViewState["str"] = Common.ProcessSqlStr(txtCourseName.Value).Trim();
            }
            else
            {
                ddlSearchType.SelectedValue = ViewState["seach"].ToString();
            }
            if (Request.QueryString["pageIndex"] != null)
            {
                // A non-numeric pageIndex in the query string makes int.Parse throw.
                ViewState["pageIndex"] = int.Parse(Request.QueryString["pageIndex"].ToString());
                pagaIndex = int.Parse(ViewState["pageIndex"].ToString());
            }
            else
            {
                ViewState["pageIndex"] = 1;
            }
            BindData(0);
        }
    }

    /// <summary>
    /// 初始化控件
    /// </summary>
    private void InitData()
    {
        // The "全部" item has value "0", which BindData treats as no type filter.
        ddlSearchType.Items.Insert(0, new ListItem("全部", "0"));
        DataSet ds = CourseTypeBFL.Instance.GetCourseTypeDS("");
        Common.BindDropDownList(ddlSearchType, ds, "-1", "TypeID", "ParentID", "Name", -1, "");
    }
    #endregion
    
    /// <summary>
    /// 绑定课程列表
    /// </summary>
    private void BindData(int Top)
    {
        int totalRecord;
        int pageSize = 10;
        int pageCount;
        if (ViewState["newcondition"] == null)
        {
            ViewState["newcondition"] = "0";
        }
        // ViewState["str"] must already be set by Page_Load or btnSelect_Click, or ToString
        // throws.
        string str = (ViewState["str"].ToString());        
        string sqlwhere;
        // "My" view: courses this user has an application for with auditID 1. Otherwise the list
        // shows courses with no application from this user, apart from applications whose auditID
        // is 2.
        if (rdbMy.Checked)
        {
            sqlwhere = " and a.IsCanApply=1 and a.Deleted=0 and a.State=1 and a.Name like '%" + str + "%' and courseID in (select ApplyCourseID from ApplyCourse where auditID=1 and ApplierID = '" + SysAccess.UserId + "')";
        }
        else
        {
            sqlwhere = " and a.IsCanApply=1 and a.Deleted=0 and a.State=1 and a.Name like '%" + str + "%' and courseID not in (select ApplyCourseID from ApplyCourse where auditID<>2 and ApplierID = '" + SysAccess.UserId + "')";
        }
        // A search type of "0" means all types. Any other value goes through int.Parse before it
        // is appended as a TypeID filter.
        if (ViewState["seach"].ToString() != "0")
        {
            sqlwhere = sqlwhere + "and a.TypeID=" + int.Parse(ViewState["seach"].ToString());
        }
        // GetCourse returns a DataSet whose second table holds the rows. It also returns the total
        // record count through an out parameter, and Top is passed on unchanged.
        DataTable dt = ApplyCourseBFL.Instance.GetCourse(sqlwhere, Top, pageSize, pagaIndex, out totalRecord,
                                                          out pageCount).Tables[1];
        myAspNetPager.RecordCount = totalRecord;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        // Turns the stored 1-based page into the grid's 0-based index; page 3 becomes 2.
        gvCourse.PageIndex = int.Parse(ViewState["pageIndex"].ToString()) - 1;
        myAspNetPager.PageSize = pageSize;
        myAspNetPager.CurrentPageIndex = pagaIndex;
        gvCourse.DataSource = dt;
        gvCourse.DataBind();
        ViewState["newcondition"] = "0";
    }

    /// <summary>
    /// For each data row, looks up this user's application and exam state for the course and sets
    /// the status label and edit button.
    /// </summary>
    protected void gvCourse_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            Label lbl = (Label)e.Row.FindControl("lblCourseName");
            // The course name goes through Common.CutString with a limit of 15.
            lbl.Text = Common.CutString(lbl.Text, 15);
            Label lblCourseID = (Label)e.Row.FindControl("lblCourseID");
            int courseid = int.Parse(lblCourseID.Text);
            int gvId = e.Row.RowIndex;
            // The grid's data key must be an int for this cast. The key is used for the
            // application and time lookups, while courseid from the label goes to CheckExam.
            int gvInfoId = (int)gvCourse.DataKeys[gvId].Value;
            string userID = SysAccess.UserId.ToString();
            int num = ApplyCourseBFL.Instance.CheckApplyCourse(gvInfoId, userID);
                DataTable dictime = ApplyCourseBFL.Instance.GetTime(userID, gvInfoId);
                //考试是否通过
                int exam = ApplyCourseBFL.Instance.CheckExam(courseid, userID);
            // Only results 0 and 1 are handled. Any other value leaves lblYSQ hidden and lbtnEdit
            // unchanged, so the user can apply.
            if (num == 1 || num == 0)
            {
                Label lblYSQ = (Label)e.Row.FindControl("lblYSQ");
                lblYSQ.Visible = true;
                LinkButton lbtnEdit = (LinkButton)e.Row.FindControl("ibtnEdit");
                // For an application with result 1, the user can reapply only when exam is 2 and
                // Examdate holds a non-zero number of days that has run out.
                if (num == 1)
                {
                    //考试时间判断
                    if (dictime.Rows.Count != 0 && exam == 2 && dictime.Rows[0]["Examdate"].ToString() != "" && dictime.Rows[0]["Examdate"].ToString() != "&nbsp;" && int.Parse(dictime.Rows[0]["Examdate"].ToString()) != 0)
                    {
                        DateTime acdatetime = DateTime.Parse(dictime.Rows[0]["AuditTime"].ToString());
                        DateTime examdatetime;
                        if (dictime.Rows[0]["Examdate"].ToString() != "" && dictime.Rows[0]["Examdate"].ToString() != "&nbsp;")
                        {
                            // The deadline is AuditTime plus Examdate days. For example, with
                            // Examdate 30 and an audit at 10:00, on day 30 Today (midnight) is
                            // still before the deadline. On day 31 it is past it, so the button is
                            // enabled again.
                            examdatetime = acdatetime.AddDays(int.Parse(dictime.Rows[0]["Examdate"].ToString()));
                        }
                        else
                        {
                            examdatetime = acdatetime;
                        }
                        if (DateTime.Today > examdatetime)
                        {
                            lbtnEdit.Enabled = true;
                            lblYSQ.Text = "考试时间已过期,请重新申请";
                        }
                        else
                        {
                            lbtnEdit.Enabled = false;
                            lblYSQ.Text = "您已申请,通过审核";
                        }
                    }
                    else
                    {
                        lbtnEdit.Enabled = false;
                        lblYSQ.Text = "您已申请,通过审核";
                    }
                }
                // Result 0 shows the application as waiting for audit, and the user cannot apply
                // again.
                if (num == 0)
                {
                    lblYSQ.Text = "您已申请,等待审核";
                    lbtnEdit.Enabled = false;
                }
            }
        }
    }
    
    /// <summary>
    /// 转换课程类型编号为课程类型名称
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string GetCourseTypeName(string str)
    {
        // int.Parse throws on a non-numeric id. A type that isn't found yields "未定义".
        CourseType strName = CourseTypeBFL.Instance.GetCourseType(int.Parse(str));
        if (strName != null)
        {
            return strName.Name;
        }
        else
        {
            return "未定义";
        }
    }

    /// <summary>
    /// 是否需要考试
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string GetExamCheck(string str)
    {
        // Only "0" maps to "否"; any other string, including an empty one, maps to "是".
        if (str == "0")
        {
            return "否";
        }
        else
        {
            return "是";
        }
    }

    /// <summary>
    /// 转换课程类型
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string GetCourseSort(string str)
    {
        switch (str)
        {
            case "1": return "外训课";
            case "2": return "内部课";
            case "3": return "选修课";
            default: return "未定义";
        }
    }

    /// <summary>
    /// 转换课程学分单位
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string GetUnitName(string str)
    {
        switch (str)
        {
            case "1": return "小时";
            case "2": return "天";
            default: return "未定义";
        }
    }

    public string GetCState(string str)
    {
        switch (str)
        {
            case "1": return "可用";
            case "0": return "不可用";
            default: return "未定义";
        }
    }

    /// <summary>
    /// Returns object so that 0 can become the text "不限" while any other count comes back as the
    /// int itself.
    /// </summary>
    public object GetNum(int i)
    {
        if (i == 0)
        {
            return "不限";

        }
        else
        {
            return i;
        }
    }

    protected void gvCourse_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Commands without a name are ignored. Any named command still stores the row key below.
        if (string.IsNullOrEmpty(e.CommandName))
        {
            return;
        }
        Control c = e.CommandSource as Control;
        GridViewRow row = c.NamingContainer as GridViewRow;
        int index = row.RowIndex;
        string id = gvCourse.DataKeys[index].Value.ToString();
        // btnEnter_Click reads this key to know which course the application is for.
        ViewState["strId"] = id;

        // The command name is compared case-insensitively.
        if (e.CommandName.ToLower().Equals("edit1"))
        {
            Js.RegisterStartupScript(this, "showEdit(" + id + ");");
        }
    }

    #region 分页
    protected void AspNetPager1_PageChanging(Object src, PageChangingEventArgs e)
    {
        // Stored in both the field and ViewState so that btnArtRefresh_Click can return to this
        // page later.
        pagaIndex = e.NewPageIndex;
        ViewState["pageIndex"] = pagaIndex;
        if (rdbHot.Checked)
        {
            BindData(10);
        }
        else
        {
            BindData(0);
        }
    }
    #endregion
    //过滤
    protected void btnSelect_Click(object sender, EventArgs e)
    {
        // The name goes through Common.ProcessSqlStr and Trim before BindData builds the LIKE
        // clause from it.
        string activityname = Common.ProcessSqlStr(txtCourseName.Value).Trim();
        ViewState["seach"] = ddlSearchType.SelectedValue;
        ViewState["str"] = activityname;
        ViewState["newcondition"] = "1";
        BindData(0);
    }

    protected void rdbHot_CheckedChanged(object sender, EventArgs e)
    {
        // The hot view asks GetCourse for a Top of 10; the other radio buttons pass 0.
        BindData(10);
    }
    protected void rdbAll_CheckedChanged(object sender, EventArgs e)
    {
        BindData(0);
    }
    protected void rdbMy_CheckedChanged(object sender, EventArgs e)
    {
        BindData(0);
    }

    protected void btnEnter_Click(object sender, EventArgs e)
    {
        // This handler needs ViewState["strId"] from a row command. Without it, int.Parse below
        // throws outside the try block.
        ApplyCourse model = new ApplyCourse();
        model.ApplierID = SysAccess.UserId;
        model.ApplyCourseAetiology = txtApplyCourseAetiology.Text;
        model.ApplyCourseID = int.Parse(ViewState["strId"].ToString());
        model.ApplyTime = DateTime.Now;
        model.AuditCause = "";
        model.AuditerID = "";
        model.AuditTime = DateTime.Now;
        model.LastWriteTime = DateTime.Now;
        model.Deleted = 0;
        string ifcheck = ConfigurationSettings.AppSettings["xxksp"];
        // AuditID is 0 when AppSettings "xxksp" is "1". Any other value, or a missing key, gives
        // AuditID 1.
        if (ifcheck == "1")
        {
            model.AuditID = 0;
        }
        else
        {
            model.AuditID = 1;
        }

        try
        {
            // Finds an existing application by this user for the same course. If none exists, one
            // is added. Otherwise the ID in the first column of the first row is reused, so
            // applying again updates that record.
            DataTable dt = ApplyCourseBFL.Instance.GetApplyCourseDS("ApplierID='" + SysAccess.UserId + "' and ApplyCourseID=" + int.Parse(ViewState["strId"].ToString())).Tables[0];
            if (dt.Rows.Count == 0)
            {
                ApplyCourseBFL.Instance.AddApplyCourse(model);
            }
            else
            {
                model.ID = int.Parse(dt.Rows[0][0].ToString());
                ApplyCourseBFL.Instance.UpdateApplyCourseTwo(model);
            }
            Js.InfoArtMsg(this, "申请成功！", "succeed");
            // BindData is inside the try, so a failure while rebinding also shows the failure
            // message.
            BindData(0);
            txtApplyCourseAetiology.Text = "";
            // Switches back from the application form to the course list.
            PartOne.Style.Add("display", "block");
            PartTwo.Style.Add("display", "none");
            this.ddlSearchType.Visible = true;
        }
        catch
        {
            Js.InfoArtMsg(this, "申请失败！", "error");
        }
    }

    protected void btncancel_Click(object sender, EventArgs e)
    {
        PartOne.Style.Add("display", "block");
        PartTwo.Style.Add("display", "none");
        this.ddlSearchType.Visible = true;
        txtApplyCourseAetiology.Text = "";
    }
    /// <summary>
    /// 刷新按钮
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnArtRefresh_Click(object sender, EventArgs e)
    {
        // Restores the saved page and rebinds with the same Top rule as the pager handler.
        if (ViewState["pageIndex"] != null)
        {
            pagaIndex = int.Parse(ViewState["pageIndex"].ToString());
            if (rdbHot.Checked)
            {
                BindData(10);
            }
            else
            {
                BindData(0);
            }
        }
    }
}

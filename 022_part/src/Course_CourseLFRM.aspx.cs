/*
 * Lists courses ten per page with search, bulk enable/disable, delete and links to related pages.
 * The current SQL filter fragment, the page number and a "name=;type=;state=" string that restores
 * the search controls are kept in Session under CourseCondition, coursepageIndex and
 * ConditionSave. Page_Load resets these keys unless the tag query value is present, so returning
 * with tag keeps the last search and page. btnSearch_Click and AspNetPager1_PageChanging update
 * the session keys, and then BindData reads them to query CourseBFL and fill the grid.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using SMART.Web.Tool;
using System.Text;

public partial class Course_CourseLFRM : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!CheckRight("CourseSEE")) Response.Redirect("~/Err_NoRight.aspx");
        if (!IsPostBack)
        {
            // numfos only picks the breadcrumb text. Any value other than "1" or "2" leaves the
            // label as set in the markup.
            if (Request.QueryString["numfos"] != null)
            {
                if (Request.QueryString["numfos"] == "1")
                {
                    lblnum.Text = "管理首页 > 设置课程资料";
                }
                else if (Request.QueryString["numfos"] == "2")
                {
                    lblnum.Text = "资源管理 > 课程资料维护 ";
                }
            }
            else
            {
                lblnum.Text = "课程资料维护 ";
            }

            // The page is set up only when at least one course type exists. Otherwise only a
            // message is shown.
            DataSet ds = CourseBFL.Instance.GetCourseTypeDS("");

            if (ds.Tables[0].Rows.Count > 0)
            {
                // Each key is reset when it is missing or when tag is absent. For example, coming
                // back with ?tag=1 after viewing page 3 keeps page 3 and the earlier filter.
                if (Session["CourseCondition"] == null || Request.QueryString["tag"] == null)
                    Session["CourseCondition"] = " and Deleted=0";
                if (Session["coursepageIndex"] == null || Request.QueryString["tag"] == null)
                    Session["coursepageIndex"] = 1;
                if (Session["ConditionSave"] == null || Request.QueryString["tag"] == null)
                    Session["ConditionSave"] = "";

                // CheckSelect runs on the client before the postback, and returning false cancels
                // the click.
                btnDel.Attributes.Add("onclick", "return CheckSelect('请选择您要设为停用的项！','您确定要把所选项设为停用吗？');");
                btnCanUse.Attributes.Add("onclick", "return CheckSelect('请选择您要设为启用的项！','您确定要把所选项设为启用吗？');");

                InitData();
                BindData();
            }
            else
                Js.InfoArtMsg(this, "没有课程类别数据，请先到基础数据过滤中的课程类别管理中添加！");
        }
    }

    private void InitData()
    {
        // btnSearch_Click treats index 0 of this list as "no type filter", so this "all" item must
        // stay first.
        ddlSearchType.Items.Insert(0, new ListItem("全部", "0"));
        DataSet dsTypeData = CourseBFL.Instance.GetCourseTypeDS("");
        Common.BindDropDownList(ddlSearchType, dsTypeData, "-1", "TypeID", "ParentID", "Name", -1, "");
        // Index 0 (value 2) means any state. Values 1 (enabled) and 0 (disabled) are written
        // directly into the State filter.
        rblState.Items.Insert(0, new ListItem("全部", "2"));
        rblState.Items.Insert(1, new ListItem("启用", "1"));
        rblState.Items.Insert(2, new ListItem("停用", "0"));
        rblState.Items[0].Selected = true;

        // ConditionSave has the form "name=X;type=Y;state=Z", built in btnSearch_Click. Each part
        // has its prefix removed and is put back into its control.
        if (Session["ConditionSave"].ToString() != "")
        {
                string ss = Session["ConditionSave"].ToString();
                string[] sss = ss.Split(';');
                txtSearchName.Text = sss[0].Replace("name=", "");
                ddlSearchType.SelectedValue = sss[1].Replace("type=", "");
                rblState.SelectedValue = sss[2].Replace("state=", "");
        }
    }


    private void BindData()
    {
        try
        {
            int total;
            int totalNotDeleted;
            // The page number is 1-based and comes from session together with the filter fragment.
            int pageIndex = int.Parse(Session["coursepageIndex"].ToString());
            string filter = Session["CourseCondition"].ToString();
            DataTable dtCourse = CourseBFL.Instance.GetCoursePageList(filter, 10, pageIndex, out total, out totalNotDeleted);
            // This is an inner join on TypeID. A course whose TypeID matches no course type is
            // left out of the grid, while total still counts it. Field<int> throws if any of these
            // columns holds DBNull.
            var typeName = from c in dtCourse.AsEnumerable()
                           join p in  CourseBFL.Instance.GetCourseTypeList("") on (int?)c.Field<int>("TypeID") equals p.TypeID
                           select new { CourseID = c.Field<int>("CourseID"),CourseName= c.Field<string>("Name"), TypeName = p.Name, Point = c.Field<int>("Point"), Minutes = c.Field<int>("Minutes"), Cost = c.Field<decimal>("Cost"), Credit = c.Field<int>("Credit"), IsCanApply = c.Field<int>("IsCanApply"), IsMustExam = c.Field<int>("IsMustExam"), State = c.Field<int>("State"), PhotoPath = c.Field<string>("PhotoPath"), LastWriteTime = c.Field<DateTime>("LastWriteTime") };

            // The pager is 1-based and the grid is 0-based, so session page 3 gives
            // gvCourse.PageIndex 2.
            gvCourse.PageIndex = pageIndex - 1;
            myAspNetPager.RecordCount = total;
            myAspNetPager.PageSize = 10;
            myAspNetPager.CurrentPageIndex = pageIndex;
            myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";

            // The rows passed in are only the current page, already paged by GetCoursePageList.
            gvCourse.DataSource = typeName.ToList();
            gvCourse.DataBind();
        }
        catch (Exception)
        {
            Js.InfoArtMsg(this, "读取数据失败，已经自动刷新页面！");
            // The redirect drops the tag query value, so Page_Load resets the session filter and
            // page to their defaults.
            Response.Redirect("CourseLFRM.aspx");
        }
    }

    /// <summary>
    /// 允许分页
    /// </summary>
    /// <param name="src"></param>
    /// <param name="e"></param>
    protected void AspNetPager1_PageChanging(Object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // The new 1-based page is saved before rebinding, so it survives later postbacks and a
        // return with tag.
        this.Session["coursepageIndex"] = e.NewPageIndex;
        BindData();
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Like the default condition, the filter starts with Deleted=0. Each active criterion is
        // appended as a further SQL " and" clause.
        StringBuilder filter = new StringBuilder();
        filter.Append(" and Deleted=0");
        string condition = "name=";
        string condition2 = "type=";
        string condition3 = "state=";
        if (txtSearchName.Text != "")
        {
            // The name passes through ProcessSqlStr, and single quotes are doubled before it goes
            // into the LIKE pattern. ConditionSave keeps the processed name without the doubling.
            string searchName = Common.ProcessSqlStr(txtSearchName.Text.Trim()).Trim();
            filter.Append(String.Format(" and Name like '%{0}%' ", searchName.Replace("'", "''")));
            condition += searchName;
        }
        if (ddlSearchType.SelectedIndex != 0)
        {
            // int.Parse throws if the selected type value is not numeric.
            filter.Append(String.Format(" and TypeID={0} ", int.Parse(ddlSearchType.SelectedValue)));
            condition2 += ddlSearchType.SelectedValue;
        }
        if (rblState.SelectedIndex != 0)
        {
            filter.Append(String.Format(" and State={0} ", int.Parse(rblState.SelectedValue)));
            condition3 += rblState.SelectedValue;
        }

        // The StringBuilder itself is stored. BindData calls ToString on it, which gives the same
        // filter text as a string.
        Session["CourseCondition"] = filter;
        Session["ConditionSave"] = condition + ";" + condition2 + ";" + condition3;
        // A new search always starts again at page 1.
        Session["coursepageIndex"] = 1;
        BindData();
    }

    protected void btnAdd_Click(object sender, EventArgs e)
    {
        Response.Redirect("CourseWizard.aspx");
    }

    protected void btnReport_Click(object sender, EventArgs e)
    {
        Response.Redirect("../Report/Plan.aspx");
    }

    protected void btnDel_Click(object sender, EventArgs e)
    {
        try
        {
            foreach (GridViewRow gr in gvCourse.Rows)
            {
                CheckBox Chk = (CheckBox)gr.FindControl("chkSel");
                // Only checked data rows are changed, and each one is set to state 0, which means
                // disabled.
                if (Chk.Checked && gr.RowType == DataControlRowType.DataRow)
                {
                    CourseBFL.Instance.UpdateCourseState(int.Parse(gvCourse.DataKeys[gr.RowIndex].Value.ToString()), 0);
                }
            }
            Js.InfoArtMsg(this, "设置停用成功！", "succeed");
            BindData();
        }
        catch
        {
            Js.InfoArtMsg(this, "设置停用失败!");
        }
    }
    protected void btnCanUse_Click(object sender, EventArgs e)
    {
        try
        {
            // flag counts selected courses with no attachment, and those are skipped. For example,
            // with 3 selected and 1 lacking an attachment, 2 are enabled and the message reports
            // 1.
            int flag = 0;
            foreach (GridViewRow gr in gvCourse.Rows)
            {
                CheckBox Chk = (CheckBox)gr.FindControl("chkSel");
                if (Chk.Checked && gr.RowType == DataControlRowType.DataRow)
                {
                    int courseid = int.Parse(gvCourse.DataKeys[gr.RowIndex].Value.ToString());
                    if (CourseBFL.Instance.GetAdjunctCountByCourseID(courseid.ToString()) < 1)
                    {
                        flag++;
                    }
                    else 
                    {
                        CourseBFL.Instance.UpdateCourseState(courseid, 1);
                    }
                }
            }
            if (flag > 0)
            {
                Js.InfoArtMsg(this, "设置成功！但其中有" + flag + "门课程由于未添加附件，不能设为启用，请查验！");
            }
            else 
            {
                Js.InfoArtMsg(this, "设置启用成功！", "succeed");            
            }
            BindData();
        }
        catch
        {
            Js.InfoArtMsg(this, "设置启用失败!");
        }
    }


    /// <summary>
    /// 执行给Grid中某列绑定数据的过程
    /// </summary>
    protected void gvCourse_RowCommand(Object sender, GridViewCommandEventArgs e)
    {
        string id = string.Empty;
        try
        {
            // The row is found through the command source's NamingContainer. If this fails, the
            // error is shown and id stays empty for the checks below.
            Control ctl = e.CommandSource as Control;
            GridViewRow currentRow = ctl.NamingContainer as GridViewRow;
            int rowIndex = currentRow.RowIndex;
            id = gvCourse.DataKeys[rowIndex].Value.ToString();
        }
        catch (Exception ex)
        {
            js.MessageBox(this, Common.SubLongInfo(ex.ToString()));
        }

        // Command names are compared case-insensitively. Each matching branch redirects, which
        // ends the response.
        if (e.CommandName.ToLower().Equals("edit"))
        { Response.Redirect("CourseEFRM.aspx?id=" + id); }

        if (e.CommandName.ToLower().Equals("editwizard"))//修改
        { Response.Redirect("CourseWizard.aspx?CourseId=" + id); }

        if (e.CommandName.ToLower().Equals("adjunct")) //课程附件
        { Response.Redirect("CourseAdjunctLFRM.aspx?id=" + id); }

        if (e.CommandName.ToLower().Equals("read"))//查看考题
        { Response.Redirect(string.Format("../Exam/ExamQuestionLFRM.aspx?id={0}&condition={1}", id, Server.HtmlEncode(Session["ConditionSave"].ToString()))); }
      
        if (e.CommandName.ToLower().Equals("del"))
        {
            try
            {
                // A course can be deleted only when no active ability (States=1) contains it and
                // it has no attachments. The ability check is done first.
                int count = CourseBFL.Instance.GetAdjunctCountByCourseID(id);
                DataTable abliilty = LMS.BFL.AbilityBFL.Instance.GetAbilityDS(" States=1 ").Tables[0];
                int flag = 0;
                if (abliilty.Rows.Count > 0)
                {
                    for (int i = 0; i < abliilty.Rows.Count; i++)
                    {
                        // Each active ability is checked, and flag counts how many of them include
                        // this course.
                        bool check = LMS.BFL.AbilityBFL.Instance.CheckCourse(id, abliilty.Rows[i]["ID"].ToString());
                        if (check)
                        {
                            flag = flag + 1;
                        }
                    }
                }

                if (flag > 0)
                {
                    Js.InfoArtMsg(this, "该课程存在于可用能力中，不能删除！");
                    return;
                }

                if (count == 0)
                {
                    CourseBFL.Instance.DeleteCourse(int.Parse(id));
                    Js.InfoArtMsg(this, "删除成功！", "succeed");
                    BindData();
                }
                else
                {
             
                    Js.InfoArtMsg(this, "该课程存在下属课件，不能删除！");          
                }
            }
            catch (Exception ex)
            {
                Js.InfoArtMsg(this, "删除失败！\n" + Common.SubLongInfo(ex.ToString()));
            }
        }
    }

    /// <summary>
    /// 加载完数据时触发
    /// </summary>
    protected void gvCourse_RowDataBound(Object sender, GridViewRowEventArgs e)
    {
        if ((e.Row.RowType == DataControlRowType.DataRow))
        {
            // The row's old background is kept in the page-wide script variable c, and the
            // mouseout handler restores it.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            LinkButton btnDel = (LinkButton)e.Row.FindControl("ibtnDel");
            // Both delete controls, ibtnDel and ImageButton4, get the same confirm prompt.
            btnDel.Attributes.Add("onclick", "return confirm('您确定要删除所选项吗?');");
            ImageButton btnDel1 = (ImageButton)e.Row.FindControl("ImageButton4");
            btnDel1.Attributes.Add("onclick", "return confirm('您确定要删除所选项吗?');");

            //设置状态显示样式
            Label lblIsMustExam = (Label)e.Row.FindControl("lblIsMustExam");
            // Only the text "1" shows as 是 in green. Any other text, including an empty one, shows
            // as 否 in red.
            if (lblIsMustExam.Text.Trim() == "1")
            {
                lblIsMustExam.Text = "是";
                lblIsMustExam.ForeColor = System.Drawing.Color.Green;
            }
            else
            {
                lblIsMustExam.Text = "否";
                lblIsMustExam.ForeColor = System.Drawing.Color.Red;
            }

            Label lblState = (Label)e.Row.FindControl("lblState");
            // The state label uses the same rule: "1" shows as enabled in green, and anything else
            // shows as disabled in red.
            if (lblState.Text.Trim() == "1")
            {
                lblState.Text = "启用";
                lblState.ForeColor = System.Drawing.Color.Green;
            }
            else
            {
                lblState.Text = "停用";
                lblState.ForeColor = System.Drawing.Color.Red;
            }
        }
    }



    /// <summary>
    /// This static method uses no page state. It returns the default view of the first table of
    /// CourseBFL's attachment data for one course id.
    /// </summary>
    public static DataView GetCourseAdjunctDS(string CourseID)
    {
        DataSet ds = CourseBFL.Instance.GetCourseAdjunct(CourseID);
        return ds.Tables[0].DefaultView;
    }
}

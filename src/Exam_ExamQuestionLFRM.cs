/*
 * Lists question-bank items in a pageable grid, for one course or for all, with a delete action
 * and parameters for the add and edit page. Page_Load fills the course dropdown, locks it to ?id
 * when that is given, restores the grid page from ?page, then binds. Every later change binds
 * again through BindData.
 */
using System;
using System.Web.UI.WebControls;
using LMS.BFL;

/// <summary>
/// 题库维护：?id=课程ID 时列出该课程的试题（否则按下拉框所选课程，0 为全部），分页；
/// 新增、修改到 ExamQuestionAddEFRM.aspx，删除。?condition 是课程列表的查询条件（在 Session 中），
/// 带着它来时显示返回课程列表的按钮。
/// </summary>
public class Exam_ExamQuestionLFRM : System.Web.UI.Page
{
    protected DropDownList ddlCourse;
    protected GridView gvExamQuestion;
    protected Button btnReturn;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, so the return button follows the query string on postbacks too.
        btnReturn.Visible = Request.QueryString["condition"] != null;
        if (!IsPostBack)
        {
            ddlCourse.DataSource = ExamQuestionBFL.Instance.GetCourseID("Deleted=0");
            ddlCourse.DataValueField = "CourseID";
            ddlCourse.DataTextField = "Name";
            ddlCourse.DataBind();
            if (Request.QueryString["id"] != null)
            {
                // With the dropdown locked, every later rebind stays on this course.
                ddlCourse.SelectedValue = Request.QueryString["id"];
                ddlCourse.Enabled = false;
            }
            if (Request.QueryString["page"] != null && Request.QueryString["page"] != "")
            {
                // ?page is one-based, as EditQuery writes it, while PageIndex is zero-based, so
                // page=3 gives index 2.
                gvExamQuestion.PageIndex = int.Parse(Request.QueryString["page"]) - 1;
            }
            BindData();
        }
    }

    private void BindData()
    {
        string strWhere = "";
        if (ddlCourse.SelectedValue != "0")
        {
            // int.Parse keeps the filter numeric. The value "0" means all courses and adds no
            // filter.
            strWhere = " and a.CourseID=" + int.Parse(ddlCourse.SelectedValue);
        }
        gvExamQuestion.DataSource = ExamQuestionBFL.Instance.GetExamQuestionList(strWhere + " order by a.ThemaID desc");
        gvExamQuestion.DataBind();
    }

    /// <summary>
    /// 打开新增、修改页所带的参数：页码，列表限于一门课程时带上课程
    /// </summary>
    protected string EditQuery()
    {
        // Example: on grid index 1 with ?id present and course 5 selected, this returns
        // "page=2&CourseId=5".
        string query = "page=" + (gvExamQuestion.PageIndex + 1);
        if (Request.QueryString["id"] != null)
        {
            query += "&CourseId=" + ddlCourse.SelectedValue;
        }
        return query;
    }

    protected string TypeName(object type)
    {
        switch (Convert.ToInt32(type))
        {
            case 1:
                return "单选题";
            case 2:
                return "多选题";
            case 3:
                return "判断题";
            case 4:
                return "问答题";
            default:
                // Any code other than 1 to 4, including 5, shows as fill-in-the-blank.
                return "填空题";
        }
    }

    protected string DifficultyName(object difficulty)
    {
        switch (Convert.ToInt32(difficulty))
        {
            case 1:
                return "容易";
            case 2:
                return "普通";
            default:
                // Any code other than 1 and 2 shows as hard.
                return "困难";
        }
    }

    protected void ddlCourse_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Returns to the first page, because the new course may have fewer pages.
        gvExamQuestion.PageIndex = 0;
        BindData();
    }

    protected void gvExamQuestion_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        gvExamQuestion.PageIndex = e.NewPageIndex;
        BindData();
    }

    protected void gvExamQuestion_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // Deletes by the row's data key and then rebinds, keeping the current page index.
        ExamQuestionBFL.Instance.DeleteExamQuestion(Convert.ToInt32(gvExamQuestion.DataKeys[e.RowIndex].Value));
        Js.InfoArtMsg(this, "删除成功！", "succeed");
        BindData();
    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("../Course/CourseLFRM.aspx?tag=1");
    }
}

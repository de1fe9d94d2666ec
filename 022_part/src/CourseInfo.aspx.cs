/*
 * Shows one course's details and its attachment list for the course ID in the "id" query value, on
 * the first load only. Page_Load binds the attachment repeater first and then fills the labels
 * from the course row, using the helper methods to turn flag and type values into display text.
 * The counter i is shared with the repeater's ItemDataBound handler, which uses it to lay the
 * attachments out in table rows.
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

public partial class Course_CourseInfo : System.Web.UI.Page
{
    /// <summary>
    /// Counts items as the repeater binds them; it starts at 1 on each request, since each request
    /// gets a new page object.
    /// </summary>
    protected int i = 1;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // There is no fallback here: a missing "id" fails on ToString and a non-numeric one
            // fails in int.Parse.
            int courseID = int.Parse(Request.QueryString["id"].ToString());
            rptCourseAdjunctList.DataSource = GetCourseOfAdjunctDS(courseID);
            rptCourseAdjunctList.DataBind();
            this.BindData(courseID);
        }
    }
    private void BindData(int courseid)
    {
        // For id 7 the filter is "CourseID=7". Only the first row of the first table is read, so
        // an empty result makes Rows[0] throw.
        DataTable dt = CourseBFL.Instance.GetCourseDS("CourseID=" + courseid).Tables[0];
        Image1.ImageUrl = "~/Upload/CourseImage/" + dt.Rows[0]["PhotoPath"].ToString();
        lblName.Text = dt.Rows[0]["Name"].ToString();
        lblCredit.Text = dt.Rows[0]["Credit"].ToString();
        lblIsMustExam.Text = GetYesOrNo(dt.Rows[0]["IsMustExam"].ToString());
        lblType.Text = GetCourseTypeName(dt.Rows[0]["TypeID"].ToString());
        lblLessons.Text = dt.Rows[0]["Minutes"].ToString();
        lblState.Text = GetState(dt.Rows[0]["State"].ToString());
        lblCost.Text = dt.Rows[0]["Cost"].ToString();
        lblDescrip.Text = dt.Rows[0]["Descrip"].ToString();
        lblRemark.Text = dt.Rows[0]["Remark"].ToString();
    }

    protected void Repeater1_ItemDataBound(object src, RepeaterItemEventArgs e)
    {
        // Because i starts at 1, the row break is appended to items 6, 12, 18 and so on, which
        // puts six attachments in each table row.
        if ((i % 6) == 0)
            e.Item.Controls.Add(new LiteralControl("</tr><tr>"));
        i++;
    }
    /// <summary>
    /// 获得课程附件
    /// </summary>
    public DataView GetCourseOfAdjunctDS(int courseID)
    {
        string sqlwhere = " courseID=" + courseID;
        DataSet ds = CourseAdjunctBFL.Instance.GetCourseAdjunctDS(sqlwhere);
        return ds.Tables[0].DefaultView;
    }
    /// <summary>
    /// Only "1" gives 是; any other text, including an empty string, gives 否.
    /// </summary>
    public string GetYesOrNo(string str)
    {
        if (str == "1")
        {
            return "是";
        }
        return "否";
    }
    public string GetState(string str)
    {
        if (str == "1")
        {
            return "启用";
        }
        return "停用";
    }
    public string GetCourseTypeName(string str)
    {
        // An empty or non-numeric TypeID throws in int.Parse, so 未定义 covers only IDs that have no
        // matching type.
        CourseType ct = CourseTypeBFL.Instance.GetCourseType(int.Parse(str));
        if (ct != null)
        {
            return ct.Name;
        }
        return "未定义";
    }
}

/*
 * Lets a marker score the essay answers in one user's homework and stores the total. Page_Load
 * binds the answers. RowDataBound shows a mark box, plus the reference answer, only on essay rows.
 * btnSave_Click adds the entered essay marks to the objective mark from ?ExamMark and saves the
 * result through MarkHomeWork.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using LMS.BFL;

/// <summary>
/// 作业批阅（HomeWorkLFRM 的“批阅”打开它：?UserID&amp;Examid=作业ID&amp;ExamTime&amp;ExamMark=交作业时的客观题得分）：
/// 列出学员的答案，问答题由阅卷人给分，保存后成绩为原得分加问答题得分，记为已阅。
/// </summary>
public class Exam_HomeWorkMessageLFRM : LMS.PageBase
{
    protected Label lblMark;
    protected GridView gvAnswer;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!CheckRight("HomeWorkMessageSEE"))
        {
            Response.Redirect("~/Err_NoRight.aspx");
        }
        if (!IsPostBack)
        {
            lblMark.Text = Request.QueryString["ExamMark"];
            gvAnswer.DataSource = HomeWorkSetBFL.Instance.SelectUserHomeWork(Request.QueryString["UserID"], int.Parse(Request.QueryString["Examid"]));
            gvAnswer.DataBind();
        }
    }

    protected void gvAnswer_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DataRowView row = (DataRowView)e.Row.DataItem;
            bool essay = row["Type"].ToString() == "4";
            // Only type 4 rows get a visible mark box, so btnSave_Click's Visible test skips every
            // other row.
            e.Row.FindControl("txtMark").Visible = essay;
            if (essay)
            {
                DataSet ds = ExamQuestionBFL.Instance.SelectRightAnswer(int.Parse(row["ThemaID"].ToString()));
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Column 3 is replaced with Content from the first right-answer row; when
                    // there is no such row, it keeps its bound text.
                    e.Row.Cells[3].Text = ds.Tables[0].Rows[0]["Content"].ToString();
                }
            }
        }
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        int sum = 0;
        foreach (GridViewRow row in gvAnswer.Rows)
        {
            TextBox txtMark = (TextBox)row.FindControl("txtMark");
            int mark;
            // Blank boxes count as zero. A box that is not an integer stops the save before
            // anything is stored.
            if (txtMark.Visible && txtMark.Text.Trim() != "")
            {
                if (!int.TryParse(txtMark.Text.Trim(), out mark))
                {
                    SMART.Web.Tool.js.MessageBox(this, "请输入整数分数！");
                    return;
                }
                sum += mark;
            }
        }
        // Example: ?ExamMark=60 with essay marks of 8 and 12 gives 80. ExamMark is parsed here as
        // an integer, so it must hold one.
        int total = int.Parse(Request.QueryString["ExamMark"]) + sum;
        HomeWorkSetBFL.Instance.MarkHomeWork(Request.QueryString["UserID"], int.Parse(Request.QueryString["Examid"]), total);
        SMART.Web.Tool.js.MessageBox(this, "批阅成功！成绩为" + total + "分", "HomeWorkLFRM.aspx");
    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("HomeWorkLFRM.aspx");
    }
}

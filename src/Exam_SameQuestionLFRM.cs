/*
 * Picks the fixed question set for a course exam. On first load it reads the exam setting by id,
 * shows the required count for each question type, binds the course's enabled questions and ticks
 * those already saved for this exam. Saving counts the ticked questions per type and rejects the
 * save unless every type matches its setting column exactly. It then replaces the stored set: all
 * type 1 SameQuestion rows for the exam are deleted, then one row is added per tick.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using LMS.BFL;
using LMS.Model;

/// <summary>
/// 统一考题（?id=课程考试设置的 ExamID&amp;page=列表页码）：ExemOptionsSettingLFRM 对“统一考题”方式的设置由此选定试卷。
/// 列出该课程题库中启用的试题，勾选的题保存为统一试题（SameQuestion，类别 1），各题型题数须与考试设置相同。
/// </summary>
public class Exam_SameQuestionLFRM : LMS.PageBase
{
    protected Label lblCourseName;
    protected Label lblNumber;
    protected GridView gvQuestion;

    /// <summary>
    /// TypeNames, DifficultyNames and CountColumns are indexed by code minus one. CountColumns[i]
    /// is the setting column that holds the required count for TypeNames[i], so the three arrays
    /// must stay aligned.
    /// </summary>
    private static readonly string[] TypeNames = { "单选题", "多选题", "判断题", "问答题", "填空题" };
    private static readonly string[] DifficultyNames = { "容易", "普通", "困难" };
    private static readonly string[] CountColumns = { "RadioButtons", "CheckBoxs", "Opinions", "Answer", "Cloze" };

    private int ExamId
    {
        get { return int.Parse(Request.QueryString["id"]); }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect ends the response by default, so users without the right never reach
        // the loading code.
        if (!CheckRight("ExemOptionsSettingSEE"))
        {
            Response.Redirect("~/Err_NoRight.aspx");
        }
        if (!IsPostBack)
        {
            // Throws if no setting has this id, because Rows[0] does not exist.
            DataRow setting = ExemOptionsSettingBFL.Instance.GetExemDS(ExamId).Tables[0].Rows[0];
            lblCourseName.Text = setting["Name"].ToString();
            for (int i = 0; i < CountColumns.Length; i++)
            {
                // Builds text such as "单选题10题 " for every type in turn, appending to whatever the
                // label already holds.
                lblNumber.Text += TypeNames[i] + setting[CountColumns[i]] + "题 ";
            }
            gvQuestion.DataSource = ExemOptionsSettingBFL.Instance.GetSameQuestionDS(" and a.CourseID=" + setting["CourseID"] + " and a.State=1 and a.Deleted=0 order by a.Type, a.ThemaID");
            gvQuestion.DataBind();
            // Ticks each grid row whose ThemaID equals a saved row's ThemaID. Keys are compared as
            // text, so a saved question that is no longer enabled simply finds no grid row.
            foreach (DataRow row in ExemOptionsSettingBFL.Instance.GetSameQuestionDSfo(ExamId).Tables[0].Rows)
            {
                foreach (GridViewRow gvr in gvQuestion.Rows)
                {
                    if (gvQuestion.DataKeys[gvr.RowIndex].Values["ThemaID"].ToString() == row["ThemaID"].ToString())
                    {
                        ((CheckBox)gvr.FindControl("chkSel")).Checked = true;
                    }
                }
            }
        }
    }

    protected void gvQuestion_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DataRowView row = (DataRowView)e.Row.DataItem;
            // Type 1..5 and Difficulty 1..3 become names by subtracting one; for example, Type 3
            // shows 判断题. A code outside these ranges throws IndexOutOfRangeException.
            e.Row.Cells[2].Text = TypeNames[Convert.ToInt32(row["Type"]) - 1];
            e.Row.Cells[3].Text = DifficultyNames[Convert.ToInt32(row["Difficulty"]) - 1];
        }
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        DataRow setting = ExemOptionsSettingBFL.Instance.GetExemDS(ExamId).Tables[0].Rows[0];
        int[] counts = new int[CountColumns.Length];
        foreach (GridViewRow gvr in gvQuestion.Rows)
        {
            if (((CheckBox)gvr.FindControl("chkSel")).Checked)
            {
                // For example, ticking two type 2 questions makes counts[1] = 2. The loop below
                // compares that with the CheckBoxs column.
                counts[Convert.ToInt32(gvQuestion.DataKeys[gvr.RowIndex].Values["Type"]) - 1]++;
            }
        }
        for (int i = 0; i < CountColumns.Length; i++)
        {
            // The first type whose count differs stops the save with a message naming both
            // numbers. Nothing has been deleted at that point.
            if (counts[i] != Convert.ToInt32(setting[CountColumns[i]]))
            {
                Js.InfoArtMsg(this, "所选" + TypeNames[i] + "数（" + counts[i] + "）与考试设置的" + TypeNames[i] + "数（" + setting[CountColumns[i]] + "）不相等！");
                return;
            }
        }
        // Deleting only after every count passes means a rejected save leaves the previous set in
        // place.
        ExemOptionsSettingBFL.Instance.DeleteSameQuestion(ExamId, 1);
        foreach (GridViewRow gvr in gvQuestion.Rows)
        {
            if (((CheckBox)gvr.FindControl("chkSel")).Checked)
            {
                SameQuestion question = new SameQuestion();
                question.ExamNameID = ExamId;
                question.CourseID = Convert.ToInt32(setting["CourseID"]);
                question.ThemaID = Convert.ToInt32(gvQuestion.DataKeys[gvr.RowIndex].Values["ThemaID"]);
                question.Type = 1;
                ExemOptionsSettingBFL.Instance.AddSameQuestion(question);
            }
        }
        Js.InfoArtMsg(this, "保存成功！", "succeed");
    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("ExemOptionsSettingLFRM.aspx?page=" + Request.QueryString["page"]);
    }
}

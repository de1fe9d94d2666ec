/*
 * Renders a list of question IDs as an answerable paper and reads the answers back. BindQuestions
 * stores the IDs in ViewState and binds rptQuestion; each item looks up its question, records the
 * type in hidType and shows the matching input. After postback, Types and Answers read the items
 * in order, and ShowResults checks each answer against the question bank through IsRight and
 * writes the verdict. Bind before reading, since Questions is null until BindQuestions runs and
 * ShowResults indexes it.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using LMS.BFL;

/// <summary>
/// 一页列出的试卷：计划考试、能力考试（ExamSittingPage）与练习（Exam_OnLineExercise）共用。
/// rptQuestion 每项一道题：lblQuestion、hidType、rblOption（单选、判断）、cblOption（多选）、txtAnswer（问答）、rptBlank/txtBlank（填空）、lblResult。
/// 考生答案的写法同题库：选项字母（多选连写，判断 A 对 B 错），填空各空以 |TELNOTOR| 相隔。
/// </summary>
public class UserControls_ExamPaper : System.Web.UI.UserControl
{
    protected Repeater rptQuestion;

    /// <summary>
    /// Indexed by type - 1, so types must be 1 to 5; any other value throws
    /// IndexOutOfRangeException in ItemDataBound.
    /// </summary>
    private static readonly string[] TypeNames = { "单选题", "多选题", "判断题", "问答题", "填空题" };

    /// <summary>
    /// Both bank answers and student answers use this separator, so the split in ItemDataBound and
    /// the join in AnswerOf must share the same string.
    /// </summary>
    private const string BlankSeparator = "|TELNOTOR|";

    /// <summary>
    /// 试卷中的题（ThemaID），按出题顺序
    /// </summary>
    public int[] Questions
    {
        // Kept in ViewState so ShowResults can map items to ThemaIDs on postback without
        // rebinding.
        get { return (int[])ViewState["Questions"]; }
        set { ViewState["Questions"] = value; }
    }

    public void BindQuestions(int[] themaIds)
    {
        // Stored alongside the binding so the ID list and the repeater items stay index-aligned.
        Questions = themaIds;
        rptQuestion.DataSource = themaIds;
        rptQuestion.DataBind();
    }

    protected void rptQuestion_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        // FindQuestion gives one row per option; row 0 supplies type and text, and the row count
        // sets the number of choices, so a question with no rows throws here.
        DataTable dt = AchievementBFL.Instance.FindQuestion((int)e.Item.DataItem).Tables[0];
        int type = Convert.ToInt32(dt.Rows[0]["Type"]);
        ((HiddenField)e.Item.FindControl("hidType")).Value = type.ToString();
        ((Label)e.Item.FindControl("lblQuestion")).Text = (e.Item.ItemIndex + 1) + ".（" + TypeNames[type - 1] + "）" + dt.Rows[0]["Question"];
        // Each branch enables only the input that AnswerOf will later read for this type.
        if (type == 4)
        {
            e.Item.FindControl("txtAnswer").Visible = true;
        }
        else if (type == 5)
        {
            Repeater rptBlank = (Repeater)e.Item.FindControl("rptBlank");
            // The number of blanks equals the number of parts in the stored correct answer:
            // "x|TELNOTOR|y" gives two textboxes.
            rptBlank.DataSource = dt.Rows[0]["Answer"].ToString().Split(new string[] { BlankSeparator }, StringSplitOptions.None);
            rptBlank.DataBind();
        }
        else
        {
            // Type 2 uses the CheckBoxList; types 1 and 3 share the RadioButtonList that
            // AnswerOf's default case reads.
            ListControl list = (ListControl)e.Item.FindControl(type == 2 ? "cblOption" : "rblOption");
            list.Visible = true;
            // True/false ignores the option rows and offers fixed values A (对) and B (错), the same
            // letters RightAnswerText maps back.
            if (type == 3)
            {
                list.Items.Add(new ListItem("对", "A"));
                list.Items.Add(new ListItem("错", "B"));
            }
            else
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Letters follow row order, so rows 0, 1, 2 become A, B, C and the bank's
                    // option order decides which letter is correct.
                    string letter = ((char)('A' + i)).ToString();
                    string content = dt.Rows[i]["Content"].ToString();
                    // OptionType "1" shows the content as text; any other value places the content
                    // in an img src.
                    list.Items.Add(new ListItem(letter + "." + (dt.Rows[i]["OptionType"].ToString() == "1" ? content : "<img src='" + content + "' />"), letter));
                }
            }
        }
    }

    /// <summary>
    /// 试卷中各题的题型（1..5），按出题顺序
    /// </summary>
    public int[] Types
    {
        get
        {
            // Read back from each item's hidType, so it works on postback without querying the
            // bank again.
            int[] types = new int[rptQuestion.Items.Count];
            foreach (RepeaterItem item in rptQuestion.Items)
            {
                types[item.ItemIndex] = int.Parse(((HiddenField)item.FindControl("hidType")).Value);
            }
            return types;
        }
    }

    /// <summary>
    /// 考生在各题的答案，按出题顺序
    /// </summary>
    public string[] Answers
    {
        get
        {
            string[] answers = new string[rptQuestion.Items.Count];
            foreach (RepeaterItem item in rptQuestion.Items)
            {
                // Indexed by ItemIndex, so answers[i] lines up with Questions[i] and Types[i].
                answers[item.ItemIndex] = AnswerOf(item);
            }
            return answers;
        }
    }

    /// <summary>
    /// 在各题下注明对错及正确答案
    /// </summary>
    public void ShowResults()
    {
        foreach (RepeaterItem item in rptQuestion.Items)
        {
            // Relies on the repeater holding the same items, in the same order, as the stored
            // Questions list.
            int themaId = Questions[item.ItemIndex];
            ((Label)item.FindControl("lblResult")).Text = IsRight(themaId, AnswerOf(item)) ? "回答正确" : "回答错误，正确答案：" + RightAnswerText(themaId);
        }
    }

    private static string AnswerOf(RepeaterItem item)
    {
        switch (((HiddenField)item.FindControl("hidType")).Value)
        {
            case "2":
                // Selected letters are joined in list order: ticking C and then A still yields
                // "AC".
                string answer = "";
                foreach (ListItem option in ((CheckBoxList)item.FindControl("cblOption")).Items)
                {
                    if (option.Selected)
                    {
                        answer += option.Value;
                    }
                }
                return answer;
            case "4":
                // Essay answers are trimmed free text, which IsRight compares by exact string
                // equality.
                return ((TextBox)item.FindControl("txtAnswer")).Text.Trim();
            case "5":
                string blanks = "";
                foreach (RepeaterItem blank in ((Repeater)item.FindControl("rptBlank")).Items)
                {
                    // Every blank, including the last, gets a separator appended before the joined
                    // string goes to Common.TrimEnd.
                    blanks += ((TextBox)blank.FindControl("txtBlank")).Text.Trim() + BlankSeparator;
                }
                return Common.TrimEnd(blanks, BlankSeparator);
            default:
                // Types 1 and 3 give the selected letter, or "" when nothing is selected.
                return ((RadioButtonList)item.FindControl("rblOption")).SelectedValue;
        }
    }

    /// <summary>
    /// 答案是否与题库中的正确答案相同
    /// </summary>
    public static bool IsRight(int themaId, string answer)
    {
        DataTable dt = AchievementBFL.Instance.FindAnswerAndMark(themaId).Tables[0];
        // No answer row means wrong; otherwise both sides are trimmed and compared
        // case-sensitively, so "ac" and "CA" both differ from "AC".
        return dt.Rows.Count > 0 && dt.Rows[0]["Answer"].ToString().Trim() == answer.Trim();
    }

    /// <summary>
    /// 正确答案的显示：判断题为对、错，填空题各空以逗号相隔，问答题为参考答案
    /// </summary>
    private static string RightAnswerText(int themaId)
    {
        // Unlike IsRight, this reads Rows[0] without a count check, so it throws when the bank has
        // no answer row.
        DataRow row = AchievementBFL.Instance.FindAnswerAndMark(themaId).Tables[0].Rows[0];
        string answer = row["Answer"].ToString();
        // The type here comes from the answer lookup, not from the item's hidType.
        switch (row["Type"].ToString())
        {
            case "3":
                // Any stored answer other than "A" is shown as 错.
                return answer == "A" ? "对" : "错";
            case "4":
                // Essay reference text comes from a separate lookup and is "" when that returns no
                // row.
                DataTable dt = ExamQuestionBFL.Instance.SelectRightAnswer(themaId).Tables[0];
                return dt.Rows.Count > 0 ? dt.Rows[0]["Content"].ToString() : "";
            case "5":
                // A stored "x|TELNOTOR|y" is shown as "x,y".
                return answer.Replace(BlankSeparator, ",");
            default:
                return answer;
        }
    }
}

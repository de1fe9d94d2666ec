/*
 * Runs a timed, standalone online exam for the signed-in user, from the entry checks through
 * grading. On first load it checks whether the user already passed, whether each course's question
 * bank holds enough questions, and whether the exam is enabled and open; it then stores the
 * settings in ViewState. Start builds the ordered list of question IDs, either a shared set or
 * random draws per course, type and difficulty, or the user's saved list. Previous, next and the
 * numbered buttons each save the current answer before loading another question. End grades the
 * stored answers and writes the score.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using LMS.Model;
using SMART.Web.Tool;

public partial class Exam_OnLineExamAlone : LMS.PageBase
{
    /// <summary>
    /// Helper instance whose boolean check ShowFinishBtn calls once or twice per question number
    /// when it decides each navigation button's colour; no other method here uses it.
    /// </summary>
    private SMART.Web.Tool.str mystr = new SMART.Web.Tool.str();

    #region 考试相关操作
    /// <summary>
    /// 获得考生答案
    /// </summary>
    /// <returns></returns>
    private string GetQuestionAnswer()
    {
        // Builds one answer string from whichever controls belong to the current type in
        // ViewState["ExamType"], which every start or navigation handler sets. Letters are
        // appended in fixed A-to-H order, so checking D then B still yields "BD". btnEnd compares
        // these strings exactly with the stored key, so they must match its format.
        string StudentAnswer = "";
        // Essay answers (type "4") are the trimmed free text. The value is stored as a string, so
        // the comparison is against "4", not the number 4.
        if (this.ViewState["ExamType"].ToString() == "4")
        {
            StudentAnswer += txtAnswer.Text.ToString().Trim();
        }
        //填空题
        else if (this.ViewState["ExamType"].ToString() == "5")
        {
            // All eight blanks are read whether or not they are visible. That gives eight pieces,
            // each followed by "|SEP|", and Common.TrimEnd is then applied with that separator.
            // Because position matters, VisibleAnswer can split the string back into the same
            // boxes.
            for (int i = 1; i <= 8; i++)
            {
                TextBox txtR = new TextBox();
                // Each blank is found by the ID "txtCloze" plus its number inside PanelCloze. All
                // eight IDs must exist there, or the cast yields null and the Text access throws.
                txtR = (TextBox)PanelCloze.FindControl("txtCloze" + i.ToString());
                StudentAnswer += txtR.Text + "|SEP|";
            }
            StudentAnswer = Common.TrimEnd(StudentAnswer, "|SEP|");
        }
        else if (rbtnRight.Checked)
        {
            StudentAnswer += "A";
        }
        else if (rbtnWrong.Checked)
        {
            StudentAnswer += "B";
        }
        else
        {
            // For each letter the checkbox wins and the radio button is only a fallback, so a
            // letter appears at most once. Example: a multiple-choice question with boxes A and C
            // checked gives "AC"; a single-choice question with rbtnC checked gives "C".
            if (chkAnswerA.Checked)
            {
                StudentAnswer += "A";
            }
            else if (rbtnA.Checked)
            {
                StudentAnswer += "A";
            }
            if (chkAnswerB.Checked)
            {
                StudentAnswer += "B";
            }
            else if (rbtnB.Checked)
            {
                StudentAnswer += "B";
            }
            if (chkAnswerC.Checked)
            {
                StudentAnswer += "C";
            }
            else if (rbtnC.Checked)
            {
                StudentAnswer += "C";
            }
            if (chkAnswerD.Checked)
            {
                StudentAnswer += "D";
            }
            else if (rbtnD.Checked)
            {
                StudentAnswer += "D";
            }
            if (chkAnswerE.Checked)
            {
                StudentAnswer += "E";
            }
            else if (rbtnE.Checked)
            {
                StudentAnswer += "E";
            }
            if (chkAnswerF.Checked)
            {
                StudentAnswer += "F";
            }
            else if (rbtnF.Checked)
            {
                StudentAnswer += "F";
            }
            if (chkAnswerG.Checked)
            {
                StudentAnswer += "G";
            }
            else if (rbtnG.Checked)
            {
                StudentAnswer += "G";
            }
            if (chkAnswerH.Checked)
            {
                StudentAnswer += "H";
            }
            else if (rbtnH.Checked)
            {
                StudentAnswer += "H";
            }
        }
        // An empty string means nothing was selected or typed. ShowFinishBtn treats empty and null
        // alike as unanswered.
        return StudentAnswer;
    }
    /// <summary>
    /// Does the reverse of GetQuestionAnswer: it puts a saved answer string back into the controls
    /// for the given question type. A null answer, for a question never saved on this page, leaves
    /// the controls untouched. For that reason the callers clear the essay and cloze text boxes
    /// before calling this method.
    /// </summary>
    private void VisibleAnswer(string answer, string Type)
    {
        if (answer != null)
        {
            if (Type == "4")
            {
                txtAnswer.Text = answer;
            }
            else if (Type == "5")
            {
                string[] strTxtAnswers;
                // StringSplitOptions.None keeps empty pieces, so blanks stay in position. Example:
                // "x|SEP||SEP|z" splits into "x", "" and "z", which fill boxes 1, 2 and 3. Up to
                // eight pieces are supported, because box 9 does not exist and its lookup would
                // fail.
                strTxtAnswers = answer.Split(new string[] { "|SEP|" }, StringSplitOptions.None);
                for (int i = 1; i <= strTxtAnswers.Length; i++)
                {
                    TextBox txtR = new TextBox();
                    txtR = (TextBox)PanelCloze.FindControl("txtCloze" + i.ToString());
                    txtR.Text = strTxtAnswers[i - 1].ToString();
                }
            }
            else if (Type == "3")
            {
                // Only the exact strings "A" and "B" select Right or Wrong. Any other value,
                // including an empty string, leaves both buttons unchecked.
                if (answer == "A")
                {
                    rbtnRight.Checked = true;
                }
                else if (answer == "B")
                {
                    rbtnWrong.Checked = true;
                }
            }
            else
            {
                // Walks the answer one character at a time. Type "2" (multiple choice) checks the
                // checkboxes and every other type checks the radio buttons. Example: "BD" with
                // type "2" checks chkAnswerB and chkAnswerD. Characters outside A to H are
                // ignored.
                string[] test = new string[answer.Length];
                for (int i = 0; i < answer.Length; i++)
                {
                    test[i] = answer.Substring(i, 1);
                    if (test[i] == "A")
                    {
                        if (Type == "2")
                        {
                            chkAnswerA.Checked = true;
                        }
                        else
                        {
                            rbtnA.Checked = true;
                        }
                    }
                    if (test[i] == "B")
                    {
                        if (Type == "2")
                        {
                            chkAnswerB.Checked = true;
                        }
                        else
                        {
                            rbtnB.Checked = true;
                        }
                    }
                    if (test[i] == "C")
                    {
                        if (Type == "2")
                        {
                            chkAnswerC.Checked = true;
                        }
                        else
                        {
                            rbtnC.Checked = true;
                        }
                    }
                    if (test[i] == "D")
                    {
                        if (Type == "2")
                        {
                            chkAnswerD.Checked = true;
                        }
                        else
                        {
                            rbtnD.Checked = true;
                        }
                    }
                    if (test[i] == "E")
                    {
                        if (Type == "2")
                        {
                            chkAnswerE.Checked = true;
                        }
                        else
                        {
                            rbtnE.Checked = true;
                        }
                    }
                    if (test[i] == "F")
                    {
                        if (Type == "2")
                        {
                            chkAnswerF.Checked = true;
                        }
                        else
                        {
                            rbtnF.Checked = true;
                        }
                    }
                    if (test[i] == "G")
                    {
                        if (Type == "2")
                        {
                            chkAnswerG.Checked = true;
                        }
                        else
                        {
                            rbtnG.Checked = true;
                        }
                    }
                    if (test[i] == "H")
                    {
                        if (Type == "2")
                        {
                            chkAnswerH.Checked = true;
                        }
                        else
                        {
                            rbtnH.Checked = true;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 还原控件
    /// </summary>
    private void ControlVisable(bool flag)
    {
        // Resets every selection and then sets visibility from flag. In this file it is only
        // called with false: after a successful save and at the end of the exam. The next question
        // therefore starts from a clean state, and ShowQuestion turns back on only the options it
        // has. The A and B checkboxes and their labels are not changed here, so they keep whatever
        // state ShowManage left.
        chkAnswerA.Checked = flag;
        chkAnswerB.Checked = flag;
        chkAnswerC.Checked = flag;
        chkAnswerD.Checked = flag;
        chkAnswerE.Checked = flag;
        chkAnswerF.Checked = flag;
        chkAnswerG.Checked = flag;
        chkAnswerH.Checked = flag;
        rbtnA.Checked = flag;
        rbtnB.Checked = flag;
        rbtnC.Checked = flag;
        rbtnD.Checked = flag;
        rbtnE.Checked = flag;
        rbtnF.Checked = flag;
        rbtnG.Checked = flag;
        rbtnH.Checked = flag;
        rbtnRight.Checked = flag;
        rbtnWrong.Checked = flag;
        chkAnswerC.Visible = flag;
        chkAnswerD.Visible = flag;
        chkAnswerE.Visible = flag;
        chkAnswerF.Visible = flag;
        chkAnswerG.Visible = flag;
        chkAnswerH.Visible = flag;
        lblAnswerC.Visible = flag;
        lblAnswerD.Visible = flag;
        lblAnswerE.Visible = flag;
        lblAnswerF.Visible = flag;
        lblAnswerG.Visible = flag;
        lblAnswerH.Visible = flag;
        rbtnA.Visible = flag;
        rbtnB.Visible = flag;
        rbtnC.Visible = flag;
        rbtnD.Visible = flag;
        rbtnE.Visible = flag;
        rbtnF.Visible = flag;
        rbtnG.Visible = flag;
        rbtnH.Visible = flag;
        lblC.Visible = flag;
        lblD.Visible = flag;
        lblE.Visible = flag;
        lblF.Visible = flag;
        lblG.Visible = flag;
        lblH.Visible = flag;
        imgA.Visible = flag;
        imgB.Visible = flag;
        imgC.Visible = flag;
        imgD.Visible = flag;
        imgE.Visible = flag;
        imgF.Visible = flag;
        imgG.Visible = flag;
        imgH.Visible = flag;
        WinMediaPlayerA.Visible = flag;
        WinMediaPlayerB.Visible = flag;
        WinMediaPlayerC.Visible = flag;
        WinMediaPlayerD.Visible = flag;
        WinMediaPlayerE.Visible = flag;
        WinMediaPlayerF.Visible = flag;
        WinMediaPlayerG.Visible = flag;
        WinMediaPlayerH.Visible = flag;
    }

    /// <summary>
    /// 还原控件
    /// </summary>
    private void ControlVisable1(bool flag)
    {
        // Hides or shows only the eight text labels of the options. ShowQuestion calls it with
        // false for image and audio options so that text labels do not appear next to pictures or
        // players.
        lblAnswerA.Visible = flag;
        lblAnswerB.Visible = flag;
        lblAnswerC.Visible = flag;
        lblAnswerD.Visible = flag;
        lblAnswerE.Visible = flag;
        lblAnswerF.Visible = flag;
        lblAnswerG.Visible = flag;
        lblAnswerH.Visible = flag;
    }

    /// <summary>
    /// Fills in the options of a choice question from ds, which has one row per option; row 0 also
    /// carries the question text and the option type. At least two rows are required, because rows
    /// 0 and 1 are read unconditionally. It makes the checkboxes for C to H visible as the default
    /// layout, and ControlType switches to radio buttons afterwards for single choice.
    /// </summary>
    private void ShowQuestion(DataSet ds)
    {
        // The row count is the number of options. Example: five rows show A to E, while F to H
        // stay as ControlVisable left them. H is shown only when there are exactly eight rows.
        int intQuestionNum = ds.Tables[0].Rows.Count;
        // The option type is read from row 0 only, so all options of one question are rendered the
        // same way. The three tests are separate ifs, but a single value can match at most one of
        // them.
        if (Convert.ToInt32(ds.Tables[0].Rows[0]["OptionType"]) == (int)QuestionOptionType.Txt)//1
        {
            lblAnswerA.Visible = true;
            lblAnswerB.Visible = true;
            lblTitle.Text = ds.Tables[0].Rows[0]["Question"].ToString();
            lblAnswerA.Text = ds.Tables[0].Rows[0]["Content"].ToString();
            lblAnswerB.Text = ds.Tables[0].Rows[1]["Content"].ToString();
            if (intQuestionNum >= 3)
            {
                lblC.Visible = true;
                lblAnswerC.Visible = true;
                lblAnswerC.Text = ds.Tables[0].Rows[2]["Content"].ToString();
                chkAnswerC.Visible = true;
            }
            if (intQuestionNum >= 4)
            {
                lblD.Visible = true;
                lblAnswerD.Visible = true;
                lblAnswerD.Text = ds.Tables[0].Rows[3]["Content"].ToString();
                chkAnswerD.Visible = true;
            }
            if (intQuestionNum >= 5)
            {
                lblE.Visible = true;
                lblAnswerE.Visible = true;
                lblAnswerE.Text = ds.Tables[0].Rows[4]["Content"].ToString();
                chkAnswerE.Visible = true;
            }
            if (intQuestionNum >= 6)
            {
                lblF.Visible = true;
                lblAnswerF.Visible = true;
                lblAnswerF.Text = ds.Tables[0].Rows[5]["Content"].ToString();
                chkAnswerF.Visible = true;
            }
            if (intQuestionNum >= 7)
            {
                lblG.Visible = true;
                lblAnswerG.Visible = true;
                lblAnswerG.Text = ds.Tables[0].Rows[6]["Content"].ToString();
                chkAnswerG.Visible = true;
            }
            if (intQuestionNum == 8)
            {
                lblH.Visible = true;
                lblAnswerH.Visible = true;
                lblAnswerH.Text = ds.Tables[0].Rows[7]["Content"].ToString();
                chkAnswerH.Visible = true;
            }
        }
        // Image options hide the text labels first, then use each row's Content as an image URL.
        // The letter labels C to H are still shown so the user can see which picture is which
        // choice.
        if (Convert.ToInt32(ds.Tables[0].Rows[0]["OptionType"]) == (int)QuestionOptionType.Image)//2
        {

            ControlVisable1(false);
            lblTitle.Text = ds.Tables[0].Rows[0]["Question"].ToString();
            imgA.Visible = true;
            imgB.Visible = true;
            imgA.ImageUrl = ds.Tables[0].Rows[0]["Content"].ToString();
            imgB.ImageUrl = ds.Tables[0].Rows[1]["Content"].ToString();
            if (intQuestionNum >= 3)
            {
                lblC.Visible = true;
                imgC.Visible = true;
                imgC.ImageUrl = ds.Tables[0].Rows[2]["Content"].ToString();
                chkAnswerC.Visible = true;
            }
            if (intQuestionNum >= 4)
            {
                lblD.Visible = true;
                imgD.Visible = true;
                imgD.ImageUrl = ds.Tables[0].Rows[3]["Content"].ToString();
                chkAnswerD.Visible = true;
            }
            if (intQuestionNum >= 5)
            {
                lblE.Visible = true;
                imgE.Visible = true;
                imgE.ImageUrl = ds.Tables[0].Rows[4]["Content"].ToString();
                chkAnswerE.Visible = true;
            }
            if (intQuestionNum >= 6)
            {
                lblF.Visible = true;
                imgF.Visible = true;
                imgF.ImageUrl = ds.Tables[0].Rows[5]["Content"].ToString();
                chkAnswerF.Visible = true;
            }
            if (intQuestionNum >= 7)
            {
                lblG.Visible = true;
                imgG.Visible = true;
                imgG.ImageUrl = ds.Tables[0].Rows[6]["Content"].ToString();
                chkAnswerG.Visible = true;
            }
            if (intQuestionNum == 8)
            {
                lblH.Visible = true;
                imgH.Visible = true;
                imgH.ImageUrl = ds.Tables[0].Rows[7]["Content"].ToString();
                chkAnswerH.Visible = true;
            }
        }
        // Audio options work like image options, but each row's Content goes to a media player's
        // MovePath instead of an image URL.
        if (Convert.ToInt32(ds.Tables[0].Rows[0]["OptionType"]) == (int)QuestionOptionType.Audio)//3
        {

            ControlVisable1(false);
            lblTitle.Text = ds.Tables[0].Rows[0]["Question"].ToString();
            WinMediaPlayerA.Visible = true;
            WinMediaPlayerB.Visible = true;
            WinMediaPlayerA.MovePath = ds.Tables[0].Rows[0]["Content"].ToString(); ;
            WinMediaPlayerB.MovePath = ds.Tables[0].Rows[1]["Content"].ToString(); ;
            if (intQuestionNum >= 3)
            {
                lblC.Visible = true;
                WinMediaPlayerC.Visible = true;
                WinMediaPlayerC.MovePath = ds.Tables[0].Rows[2]["Content"].ToString(); ;
                chkAnswerC.Visible = true;
            }
            if (intQuestionNum >= 4)
            {
                lblD.Visible = true;
                WinMediaPlayerD.Visible = true;
                WinMediaPlayerD.MovePath = ds.Tables[0].Rows[3]["Content"].ToString(); ;
                chkAnswerD.Visible = true;
            }
            if (intQuestionNum >= 5)
            {
                lblE.Visible = true;
                WinMediaPlayerE.Visible = true;
                WinMediaPlayerE.MovePath = ds.Tables[0].Rows[4]["Content"].ToString(); ;
                chkAnswerE.Visible = true;
            }
            if (intQuestionNum >= 6)
            {
                lblF.Visible = true;
                WinMediaPlayerF.Visible = true;
                WinMediaPlayerF.MovePath = ds.Tables[0].Rows[5]["Content"].ToString(); ;
                chkAnswerF.Visible = true;
            }
            if (intQuestionNum >= 7)
            {
                lblG.Visible = true;
                WinMediaPlayerG.Visible = true;
                WinMediaPlayerG.MovePath = ds.Tables[0].Rows[6]["Content"].ToString(); ;
                chkAnswerG.Visible = true;
            }
            if (intQuestionNum == 8)
            {
                lblH.Visible = true;
                WinMediaPlayerH.Visible = true;
                WinMediaPlayerH.MovePath = ds.Tables[0].Rows[7]["Content"].ToString(); ;
                chkAnswerH.Visible = true;
            }
        }
    }
    /// <summary>
    /// 控制单选复选按钮
    /// </summary>
    /// <param name="flag"></param>
    private void ControlAnswer(bool flag, int intNum)
    {
        // Switches the visible options between radio buttons (flag true, single choice) and
        // checkboxes (flag false) for the first intNum options. ControlType calls it with true and
        // the option count. Navigation calls it with false and 8 to restore the checkbox layout
        // for all eight before a new question is drawn.
        rbtnA.Visible = flag;
        rbtnB.Visible = flag;
        chkAnswerA.Visible = !flag;
        chkAnswerB.Visible = !flag;
        if (intNum >= 3)
        {
            rbtnC.Visible = flag;
            chkAnswerC.Visible = !flag;
        }
        if (intNum >= 4)
        {
            rbtnD.Visible = flag;
            chkAnswerD.Visible = !flag;
        }
        if (intNum >= 5)
        {
            rbtnE.Visible = flag;
            chkAnswerE.Visible = !flag;
        }
        if (intNum >= 6)
        {
            rbtnF.Visible = flag;
            chkAnswerF.Visible = !flag;
        }
        if (intNum >= 7)
        {
            rbtnG.Visible = flag;
            chkAnswerG.Visible = !flag;
        }
        if (intNum == 8)
        {
            rbtnH.Visible = flag;
            chkAnswerH.Visible = !flag;
        }
    }
    /// <summary>
    /// 控制填空题样式
    /// </summary>
    /// <param name="flag"></param>
    private void ControlCloze(bool flag, int intNum)
    {
        // Shows or hides the cloze note and the first intNum blanks; blank 1 is always affected.
        // HandleClozeDisplay calls it with true and the number of answer rows. Navigation calls it
        // with false and 8 so that no blanks remain from a cloze question.
        lblClozeNote.Visible = flag;
        txtCloze1.Visible = flag;
        lblCloze1.Visible = flag;
        if (intNum >= 2)
        {
            txtCloze2.Visible = flag;
            lblCloze2.Visible = flag;
        }
        if (intNum >= 3)
        {
            lblCloze3.Visible = flag;
            txtCloze3.Visible = flag;
        }
        if (intNum >= 4)
        {
            txtCloze4.Visible = flag;
            lblCloze4.Visible = flag;
        }
        if (intNum >= 5)
        {
            txtCloze5.Visible = flag;
            lblCloze5.Visible = flag;
        }
        if (intNum >= 6)
        {
            txtCloze6.Visible = flag;
            lblCloze6.Visible = flag;
        }
        if (intNum >= 7)
        {
            txtCloze7.Visible = flag;
            lblCloze7.Visible = flag;
        }
        if (intNum == 8)
        {
            txtCloze8.Visible = flag;
            lblCloze8.Visible = flag;
        }
    }
    /// <summary>
    /// 隐藏问答判断
    /// </summary>
    /// <param name="flag"></param>
    private void ShowManage(bool flag)
    {
        // Switches between the choice layout (A/B labels and checkboxes, flag true) and the
        // true/false layout (Right/Wrong, flag false). Navigation calls it with true first. The
        // essay and cloze branches of ControlType call it with false and then hide the Right/Wrong
        // controls again, so for them only the A/B part is hidden.
        lblAnswerA.Visible = flag;
        lblAnswerB.Visible = flag;
        chkAnswerA.Visible = flag;
        chkAnswerB.Visible = flag;
        lblRight.Visible = !flag;
        lblWrong.Visible = !flag;
        rbtnRight.Visible = !flag;
        rbtnWrong.Visible = !flag;
        lblA.Visible = flag;
        lblB.Visible = flag;
    }
    /// <summary>
    /// 控件管理器
    /// </summary>
    private void ControlType(DataSet ds)
    {
        // Picks the layout from the Type column of row 0: "1" single choice, "2" multiple choice,
        // "3" true/false, "4" essay, "5" cloze. Other values change nothing except hiding
        // PanelCloze. The panel is hidden first so that only the cloze branch can show it.
        PanelCloze.Visible = false;
        if (ds.Tables[0].Rows[0]["Type"].ToString() == "1")
        {
            lblType.Text = "考试题型：单选题。";
            ShowQuestion(ds);
            // ControlAnswer must run after ShowQuestion. ShowQuestion makes the checkboxes for C
            // to H visible, and this call hides them again in favour of radio buttons. In the
            // reverse order the checkboxes would stay visible.
            ControlAnswer(true, ds.Tables[0].Rows.Count);

        }
        else if (ds.Tables[0].Rows[0]["Type"].ToString() == "2")
        {
            lblType.Text = "考试题型：多选题。";
            ShowQuestion(ds);

        }
        else if (ds.Tables[0].Rows[0]["Type"].ToString() == "3")
        {
            lblType.Text = "考试题型：判断题。";
            // True/false questions show Right and Wrong, plus the row's Content as a player or
            // image when the option type is audio or image. With text options only the question
            // title is shown.
            ShowManage(false);
            lblTitle.Text = ds.Tables[0].Rows[0]["Question"].ToString();
            if (Convert.ToInt32(ds.Tables[0].Rows[0]["OptionType"]) == (int)QuestionOptionType.Audio)//3
            {
                WinMediaPlayerA.Visible = true;
                WinMediaPlayerA.MovePath = ds.Tables[0].Rows[0]["Content"].ToString(); ;
            }
            else if (Convert.ToInt32(ds.Tables[0].Rows[0]["OptionType"]) == (int)QuestionOptionType.Image)//2
            {
                imgA.Visible = true;
                imgA.ImageUrl = ds.Tables[0].Rows[0]["Content"].ToString();
            }
        }
        else if (ds.Tables[0].Rows[0]["Type"].ToString() == "4")
        {
            lblType.Text = "考试题型：问答题。";
            ShowManage(false);
            // These lines hide the Right/Wrong pair that ShowManage(false) has just shown, leaving
            // only the title and the text box for the essay answer.
            lblRight.Visible = false;
            lblWrong.Visible = false;
            rbtnRight.Visible = false;
            rbtnWrong.Visible = false;
            lblTitle.Text = ds.Tables[0].Rows[0]["Question"].ToString();
            lblRequest.Visible = true;
            txtAnswer.Visible = true;
        }
        //填空题
        else if (ds.Tables[0].Rows[0]["Type"].ToString() == "5")
        {
            PanelCloze.Visible = true;
            lblType.Text = "考试题型：填空题。";
            ShowManage(false);
            lblRight.Visible = false;
            lblWrong.Visible = false;
            rbtnRight.Visible = false;
            rbtnWrong.Visible = false;
            lblTitle.Text = ds.Tables[0].Rows[0]["Question"].ToString();
            lblRequest.Visible = false;
            txtAnswer.Visible = false;
            // The number of blanks is not in this row set. It comes from the question's ThemaID
            // through a separate lookup in HandleClozeDisplay.
            HandleClozeDisplay(int.Parse(ds.Tables[0].Rows[0]["ThemaID"].ToString()));
        }
    }
    /// <summary>
    /// 处理填空显示
    /// </summary>
    /// <param name="ThemaID"></param>
    private void HandleClozeDisplay(int ThemaID)
    {
        // Loads the answer rows of one cloze question and shows as many blanks as there are rows.
        // Example: three rows show the note and boxes 1 to 3. More than eight rows still show only
        // eight boxes.
        DataSet ds = ExamQuestionBFL.Instance.GetExamQuestionAnswer(ThemaID);
        int iR = ds.Tables[0].Rows.Count;
        ControlCloze(true, iR);
    }
    /// <summary>
    /// 隐藏题目控件
    /// </summary>
    /// <param name="flag"></param>
    private void HideQuestion(bool flag)
    {
        // Shows or hides the basic A/B option controls. It is called with true when an exam
        // starts, and with false whenever the page cannot start the exam or the exam has ended.
        lblA.Visible = flag;
        lblB.Visible = flag;
        lblAnswerA.Visible = flag;
        lblAnswerB.Visible = flag;
        chkAnswerA.Visible = flag;
        chkAnswerB.Visible = flag;
    }
    #endregion

    #region 页面事件
    protected void Page_Load(object sender, EventArgs e)
    {
        // These response settings tell the browser and proxies not to reuse a stored copy of the
        // page, so each request gets current exam state.
        Response.Buffer = true;
        Response.ExpiresAbsolute = System.DateTime.Now;
        Response.Expires = 0;
        Response.CacheControl = "no-cache";
        // The onclick handler returns the result of confirm. If the user cancels, the button's
        // postback does not happen.
        btnEnd.Attributes.Add("onclick", "return confirm('您确定要结束考试吗?');"); //布局文件中按纽添加JS

        //隐藏考试时间,只做显示用
        txtExamTime.Style["display"] = "none";
        // All checks and settings are loaded on the first request only. Postbacks rely entirely on
        // the ViewState values written below.
        if (!IsPostBack)
        {
            // btnReturn_Click uses this address when the query string has no "from" value. If the
            // browser sent no referrer, the page's own URL is used.
            this.ViewState["BackUrl"] = Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : Request.RawUrl;
            // ExamNumber sets how many numbered buttons CreateBtn builds on every request. Each
            // early exit below sets it to 1, so a single button is still created.
            this.ViewState["ExamNumber"] = 0;
            // ExamID comes from the query string and int.Parse throws if it is missing or not
            // numeric. The 4 is the same value as QuestionType.Examination used elsewhere in this
            // page.
            DataSet AchieveData = AchievementBFL.Instance.WhetherPassExam(this.SysAccess.UserId, int.Parse(Request.QueryString["ExamID"]), 4);
            if (AchieveData.Tables[0].Rows.Count > 0)/*已经通过*/
            {
                // Only the first returned row is examined. If it shows the Passed state, the start
                // button is disabled and the method returns before any settings are loaded.
                if (int.Parse(AchieveData.Tables[0].Rows[0]["IsPass"].ToString()) == (int)ExamState.Passed)//=1
                {
                    lblMessage.Text = "该科目考试您已通过！不能再次参加考试，请返回！";
                    btnStart.Enabled = false;
                    btnStart.CssClass = "invisible_btn";
                    HideQuestion(false);
                    this.ViewState["ExamNumber"] = 1;
                    btnReturn.Enabled = true;
                    btnReturn.CssClass = "conn_btn";
                    return;
                }
            }

            //验证该次考试，考试科目是否设置有题目不足,并显示提示
            DataSet dsExamCourse = ExemOptionsSettingBFL.Instance.SelectAloneExamCourse(int.Parse(Request.QueryString["ExamID"]));
            // These per-course draw counts are kept for btnStart_Click, which uses them again to
            // draw random questions for a new attempt.
            ViewState["setNumber"] = dsExamCourse;

            #region 验证并提示信息
            // For each course, the available question counts are compared with the 15 counts the
            // exam requires. FindExamNum's rows 0 to 14 are read in the same order as the setting
            // columns: single choice, multiple choice, true/false, essay and cloze, each as easy,
            // general and hard.
            if (dsExamCourse.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsExamCourse.Tables[0].Rows.Count; i++)
                {
                    DataSet ds = AchievementBFL.Instance.FindExamNum(int.Parse(dsExamCourse.Tables[0].Rows[i]["CourseID"].ToString()));//{单选难度【易，中，难】，多选，判断，问答}
                    int n = 0;
                    // Example: if row 0 reports 3 easy single-choice questions and RadioEasy asks
                    // for 5, then 3 < 5 and n is increased. One shortfall is enough to block the
                    // exam.
                    if (int.Parse(ds.Tables[0].Rows[0][0].ToString()) < int.Parse(dsExamCourse.Tables[0].Rows[i]["RadioEasy"].ToString()))
                    {
                        n++;
                    }
                    if (int.Parse(ds.Tables[0].Rows[1][0].ToString()) < int.Parse(dsExamCourse.Tables[0].Rows[i]["RadioCommonly"].ToString()))
                    {
                        n++;
                    }
                    if (int.Parse(ds.Tables[0].Rows[2][0].ToString()) < int.Parse(dsExamCourse.Tables[0].Rows[i]["RadioHard"].ToString()))
                    {
                        n++;
                    }
                    if (int.Parse(ds.Tables[0].Rows[3][0].ToString()) < int.Parse(dsExamCourse.Tables[0].Rows[i]["CheckEasy"].ToString()))
                    {
                        n++;
                    }
                    if (int.Parse(ds.Tables[0].Rows[4][0].ToString()) < int.Parse(dsExamCourse.Tables[0].Rows[i]["CheckCommonly"].ToString()))
                    {
                        n++;
                    }
                    if (int.Parse(ds.Tables[0].Rows[5][0].ToString()) < int.Parse(dsExamCourse.Tables[0].Rows[i]["CheckHard"].ToString()))
                    {
                        n++;
                    }
                    if (int.Parse(ds.Tables[0].Rows[6][0].ToString()) < int.Parse(dsExamCourse.Tables[0].Rows[i]["OpinionsEasy"].ToString()))
                    {
                        n++;
                    }
                    if (int.Parse(ds.Tables[0].Rows[7][0].ToString()) < int.Parse(dsExamCourse.Tables[0].Rows[i]["OpinionsCommonly"].ToString()))
                    {
                        n++;
                    }
                    if (int.Parse(ds.Tables[0].Rows[8][0].ToString()) < int.Parse(dsExamCourse.Tables[0].Rows[i]["OpinionsHard"].ToString()))
                    {
                        n++;
                    }
                    if (int.Parse(ds.Tables[0].Rows[9][0].ToString()) < int.Parse(dsExamCourse.Tables[0].Rows[i]["AnswerEasy"].ToString()))
                    {
                        n++;
                    }
                    if (int.Parse(ds.Tables[0].Rows[10][0].ToString()) < int.Parse(dsExamCourse.Tables[0].Rows[i]["AnswerCommonly"].ToString()))
                    {
                        n++;
                    }
                    if (int.Parse(ds.Tables[0].Rows[11][0].ToString()) < int.Parse(dsExamCourse.Tables[0].Rows[i]["AnswerHard"].ToString()))
                    {
                        n++;
                    }
                    if (int.Parse(ds.Tables[0].Rows[12][0].ToString()) < int.Parse(dsExamCourse.Tables[0].Rows[i]["ClozeEasy"].ToString()))
                    {
                        n++;
                    }
                    if (int.Parse(ds.Tables[0].Rows[13][0].ToString()) < int.Parse(dsExamCourse.Tables[0].Rows[i]["ClozeCommonly"].ToString()))
                    {
                        n++;
                    }
                    if (int.Parse(ds.Tables[0].Rows[14][0].ToString()) < int.Parse(dsExamCourse.Tables[0].Rows[i]["ClozeHard"].ToString()))
                    {
                        n++;
                    }
                    // A shortage in any course stops the whole load; courses after it are not
                    // checked. n is reset for each course, so it counts shortfalls within a single
                    // course only.
                    if (n > 0)
                    {
                        btnStart.Enabled = false;
                        btnStart.CssClass = "invisible_btn";
                        HideQuestion(false);
                        this.ViewState["ExamNumber"] = 1;
                        btnReturn.Enabled = true;
                        btnReturn.CssClass = "conn_btn";
                        Js.InfoArtMsg(this, "题库中该科目题目数量不足，无法进行考试！");
                        return;
                    }
                }
            }
            #endregion
            //加载考试信息
            DataSet dsExam = ExemOptionsSettingBFL.Instance.GetAloneExemSetDataSet("ExamID=" + int.Parse(Request.QueryString["ExamID"]));
            // The filter text is built from the parsed integer, so only digits follow "ExamID=".
            // An empty result leads to the "no exam information" branch further down.
            if (dsExam.Tables[0].Rows.Count > 0)
            {
                lblExamName.Text = Common.CutString(dsExam.Tables[0].Rows[0]["ExamName"].ToString(), 50);
                // A state of "0" disables the start button, but loading continues so that the exam
                // details are still displayed.
                if (dsExam.Tables[0].Rows[0]["state"].ToString() == "0")
                {
                    Js.InfoArtMsg(this, "对不起！目前考试停用！");
                    btnStart.Enabled = false;
                    btnStart.CssClass = "invisible_btn";
                }
                // The exam is open only when the server's current time lies between starttime and
                // endtime. Outside that window the user sees both limits and cannot start.
                if ((DateTime.Parse(dsExam.Tables[0].Rows[0]["starttime"].ToString()) > DateTime.Now) || (DateTime.Parse(dsExam.Tables[0].Rows[0]["endtime"].ToString()) < DateTime.Now))
                {
                    Js.InfoArtMsg(this, "对不起！考试时间为<br>【" + dsExam.Tables[0].Rows[0]["starttime"].ToString() + "】<br>到<br>【" + dsExam.Tables[0].Rows[0]["endtime"].ToString() + "】");
                    btnStart.Enabled = false;
                    btnStart.CssClass = "invisible_btn";
                }
                lblExamInfo.Text = "及格分数：" + dsExam.Tables[0].Rows[0]["PassMark"].ToString() + "  考试时长：" + dsExam.Tables[0].Rows[0]["examtime"].ToString() + "分钟";
                lblPassMark.Text = dsExam.Tables[0].Rows[0]["PassMark"].ToString();
                lblExamCount.Text = dsExam.Tables[0].Rows[0]["ReExam"].ToString();
                lblExamTime.Text = dsExam.Tables[0].Rows[0]["examtime"].ToString();
                // "2" shows the message that the exam cannot be retaken. Any other value shows the
                // ReExam count. btnStart_Click, however, allows a retake only when the value is
                // exactly "1".
                if (dsExam.Tables[0].Rows[0]["IsCanRetry"].ToString() == "2")
                {
                    lblExamInfo.Text += "  该考试不允许重考";
                }
                else
                {
                    lblExamInfo.Text += "  该考试允许重考" + dsExam.Tables[0].Rows[0]["ReExam"].ToString() + "次";
                }
                // The settings row is kept for btnStart_Click and CheckExamTime. The cache name
                // contains only the exam ID, so every user taking this exam shares the cached
                // question set of a shared-question exam.
                ViewState["ds"] = dsExam;
                ViewState["ExamSetType"] = dsExam.Tables[0].Rows[0]["SetType"].ToString();
                this.ViewState["CacheName"] = "alone" + Request["ExamID"];
                this.ViewState["PassMark"] = dsExam.Tables[0].Rows[0]["PassMark"].ToString();
                this.ViewState["IsCanRetry"] = dsExam.Tables[0].Rows[0]["IsCanRetry"].ToString();
                this.ViewState["ReExam"] = dsExam.Tables[0].Rows[0]["ReExam"].ToString();
                hideExamSTime.Value = dsExam.Tables[0].Rows[0]["starttime"].ToString();
                hideExamETime.Value = dsExam.Tables[0].Rows[0]["endtime"].ToString();
                // The total question count is the sum of the five per-type counts. Example: 10 + 5
                // + 5 + 2 + 3 = 25. It sizes the answer arrays and the numbered buttons.
                int intNum = int.Parse(dsExam.Tables[0].Rows[0]["RadioButtons"].ToString()) + int.Parse(dsExam.Tables[0].Rows[0]["CheckBoxs"].ToString()) + int.Parse(dsExam.Tables[0].Rows[0]["Opinions"].ToString()) + int.Parse(dsExam.Tables[0].Rows[0]["Answer"].ToString()) + int.Parse(dsExam.Tables[0].Rows[0]["Cloze"].ToString());
                this.ViewState["ExamNumber"] = intNum;
                string strMessage = "<img src='../Images/lightbulb.gif' />该次考试共<font class='red_font'>" + intNum + "</font>道题，其中单选题<font class='red_font'>" + dsExam.Tables[0].Rows[0]["RadioButtons"].ToString() + "</font>题，多选题<font class='red_font'>" + dsExam.Tables[0].Rows[0]["CheckBoxs"].ToString() + "</font>题，判断题<font class='red_font'>" + dsExam.Tables[0].Rows[0]["Opinions"].ToString() + "</font>题，问答题<font class='red_font'>" + dsExam.Tables[0].Rows[0]["Answer"].ToString() + "</font>题，填空题<font class='red_font'>" + dsExam.Tables[0].Rows[0]["Cloze"].ToString() + "</font>题";
                lblMessage.Text = strMessage;
                // Marks that the exam contains essay questions. btnEnd_Click uses this flag to add
                // the "(not including essay questions)" note when it scores by percentage.
                if (int.Parse(dsExam.Tables[0].Rows[0]["Answer"].ToString()) > 0)
                {
                    this.ViewState["haveAnswer"] = "1";
                }
                // An exam time of "0" is described as unlimited. btnStart_Click still multiplies
                // it by 60, so the timer fields then receive 0 seconds.
                switch (dsExam.Tables[0].Rows[0]["examtime"].ToString())
                {
                    case "0":
                        lblMessage.Text += "     考试规定时间：无时间限制";
                        break;
                    default:
                        lblMessage.Text += "     考试规定时间：" + dsExam.Tables[0].Rows[0]["examtime"].ToString() + "分钟";
                        break;
                }
            }
            else
            {
                // No settings row exists for this exam ID. Starting is disabled and only the
                // return button stays active.
                btnStart.Enabled = false;
                btnStart.CssClass = "invisible_btn";
                Js.InfoArtMsg(this, "没有本科考试信息！管理员没有设置本科考试信息！");
                HideQuestion(false);
                this.ViewState["ExamNumber"] = 1;
                btnReturn.Enabled = true;
                btnReturn.CssClass = "conn_btn";
                return;
            }
            // The A/B option controls stay hidden until the user presses Start.
            HideQuestion(false);
        }
        // This runs on every request, including postbacks. The next step, CreateBtn, must also run
        // on every request, because the numbered buttons are not in the page markup: if they were
        // missing when postback events are raised, their clicks would be lost and FindControl
        // lookups would return null.
        this.ViewState["Flag"] = "";
        //不管什么情况下必须要生成控件，否则页面按钮点击会出现空引用
        //生成按钮的数量
        CreateBtn((int)this.ViewState["ExamNumber"]);
    }
    /// <summary>
    /// 开始考试
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnStart_Click(object sender, EventArgs e)
    {
        //学科题库
        hideExamId.Value = Request.QueryString["ExamID"].ToString();
        // ViewState["ds"] exists only if the first load found a settings row. Start is disabled in
        // every other case.
        DataSet ds = (DataSet)ViewState["ds"];//全部题库
        DataSet dsSingleSubject = null;
        //考试时间
        int intSecond = int.Parse(ds.Tables[0].Rows[0]["Examtime"].ToString()) * 60;
        // The timer works in seconds. Example: an exam time of 90 minutes gives 5400.
        txtExamTime.Text = intSecond.ToString();
        hideTimeLeave.Value = intSecond.ToString();
        PanelContent.Visible = true;
        PanelMessage.Visible = true;
        lblMessage.Visible = false;
        //由题库构成先生成随机数组
        int[] ExamQuestion = new int[(int)this.ViewState["ExamNumber"]];
        string[] Answer = new string[(int)this.ViewState["ExamNumber"]];
        string[] StudentAnswer = new string[(int)this.ViewState["ExamNumber"]];
        int[] Mark = new int[(int)this.ViewState["ExamNumber"]];
        this.ViewState["StudentAnswer"] = StudentAnswer;
        // Number1 is the position of the displayed question and picks the ThemaID. Number2 is the
        // position where the navigation handlers write into StudentAnswer.
        int Number1 = 0;// 当前考题的题号
        int Number2 = 0;//当前考生的答案
        int AchievementID = -1;
        // The result record starts with mark -1 and IsPass 2. btnEnd_Click later overwrites it
        // through Modify with the real score and pass state.
        UserExamMark em = new UserExamMark();
        em.UserID = SysAccess.UserId;
        em.ExamID = int.Parse(Request.QueryString["ExamID"]);
        em.ExamMark = -1;
        em.ExamTime = DateTime.Now;
        em.IsPass = 2;
        em.LastWriteTime = DateTime.Now;
        em.Type = (int)QuestionType.Examination;//4
        //清空原有信息
        HideQuestion(true);

        //获得考生成绩信息
        DataSet achievement = AchievementBFL.Instance.FindExamMsg(em.UserID, em.ExamID, 4);
        // IsCurrentFinish of the existing record decides the path: "1" means the last attempt
        // finished, so a new attempt starts; any other value means the previous attempt is
        // resumed.
        string newReTest = "";
        if (achievement.Tables[0].Rows.Count > 0)
        {
            newReTest = achievement.Tables[0].Rows[0]["IsCurrentFinish"].ToString();
            //在第一次的基础上加上以前的时间
            em.UseTime = int.Parse(achievement.Tables[0].Rows[0]["usetime"].ToString()); //第一次累计耗时间
            // When retakes are allowed, the attempt is refused once ReExamTime reaches ReExam.
            // Example: ReExam 2 and ReExamTime 2 are refused, while ReExamTime 1 may continue.
            if (this.ViewState["IsCanRetry"].ToString() == "1")//允许重考
            {
                //如果测试次数大于或等于允许测试的次数不允许测试
                if (int.Parse(achievement.Tables[0].Rows[0]["ReExamTime"].ToString()) >= int.Parse(this.ViewState["ReExam"].ToString()))
                {
                    Js.InfoArtMsg(this, "该考试允许重复考试的次数是" + this.ViewState["ReExam"].ToString() + "次！您已经考过试了！");
                    PanelMessage.Visible = false;
                    PanelContent.Visible = false;
                    HideQuestion(false);
                    btnStart.Enabled = false;
                    btnStart.CssClass = "invisible_btn";
                    return;
                }
            }
            else//不允许重考
            {
                // When retakes are not allowed, a finished attempt blocks a new start, but an
                // unfinished one may still be resumed.
                if (newReTest == "1")
                {
                    Js.InfoArtMsg(this, "该考试不允许重复考试！您已经考过试了！");
                    PanelMessage.Visible = false;
                    PanelContent.Visible = false;
                    HideQuestion(false);
                    btnStart.Enabled = false;
                    btnStart.CssClass = "invisible_btn";
                    return;
                }
            }
            em.state = int.Parse(achievement.Tables[0].Rows[0]["state"].ToString());
            // The retake counter only goes up when a new attempt starts, not when the user
            // resumes.
            if (newReTest == "1")
            {
                em.ReExamTime = int.Parse(achievement.Tables[0].Rows[0]["ReExamTime"].ToString()) + 1;
            }
            //如果重新获得题库，就不允许修改状态
            em.IsCurrentFinish = 0;
            // The existing record's ID is kept so that UpdateAchievement, and Modify at the end,
            // write to that row instead of adding a new one.
            AchievementID = Convert.ToInt32(achievement.Tables[0].Rows[0]["ID"]);
            em.ID = AchievementID;
            //得到已经做到的时间
            string sql = achievement.Tables[0].Rows[0]["usetime"].ToString();
            // An empty usetime counts as zero seconds when the remaining time is worked out below.
            if (sql == "")
            {
                sql = "0";
            }
            //判断是不是重新考试
            if (newReTest == "1")
            {
                //重新考试
                //设置考试时间 
                int timemax1 = int.Parse(ds.Tables[0].Rows[0]["Examtime"].ToString()) * 60;
                // A new attempt gets the full time again, and the saved time used is reset to
                // zero.
                txtExamTime.Text = timemax1.ToString();
                hideTimeLeave.Value = timemax1.ToString();
                em.UseTime = 0;
            }
            else//继续考试
            {
                // A resumed attempt gets the full time minus the seconds already used, minus a
                // further 120. Example: 60 minutes with 1000 seconds used gives 3600 - 1000 - 120
                // = 2480.
                int timemax2 = int.Parse(ds.Tables[0].Rows[0]["Examtime"].ToString()) * 60 - int.Parse(sql) - 120;
                txtExamTime.Text = timemax2.ToString();
                hideTimeLeave.Value = timemax2.ToString();
            }
            // The full length in seconds goes into a separate hidden field, so the client script
            // has both the total and the remaining time.
            hideFullTime.Value = (int.Parse(ds.Tables[0].Rows[0]["Examtime"].ToString()) * 60).ToString();
            //修改考生考试记录  
            AchievementBFL.Instance.UpdateAchievement(em);
        }
        else/*第一次参加测试*/
        {
            // First attempt: a new result record is inserted and its ID kept. If the ID is 0 or
            // less, a message is shown, but the method goes on.
            hideFullTime.Value = (int.Parse(ds.Tables[0].Rows[0]["Examtime"].ToString()) * 60).ToString();
            em.UseTime = 0;
            AchievementID = AchievementBFL.Instance.AddAchievement(em);//成绩中插入考生考试信息
            if (AchievementID <= 0)
            {
                Js.InfoArtMsg(this, "插入考生信息失败，请重新开始");
            }
        }
        //考试开始
        UserAnswer ua = new UserAnswer();
        // ua identifies all answer rows of this user and exam. DeleteAchievement uses it when a
        // new attempt has to discard earlier answers.
        ua.ExamNameID = int.Parse(Request.QueryString["ExamID"]);
        ua.UserID = SysAccess.UserId;
        ua.LastWriteTime = DateTime.Now;
        ua.Type = (int)QuestionType.Examination;//4
        // SetType "2" gives every user the same question list, read from the shared question
        // table. Any other value draws questions at random per course. ViewState["ExamSetType"]
        // holds the same value for the navigation handlers.
        if (ds.Tables[0].Rows[0]["SetType"].ToString() == "2")
        {
            //是新测试则删除考生答案表中所有记录重新测试
            if (newReTest == "1")
            {
                //删除考生答案表中所有记录
                AchievementBFL.Instance.DeleteAchievement(ua);
            }
            // The shared list is filtered by question type and exam only, not by user. The row
            // order becomes the question order.
            DataSet SameQuestionDs = AchievementBFL.Instance.GetSameQuestionDataSet("Type=" + (int)QuestionType.Examination + " and ExamNameID=" + int.Parse(Request.QueryString["ExamID"]));
            if (SameQuestionDs.Tables[0].Rows.Count > 0)
            {
                string themaid = "";
                for (int i = 0; i < SameQuestionDs.Tables[0].Rows.Count; i++)
                {
                    ExamQuestion[i] = int.Parse(SameQuestionDs.Tables[0].Rows[i]["ThemaID"].ToString());
                    themaid += SameQuestionDs.Tables[0].Rows[i]["ThemaID"].ToString() + ",";
                }
                String CacheName = ViewState["CacheName"].ToString();
                // The questions of the shared set are kept in the application cache under the
                // exam's cache name for 60 minutes, with no sliding renewal. The navigation
                // handlers rebuild the entry from ExamQuestion if it has expired.
                dsSingleSubject = (DataSet)Cache.Get(CacheName);
                if (dsSingleSubject == null)
                {
                    // The ThemaIDs are joined into a comma list, and the final comma is removed
                    // before the batch query.
                    dsSingleSubject = AchievementBFL.Instance.FindQuestion(themaid.TrimEnd(new char[] { ',' }));
                    Cache.Insert(CacheName, dsSingleSubject, null, DateTime.Now.AddMinutes(60), TimeSpan.Zero);
                }
            }
            else
            {
                // A shared-question exam with no questions set up cannot start. The panels are
                // hidden and the user can only go back.
                HideQuestion(false);
                btnReturn.Enabled = true;
                btnReturn.CssClass = "conn_btn";
                PanelMessage.Visible = false;
                PanelContent.Visible = false;
                Js.InfoArtMsg(this, "该考是是统一考题考试，管理员没有设置考题，无法进行考试！");
                return;
            }
        }
        else
        {
            //重新考试  
            if (newReTest == "1")
            {
                // A new random attempt first deletes the earlier answer rows, then draws a fresh
                // set for every course.
                AchievementBFL.Instance.DeleteAchievement(ua);
                DataSet ds3 = (DataSet)ViewState["setNumber"];
                ArrayList arrThemaID = new ArrayList();
                // For each course, up to 15 draws follow in a fixed order: single choice, multiple
                // choice, true/false, essay and cloze (type codes 1 to 5), each as easy, general
                // and hard. Each ExamMessage result replaces the placeholder array, and its IDs
                // are appended to arrThemaID.
                for (int i = 0; i < ds3.Tables[0].Rows.Count; i++)
                {
                    int[] ExamQuestion11 = new int[int.Parse(ds3.Tables[0].Rows[i]["RadioEasy"].ToString())];// 简单题
                    int[] ExamQuestion12 = new int[int.Parse(ds3.Tables[0].Rows[i]["RadioCommonly"].ToString())];// 普通题
                    int[] ExamQuestion13 = new int[int.Parse(ds3.Tables[0].Rows[i]["RadioHard"].ToString())];//难题
                    int[] ExamQuestion21 = new int[int.Parse(ds3.Tables[0].Rows[i]["CheckEasy"].ToString())];// 简单题
                    int[] ExamQuestion22 = new int[int.Parse(ds3.Tables[0].Rows[i]["CheckCommonly"].ToString())];// 普通题
                    int[] ExamQuestion23 = new int[int.Parse(ds3.Tables[0].Rows[i]["CheckHard"].ToString())];//难题
                    int[] ExamQuestion31 = new int[int.Parse(ds3.Tables[0].Rows[i]["OpinionsEasy"].ToString())];// 简单题
                    int[] ExamQuestion32 = new int[int.Parse(ds3.Tables[0].Rows[i]["OpinionsCommonly"].ToString())];// 普通题
                    int[] ExamQuestion33 = new int[int.Parse(ds3.Tables[0].Rows[i]["OpinionsHard"].ToString())];//难题
                    int[] ExamQuestion41 = new int[int.Parse(ds3.Tables[0].Rows[i]["AnswerEasy"].ToString())];// 简单题
                    int[] ExamQuestion42 = new int[int.Parse(ds3.Tables[0].Rows[i]["AnswerCommonly"].ToString())];// 普通题
                    int[] ExamQuestion43 = new int[int.Parse(ds3.Tables[0].Rows[i]["AnswerHard"].ToString())];//难题

                    int CID = int.Parse(ds3.Tables[0].Rows[i]["CourseID"].ToString());
                    //填空题
                    int[] ExamQuestion51 = new int[int.Parse(ds3.Tables[0].Rows[i]["ClozeEasy"].ToString())];
                    int[] ExamQuestion52 = new int[int.Parse(ds3.Tables[0].Rows[i]["ClozeCommonly"].ToString())];
                    int[] ExamQuestion53 = new int[int.Parse(ds3.Tables[0].Rows[i]["ClozeHard"].ToString())];
                    // Any exception from a count or a draw shows a message and returns before
                    // ViewState is written. The exam then does not start, and the user can press
                    // Start again.
                    try
                    {
                        int ii = 0;
                        if (int.Parse(ds3.Tables[0].Rows[i]["RadioEasy"].ToString()) > 0)
                        {
                            ExamQuestion11 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds3.Tables[0].Rows[i]["RadioEasy"].ToString()), 1, (int)QuestionDifficultyLevelEnum.Simple);//题目的类型为单选
                            for (int z = 0; z < ExamQuestion11.Length; z++)
                            {
                                arrThemaID.Add(ExamQuestion11[z]);
                            }
                            ii = ExamQuestion11.Length; ;
                        }
                        int ii1 = ii;
                        int llength = 0;
                        if (int.Parse(ds3.Tables[0].Rows[i]["RadioCommonly"].ToString()) > 0)
                        {
                            ExamQuestion12 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds3.Tables[0].Rows[i]["RadioCommonly"].ToString()), 1, (int)QuestionDifficultyLevelEnum.General);
                            ii1 = ii;
                            llength = ExamQuestion12.Length;
                            // z runs from the current offset to offset + length, and z - offset
                            // indexes the drawn array. The effect is to append every drawn ID in
                            // order. Example: offset 3 and length 2 give z = 3 and 4, which read
                            // elements 0 and 1.
                            for (int z = ii1; z < ii1 + llength; z++)
                            {
                                arrThemaID.Add(ExamQuestion12[z - ii1]);
                            }

                            ii1 = ii1 + llength;
                        }
                        int lll1 = ii1;
                        int lll = 0;
                        if (int.Parse(ds3.Tables[0].Rows[i]["RadioHard"].ToString()) > 0)
                        {
                            ExamQuestion13 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds3.Tables[0].Rows[i]["RadioHard"].ToString()), 1, (int)QuestionDifficultyLevelEnum.Difficult);
                            lll = ExamQuestion13.Length;
                            for (int z = lll1; z < lll1 + lll; z++)
                            {
                                arrThemaID.Add(ExamQuestion13[z - lll1]);
                            }

                            lll1 = lll1 + lll;
                        }


                        int iii1 = lll1;
                        int iiii = 0;
                        if (int.Parse(ds3.Tables[0].Rows[i]["CheckEasy"].ToString()) > 0)
                        {
                            ExamQuestion21 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds3.Tables[0].Rows[i]["CheckEasy"].ToString()), 2, (int)QuestionDifficultyLevelEnum.Simple);//题目的类型为多选
                            iiii = ExamQuestion21.Length;
                            for (int z = iii1; z < iii1 + iiii; z++)
                            {
                                arrThemaID.Add(ExamQuestion21[z - iii1]);
                            }
                            iii1 = iii1 + iiii;
                        }
                        int iiii1 = iii1;
                        int llength1 = 0;
                        if (int.Parse(ds3.Tables[0].Rows[i]["CheckCommonly"].ToString()) > 0)
                        {
                            ExamQuestion22 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds3.Tables[0].Rows[i]["CheckCommonly"].ToString()), 2, (int)QuestionDifficultyLevelEnum.General);
                            llength1 = ExamQuestion22.Length;
                            for (int z = iiii1; z < iiii1 + llength1; z++)
                            {
                                arrThemaID.Add(ExamQuestion22[z - iiii1]);
                            }
                            iiii1 = iiii1 + llength1;
                        }
                        int iiii2 = iiii1;
                        int lll2 = 0;
                        if (int.Parse(ds3.Tables[0].Rows[i]["CheckHard"].ToString()) > 0)
                        {
                            ExamQuestion23 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds3.Tables[0].Rows[i]["CheckHard"].ToString()), 2, (int)QuestionDifficultyLevelEnum.Difficult);
                            lll2 = ExamQuestion23.Length;
                            for (int z = iiii2; z < iiii2 + lll2; z++)
                            {
                                arrThemaID.Add(ExamQuestion23[z - iiii2]);
                            }
                            iiii2 = iiii2 + lll2;
                        }
                        int iiiii1 = iiii2;
                        int iiiii = 0;
                        if (int.Parse(ds3.Tables[0].Rows[i]["OpinionsEasy"].ToString()) > 0)
                        {
                            ExamQuestion31 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds3.Tables[0].Rows[i]["OpinionsEasy"].ToString()), 3, (int)QuestionDifficultyLevelEnum.Simple);//题目的类型为判断
                            iiiii = ExamQuestion31.Length;
                            for (int z = iiiii1; z < iiiii1 + iiiii; z++)
                            {
                                arrThemaID.Add(ExamQuestion31[z - iiiii1]);
                            }
                            iiiii1 = iiiii1 + iiiii;
                        }
                        int iiiii2 = iiiii1;
                        int lll3 = 0;
                        if (int.Parse(ds3.Tables[0].Rows[i]["OpinionsCommonly"].ToString()) > 0)
                        {
                            ExamQuestion32 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds3.Tables[0].Rows[i]["OpinionsCommonly"].ToString()), 3, (int)QuestionDifficultyLevelEnum.General);
                            lll3 = ExamQuestion32.Length;
                            for (int z = iiiii2; z < iiiii2 + lll3; z++)
                            {
                                arrThemaID.Add(ExamQuestion32[z - iiiii2]);
                            }
                            iiiii2 = iiiii2 + lll3;
                        }
                        int iiiii3 = iiiii2;
                        int lll4 = 0;
                        if (int.Parse(ds3.Tables[0].Rows[i]["OpinionsHard"].ToString()) > 0)
                        {
                            ExamQuestion33 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds3.Tables[0].Rows[i]["OpinionsHard"].ToString()), 3, (int)QuestionDifficultyLevelEnum.Difficult);
                            lll4 = ExamQuestion33.Length;
                            for (int z = iiiii3; z < iiiii3 + lll4; z++)
                            {
                                arrThemaID.Add(ExamQuestion33[z - iiiii3]);
                            }
                            iiiii3 = iiiii3 + lll4;
                        }
                        int iiiii4 = iiiii3;
                        int lll5 = 0;
                        if (int.Parse(ds3.Tables[0].Rows[i]["AnswerEasy"].ToString()) > 0)
                        {
                            ExamQuestion41 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds3.Tables[0].Rows[i]["AnswerEasy"].ToString()), 4, (int)QuestionDifficultyLevelEnum.Simple);//题目的类型为问答
                            lll5 = ExamQuestion41.Length;
                            for (int z = iiiii4; z < iiiii4 + lll5; z++)
                            {
                                arrThemaID.Add(ExamQuestion41[z - iiiii4]);
                            }
                            iiiii4 = iiiii4 + lll5;
                        }
                        int iiiii5 = iiiii4;
                        int lll6 = 0;
                        if (int.Parse(ds3.Tables[0].Rows[i]["AnswerCommonly"].ToString()) > 0)
                        {
                            ExamQuestion42 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds3.Tables[0].Rows[i]["AnswerCommonly"].ToString()), 4, (int)QuestionDifficultyLevelEnum.General);
                            lll6 = ExamQuestion42.Length;
                            for (int z = iiiii5; z < iiiii5 + lll6; z++)
                            {
                                arrThemaID.Add(ExamQuestion42[z - iiiii5]);
                            }
                            iiiii5 = iiiii5 + lll6;
                        }
                        int iiiii6 = iiiii5;
                        int lll7 = 0;
                        if (int.Parse(ds3.Tables[0].Rows[i]["AnswerHard"].ToString()) > 0)
                        {
                            ExamQuestion43 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds3.Tables[0].Rows[i]["AnswerHard"].ToString()), 4, (int)QuestionDifficultyLevelEnum.Difficult);
                            lll7 = ExamQuestion43.Length;
                            for (int z = iiiii6; z < iiiii6 + lll7; z++)
                            {
                                arrThemaID.Add(ExamQuestion43[z - iiiii6]);
                            }
                            iiiii6 = iiiii6 + lll7;
                        }
                        //填空题
                        int iiiii7 = iiiii6;
                        int lll8 = 0;
                        if (int.Parse(ds3.Tables[0].Rows[i]["ClozeEasy"].ToString()) > 0)
                        {
                            ExamQuestion51 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds3.Tables[0].Rows[i]["ClozeEasy"].ToString()), 5, (int)QuestionDifficultyLevelEnum.Simple);//题目的类型为填空
                            lll8 = ExamQuestion51.Length;
                            for (int z = iiiii7; z < iiiii7 + lll8; z++)
                            {
                                arrThemaID.Add(ExamQuestion51[z - iiiii7]);
                            }
                            iiiii7 = iiiii7 + lll8;
                        }
                        int iiiii8 = iiiii7;
                        int lll9 = 0;
                        if (int.Parse(ds3.Tables[0].Rows[i]["ClozeCommonly"].ToString()) > 0)
                        {
                            ExamQuestion52 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds3.Tables[0].Rows[i]["ClozeCommonly"].ToString()), 5, (int)QuestionDifficultyLevelEnum.General);
                            lll9 = ExamQuestion52.Length;
                            for (int z = iiiii8; z < iiiii8 + lll9; z++)
                            {
                                arrThemaID.Add(ExamQuestion52[z - iiiii8]);
                            }
                            iiiii8 = iiiii8 + lll9;
                        }
                        int iiiii9 = iiiii8;
                        int lll10 = 0;
                        if (int.Parse(ds3.Tables[0].Rows[i]["ClozeHard"].ToString()) > 0)
                        {
                            ExamQuestion53 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds3.Tables[0].Rows[i]["ClozeHard"].ToString()), 5, (int)QuestionDifficultyLevelEnum.Difficult);
                            lll10 = ExamQuestion53.Length;
                            for (int z = iiiii9; z < iiiii9 + lll10; z++)
                            {
                                arrThemaID.Add(ExamQuestion53[z - iiiii9]);
                            }
                            iiiii9 = iiiii9 + lll10;
                        }
                    }
                    catch
                    {
                        js.MessageBox(this, "试题读取失败，请重新读取！");
                        return;
                    }
                }
                // arrThemaID must hold no more entries than ExamNumber, which is the length of
                // ExamQuestion. The final order is course by course, then type, then difficulty.
                for (int j = 0; j < arrThemaID.Count; j++)
                {
                    ExamQuestion[j] = int.Parse(arrThemaID[j].ToString());
                }
            }
            else
            {
                //如果继续考试
                DataTable dtModel = AchievementBFL.Instance.GetExamAnswerThemaId(int.Parse(Request.QueryString["ExamID"]), SysAccess.UserId, (int)QuestionType.Examination).Tables[0];
                //把随机数图保存到一个数组里
                for (int i = 0; i < dtModel.Rows.Count; i++)
                {
                    // Resuming restores the saved question order from the answer table, so the
                    // user sees the same questions in the same positions.
                    ExamQuestion[i] = int.Parse(dtModel.Rows[i]["ThemaID"].ToString());
                }
                // If the user has no saved questions, for example because the earlier attempt
                // ended before any were stored, a fresh set is drawn exactly as for a new attempt,
                // but no rows are deleted first.
                if (dtModel.Rows.Count == 0)
                {
                    DataSet ds2 = (DataSet)ViewState["setNumber"];
                    ArrayList arrThemaID = new ArrayList();
                    for (int i = 0; i < ds2.Tables[0].Rows.Count; i++)
                    {
                        int[] ExamQuestion11 = new int[int.Parse(ds2.Tables[0].Rows[i]["RadioEasy"].ToString())];// 简单题
                        int[] ExamQuestion12 = new int[int.Parse(ds2.Tables[0].Rows[i]["RadioCommonly"].ToString())];// 普通题
                        int[] ExamQuestion13 = new int[int.Parse(ds2.Tables[0].Rows[i]["RadioHard"].ToString())];//难题

                        int[] ExamQuestion21 = new int[int.Parse(ds2.Tables[0].Rows[i]["CheckEasy"].ToString())];// 简单题
                        int[] ExamQuestion22 = new int[int.Parse(ds2.Tables[0].Rows[i]["CheckCommonly"].ToString())];// 普通题
                        int[] ExamQuestion23 = new int[int.Parse(ds2.Tables[0].Rows[i]["CheckHard"].ToString())];//难题

                        int[] ExamQuestion31 = new int[int.Parse(ds2.Tables[0].Rows[i]["OpinionsEasy"].ToString())];// 简单题
                        int[] ExamQuestion32 = new int[int.Parse(ds2.Tables[0].Rows[i]["OpinionsCommonly"].ToString())];// 普通题
                        int[] ExamQuestion33 = new int[int.Parse(ds2.Tables[0].Rows[i]["OpinionsHard"].ToString())];//难题

                        int[] ExamQuestion41 = new int[int.Parse(ds2.Tables[0].Rows[i]["AnswerEasy"].ToString())];// 简单题
                        int[] ExamQuestion42 = new int[int.Parse(ds2.Tables[0].Rows[i]["AnswerCommonly"].ToString())];// 普通题
                        int[] ExamQuestion43 = new int[int.Parse(ds2.Tables[0].Rows[i]["AnswerHard"].ToString())];//难题

                        int CID = int.Parse(ds2.Tables[0].Rows[i]["CourseID"].ToString());
                        //填空题
                        int[] ExamQuestion51 = new int[int.Parse(ds2.Tables[0].Rows[i]["ClozeEasy"].ToString())];
                        int[] ExamQuestion52 = new int[int.Parse(ds2.Tables[0].Rows[i]["ClozeCommonly"].ToString())];
                        int[] ExamQuestion53 = new int[int.Parse(ds2.Tables[0].Rows[i]["ClozeHard"].ToString())];
                        try
                        {
                            int ii = 0;
                            if (int.Parse(ds2.Tables[0].Rows[i]["RadioEasy"].ToString()) > 0)
                            {
                                ExamQuestion11 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds2.Tables[0].Rows[i]["RadioEasy"].ToString()), 1, (int)QuestionDifficultyLevelEnum.Simple);//题目的类型为单选
                                for (int z = 0; z < ExamQuestion11.Length; z++)
                                {
                                    arrThemaID.Add(ExamQuestion11[z]);
                                }
                                ii = ExamQuestion11.Length; ;
                            }
                            int ii1 = ii;
                            int llength = 0;
                            if (int.Parse(ds2.Tables[0].Rows[i]["RadioCommonly"].ToString()) > 0)
                            {
                                ExamQuestion12 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds2.Tables[0].Rows[i]["RadioCommonly"].ToString()), 1, (int)QuestionDifficultyLevelEnum.General);
                                ii1 = ii;
                                llength = ExamQuestion12.Length;
                                for (int z = ii1; z < ii1 + llength; z++)
                                {
                                    arrThemaID.Add(ExamQuestion12[z - ii1]);
                                }

                                ii1 = ii1 + llength;
                            }
                            int lll1 = ii1;
                            int lll = 0;
                            if (int.Parse(ds2.Tables[0].Rows[i]["RadioHard"].ToString()) > 0)
                            {
                                ExamQuestion13 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds2.Tables[0].Rows[i]["RadioHard"].ToString()), 1, (int)QuestionDifficultyLevelEnum.Difficult);
                                lll = ExamQuestion13.Length;
                                for (int z = lll1; z < lll1 + lll; z++)
                                {
                                    arrThemaID.Add(ExamQuestion13[z - lll1]);
                                }

                                lll1 = lll1 + lll;
                            }


                            int iii1 = lll1;
                            int iiii = 0;
                            if (int.Parse(ds2.Tables[0].Rows[i]["CheckEasy"].ToString()) > 0)
                            {
                                ExamQuestion21 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds2.Tables[0].Rows[i]["CheckEasy"].ToString()), 2, (int)QuestionDifficultyLevelEnum.Simple);//题目的类型为多选
                                iiii = ExamQuestion21.Length;
                                for (int z = iii1; z < iii1 + iiii; z++)
                                {
                                    arrThemaID.Add(ExamQuestion21[z - iii1]);
                                }
                                iii1 = iii1 + iiii;
                            }
                            int iiii1 = iii1;
                            int llength1 = 0;
                            if (int.Parse(ds2.Tables[0].Rows[i]["CheckCommonly"].ToString()) > 0)
                            {
                                ExamQuestion22 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds2.Tables[0].Rows[i]["CheckCommonly"].ToString()), 2, (int)QuestionDifficultyLevelEnum.General);
                                llength1 = ExamQuestion22.Length;
                                for (int z = iiii1; z < iiii1 + llength1; z++)
                                {
                                    arrThemaID.Add(ExamQuestion22[z - iiii1]);
                                }
                                iiii1 = iiii1 + llength1;
                            }
                            int iiii2 = iiii1;
                            int lll2 = 0;
                            if (int.Parse(ds2.Tables[0].Rows[i]["CheckHard"].ToString()) > 0)
                            {
                                ExamQuestion23 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds2.Tables[0].Rows[i]["CheckHard"].ToString()), 2, (int)QuestionDifficultyLevelEnum.Difficult);
                                lll2 = ExamQuestion23.Length;
                                for (int z = iiii2; z < iiii2 + lll2; z++)
                                {
                                    arrThemaID.Add(ExamQuestion23[z - iiii2]);
                                }
                                iiii2 = iiii2 + lll2;
                            }
                            int iiiii1 = iiii2;
                            int iiiii = 0;
                            if (int.Parse(ds2.Tables[0].Rows[i]["OpinionsEasy"].ToString()) > 0)
                            {
                                ExamQuestion31 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds2.Tables[0].Rows[i]["OpinionsEasy"].ToString()), 3, (int)QuestionDifficultyLevelEnum.Simple);//题目的类型为判断
                                iiiii = ExamQuestion31.Length;
                                for (int z = iiiii1; z < iiiii1 + iiiii; z++)
                                {
                                    arrThemaID.Add(ExamQuestion31[z - iiiii1]);
                                }
                                iiiii1 = iiiii1 + iiiii;
                            }
                            int iiiii2 = iiiii1;
                            int lll3 = 0;
                            if (int.Parse(ds2.Tables[0].Rows[i]["OpinionsCommonly"].ToString()) > 0)
                            {
                                ExamQuestion32 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds2.Tables[0].Rows[i]["OpinionsCommonly"].ToString()), 3, (int)QuestionDifficultyLevelEnum.General);
                                lll3 = ExamQuestion32.Length;
                                for (int z = iiiii2; z < iiiii2 + lll3; z++)
                                {
                                    arrThemaID.Add(ExamQuestion32[z - iiiii2]);
                                }
                                iiiii2 = iiiii2 + lll3;
                            }
                            int iiiii3 = iiiii2;
                            int lll4 = 0;
                            if (int.Parse(ds2.Tables[0].Rows[i]["OpinionsHard"].ToString()) > 0)
                            {
                                ExamQuestion33 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds2.Tables[0].Rows[i]["OpinionsHard"].ToString()), 3, (int)QuestionDifficultyLevelEnum.Difficult);
                                lll4 = ExamQuestion33.Length;
                                for (int z = iiiii3; z < iiiii3 + lll4; z++)
                                {
                                    arrThemaID.Add(ExamQuestion33[z - iiiii3]);
                                }
                                iiiii3 = iiiii3 + lll4;
                            }
                            int iiiii4 = iiiii3;
                            int lll5 = 0;
                            if (int.Parse(ds2.Tables[0].Rows[i]["AnswerEasy"].ToString()) > 0)
                            {
                                ExamQuestion41 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds2.Tables[0].Rows[i]["AnswerEasy"].ToString()), 4, (int)QuestionDifficultyLevelEnum.Simple);//题目的类型为问答
                                lll5 = ExamQuestion41.Length;
                                for (int z = iiiii4; z < iiiii4 + lll5; z++)
                                {
                                    arrThemaID.Add(ExamQuestion41[z - iiiii4]);
                                }
                                iiiii4 = iiiii4 + lll5;
                            }
                            int iiiii5 = iiiii4;
                            int lll6 = 0;
                            if (int.Parse(ds2.Tables[0].Rows[i]["AnswerCommonly"].ToString()) > 0)
                            {
                                ExamQuestion42 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds2.Tables[0].Rows[i]["AnswerCommonly"].ToString()), 4, (int)QuestionDifficultyLevelEnum.General);
                                lll6 = ExamQuestion42.Length;
                                for (int z = iiiii5; z < iiiii5 + lll6; z++)
                                {
                                    arrThemaID.Add(ExamQuestion42[z - iiiii5]);
                                }
                                iiiii5 = iiiii5 + lll6;
                            }
                            int iiiii6 = iiiii5;
                            int lll7 = 0;
                            if (int.Parse(ds2.Tables[0].Rows[i]["AnswerHard"].ToString()) > 0)
                            {
                                ExamQuestion43 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds2.Tables[0].Rows[i]["AnswerHard"].ToString()), 4, (int)QuestionDifficultyLevelEnum.Difficult);
                                lll7 = ExamQuestion43.Length;
                                for (int z = iiiii6; z < iiiii6 + lll7; z++)
                                {
                                    arrThemaID.Add(ExamQuestion43[z - iiiii6]);
                                }
                                iiiii6 = iiiii6 + lll7;
                            }

                            //填空题
                            int iiiii7 = iiiii6;
                            int lll8 = 0;
                            if (int.Parse(ds2.Tables[0].Rows[i]["ClozeEasy"].ToString()) > 0)
                            {
                                ExamQuestion51 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds2.Tables[0].Rows[i]["ClozeEasy"].ToString()), 5, (int)QuestionDifficultyLevelEnum.Simple);//题目的类型为填空
                                lll8 = ExamQuestion51.Length;
                                for (int z = iiiii7; z < iiiii7 + lll8; z++)
                                {
                                    arrThemaID.Add(ExamQuestion51[z - iiiii7]);
                                }
                                iiiii7 = iiiii7 + lll8;
                            }
                            int iiiii8 = iiiii7;
                            int lll9 = 0;
                            if (int.Parse(ds2.Tables[0].Rows[i]["ClozeCommonly"].ToString()) > 0)
                            {
                                ExamQuestion52 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds2.Tables[0].Rows[i]["ClozeCommonly"].ToString()), 5, (int)QuestionDifficultyLevelEnum.General);
                                lll9 = ExamQuestion52.Length;
                                for (int z = iiiii8; z < iiiii8 + lll9; z++)
                                {
                                    arrThemaID.Add(ExamQuestion52[z - iiiii8]);
                                }
                                iiiii8 = iiiii8 + lll9;
                            }
                            int iiiii9 = iiiii8;
                            int lll10 = 0;
                            if (int.Parse(ds2.Tables[0].Rows[i]["ClozeHard"].ToString()) > 0)
                            {
                                ExamQuestion53 = AchievementBFL.Instance.ExamMessage(CID, int.Parse(ds2.Tables[0].Rows[i]["ClozeHard"].ToString()), 5, (int)QuestionDifficultyLevelEnum.Difficult);
                                lll10 = ExamQuestion53.Length;
                                for (int z = iiiii9; z < iiiii9 + lll10; z++)
                                {
                                    arrThemaID.Add(ExamQuestion53[z - iiiii9]);
                                }
                                iiiii9 = iiiii9 + lll10;
                            }
                        }
                        catch
                        {
                            js.MessageBox(this, "试题读取失败，请重新读取！");
                            return;
                        }
                    }
                    for (int j = 0; j < arrThemaID.Count; j++)
                    {
                        ExamQuestion[j] = int.Parse(arrThemaID[j].ToString());
                    }
                }
            }
        }

        // A blank answer row is inserted for each question that has none yet. Where a row already
        // exists, its saved answer is copied into StudentAnswer, so a resumed attempt shows
        // earlier work and ShowFinishBtn counts it as done.
        UserAnswer userAnswer = new UserAnswer();
        userAnswer.Answer = "";
        userAnswer.UserID = SysAccess.UserId;
        userAnswer.ExamNameID = int.Parse(Request.QueryString["ExamID"]);
        userAnswer.Type = (int)QuestionType.Examination;//4
        for (int i = 0; i < ExamQuestion.Length; i++)
        {
            userAnswer.ThemaID = ExamQuestion[i];
            UserAnswer userAnswer1 = ExamQuestionBFL.Instance.GetUserAnswer(Request.QueryString["ExamID"].ToString(), ExamQuestion[i].ToString(), SysAccess.UserId);
            if (userAnswer1 == null)
            {
                //给考生答案表中插入该题记录
                AchievementBFL.Instance.InsertAnswer(userAnswer);
            }

            else
            {
                StudentAnswer[i] = userAnswer1.Answer;
                this.ViewState["StudentAnswer"] = StudentAnswer;
            }
            // The correct answer and the question's Type column are collected per position. Mark
            // therefore holds type codes 1 to 5, which btnEnd_Click uses to choose how many points
            // a correct answer earns.
            DataSet ds1 = AchievementBFL.Instance.FindAnswerAndMark(ExamQuestion[i]);
            if (ds1.Tables[0].Rows.Count > 0)
            {
                Answer[i] = ds1.Tables[0].Rows[0]["Answer"].ToString();
                Mark[i] = Convert.ToInt32(ds1.Tables[0].Rows[0]["Type"]);
            }
        }
        //显示第一题
        DataSet dsExamQuestion = null;
        // The first question is taken from the cached shared set when SetType is "2", and fetched
        // by its ID otherwise.
        if (ds.Tables[0].Rows[0]["SetType"].ToString() == "2")//统一题库方式
        {
            DataTable dt = dsSingleSubject.Tables[0];
            // Selects the rows of the cached table with this ThemaID and copies seven columns,
            // then turns the list back into a DataSet, so ControlType gets the same shape either
            // way. Field<int> throws if one of the integer columns holds DBNull.
            dsExamQuestion = Common.ConvertToDataSet((from q in dt.AsEnumerable() where q.Field<int>("ThemaID") == ExamQuestion[Number1] select new { ThemaID = q.Field<int>("ThemaID"), Question = q.Field<string>("Question"), Type = q.Field<int>("Type"), Answer = q.Field<string>("Answer"), Mark = q.Field<int>("Mark"), Content = q.Field<string>("Content"), OptionType = q.Field<int>("OptionType") }).ToList());

        }
        else//随机方式
        {
            dsExamQuestion = AchievementBFL.Instance.FindQuestion(ExamQuestion[Number1]);
        }
        // The label shows a 1-based number: position 0 is shown as "1.".
        lblNumber.Text = (Number1 + 1).ToString() + ".";
        ViewState["QuestnNum"] = (Number1 + 1).ToString() + ".";
        ControlType(dsExamQuestion);
        //暂存题目属性
        this.ViewState["ExamType"] = dsExamQuestion.Tables[0].Rows[0]["Type"].ToString();
        // The arrays travel in ViewState between postbacks, and every navigation handler and
        // btnEnd_Click reads them back. Later changes must be written back to ViewState, or they
        // are lost on the next request.
        this.ViewState["Mark"] = Mark;
        this.ViewState["ExamQuestion"] = ExamQuestion;
        this.ViewState["Answer"] = Answer;
        this.ViewState["Number1"] = Number1;
        this.ViewState["Number2"] = Number2;
        // Despite its key, this holds the result record's ID (AchievementID), not the exam's ID.
        // btnEnd_Click passes it to Modify.
        this.ViewState["ExamID"] = AchievementID;
        // When resuming, the saved answer for the first question is put back into its controls.
        VisibleAnswer(StudentAnswer[0], dsExamQuestion.Tables[0].Rows[0]["Type"].ToString());
        btnNext.Enabled = true;
        btnNext.CssClass = "conn_btn";
        btnUp.Enabled = true;
        btnUp.CssClass = "conn_btn";
        btnEnd.Enabled = true;
        btnEnd.CssClass = "conn_btn";
        btnStart.Enabled = false;
        btnStart.CssClass = "invisible_btn";
        btnReturn.Enabled = false;
        btnReturn.CssClass = "invisible_btn";
        //答题进度条
        ShowFinishBtn();
        // ShowNowBtn runs after ShowFinishBtn, so the current-question highlight replaces the
        // answered colour on that button.
        ShowNowBtn(1);
        hideUserId.Value = SysAccess.UserId;
        // Starts the client-side countdown and the script that saves the time used for this exam.
        Js.RegisterStartupScript(this, "getExamTime();setTimeEnd();SaveUseTime(" + Request.QueryString["ExamID"].ToString() + ");");
    }
    //检测考试时间是否到期
    private bool CheckExamTime()
    {
        // Returns true only when the exam window's end time has passed. A missing settings row or
        // a value that cannot be parsed makes the check return false.
        bool state = false;
        try
        {
            if (DateTime.Parse(((DataSet)ViewState["ds"]).Tables[0].Rows[0]["endtime"].ToString()) <= DateTime.Now)
            {
                state = true;
            }
        }
        catch
        {
        }
        return state;
    }
    /// <summary>
    /// 上一题
    /// </summary>
    protected void btnUp_Click(object sender, EventArgs e)
    {
        // The layout is first reset to a neutral state: choice layout, checkboxes for all eight
        // options, no blanks. ControlType then shows only what the previous question needs.
        lblRequest.Visible = false;
        txtAnswer.Visible = false;
        ShowManage(true);
        ControlAnswer(false, 8);
        ControlCloze(false, 8);//隐藏填空控件
        btnNext.Enabled = true;
        btnNext.CssClass = "conn_btn";
        int Number1 = (int)this.ViewState["Number1"];
        int Number2 = (int)this.ViewState["Number2"];
        int[] ExamQuestion = (int[])this.ViewState["ExamQuestion"];
        string[] StudentAnswer = (string[])this.ViewState["StudentAnswer"];

        if (Number1 < ExamQuestion.Length)
        {
            UserAnswer userAnswer = new UserAnswer();
            userAnswer.ThemaID = ExamQuestion[Number1];
            userAnswer.Answer = GetQuestionAnswer();
            userAnswer.UserID = SysAccess.UserId;
            userAnswer.ExamNameID = int.Parse(Request.QueryString["ExamID"]);
            userAnswer.Type = (int)QuestionType.Examination;

            // The typed answer is stored at position Number2, and the database row is keyed by
            // ExamQuestion[Number1]. Number2 moves down with the question but stops at 0.
            StudentAnswer[Number2] = userAnswer.Answer;
            if (Number2 != 0)
            {
                Number2--;
            }
            this.ViewState["StudentAnswer"] = StudentAnswer;
            this.ViewState["Number2"] = Number2;
            //修改考生答案表,更新不同的答案
            int n = AchievementBFL.Instance.ModifyAnswer(userAnswer);
            if (n > 0)
            {
                ControlVisable(false);
            }
            else
            {
                Js.InfoArtMsg(this, "保存失败！请重新保存！");
            }
            if (Number1 != 0)
            {
                Number1--;
                DataSet dsExamQuestion = null;
                //题库方式
                if (this.ViewState["ExamSetType"].ToString() == "2")
                {
                    String CacheName = ViewState["CacheName"].ToString();
                    DataSet dsSingleSubject = (DataSet)Cache.Get(CacheName);
                    // If the cache entry has expired, it is rebuilt from ExamQuestion, this time
                    // for 120 minutes.
                    if (dsSingleSubject == null)
                    {
                        string themaid = "";
                        for (int i = 0; i < ExamQuestion.Length; i++)
                        {
                            themaid += ExamQuestion[i].ToString() + ",";
                        }
                        dsSingleSubject = AchievementBFL.Instance.FindQuestion(themaid.TrimEnd(new char[] { ',' }));
                        Cache.Insert(CacheName, dsSingleSubject, null, DateTime.Now.AddMinutes(120), TimeSpan.Zero);
                    }
                    DataTable dt = dsSingleSubject.Tables[0];
                    dsExamQuestion = Common.ConvertToDataSet((from q in dt.AsEnumerable() where q.Field<int>("ThemaID") == ExamQuestion[Number1] select new { ThemaID = q.Field<int>("ThemaID"), Question = q.Field<string>("Question"), Type = q.Field<int>("Type"), Answer = q.Field<string>("Answer"), Mark = q.Field<int>("Mark"), Content = q.Field<string>("Content"), OptionType = q.Field<int>("OptionType") }).ToList());
                }
                else
                {
                    dsExamQuestion = AchievementBFL.Instance.FindQuestion(ExamQuestion[Number1]);
                }
                lblNumber.Text = (Number1 + 1).ToString() + ".";
                ViewState["QuestnNum"] = (Number1 + 1).ToString() + ".";
                ControlType(dsExamQuestion);
                // The essay and cloze boxes are cleared before VisibleAnswer runs. A question with
                // no saved answer would otherwise show the text of the question before it, because
                // VisibleAnswer leaves the controls alone when the answer is null.
                if (dsExamQuestion.Tables[0].Rows[0]["Type"].ToString() == "4")
                {
                    txtAnswer.Text = string.Empty;
                }
                if (dsExamQuestion.Tables[0].Rows[0]["Type"].ToString() == "5")
                {
                    txtCloze1.Text = string.Empty;
                    txtCloze2.Text = string.Empty;
                    txtCloze3.Text = string.Empty;
                    txtCloze4.Text = string.Empty;
                    txtCloze5.Text = string.Empty;
                    txtCloze6.Text = string.Empty;
                    txtCloze7.Text = string.Empty;
                    txtCloze8.Text = string.Empty;
                }
                VisibleAnswer(StudentAnswer[Number1], dsExamQuestion.Tables[0].Rows[0]["Type"].ToString());
                this.ViewState["ExamType"] = dsExamQuestion.Tables[0].Rows[0]["Type"].ToString();
                this.ViewState["Number1"] = Number1;

            }
            else
            {
                //题库方式
                DataSet dsExamQuestion = null;
                if (this.ViewState["ExamSetType"].ToString() == "2")
                {
                    String CacheName = ViewState["CacheName"].ToString();
                    DataSet dsSingleSubject = (DataSet)Cache.Get(CacheName);
                    if (dsSingleSubject == null)
                    {
                        string themaid = "";
                        for (int i = 0; i < ExamQuestion.Length; i++)
                        {
                            themaid += ExamQuestion[i].ToString() + ",";
                        }
                        dsSingleSubject = AchievementBFL.Instance.FindQuestion(themaid.TrimEnd(new char[] { ',' }));
                        Cache.Insert(CacheName, dsSingleSubject, null, DateTime.Now.AddMinutes(120), TimeSpan.Zero);
                    }
                    DataTable dt = dsSingleSubject.Tables[0];
                    dsExamQuestion = Common.ConvertToDataSet((from q in dt.AsEnumerable() where q.Field<int>("ThemaID") == ExamQuestion[0] select new { ThemaID = q.Field<int>("ThemaID"), Question = q.Field<string>("Question"), Type = q.Field<int>("Type"), Answer = q.Field<string>("Answer"), Mark = q.Field<int>("Mark"), Content = q.Field<string>("Content"), OptionType = q.Field<int>("OptionType") }).ToList());
                }
                else
                {
                    dsExamQuestion = AchievementBFL.Instance.FindQuestion(ExamQuestion[0]);
                }
                lblNumber.Text = 1.ToString() + ".";
                ViewState["QuestnNum"] = (Number1 + 1).ToString() + ".";
                ControlType(dsExamQuestion);
                VisibleAnswer(StudentAnswer[Number1], this.ViewState["ExamType"].ToString());
                Js.InfoArtMsg(this, "已经是第一题！");

            }
        }
        // Button colours are refreshed on every move: answered questions turn green, then the
        // current one is highlighted.
        ShowFinishBtn();
        ShowNowBtn(Number1 + 1);
        Js.RegisterStartupScript(this, "setTimeEnd();SaveUseTime(" + Request.QueryString["ExamID"].ToString() + ");");
        //判断考试时间
        if (CheckExamTime())
        {
            btnEnd_Click(this, null);
        }
    }
    /// <summary>
    /// 下一题
    /// </summary>
    protected void btnNext_Click(object sender, EventArgs e)
    {
        lblRequest.Visible = false;
        txtAnswer.Visible = false;
        ShowManage(true);
        ControlAnswer(false, 8);
        ControlCloze(false, 8);//隐藏填空控件
        int Number1 = (int)this.ViewState["Number1"];
        int Number2 = (int)this.ViewState["Number2"];
        int[] Mark = (int[])this.ViewState["Mark"];
        int[] ExamQuestion = (int[])this.ViewState["ExamQuestion"];
        string[] StudentAnswer = (string[])this.ViewState["StudentAnswer"];
        // Any question except the last: save the answer, then load the one at Number1 + 1. The
        // lookup uses Number1 + 1 before Number1 is increased.
        if (Number1 < ExamQuestion.Length - 1)
        {
            UserAnswer userAnswer = new UserAnswer();
            userAnswer.ThemaID = ExamQuestion[Number1];
            userAnswer.Answer = GetQuestionAnswer();
            userAnswer.UserID = SysAccess.UserId;
            userAnswer.ExamNameID = int.Parse(Request.QueryString["ExamID"]);
            userAnswer.Type = (int)QuestionType.Examination;

            StudentAnswer[Number2] = userAnswer.Answer;
            this.ViewState["StudentAnswer"] = StudentAnswer;
            // Number2 moves forward with the question, so the next save goes to the next slot.
            Number2++;
            this.ViewState["Number2"] = Number2;
            int n = AchievementBFL.Instance.ModifyAnswer(userAnswer);
            if (n > 0)
            {
                ControlVisable(false);
            }
            else
            {
                Js.InfoArtMsg(this, "保存失败！请重新保存！");
            }

            //所有都是同一科目的题目
            DataSet dsExamQuestion = null;
            //题库方式
            if (this.ViewState["ExamSetType"].ToString() == "2")
            {
                String CacheName = ViewState["CacheName"].ToString();
                DataSet dsSingleSubject = (DataSet)Cache.Get(CacheName);
                if (dsSingleSubject == null)
                {
                    string themaid = "";
                    for (int i = 0; i < ExamQuestion.Length; i++)
                    {
                        themaid += ExamQuestion[i].ToString() + ",";
                    }
                    dsSingleSubject = AchievementBFL.Instance.FindQuestion(themaid.TrimEnd(new char[] { ',' }));
                    Cache.Insert(CacheName, dsSingleSubject, null, DateTime.Now.AddMinutes(60), TimeSpan.Zero);
                }
                DataTable dt = dsSingleSubject.Tables[0];
                dsExamQuestion = Common.ConvertToDataSet((from q in dt.AsEnumerable() where q.Field<int>("ThemaID") == ExamQuestion[Number1 + 1] select new { ThemaID = q.Field<int>("ThemaID"), Question = q.Field<string>("Question"), Type = q.Field<int>("Type"), Answer = q.Field<string>("Answer"), Mark = q.Field<int>("Mark"), Content = q.Field<string>("Content"), OptionType = q.Field<int>("OptionType") }).ToList());
            }
            else
            {
                dsExamQuestion = AchievementBFL.Instance.FindQuestion(ExamQuestion[Number1 + 1]);
            }
            Number1++;
            lblNumber.Text = (Number1 + 1).ToString() + ".";
            ViewState["QuestnNum"] = (Number1 + 1).ToString() + ".";
            ControlType(dsExamQuestion);
            if (dsExamQuestion.Tables[0].Rows[0]["Type"].ToString() == "4")
            {
                txtAnswer.Text = string.Empty;
            }
            if (dsExamQuestion.Tables[0].Rows[0]["Type"].ToString() == "5")
            {
                txtCloze1.Text = string.Empty;
                txtCloze2.Text = string.Empty;
                txtCloze3.Text = string.Empty;
                txtCloze4.Text = string.Empty;
                txtCloze5.Text = string.Empty;
                txtCloze6.Text = string.Empty;
                txtCloze7.Text = string.Empty;
                txtCloze8.Text = string.Empty;
            }
            VisibleAnswer(StudentAnswer[Number1], dsExamQuestion.Tables[0].Rows[0]["Type"].ToString());
            this.ViewState["ExamType"] = dsExamQuestion.Tables[0].Rows[0]["Type"].ToString();
            this.ViewState["Number1"] = Number1;
        }
        else if (Number1 == ExamQuestion.Length - 1)
        {
            UserAnswer userAnswer = new UserAnswer();
            userAnswer.ThemaID = ExamQuestion[Number1];
            userAnswer.Answer = GetQuestionAnswer();
            userAnswer.UserID = SysAccess.UserId;
            userAnswer.ExamNameID = int.Parse(Request.QueryString["ExamID"]);
            userAnswer.Type = (int)QuestionType.Examination;
            StudentAnswer[Number2] = userAnswer.Answer;
            this.ViewState["StudentAnswer"] = StudentAnswer;
            this.ViewState["Number2"] = Number2;
            int n = AchievementBFL.Instance.ModifyAnswer(userAnswer);
            if (n > 0)
            {
                ControlVisable(false);
                //题库方式
                DataSet dsExamQuestion = null;
                if (this.ViewState["ExamSetType"].ToString() == "2")
                {
                    String CacheName = ViewState["CacheName"].ToString();
                    DataSet dsSingleSubject = (DataSet)Cache.Get(CacheName);
                    if (dsSingleSubject == null)
                    {
                        string themaid = "";
                        for (int i = 0; i < ExamQuestion.Length; i++)
                        {
                            themaid += ExamQuestion[i].ToString() + ",";
                        }
                        dsSingleSubject = AchievementBFL.Instance.FindQuestion(themaid.TrimEnd(new char[] { ',' }));
                        Cache.Insert(CacheName, dsSingleSubject, null, DateTime.Now.AddMinutes(120), TimeSpan.Zero);
                    }
                    DataTable dt = dsSingleSubject.Tables[0];
                    dsExamQuestion = Common.ConvertToDataSet((from q in dt.AsEnumerable() where q.Field<int>("ThemaID") == ExamQuestion[Number1] select new { ThemaID = q.Field<int>("ThemaID"), Question = q.Field<string>("Question"), Type = q.Field<int>("Type"), Answer = q.Field<string>("Answer"), Mark = q.Field<int>("Mark"), Content = q.Field<string>("Content"), OptionType = q.Field<int>("OptionType") }).ToList());
                }
                else
                {
                    dsExamQuestion = AchievementBFL.Instance.FindQuestion(ExamQuestion[Number1]);
                }
                lblNumber.Text = (Number1 + 1).ToString() + ".";
                ViewState["QuestnNum"] = (Number1 + 1).ToString() + ".";
                ControlType(dsExamQuestion);
                if (dsExamQuestion.Tables[0].Rows[0]["Type"].ToString() == "4")
                {
                    txtAnswer.Text = string.Empty;
                }
                if (dsExamQuestion.Tables[0].Rows[0]["Type"].ToString() == "5")
                {
                    txtCloze1.Text = string.Empty;
                    txtCloze2.Text = string.Empty;
                    txtCloze3.Text = string.Empty;
                    txtCloze4.Text = string.Empty;
                    txtCloze5.Text = string.Empty;
                    txtCloze6.Text = string.Empty;
                    txtCloze7.Text = string.Empty;
                    txtCloze8.Text = string.Empty;
                }
                VisibleAnswer(StudentAnswer[Number1], dsExamQuestion.Tables[0].Rows[0]["Type"].ToString());
            }
            else
            {
                Js.InfoArtMsg(this, "保存失败！请重新保存！");
            }
            Js.RegisterStartupScript(this, "CheckEnd();");
            btnNext.Enabled = false;
            btnNext.CssClass = "invisible_btn";
        }
        ShowFinishBtn();
        ShowNowBtn(Number1 + 1);
        Js.RegisterStartupScript(this, "setTimeEnd();SaveUseTime(" + Request.QueryString["ExamID"].ToString() + ");");
        //判断考试时间
        if (CheckExamTime())
        {
            btnEnd_Click(this, null);
        }
    }
    /// <summary>
    /// 结束考试
    /// </summary>
    protected void btnEnd_Click(object sender, EventArgs e)
    {
        PanelCloze.Visible = false;
        // preMark becomes 1 when a correct essay answer is counted, which adds a note to the score
        // label.
        int preMark = -1;//-1时是不含有问答题，1时是含有问答题
        int ActMark = 0;
        int Number1 = (int)this.ViewState["Number1"];
        int Number2 = (int)this.ViewState["Number2"];
        int[] Mark = (int[])this.ViewState["Mark"];
        int[] ExamQuestion = (int[])this.ViewState["ExamQuestion"];
        string[] Answer = (string[])this.ViewState["Answer"];
        string[] StudentAnswer = (string[])this.ViewState["StudentAnswer"];
        // The answer on screen is saved first, so the question the user stopped on is graded as
        // well.
        if (Number1 < ExamQuestion.Length)
        {
            UserAnswer userAnswer = new UserAnswer();
            userAnswer.ThemaID = ExamQuestion[Number1];
            userAnswer.Answer = GetQuestionAnswer();
            userAnswer.UserID = SysAccess.UserId;
            userAnswer.ExamNameID = int.Parse(Request.QueryString["ExamID"]);
            userAnswer.Type = (int)QuestionType.Examination;
            StudentAnswer[Number2] = userAnswer.Answer;
            this.ViewState["StudentAnswer"] = StudentAnswer;
            AchievementBFL.Instance.ModifyAnswer(userAnswer);
        }
        // Points per question type for this exam. If no row comes back, each correct answer counts
        // as 1 and the final score becomes a percentage.
        DataSet ds = AchievementBFL.Instance.SelectSetMark(int.Parse(Request.QueryString["ExamID"].ToString()), (int)QuestionType.Examination);//当前考试各类型答案的分值{单选，多选，判断，问答}
        //批改
        string[] StudentAnswer1;
        string wrongstr = "";
        StudentAnswer1 = (string[])this.ViewState["StudentAnswer"];
        // Grading compares each trimmed answer exactly with its trimmed key. Positions that never
        // received an answer (null) are skipped and are not listed as wrong. Example:
        // single-choice points 2, three correct single-choice answers and one correct essay worth
        // 10 give 16.
        for (int i = 0; i < Answer.Length; i++)
        {
            if (StudentAnswer1[i] != null)
            {
                if (Answer[i].Trim() == StudentAnswer1[i].Trim())
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        if (Mark[i] == 1)
                        {
                            ActMark += int.Parse(ds.Tables[0].Rows[0]["Radio"].ToString());
                        }
                        else if (Mark[i] == 2)
                        {
                            ActMark += int.Parse(ds.Tables[0].Rows[0]["Check"].ToString());
                        }
                        else if (Mark[i] == 3)
                        {
                            ActMark += int.Parse(ds.Tables[0].Rows[0]["Options"].ToString());
                        }
                        else if (Mark[i] == 4)
                        {
                            ActMark += int.Parse(ds.Tables[0].Rows[0]["Answer"].ToString());
                            preMark = 1;
                        }
                        else
                        {
                            ActMark += int.Parse(ds.Tables[0].Rows[0]["Cloze"].ToString());
                        }
                    }
                    else
                    {
                        ActMark++;
                    }
                }
                else
                {
                    // The IDs of wrong answers are collected in a comma list for the
                    // wrong-question review in btnLock_Click.
                    wrongstr += ExamQuestion[i].ToString() + ",";
                }
            }
        }
        if (ds.Tables[0].Rows.Count > 0)
        {
            if (preMark > 0)
            {
                lblMark.Text = "<font size='5px'>考试结束！您当前得分:</font><font color='red' size='5px'>" + ActMark.ToString() + "</font><font size='5px'>(不包括问答题)</font>";
            }
            else
            {
                lblMark.Text = "<font size='5px'>您当前得分:</font><font color='red' size='5px'>" + ActMark.ToString() + "</font>";
            }
            int ExamID = (int)this.ViewState["ExamID"];
            int MarkValue;
            // With per-type points, the raw point total is compared with PassMark.
            if (ActMark >= int.Parse(this.ViewState["PassMark"].ToString()))
            {
                MarkValue = (int)ExamState.Passed;
            }
            else
            {
                MarkValue = (int)ExamState.NoPassed;
            }
            // The score and pass state are written to the result record kept from btnStart_Click.
            // The End button is hidden only if the update reports at least one changed row.
            int resultMark = AchievementBFL.Instance.Modify(ExamID, ActMark, MarkValue);
            if (resultMark > 0)
            {
                btnEnd.Enabled = false;
                btnEnd.CssClass = "invisible_btn";
            }
            else
            {
                Js.InfoArtMsg(this, "考试成绩保存失败！");
            }
        }
        else
        {
            // Without point settings, the score is the integer percentage of correct answers.
            // Example: 15 correct out of 20 gives 15 * 100 / 20 = 75. Integer division rounds
            // down, so 2 out of 3 gives 66.
            lblMark.Text = "<font size='5px'>您当前得分:</font><font color='red' size='5px'>" + (ActMark * 100 / ExamQuestion.Length).ToString() + "</font>";
            if (this.ViewState["haveAnswer"] != null)
            {
                lblMark.Text += "<font size='5px'>(不包括问答题)</font>";
            }
            int ExamID = (int)this.ViewState["ExamID"];
            int MarkValue;
            if ((ActMark * 100 / ExamQuestion.Length) >= int.Parse(this.ViewState["PassMark"].ToString()))
            {
                MarkValue = (int)ExamState.Passed;
            }
            else
            {
                MarkValue = (int)ExamState.NoPassed;
            }
            int resultMark = AchievementBFL.Instance.Modify(ExamID, (ActMark * 100 / ExamQuestion.Length), MarkValue);
            if (resultMark > 0)
            {
                btnEnd.Enabled = false;
                btnEnd.CssClass = "invisible_btn";
            }
            else
            {
                Js.InfoArtMsg(this, "考试成绩保存失败！");
            }
        }

        // The last comma is removed, so btnLock_Click gets an empty string when no answer was
        // wrong.
        this.ViewState["WrongId"] = wrongstr.TrimEnd(new char[] { ',' });

        // The whole question area is hidden, leaving the score and the return button.
        ControlVisable(false);
        HideQuestion(false);
        lblMessage.Visible = true;
        lblType.Visible = false;
        lblNumber.Visible = false;
        lblRight.Visible = false;
        lblWrong.Visible = false;
        rbtnRight.Visible = false;
        rbtnWrong.Visible = false;
        lblTitle.Visible = false;
        lblMessage.Text = "";
        btnUp.Enabled = false;
        btnUp.CssClass = "invisible_btn";
        btnNext.Enabled = false;
        btnNext.CssClass = "invisible_btn";
        PanelContent.Visible = false;
        PanelMessage.Visible = false;
        PanelCloze.Visible = false;//隐藏填空题控件
        btnReturn.Enabled = true;
        btnReturn.CssClass = "conn_btn";
        lblRequest.Visible = false;
        txtAnswer.Visible = false;
    }
    /// <summary>
    /// 点击题目后跳转
    /// </summary>
    protected void QuestionChanged(int num)
    {
        // Handles a numbered-button jump: num is the 1-based number shown on the button. The
        // current answer is saved first, then question num is loaded into the same reset layout
        // that previous and next use.
        lblRequest.Visible = false;
        txtAnswer.Visible = false;
        ShowManage(true);
        ControlAnswer(false, 8);
        ControlCloze(false, 8);//隐藏填空控件
        int Number1 = (int)this.ViewState["Number1"];

        int Number2 = (int)this.ViewState["Number2"];
        int[] Mark = (int[])this.ViewState["Mark"];
        int[] ExamQuestion = (int[])this.ViewState["ExamQuestion"];
        string[] StudentAnswer = (string[])this.ViewState["StudentAnswer"];

        UserAnswer userAnswer = new UserAnswer();
        userAnswer.ThemaID = ExamQuestion[Number1];
        userAnswer.Answer = GetQuestionAnswer();
        userAnswer.UserID = SysAccess.UserId;
        userAnswer.ExamNameID = int.Parse(Request.QueryString["ExamID"]);
        userAnswer.Type = (int)QuestionType.Examination;
        StudentAnswer[Number2] = userAnswer.Answer;
        this.ViewState["StudentAnswer"] = StudentAnswer;
        if (num > 0)
        {
            // Number2 is moved to the target position, so the next save from there goes to the
            // matching StudentAnswer slot.
            this.ViewState["Number2"] = num - 1;
        }
        int n = AchievementBFL.Instance.ModifyAnswer(userAnswer);
        if (n > 0)
        {
            ControlVisable(false);
        }
        else
        {
            Js.InfoArtMsg(this, "保存失败！请重新保存！");
        }

        // A num of 0 cannot come from the generated buttons, whose text starts at 1. It only
        // produces the "no question selected" message.
        if (num != 0)
        {
            Number1 = num - 1;
            DataSet dsExamQuestion = null;
            //题库方式
            if (this.ViewState["ExamSetType"].ToString() == "2")
            {
                String CacheName = ViewState["CacheName"].ToString();
                //取得已经缓冲
                DataSet dsSingleSubject = (DataSet)Cache.Get(CacheName);
                //没有题目缓冲时重新取该次考试所有记录

                if (dsSingleSubject == null)
                {
                    string themaid = "";
                    for (int i = 0; i < ExamQuestion.Length; i++)
                    {
                        themaid += ExamQuestion[i].ToString() + ",";
                    }
                    dsSingleSubject = AchievementBFL.Instance.FindQuestion(themaid.TrimEnd(new char[] { ',' }));
                    Cache.Insert(CacheName, dsSingleSubject, null, DateTime.Now.AddMinutes(120), TimeSpan.Zero);
                }
                DataTable dt = dsSingleSubject.Tables[0];
                dsExamQuestion = Common.ConvertToDataSet((from q in dt.AsEnumerable() where q.Field<int>("ThemaID") == ExamQuestion[Number1] select new { ThemaID = q.Field<int>("ThemaID"), Question = q.Field<string>("Question"), Type = q.Field<int>("Type"), Answer = q.Field<string>("Answer"), Mark = q.Field<int>("Mark"), Content = q.Field<string>("Content"), OptionType = q.Field<int>("OptionType") }).ToList());
            }
            else
            {
                dsExamQuestion = AchievementBFL.Instance.FindQuestion(ExamQuestion[Number1]);
            }
            lblNumber.Text = (Number1 + 1).ToString() + ".";
            ViewState["QuestnNum"] = (Number1 + 1).ToString() + ".";
            ControlType(dsExamQuestion);
            if (dsExamQuestion.Tables[0].Rows[0]["Type"].ToString() == "4")
            {
                txtAnswer.Text = string.Empty;
            }
            if (dsExamQuestion.Tables[0].Rows[0]["Type"].ToString() == "5")
            {
                txtCloze1.Text = string.Empty;
                txtCloze2.Text = string.Empty;
                txtCloze3.Text = string.Empty;
                txtCloze4.Text = string.Empty;
                txtCloze5.Text = string.Empty;
                txtCloze6.Text = string.Empty;
                txtCloze7.Text = string.Empty;
                txtCloze8.Text = string.Empty;
            }
            VisibleAnswer(StudentAnswer[Number1], dsExamQuestion.Tables[0].Rows[0]["Type"].ToString());
            this.ViewState["ExamType"] = dsExamQuestion.Tables[0].Rows[0]["Type"].ToString();
            this.ViewState["Number1"] = Number1;
        }
        else
        {
            Js.InfoArtMsg(this, "没有选中任何题目！");
        }
        ShowFinishBtn();
        ShowNowBtn(Number1 + 1);
    }
    /// <summary>
    /// 创建答题按钮
    /// </summary>
    /// <param name="intNum"></param>
    private void CreateBtn(int intNum)
    {
        // Creates buttons btn1 to btnN. ShowFinishBtn and ShowNowBtn depend on these IDs. After
        // every tenth button a label inserts a line break, so the buttons wrap in rows of ten.
        for (int i = 1; i <= intNum; i++)
        {
            //循环添加题目按钮
            Button b = new Button();
            b.ID = "btn" + i.ToString();
            b.Text = i.ToString();
            b.Width = 50;
            b.SkinID = "no_btn";
            b.BorderStyle = BorderStyle.Solid;
            b.BorderColor = System.Drawing.Color.Gray;
            b.BorderWidth = new Unit("1px");
            // ASP.NET raises postback events after Load, so buttons created in Page_Load on each
            // request still route their clicks to btn_Click.
            b.Click += new EventHandler(btn_Click);
            //动态添加控件
            PanelContent.Controls.Add(b);
            if (i % 10 == 0)
            {
                Label lblwap = new Label();
                lblwap.Text = "</br>";
                PanelContent.Controls.Add(lblwap);
            }
        }
    }
    /// <summary>
    /// 显示答题按钮
    /// </summary>
    private void ShowFinishBtn()
    {
        // First builds a comma list of answered positions, counting null or empty answers as
        // unanswered. Example: answers at positions 0, 2 and 3 give "1,3,4". The trailing comma is
        // cut off whenever the list is not empty.
        int n = (int)this.ViewState["ExamNumber"];
        string str = "";
        string[] StudentAnswer = (string[])this.ViewState["StudentAnswer"];
        for (int i = 0; i < StudentAnswer.Length; i++)
        {
            if ((StudentAnswer[i] != null) && (StudentAnswer[i] != ""))
            {
                str = str + (i + 1).ToString() + ",";
            }
        }
        int length = 0;
        if (str.Length > 1)
        {
            length = str.Length - 1;
            str = str.Substring(0, length);
        }
        int SchedulingWord = 0;//做了试卷的数量
        // The two conditions are exact opposites, so each button gets exactly one colour scheme:
        // green for answered, white for unanswered. The answered count feeds the progress bar.
        for (int i = 1; i <= n; i++)
        {
            if (mystr.IsTagStringInTagString("," + i.ToString() + ",", "," + str + ","))
            {
                Button btnR = (Button)PanelContent.FindControl("btn" + i.ToString());
                btnR.BackColor = System.Drawing.Color.LightGreen;
                btnR.ForeColor = System.Drawing.Color.White;
                SchedulingWord = SchedulingWord + 1;
            }
            if (!mystr.IsTagStringInTagString("," + i.ToString() + ",", "," + str + ","))
            {
                Button btnG = (Button)PanelContent.FindControl("btn" + i.ToString());
                btnG.BackColor = System.Drawing.Color.White;
                btnG.ForeColor = System.Drawing.Color.Black;
            }
        }
        lblProgress.Text = GetStudyProgress(SchedulingWord.ToString(), n.ToString());
    }
    /// <summary>
    /// 高亮显示当前题目
    /// </summary>
    /// <param name="i"></param>
    private void ShowNowBtn(int i)
    {
        // Colours the current question's button. The button with this number must exist, or the
        // cast gives null and setting the colour throws.
        Button btn = (Button)PanelContent.FindControl("btn" + i.ToString());
        btn.BackColor = System.Drawing.Color.SkyBlue;
        btn.ForeColor = System.Drawing.Color.White;
    }
    /// <summary>
    /// 生成模拟题目按钮事件响应
    /// </summary>
    private void btn_Click(object sender, EventArgs e)
    {
        // Next is re-enabled because it may have been disabled on the last question and the user
        // is now jumping elsewhere.
        btnNext.Enabled = true;
        btnNext.CssClass = "conn_btn";
        QuestionChanged(int.Parse(((Button)sender).Text));
        Js.RegisterStartupScript(this, "setTimeEnd();SaveUseTime(" + Request.QueryString["ExamID"].ToString() + ");");
    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
        // When the query string has a "from" value, the user goes back to the course page at the
        // same pageIndex. Otherwise the address recorded on first load is used.
        if (Request.QueryString["from"] != null)
        {
            Response.Redirect("../Course/ApplyCourseManagement.aspx?pageIndex=" + Request.QueryString["pageIndex"]);
        }
        else
        {
            Response.Redirect(this.ViewState["BackUrl"].ToString());
        }
    }
    #endregion

    protected void btnLock_Click(object sender, EventArgs e)
    {
        // WrongId is set by btnEnd_Click. An empty value means no wrong answers were recorded, so
        // there is nothing to review.
        if (this.ViewState["WrongId"].ToString() == "")
        {
            Js.InfoArtMsg(this, "您没有做错试题！", "succeed");
            return;
        }
        // The wrong-question list is passed through Session, since the redirect only carries a
        // fixed ID in the query string.
        this.Session["WrongID"] = this.ViewState["WrongId"].ToString();
        Response.Redirect("ShowWrongQuestion.aspx?ID=0");
    }
    /// <summary>
    /// Draws a ten-segment text progress bar for one answered questions out of two total. Example:
    /// 7 of 25 gives 0.28, so i = 2: two blue and eight grey segments and "20%". Results are
    /// rounded down in steps of 10 percent.
    /// </summary>
    public string GetStudyProgress(string one, string two)//第一个参数为答题个数，第二个参数为总题目个数
    {
        string reStr = "";
        // Zero answered skips the division and shows a fully grey bar at 0%.
        if (one == "0")
        {
            reStr = "<font color='gray'><b>||||||||||||||||||||</b></font> <font>0%</font>";
        }
        else
        {
            if (two == "")
            {
                two = "0";
            }
            // An empty total becomes "0". Dividing a nonzero double by 0 gives Infinity, which is
            // above 1 and so shows the full bar at 100%. A ratio of exactly 1 gives i = 10 and
            // also reads 100%.
            double dou = double.Parse(one) / double.Parse(two);
            if (dou > 1)
            {
                reStr = "<font color='#0066A1'><b>||||||||||||||||||||</b>100%</font>";
            }
            else
            {
                int i = (int)(dou * 10);
                for (int j = 0; j < i; j++)
                {
                    reStr += "<font color='#0066A1'><b>||</b></font>";
                }
                for (int j = 0; j < 10 - i; j++)
                {
                    reStr += "<font color='gray'><b>||</b></font>";
                }
                reStr += (i * 10).ToString() + "%";
            }
        }
        return "考试完成进度:<br/>" + reStr;
    }
}

/*
 * Runs a timed online exam for the signed-in user across a series of postbacks. On first load it
 * refuses users who already passed, checks that the question bank holds enough questions for each
 * type and difficulty, and puts the exam settings into ViewState. Starting the exam records an
 * attempt, picks the question IDs, stores each question's correct answer and type code, and shows
 * the first question. Previous, next and numbered-button navigation all save the current answer,
 * render the target question through ControlType, and refill any earlier answer with
 * VisibleAnswer. Ending the exam scores the saved answers against the stored ones and writes the
 * mark and pass flag.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using LMS.BSL;
using LMS.Model;
using LMS.BFL;

public partial class OnLineExam : LMS.PageBase
{
    #region 私有属性

    /// <summary>
    /// Helper whose IsTagStringInTagString is called by ShowFinishBtn to decide which numbered
    /// buttons count as answered.
    /// </summary>
    private SMART.Web.Tool.str mystr = new SMART.Web.Tool.str();
    #endregion

    #region 私有方法

    /// <summary>
    /// 获取考试答案
    /// </summary>
    /// <returns></returns>
    private string GetQuestionAnswer()
    {
        // Builds the answer string from whatever controls the current question uses, chosen by
        // ViewState["ExamType"]. Navigation and end handlers store this exact string, and
        // btnEnd_Click compares it with the stored correct answer. An empty result means nothing
        // was entered, and ShowFinishBtn does not count it as answered.
        string strAnswer = "";
        if (ViewState["ExamType"].ToString() == "4")
        {
            // Essay answers (type 4) are stored as the trimmed text of the single answer box.
            strAnswer += txtAnswer.Text.ToString().Trim();
        }
        else if (ViewState["ExamType"].ToString() == "5")
        {

            // Cloze answers (type 5) always read all eight boxes, whether or not ControlCloze
            // showed them. Hidden boxes still add their text, which the navigation handlers clear
            // before each cloze question. With boxes "x" and "y" filled and six empty, the raw
            // string is "x|ALLAN|y|ALLAN|" followed by six more "|ALLAN|" entries.
            for (int i = 1; i <= 8; i++)
            {
                TextBox txt = new TextBox();
                txt = (TextBox)PanelCloze.FindControl("txtCloze" + i.ToString());
                strAnswer = strAnswer + txt.Text + "|ALLAN|";
            }
            // Removes the separator that follows the eighth box, so that VisibleAnswer's split
            // lines up piece i with box i.
            strAnswer = Common.TrimEnd(strAnswer, "|ALLAN|");
        }
        else if (rbtnRight.Checked)
        {
            // True/false answers are encoded as "A" for the right radio button and "B" for the
            // wrong one. These buttons are tested before the option controls, so they take
            // priority when checked.
            strAnswer += "A";
        }
        else if (rbtnWrong.Checked)
        {
            strAnswer += "B";
        }
        else
        {
            // Option letters are appended in fixed A to H order, and each letter comes from its
            // checkbox (multiple choice) or its radio button (single choice). Choosing C then A in
            // a multiple-choice question still yields "AC". This ordering is what lets
            // btnEnd_Click compare answers as plain strings.
            if (chkAnswerA.Checked)
            {
                strAnswer += "A";
            }
            else if (rbtnA.Checked)
            {
                strAnswer += "A";
            }
            if (chkAnswerB.Checked)
            {
                strAnswer += "B";
            }
            else if (rbtnB.Checked)
            {
                strAnswer += "B";
            }
            if (chkAnswerC.Checked)
            {
                strAnswer += "C";
            }
            else if (rbtnC.Checked)
            {
                strAnswer += "C";
            }
            if (chkAnswerD.Checked)
            {
                strAnswer += "D";
            }
            else if (rbtnD.Checked)
            {
                strAnswer += "D";
            }
            if (chkAnswerE.Checked)
            {
                strAnswer += "E";
            }
            else if (rbtnE.Checked)
            {
                strAnswer += "E";
            }
            if (chkAnswerF.Checked)
            {
                strAnswer += "F";
            }
            else if (rbtnF.Checked)
            {
                strAnswer += "F";
            }
            if (chkAnswerG.Checked)
            {
                strAnswer += "G";
            }
            else if (rbtnG.Checked)
            {
                strAnswer += "G";
            }
            if (chkAnswerH.Checked)
            {
                strAnswer += "H";
            }
            else if (rbtnH.Checked)
            {
                strAnswer += "H";
            }
        }
        return strAnswer;
    }

    /// <summary>
    /// 显示已经做完的考试答案
    /// </summary>
    /// <param name="answer"></param>
    /// <param name="Type"></param>
    private void VisibleAnswer(string answer, string Type)
    {
        // A null answer means this slot was never saved, and the controls are then left as the
        // caller reset them. Each branch mirrors an encoding used by GetQuestionAnswer.
        if (answer != null)
        {
            if (Type == "4")
            {
                txtAnswer.Text = answer;
            }
            else if (Type == "5")
            {
                // Splits on the same separator GetQuestionAnswer uses, and puts piece i-1 into
                // txtCloze{i}. For example, "x|ALLAN|y" fills txtCloze1 with "x" and txtCloze2
                // with "y". The number of pieces decides how many boxes are written.
                string[] container = answer.Split(new string[] { "|ALLAN|" }, StringSplitOptions.None);
                for (int i = 1; i <= container.Length; i++)
                {
                    TextBox tb = new TextBox();
                    tb = (TextBox)PanelCloze.FindControl("txtCloze" + i.ToString());
                    tb.Text = container[i - 1].ToString();
                }
            }
            else if (Type == "3")
            {
                // Only exactly "A" or "B" restores a true/false choice. An empty string leaves
                // both buttons unchecked.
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
                // Walks the answer one character at a time. Type "2" (multiple choice) ticks
                // checkboxes, and every other type ticks radio buttons. For example, "BD" with
                // type 2 checks chkAnswerB and chkAnswerD. Characters outside A to H match no
                // branch and are ignored.
                string[] container = new string[answer.Length];
                for (int i = 0; i < answer.Length; i++)
                {
                    container[i] = answer.Substring(i, 1);
                    if (container[i] == "A")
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
                    if (container[i] == "B")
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
                    if (container[i] == "C")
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
                    if (container[i] == "D")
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
                    if (container[i] == "E")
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
                    if (container[i] == "F")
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
                    if (container[i] == "G")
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
                    if (container[i] == "H")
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
    /// 使控件可见或者不可见
    /// </summary>
    /// <param name="flag"></param>
    private void ControlVisable(bool flag)
    {
        // With false, this clears every option checkbox, option radio button and true/false radio
        // button, then hides options C to H with their labels, images and media players. The
        // navigation handlers call it after a successful save, so the next question starts blank
        // and ControlType shows only what that question needs. It does not change the visibility
        // of the A and B checkboxes or of lblAnswerA and lblAnswerB; ShowManage and HideQuestion
        // handle those.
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
    /// 设置是否显示正确选项
    /// </summary>
    /// <param name="flag"></param>
    private void ControlVisable1(bool flag)
    {
        // Toggles only the text labels of options A to H. Image and media questions pass false so
        // that only the picture or player stands for each option.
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
    /// 显示试题的方法
    /// </summary>
    /// <param name="ds"></param>
    private void ShowQuestion(DataSet ds)
    {
        // Expects one row per option, with row 0 also carrying Question and OptionType. Row 1 is
        // read without a check, so a question needs at least two option rows. OptionType 1 fills
        // text labels, 2 fills image URLs, and 3 fills media paths from each row's Content.
        string flag = ViewState["QuestnNum"].ToString();
        // The row count decides how many options past B are shown. For example, count 5 reveals C,
        // D and E, while F to H stay as ControlVisable left them. Rows past the eighth are never
        // read.
        int count = ds.Tables[0].Rows.Count;
        if (Convert.ToInt32((ds.Tables[0].Rows[0]["OptionType"])) == 1)
        {
            lblAnswerA.Visible = true;
            lblAnswerB.Visible = true;
            lblTitle.Text = ds.Tables[0].Rows[0]["Question"].ToString();
            lblAnswerA.Text = ds.Tables[0].Rows[0]["Content"].ToString();
            lblAnswerB.Text = ds.Tables[0].Rows[1]["Content"].ToString();
            if (count >= 3)
            {
                lblC.Visible = true;
                lblAnswerC.Visible = true;
                lblAnswerC.Text = ds.Tables[0].Rows[2]["Content"].ToString();
                // The checkbox is shown for every option here. For single-choice questions,
                // ControlType then calls ControlAnswer to swap these checkboxes for radio buttons.
                chkAnswerC.Visible = true;
            }
            if (count >= 4)
            {
                lblD.Visible = true;
                lblAnswerD.Visible = true;
                lblAnswerD.Text = ds.Tables[0].Rows[3]["Content"].ToString();
                chkAnswerD.Visible = true;
            }
            if (count >= 5)
            {
                lblE.Visible = true;
                lblAnswerE.Visible = true;
                lblAnswerE.Text = ds.Tables[0].Rows[4]["Content"].ToString();
                chkAnswerE.Visible = true;
            }
            if (count >= 6)
            {
                lblF.Visible = true;
                lblAnswerF.Visible = true;
                lblAnswerF.Text = ds.Tables[0].Rows[5]["Content"].ToString();
                chkAnswerF.Visible = true;
            }
            if (count >= 7)
            {
                lblG.Visible = true;
                lblAnswerG.Visible = true;
                lblAnswerG.Text = ds.Tables[0].Rows[6]["Content"].ToString();
                chkAnswerG.Visible = true;
            }
            // Option H is shown only when there are exactly eight rows.
            if (count == 8)
            {
                lblH.Visible = true;
                lblAnswerH.Visible = true;
                lblAnswerH.Text = ds.Tables[0].Rows[7]["Content"].ToString();
                chkAnswerH.Visible = true;
            }
        }
        // Image options hide the text labels first, then set each image's ImageUrl straight from
        // the row's Content.
        if (Convert.ToInt32((ds.Tables[0].Rows[0]["OptionType"])) == 2)
        {
            ControlVisable1(false);
            lblTitle.Text = ds.Tables[0].Rows[0]["Question"].ToString();
            imgA.Visible = true;
            imgB.Visible = true;
            imgA.ImageUrl = ds.Tables[0].Rows[0]["Content"].ToString();
            imgB.ImageUrl = ds.Tables[0].Rows[1]["Content"].ToString();
            if (count >= 3)
            {
                lblC.Visible = true;
                imgC.Visible = true;
                imgC.ImageUrl = ds.Tables[0].Rows[2]["Content"].ToString();
                chkAnswerC.Visible = true;
            }
            if (count >= 4)
            {
                lblD.Visible = true;
                imgD.Visible = true;
                imgD.ImageUrl = ds.Tables[0].Rows[3]["Content"].ToString();
                chkAnswerD.Visible = true;
            }
            if (count >= 5)
            {
                lblE.Visible = true;
                imgE.Visible = true;
                imgE.ImageUrl = ds.Tables[0].Rows[4]["Content"].ToString();
                chkAnswerE.Visible = true;
            }
            if (count >= 6)
            {
                lblF.Visible = true;
                imgF.Visible = true;
                imgF.ImageUrl = ds.Tables[0].Rows[5]["Content"].ToString();
                chkAnswerF.Visible = true;
            }
            if (count >= 7)
            {
                lblG.Visible = true;
                imgG.Visible = true;
                imgG.ImageUrl = ds.Tables[0].Rows[6]["Content"].ToString();
                chkAnswerG.Visible = true;
            }
            if (count == 8)
            {
                lblH.Visible = true;
                imgH.Visible = true;
                imgH.ImageUrl = ds.Tables[0].Rows[7]["Content"].ToString();
                chkAnswerH.Visible = true;
            }
        }
        // Media options hand each row's Content to a player's MovePath, and hide the text labels
        // as the image branch does.
        if (Convert.ToInt32((ds.Tables[0].Rows[0]["OptionType"])) == 3)
        {
            ControlVisable1(false);
            lblTitle.Text = ds.Tables[0].Rows[0]["Question"].ToString();
            WinMediaPlayerA.Visible = true;
            WinMediaPlayerB.Visible = true;
            WinMediaPlayerA.MovePath = ds.Tables[0].Rows[0]["Content"].ToString();
            WinMediaPlayerB.MovePath = ds.Tables[0].Rows[1]["Content"].ToString();
            if (count >= 3)
            {
                lblC.Visible = true;
                WinMediaPlayerC.Visible = true;
                WinMediaPlayerC.MovePath = ds.Tables[0].Rows[2]["Content"].ToString();
                chkAnswerC.Visible = true;
            }
            if (count >= 4)
            {
                lblD.Visible = true;
                WinMediaPlayerD.Visible = true;
                WinMediaPlayerD.MovePath = ds.Tables[0].Rows[3]["Content"].ToString();
                chkAnswerD.Visible = true;
            }
            if (count >= 5)
            {
                lblE.Visible = true;
                WinMediaPlayerE.Visible = true;
                WinMediaPlayerE.MovePath = ds.Tables[0].Rows[4]["Content"].ToString();
                chkAnswerE.Visible = true;
            }
            if (count >= 6)
            {
                lblF.Visible = true;
                WinMediaPlayerF.Visible = true;
                WinMediaPlayerF.MovePath = ds.Tables[0].Rows[5]["Content"].ToString();
                chkAnswerF.Visible = true;
            }
            if (count >= 7)
            {
                lblG.Visible = true;
                WinMediaPlayerG.Visible = true;
                WinMediaPlayerG.MovePath = ds.Tables[0].Rows[6]["Content"].ToString();
                chkAnswerG.Visible = true;
            }
            if (count == 8)
            {
                lblH.Visible = true;
                WinMediaPlayerH.Visible = true;
                WinMediaPlayerH.MovePath = ds.Tables[0].Rows[7]["Content"].ToString();
                chkAnswerH.Visible = true;
            }
        }
    }


    /// <summary>
    /// 是否显示答案的选择按钮
    /// </summary>
    /// <param name="flag"></param>
    /// <param name="intNum"></param>
    private void ControlAnswer(bool flag, int intNum)
    {
        // With true, this shows radio buttons and hides checkboxes for the first intNum options;
        // false does the reverse. A and B are always switched. For example, ControlAnswer(true, 3)
        // leaves rbtnA to rbtnC visible and chkAnswerA to chkAnswerC hidden. Navigation calls it
        // with (false, 8) to put every slot back to checkbox mode before rendering.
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
    /// 隐藏或显示文本框
    /// </summary>
    /// <param name="flag"></param>
    /// <param name="intNum"></param>
    private void ControlCloze(bool flag, int intNum)
    {
        // Shows or hides the first intNum blank boxes and their labels, and box 1 is always
        // switched. Calling it with 0 therefore still shows one box, and values above 8 behave
        // like 8.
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
    /// 关着显示
    /// </summary>
    /// <param name="flag"></param>
    private void ShowManage(bool flag)
    {
        // Switches between the option layout (A and B rows visible) and the true/false layout
        // (right and wrong radio buttons visible). Navigation passes true to reset to options, and
        // ControlType passes false for types 3, 4 and 5.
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
    /// 判断考试类型
    /// </summary>
    /// <param name="ds"></param>
    private void ControlType(DataSet ds)
    {
        // Dispatches on the Type column of row 0: 1 single choice, 2 multiple choice, 3
        // true/false, 4 essay, 5 cloze. These are the same codes ExamMessage is asked for in
        // btnStart_Click. Any other value sets no type label and leaves the layout as the caller
        // reset it.
        string Type = ds.Tables[0].Rows[0]["Type"].ToString();
        if (Type == "1")
        {
            lblType.Text = "考试题型：单选题。";
            // Single choice renders like multiple choice, then swaps the visible checkboxes for
            // radio buttons, using the row count as the number of options.
            ShowQuestion(ds);
            ControlAnswer(true, ds.Tables[0].Rows.Count);
        }
        else if (Type == "2")
        {
            lblType.Text = "考试题型：多选题。";
            ShowQuestion(ds);
        }
        else if (Type == "3")
        {
            // True/false questions show only the stem. If row 0 carries an image or media file, it
            // is shown in slot A as part of the stem.
            lblType.Text = "考试题型：判断题。";
            ShowManage(false);
            lblTitle.Text = ds.Tables[0].Rows[0]["Question"].ToString();
            if (Convert.ToInt32(ds.Tables[0].Rows[0]["OptionType"]) == 3)
            {
                WinMediaPlayerA.Visible = true;
                WinMediaPlayerA.MovePath = ds.Tables[0].Rows[0]["Content"].ToString();
            }
            if (Convert.ToInt32(ds.Tables[0].Rows[0]["OptionType"]) == 2)
            {
                imgA.Visible = true;
                imgA.ImageUrl = ds.Tables[0].Rows[0]["Content"].ToString();
            }
        }
        else if (Type == "4")
        {
            lblType.Text = "考试题型：问答题。";
            ShowManage(false);
            // ShowManage(false) made the true/false buttons visible, so essay and cloze questions
            // hide them again.
            lblRight.Visible = false;
            lblWrong.Visible = false;
            rbtnRight.Visible = false;
            rbtnWrong.Visible = false;
            lblTitle.Text = ds.Tables[0].Rows[0]["Question"].ToString();
            lblRequest.Visible = true;
            txtAnswer.Visible = true;
        }
        else if (Type == "5")
        {
            // The panel is made visible here and hidden only in btnEnd_Click. Between cloze
            // questions, ControlCloze hides the boxes inside it instead.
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

            // The number of blanks is not in this DataSet. It comes from a separate lookup by the
            // question's ThemaID.
            HandleClozeDisplay(int.Parse(ds.Tables[0].Rows[0]["ThemaID"].ToString()));
        }
    }
    private void HandleClozeDisplay(int ThemaID)
    {
        // The number of rows returned for this ThemaID decides how many blanks are visible. For
        // example, 3 rows reveal txtCloze1 to txtCloze3.
        int count = ExamQuestionBFL.Instance.GetExamQuestionAnswer(ThemaID).Tables[0].Rows.Count;
        ControlCloze(true, count);
    }
    /// <summary>
    /// 隐藏题目
    /// </summary>
    /// <param name="flag"></param>
    private void HideQuestion(bool flag)
    {
        // Toggles the A and B option rows, which are the parts of the option layout that
        // ControlVisable leaves alone. The page hides them before the exam starts, on every early
        // exit, and after the exam ends.
        lblA.Visible = flag;
        lblB.Visible = flag;
        lblAnswerA.Visible = flag;
        lblAnswerB.Visible = flag;
        chkAnswerA.Visible = flag;
        chkAnswerB.Visible = flag;
    }
    #endregion
    #region 事件



    /// <summary>
    /// Runs on every request, including postbacks.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Asks ASP.NET to encrypt ViewState. That state holds the correct answers stored by
        // btnStart_Click.
        Page.RegisterRequiresViewStateEncryption();
        // These headers stop the browser and any proxies from serving a cached copy of the exam
        // page, for example when the back button is used.
        Response.Buffer = true;
        Response.ExpiresAbsolute = DateTime.Now;
        Response.Expires = 0;
        Response.CacheControl = "no-cache";
        btnEnd.Attributes.Add("onclick", @"return confirm('您确定要结束考试吗?');");
        // Hidden box that btnStart_Click fills with the exam length in seconds for the startup
        // scripts.
        txtExamTime.Style["display"] = "none";
        if (!IsPostBack)
        {
            // Remembers where the user came from for btnReturn_Click, and falls back to this
            // page's own URL when there is no referrer.
            ViewState["BackUrl"] = Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : Request.RawUrl;
            // ExamNumber sizes the numbered buttons and the answer arrays. The blocking paths
            // below set it to 1, so later postbacks build a single button.
            ViewState["ExamNumber"] = 0;
            // A first row with IsPass 1 means this user has passed this exam. The page then shows
            // a message, disables Start, and exits before CreateBtn, so this first response builds
            // no numbered buttons.
            DataSet ds = AchievementBFL.Instance.WhetherPassExam(SysAccess.UserId, int.Parse(Request.QueryString["ExamID"]), 1);
            if (ds.Tables[0].Rows.Count > 0 && int.Parse(ds.Tables[0].Rows[0]["IsPass"].ToString()) == 1)
            {
                lblMessage.Text = "该科目考试您已通过！不能再次参加考试，请返回！";
                btnStart.Enabled = false;
                btnStart.CssClass = "invisible_btn";
                HideQuestion(false);
                ViewState["ExamNumber"] = 1;
                btnReturn.Enabled = true;
                btnReturn.CssClass = "conn_btn";
                return;
            }
            //检查题目数量是否超出要求
            LMS.Model.ExemOptionsSetting exemt = null;
            // The count table is read by fixed row position. Rows 0 to 14 hold the available count
            // for single choice, multiple choice, true/false, essay and cloze, each as easy,
            // normal and hard. Each row's first column is compared with the number the exam
            // settings require.
            DataSet result = AchievementBFL.Instance.FindExamNum(int.Parse(Request.QueryString["CourseID"]));
            exemt = ExemOptionsSettingBFL.Instance.GetExemOptionsSet(int.Parse(Request.QueryString["ExamID"]));
            // Counts how many type and difficulty pairs are short. For example, 3 easy
            // single-choice questions in the bank against 5 required adds 1. When no option
            // settings exist for the exam, the whole check is skipped.
            int key = 0;
            if (exemt != null)
            {
                //单选题
                if (int.Parse(result.Tables[0].Rows[0][0].ToString()) < int.Parse(exemt.RadioEasy.ToString()))
                {
                    key++;
                }
                if (int.Parse(result.Tables[0].Rows[1][0].ToString()) < int.Parse(exemt.RadioCommonly.ToString()))
                {
                    key++;
                }
                if (int.Parse(result.Tables[0].Rows[2][0].ToString()) < int.Parse(exemt.RadioHard.ToString()))
                {
                    key++;
                }
                //多选题
                if (int.Parse(result.Tables[0].Rows[3][0].ToString()) < int.Parse(exemt.CheckEasy.ToString()))
                {
                    key++;
                }
                if (int.Parse(result.Tables[0].Rows[4][0].ToString()) < int.Parse(exemt.CheckCommonly.ToString()))
                {
                    key++;
                }
                if (int.Parse(result.Tables[0].Rows[5][0].ToString()) < int.Parse(exemt.CheckHard.ToString()))
                {
                    key++;
                }
                //判断题
                if (int.Parse(result.Tables[0].Rows[6][0].ToString()) < int.Parse(exemt.OpinionsEasy.ToString()))
                {
                    key++;
                }
                if (int.Parse(result.Tables[0].Rows[7][0].ToString()) < int.Parse(exemt.OpinionsCommonly.ToString()))
                {
                    key++;
                }
                if (int.Parse(result.Tables[0].Rows[8][0].ToString()) < int.Parse(exemt.OpinionsHard.ToString()))
                {
                    key++;
                }
                //问答题
                if (int.Parse(result.Tables[0].Rows[9][0].ToString()) < int.Parse(exemt.AnswerEasy.ToString()))
                {
                    key++;
                }
                if (int.Parse(result.Tables[0].Rows[10][0].ToString()) < int.Parse(exemt.AnswerCommonly.ToString()))
                {
                    key++;
                }
                if (int.Parse(result.Tables[0].Rows[11][0].ToString()) < int.Parse(exemt.AnswerHard.ToString()))
                {
                    key++;
                }
                //填空题
                if (int.Parse(result.Tables[0].Rows[12][0].ToString()) < int.Parse(exemt.ClozeEasy.ToString()))
                {
                    key++;
                }
                if (int.Parse(result.Tables[0].Rows[13][0].ToString()) < int.Parse(exemt.ClozeCommonly.ToString()))
                {
                    key++;
                }
                if (int.Parse(result.Tables[0].Rows[14][0].ToString()) < int.Parse(exemt.ClozeHard.ToString()))
                {
                    key++;
                }

                // Any single shortfall blocks the exam.
                if (key > 0)
                {
                    btnStart.Enabled = false;
                    btnStart.CssClass = "invisible_btn";
                    HideQuestion(false);
                    ViewState["ExamNumber"] = 1;
                    btnReturn.Enabled = true;
                    btnReturn.CssClass = "conn_btn";
                    Js.InfoArtMsg(this, "题库中该科目题目数量不足，无法进行考试！");
                    return;
                }
            }
            // Loads the exam's settings row. It holds the pass mark, duration in minutes, retry
            // rules, per-type and per-difficulty counts, SetType, ShowAnswer and Name, and the
            // later handlers read these fields from ViewState["ds"].
            DataSet Examds = ExemOptionsSettingBFL.Instance.GetExemDS(int.Parse(Request.QueryString["ExamID"]));
            if (Examds.Tables[0].Rows.Count > 0)
            {

                lblExamInfo.Text = "及格分数：" + Examds.Tables[0].Rows[0]["PassMark"].ToString() +
                    "  考试时长：" + Examds.Tables[0].Rows[0]["examtime"].ToString() + "分钟";
                lblPassMark.Text = Examds.Tables[0].Rows[0]["PassMark"].ToString();
                lblExamCount.Text = Examds.Tables[0].Rows[0]["ReExam"].ToString();
                lblExamTime.Text = Examds.Tables[0].Rows[0]["examtime"].ToString();
                // IsCanRetry "2" means no retries, and the retry count shown becomes 0. Any other
                // value shows the ReExam count.
                if (Examds.Tables[0].Rows[0]["IsCanRetry"].ToString() == "2")
                {
                    lblExamInfo.Text += "  该考试不允许重考";
                    lblExamCount.Text = "0";
                }
                else
                {
                    lblExamInfo.Text += "  该考试允许重考" + Examds.Tables[0].Rows[0]["ReExam"].ToString() + "次";
                    lblExamCount.Text = Examds.Tables[0].Rows[0]["ReExam"].ToString();
                }
                ViewState["ds"] = Examds;
                ViewState["PassMark"] = Examds.Tables[0].Rows[0]["PassMark"].ToString();
                ViewState["ReExam"] = Examds.Tables[0].Rows[0]["ReExam"].ToString();
                // The total number of questions is the sum of the five per-type counts. For
                // example, 10+5+5+0+0 gives 20, which sizes every answer array and creates 20
                // numbered buttons.
                int ExamCount = int.Parse(Examds.Tables[0].Rows[0]["RadioButtons"].ToString()) +
                    int.Parse(Examds.Tables[0].Rows[0]["CheckBoxs"].ToString()) +
                    int.Parse(Examds.Tables[0].Rows[0]["Opinions"].ToString()) +
                    int.Parse(Examds.Tables[0].Rows[0]["Answer"].ToString()) +
                    int.Parse(Examds.Tables[0].Rows[0]["Cloze"].ToString());
                ViewState["ExamNumber"] = ExamCount;
                lblExamName.Text = Common.CutString(Examds.Tables[0].Rows[0]["Name"].ToString(), 50);
                string ss = "<img src='../Images/lightbulb.gif' />该次考试共<font class='red_font'>" + ExamCount.ToString() +
                    "</font>道题，其中单选题<font class='red_font'>" + Examds.Tables[0].Rows[0]["RadioButtons"].ToString() +
                    "</font>题，多选题<font class='red_font'>" + Examds.Tables[0].Rows[0]["CheckBoxs"].ToString() +
                    "</font>题，判断题<font class='red_font'>" + Examds.Tables[0].Rows[0]["Opinions"].ToString() +
                    "</font>题，问答题<font class='red_font'>" + Examds.Tables[0].Rows[0]["Answer"].ToString() +
                    "</font>题，填空题<font class='red_font'>" + Examds.Tables[0].Rows[0]["Cloze"].ToString() + "</font>题";
                ViewState["cusreName"] = Examds.Tables[0].Rows[0]["Name"].ToString();
                // Remembered so that the percentage score in btnEnd_Click can note when essay
                // questions were part of the exam.
                if (int.Parse(Examds.Tables[0].Rows[0]["Answer"].ToString()) > 0)
                {
                    ViewState["haveAnswer"] = "1";
                }
                lblMessage.Text = ss;
            }
            else
            {
                btnStart.Enabled = false;
                btnStart.CssClass = "invisible_btn";
                Js.InfoArtMsg(this, "没有本科考试信息！管理员没有设置本科考试信息！");
                HideQuestion(false);
                ViewState["ExamNumber"] = 1;
                btnReturn.Enabled = true;
                btnReturn.CssClass = "conn_btn";
                return;
            }
            HideQuestion(false);
        }
        ViewState["Flag"] = "";
        // Dynamic buttons must be rebuilt on every request, before postback events run, or
        // btn_Click would not fire. ExamNumber is available here because ViewState is loaded
        // before Page_Load.
        CreateBtn((int)ViewState["ExamNumber"]);
    }


    protected void btnStart_Click(object sender, EventArgs e)
    {
        // Starts an attempt. It checks or records the attempt row, picks the questions, stores the
        // correct answers and types in ViewState, and renders question 1.
        DataSet ds = (DataSet)ViewState["ds"];
        // The duration is stored in minutes and converted to seconds. For example, 45 becomes
        // 2700.
        int time = int.Parse(ds.Tables[0].Rows[0]["Examtime"].ToString()) * 60;
        txtExamTime.Text = time.ToString();
        //考试开始后
        PanelContent.Visible = true;
        PanelMessage.Visible = true;
        lblMessage.Visible = false;

        //显示各个考试类型
        int[] RadioEasy = new int[int.Parse(ds.Tables[0].Rows[0]["RadioEasy"].ToString())];
        int[] RadioCommonly = new int[int.Parse(ds.Tables[0].Rows[0]["RadioCommonly"].ToString())];
        int[] RadioHard = new int[int.Parse(ds.Tables[0].Rows[0]["RadioHard"].ToString())];

        int[] CheckEasy = new int[int.Parse(ds.Tables[0].Rows[0]["CheckEasy"].ToString())];
        int[] CheckCommonly = new int[int.Parse(ds.Tables[0].Rows[0]["CheckCommonly"].ToString())];
        int[] CheckHard = new int[int.Parse(ds.Tables[0].Rows[0]["CheckHard"].ToString())];

        int[] OpinionsEasy = new int[int.Parse(ds.Tables[0].Rows[0]["OpinionsEasy"].ToString())];
        int[] OpinionsCommonly = new int[int.Parse(ds.Tables[0].Rows[0]["OpinionsCommonly"].ToString())];
        int[] OpinionsHard = new int[int.Parse(ds.Tables[0].Rows[0]["OpinionsHard"].ToString())];

        int[] AnswerEasy = new int[int.Parse(ds.Tables[0].Rows[0]["AnswerEasy"].ToString())];
        int[] AnswerCommonly = new int[int.Parse(ds.Tables[0].Rows[0]["AnswerCommonly"].ToString())];
        int[] AnswerHard = new int[int.Parse(ds.Tables[0].Rows[0]["AnswerHard"].ToString())];

        int[] ClozeEasy = new int[int.Parse(ds.Tables[0].Rows[0]["ClozeEasy"].ToString())];
        int[] ClozeCommonly = new int[int.Parse(ds.Tables[0].Rows[0]["ClozeCommonly"].ToString())];
        int[] ClozeHard = new int[int.Parse(ds.Tables[0].Rows[0]["ClozeHard"].ToString())];

        // All four arrays share the ExamNumber length, and position i refers to the same question
        // in each. Mark holds the question's type code, not a score.
        int[] ExamQuestion = new int[(int)ViewState["ExamNumber"]];
        string[] Answer = new string[(int)ViewState["ExamNumber"]];
        string[] StudentAnswer = new string[(int)ViewState["ExamNumber"]];
        int[] Mark = new int[(int)ViewState["ExamNumber"]];

        // Stored before any answers exist. Every slot starts null, so ShowFinishBtn shows no
        // button as answered.
        ViewState["StudentAnswer"] = StudentAnswer;
        // boundary is the index of the first question shown (0), and Bordernumber is its
        // StudentAnswer slot. They seed ViewState Number1 and Number2.
        int boundary = 0;
        int Bordernumber = 0;
        // Holds the attempt record's ID once it is found or created. Later handlers read it from
        // ViewState["ExamID"], not from the query string.
        int Id = -1;
        LMS.Model.UserExamMark userExam = new LMS.Model.UserExamMark();

        if (Request.QueryString["CourseID"] == null)
        {
            return;
        }
        int CourseId = int.Parse(Request.QueryString["CourseID"]);

        userExam.UserID = SysAccess.UserId;
        userExam.ExamID = int.Parse(Request.QueryString["ExamID"]);

        // A new or reopened attempt starts with mark -1, which the one-attempt branch below treats
        // as not yet scored, and with IsPass 2, the same not-passed code that btnEnd_Click writes.
        userExam.ExamMark = -1;
        userExam.ExamTime = DateTime.Now;
        userExam.IsPass = 2;
        userExam.LastWriteTime = DateTime.Now;
        userExam.Type = 1;
        HideQuestion(true);
        // Looks up this user's earlier attempt record for this exam.
        DataSet ds2 = AchievementBFL.Instance.FindExamMsg(userExam.UserID, userExam.ExamID, 1);
        if (ds2.Tables[0].Rows.Count > 0)
        {
            userExam.state = int.Parse(ds2.Tables[0].Rows[0]["state"].ToString());
            userExam.ReExamTime = int.Parse(ds2.Tables[0].Rows[0]["ReExamTime"].ToString());
            userExam.IsCurrentFinish = int.Parse(ds2.Tables[0].Rows[0]["IsCurrentFinish"].ToString());
            // With retries allowed, the stored retry counter is compared with the limit. For
            // example, with a limit of 2, a counter of 2 blocks the user, and a counter of 1 is
            // raised to 2 and the record reused.
            if (int.Parse(ds.Tables[0].Rows[0]["IsCanRetry"].ToString()) == 1)
            {
                if (int.Parse(ds2.Tables[0].Rows[0]["ReExamTime"].ToString()) >= int.Parse(ViewState["ReExam"].ToString()))
                {
                    Js.InfoArtMsg(this, "该考试允许重复考试的次数是" + ViewState["ReExam"].ToString() + "次！您已经考过试了！");
                    PanelMessage.Visible = false;
                    PanelContent.Visible = false;
                    HideQuestion(false);
                    btnStart.Enabled = false;
                    btnStart.CssClass = "invisible_btn";
                    return;
                }
                Id = Convert.ToInt32(ds2.Tables[0].Rows[0]["ID"]);
                userExam.ID = Id;
                userExam.ReExamTime = int.Parse(ds2.Tables[0].Rows[0]["ReExamTime"].ToString()) + 1;
                AchievementBFL.Instance.UpdateAchievement(userExam);

            }
            else if (int.Parse(ds2.Tables[0].Rows[0]["ExamMark"].ToString()) == -1)
            {
                Id = Convert.ToInt32(ds2.Tables[0].Rows[0]["ID"]);
                userExam.ID = Id;
                AchievementBFL.Instance.UpdateAchievement(userExam);
            }
            else
            {
                PanelContent.Visible = false;
                PanelMessage.Visible = false;
                lblMessage.Visible = true;
                PanelText.Visible = false;
                btnReturn.Enabled = true;
                btnReturn.CssClass = "conn_btn";
                btnStart.Enabled = false;
                btnStart.CssClass = "invisible_btn";
                Js.InfoArtMsg(this, " 本科考试只允许考一次，您已参加过考试！");
                return;
            }
        }
        else
        {
            // With no earlier record, a new one is added and its ID kept. A non-positive ID only
            // triggers a message.
            Id = AchievementBFL.Instance.AddAchievement(userExam);
            if (Id <= 0)
            {
                Js.InfoArtMsg(this, "插入考生信息失败，请重新开始");
            }
        }

        LMS.Model.UserAnswer userAnswer = new LMS.Model.UserAnswer();
        //添加Answer表中的该考试内容  userID.... themaId....answer qaType isalsways
        userAnswer.ExamNameID = int.Parse(Request.QueryString["ExamID"]);
        userAnswer.UserID = SysAccess.UserId;
        userAnswer.LastWriteTime = DateTime.Now;
        userAnswer.Type = 1;
        // Runs before the InsertAnswer loop below, so whatever it removes happens before the new
        // answer rows for this attempt are written.
        AchievementBFL.Instance.DeleteAchievement(userAnswer);//删除上次考试的数据童
        // SetType "2" uses one shared question list set for the exam, copied into ExamQuestion in
        // row order. The filter is built from the parsed integer ExamID. With no rows, the exam
        // cannot start.
        if (ds.Tables[0].Rows[0]["SetType"].ToString() == "2")
        {

            DataSet _ds = AchievementBFL.Instance.GetSameQuestionDataSet("Type=1 and ExamNameID=" + int.Parse(Request.QueryString["ExamID"]));
            if (_ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < _ds.Tables[0].Rows.Count; i++)
                {
                    ExamQuestion[i] = int.Parse(_ds.Tables[0].Rows[i]["ThemaID"].ToString());
                }
            }
            else
            {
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
            // Otherwise questions are drawn per type and difficulty and appended in order. The
            // ExamMessage arguments are course, count, type code (1 to 5) and difficulty (1 easy,
            // 2 normal, 3 hard). Each offset variable marks the next free slot in ExamQuestion.
            // For example, 2 easy and 3 normal single-choice questions fill slots 0-1, then 2-4.
            // If the returned IDs exceed ExamNumber, the out-of-range write is caught below.
            try
            {
                int n;
                n = 0;
                if (int.Parse(ds.Tables[0].Rows[0]["RadioEasy"].ToString()) > 0)
                {
                    RadioEasy = AchievementBFL.Instance.ExamMessage(CourseId, int.Parse(ds.Tables[0].Rows[0]["RadioEasy"].ToString()), 1, 1);
                    for (int i = 0; i < RadioEasy.Length; i++)
                    {
                        ExamQuestion[i] = RadioEasy[i];
                    }
                    n = RadioEasy.Length;
                }
                // atuo starts at the end of the easy single-choice block. The pattern repeats for
                // each later block, with each new variable starting where the previous block
                // ended.
                int atuo = n;
                int RadioCommor = 0;
                if (int.Parse(ds.Tables[0].Rows[0]["RadioCommonly"].ToString()) > 0)
                {
                    RadioCommonly = AchievementBFL.Instance.ExamMessage(CourseId, int.Parse(ds.Tables[0].Rows[0]["RadioCommonly"].ToString()), 1, 2);
                    atuo = n;
                    RadioCommor = RadioCommonly.Length;
                    for (int i = atuo; i < atuo + RadioCommor; i++)
                    {
                        ExamQuestion[i] = RadioCommonly[i - atuo];
                    }
                    atuo = atuo + RadioCommor;
                }
                int num = atuo;
                int RadioHa = 0;
                if (int.Parse(ds.Tables[0].Rows[0]["RadioHard"].ToString()) > 0)
                {
                    RadioHard = AchievementBFL.Instance.ExamMessage(CourseId, int.Parse(ds.Tables[0].Rows[0]["RadioHard"].ToString()), 1, 3);
                    RadioHa = RadioHard.Length;
                    for (int i = num; i < num + RadioHa; i++)
                    {
                        ExamQuestion[i] = RadioHard[i - num];
                    }
                    num = num + RadioHa;
                }
                int delta = num;
                int CheckEa = 0;
                if (int.Parse(ds.Tables[0].Rows[0]["CheckEasy"].ToString()) > 0)
                {
                    CheckEasy = AchievementBFL.Instance.ExamMessage(CourseId, int.Parse(ds.Tables[0].Rows[0]["CheckEasy"].ToString()), 2, 1);
                    CheckEa = CheckEasy.Length;
                    for (int i = delta; i < delta + CheckEa; i++)
                    {
                        ExamQuestion[i] = CheckEasy[i - delta];
                    }
                    delta = delta + CheckEa;
                }
                int theta = delta;
                int CheckCo = 0;
                if (int.Parse(ds.Tables[0].Rows[0]["CheckCommonly"].ToString()) > 0)
                {
                    CheckCommonly = AchievementBFL.Instance.ExamMessage(CourseId, int.Parse(ds.Tables[0].Rows[0]["CheckCommonly"].ToString()), 2, 2);
                    CheckCo = CheckCommonly.Length;
                    for (int i = theta; i < theta + CheckCo; i++)
                    {
                        ExamQuestion[i] = CheckCommonly[i - theta];
                    }
                    theta = theta + CheckCo;
                }
                int beta = theta;
                int CheckHa = 0;
                if (int.Parse(ds.Tables[0].Rows[0]["CheckHard"].ToString()) > 0)
                {
                    CheckHard = AchievementBFL.Instance.ExamMessage(CourseId, int.Parse(ds.Tables[0].Rows[0]["CheckHard"].ToString()), 2, 3);
                    CheckHa = CheckHard.Length;
                    for (int i = beta; i < beta + CheckHa; i++)
                    {
                        ExamQuestion[i] = CheckHard[i - beta];
                    }
                    beta = beta + CheckHa;
                }
                int sigma = beta;
                int OpinionsEa = 0;
                if (int.Parse(ds.Tables[0].Rows[0]["OpinionsEasy"].ToString()) > 0)
                {

                    OpinionsEasy = AchievementBFL.Instance.ExamMessage(CourseId, int.Parse(ds.Tables[0].Rows[0]["OpinionsEasy"].ToString()), 3, 1);
                    OpinionsEa = OpinionsEasy.Length;
                    for (int i = sigma; i < sigma + OpinionsEa; i++)
                    {
                        ExamQuestion[i] = OpinionsEasy[i - sigma];
                    }
                    sigma = sigma + OpinionsEa;
                }
                int lamda = sigma;
                int OpinionsCo = 0;
                if (int.Parse(ds.Tables[0].Rows[0]["OpinionsCommonly"].ToString()) > 0)
                {
                    OpinionsCommonly = AchievementBFL.Instance.ExamMessage(CourseId, int.Parse(ds.Tables[0].Rows[0]["OpinionsCommonly"].ToString()), 3, 2);
                    OpinionsCo = OpinionsCommonly.Length;
                    for (int i = lamda; i < lamda + OpinionsCo; i++)
                    {
                        ExamQuestion[i] = OpinionsCommonly[i - lamda];
                    }
                    lamda = lamda + OpinionsCo;
                }
                int kappa = lamda;
                int OpinionsHa = 0;
                if (int.Parse(ds.Tables[0].Rows[0]["OpinionsHard"].ToString()) > 0)
                {
                    OpinionsHard = AchievementBFL.Instance.ExamMessage(CourseId, int.Parse(ds.Tables[0].Rows[0]["OpinionsHard"].ToString()), 3, 3);
                    OpinionsHa = OpinionsHard.Length;
                    for (int i = kappa; i < kappa + OpinionsHa; i++)
                    {
                        ExamQuestion[i] = OpinionsHard[i - kappa];
                    }
                    kappa = kappa + OpinionsHa;
                }
                int epsilon = kappa;
                int AnswerEa = 0;
                if (int.Parse(ds.Tables[0].Rows[0]["AnswerEasy"].ToString()) > 0)
                {

                    AnswerEasy = AchievementBFL.Instance.ExamMessage(CourseId, int.Parse(ds.Tables[0].Rows[0]["AnswerEasy"].ToString()), 4, 1);
                    AnswerEa = AnswerEasy.Length;
                    for (int i = epsilon; i < epsilon + AnswerEa; i++)
                    {
                        ExamQuestion[i] = AnswerEasy[i - epsilon];
                    }
                    epsilon = epsilon + AnswerEa;
                }
                int mu = epsilon;
                int AnswerCo = 0;
                if (int.Parse(ds.Tables[0].Rows[0]["AnswerCommonly"].ToString()) > 0)
                {
                    AnswerCommonly = AchievementBFL.Instance.ExamMessage(CourseId, int.Parse(ds.Tables[0].Rows[0]["AnswerCommonly"].ToString()), 4, 2);
                    AnswerCo = AnswerCommonly.Length;
                    for (int i = mu; i < mu + AnswerCo; i++)
                    {
                        ExamQuestion[i] = AnswerCommonly[i - mu];
                    }
                    mu = mu + AnswerCo;
                }
                int eta = mu;
                int AnswerHa = 0;
                if (int.Parse(ds.Tables[0].Rows[0]["AnswerHard"].ToString()) > 0)
                {
                    AnswerHard = AchievementBFL.Instance.ExamMessage(CourseId, int.Parse(ds.Tables[0].Rows[0]["AnswerHard"].ToString()), 4, 3);
                    AnswerHa = AnswerHard.Length;
                    for (int i = eta; i < eta + AnswerHa; i++)
                    {
                        ExamQuestion[i] = AnswerHard[i - eta];
                    }
                    eta = eta + AnswerHa;
                }
                int theata = eta;
                int ClozeEa = 0;
                if (int.Parse(ds.Tables[0].Rows[0]["ClozeEasy"].ToString()) > 0)
                {
                    ClozeEasy = AchievementBFL.Instance.ExamMessage(CourseId, int.Parse(ds.Tables[0].Rows[0]["ClozeEasy"].ToString()), 5, 1);
                    ClozeEa = ClozeEasy.Length;
                    for (int i = theata; i < theata + ClozeEa; i++)
                    {
                        ExamQuestion[i] = ClozeEasy[i - theata];
                    }
                    theata = theata + ClozeEa;
                }
                int iota = theata;
                int ClozeCo = 0;
                if (int.Parse(ds.Tables[0].Rows[0]["ClozeCommonly"].ToString()) > 0)
                {
                    ClozeCommonly = AchievementBFL.Instance.ExamMessage(CourseId, int.Parse(ds.Tables[0].Rows[0]["ClozeCommonly"].ToString()), 5, 2);
                    ClozeCo = ClozeCommonly.Length;
                    for (int i = iota; i < iota + ClozeCo; i++)
                    {
                        ExamQuestion[i] = ClozeCommonly[i - iota];
                    }
                    iota = iota + ClozeCo;
                }
                int tait = iota;
                int ClozeHa = 0;
                if (int.Parse(ds.Tables[0].Rows[0]["ClozeHard"].ToString()) > 0)
                {
                    ClozeHard = AchievementBFL.Instance.ExamMessage(CourseId, int.Parse(ds.Tables[0].Rows[0]["ClozeHard"].ToString()), 5, 3);
                    ClozeHa = ClozeHard.Length;
                    for (int i = tait; i < tait + ClozeHa; i++)
                    {
                        ExamQuestion[i] = ClozeHard[i - tait];
                    }
                    tait = tait + ClozeHa;
                }
            }
            catch
            {
                // Any failure while drawing questions aborts the start. The attempt record has
                // already been updated or added by this point.
                Js.InfoArtMsg(this, "试题读取失败，请重新读取！");
                return;
            }
        }

        userAnswer.Answer = "";
        userAnswer.UserID = SysAccess.UserId;
        userAnswer.ExamNameID = int.Parse(Request.QueryString["ExamID"]);
        userAnswer.Type = 1;
        // Inserts an empty answer row for each question, so that ModifyAnswer has a row to update.
        // It also caches the correct answer string and type code, which btnEnd_Click uses for
        // scoring without further lookups.
        for (int i = 0; i < ExamQuestion.Length; i++)
        {
            userAnswer.ThemaID = ExamQuestion[i];
            AchievementBFL.Instance.InsertAnswer(userAnswer);

            DataSet ds1 = AchievementBFL.Instance.FindAnswerAndMark(ExamQuestion[i]);
            Answer[i] = ds1.Tables[0].Rows[0]["Answer"].ToString();
            Mark[i] = Convert.ToInt32(ds1.Tables[0].Rows[0]["Type"]);
        }
        //显示第一题
        DataSet dss = AchievementBFL.Instance.FindQuestion(ExamQuestion[boundary]);
        lblNumber.Text = (boundary + 1).ToString() + ".";
        ViewState["QuestnNum"] = (boundary + 1).ToString() + ".";
        // Renders the first question. ExamType is stored only after this, and the next postback's
        // GetQuestionAnswer reads it to know which controls hold the answer.
        ControlType(dss);
        ViewState["ExamType"] = dss.Tables[0].Rows[0]["Type"].ToString();
        ViewState["Mark"] = Mark;
        ViewState["ExamQuestion"] = ExamQuestion;
        ViewState["Answer"] = Answer;
        ViewState["Number1"] = boundary;
        ViewState["Number2"] = Bordernumber;
        // This is the attempt record ID, which btnEnd_Click passes to Modify when writing the
        // score.
        ViewState["ExamID"] = Id;

        btnNext.Enabled = true;
        btnNext.CssClass = "conn_btn";
        btnUp.Enabled = true;
        btnUp.CssClass = "conn_btn";
        btnEnd.Enabled = true;
        btnEnd.CssClass = "conn_btn";
        btnStart.Enabled = false;
        btnReturn.Enabled = false;
        btnReturn.CssClass = "invisible_btn";
        btnStart.CssClass = "invisible_btn";
        // Colours every button by answered state, then marks button 1 as current. ShowNowBtn must
        // come second so its colour wins.
        ShowFinishBtn();
        ShowNowBtn(1);
        Js.RegisterStartupScript(this, @"getExamTime();setTimeEnd()");
    }


    /// <summary>
    /// Moves to the previous question. It first resets the layout to the option view with all radio
    /// buttons and blanks hidden. Next is re-enabled because it may have been disabled on the last
    /// question.
    /// </summary>
    protected void btnUp_Click(object sender, EventArgs e)
    {
        lblRequest.Visible = false;
        txtAnswer.Visible = false;
        ShowManage(true);
        ControlAnswer(false, 8);
        ControlCloze(false, 8);

        btnNext.Enabled = true;
        btnNext.CssClass = "conn_btn";
        // Number1 is the index of the question on screen. Number2 moves in step with it and is the
        // StudentAnswer slot where the current answer is saved.
        int num = (int)ViewState["Number1"];
        int stuNum = (int)ViewState["Number2"];
        int Id = (int)ViewState["ExamID"];
        int[] Question = (int[])ViewState["ExamQuestion"];
        string[] stuAnswer = (string[])ViewState["StudentAnswer"];
        if (num < Question.Length)
        {
            LMS.Model.UserAnswer userAnswer = new LMS.Model.UserAnswer();
            userAnswer.ThemaID = Question[num];
            userAnswer.Answer = GetQuestionAnswer();
            userAnswer.UserID = SysAccess.UserId;
            userAnswer.ExamNameID = int.Parse(Request.QueryString["ExamID"]);
            userAnswer.Type = 1;
            // The answer is saved into the current slot before the slot index moves back. At the
            // first question, the index stays at 0.
            stuAnswer[stuNum] = userAnswer.Answer;
            if (stuNum != 0)
            {
                stuNum = stuNum - 1;
            }
            ViewState["StudentAnswer"] = stuAnswer;
            ViewState["Number2"] = stuNum;
            // The database copy is updated as well. Controls are cleared only when that update
            // reports at least one row.
            int result = AchievementBFL.Instance.ModifyAnswer(userAnswer);
            if (result > 0)
            {
                ControlVisable(false);
            }
            else
            {
                Js.InfoArtMsg(this, "保存失败！请重新保存！");
            }
            if (num != 0)
            {
                num = num - 1;
                DataSet dss = AchievementBFL.Instance.FindQuestion(Question[num]);
                lblNumber.Text = (num + 1).ToString() + ".";

                ViewState["QuestnNum"] = (num + 1).ToString() + ".";
                ControlType(dss);
                // Essay and cloze boxes are emptied before VisibleAnswer runs, so a question with
                // no saved answer does not show the text from the question just left.
                if (dss.Tables[0].Rows[0]["Type"].ToString() == "4")
                {
                    txtAnswer.Text = string.Empty;
                }
                if (dss.Tables[0].Rows[0]["Type"].ToString() == "5")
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
                VisibleAnswer(stuAnswer[num], dss.Tables[0].Rows[0]["Type"].ToString());
                ViewState["ExamType"] = dss.Tables[0].Rows[0]["Type"].ToString();
                ViewState["Number1"] = num;
            }
            else
            {
                // Already at question 1: the same question is rendered again and its answer
                // restored, using the ExamType still in ViewState since the question has not
                // changed.
                DataSet dss = AchievementBFL.Instance.FindQuestion(Question[0]);
                lblNumber.Text = 1.ToString() + ".";
                ViewState["QuestnNum"] = (num + 1).ToString() + ".";
                ControlType(dss);
                VisibleAnswer(stuAnswer[num], ViewState["ExamType"].ToString());
                Js.InfoArtMsg(this, "已经是第一题！");
            }
        }
        ShowFinishBtn();
        // num is 0-based, so the current button is num + 1.
        ShowNowBtn(num + 1);
        Js.RegisterStartupScript(this, "setTimeEnd()");
    }

    /// <summary>
    /// Moves to the next question, or saves and stays on the last one. The reset steps match
    /// btnUp_Click.
    /// </summary>
    protected void btnNext_Click(object sender, EventArgs e)
    {
        lblRequest.Visible = false;
        txtAnswer.Visible = false;
        ShowManage(true);
        ControlAnswer(false, 8);
        ControlCloze(false, 8);
        int num = (int)ViewState["Number1"];
        int stuNum = (int)ViewState["Number2"];
        int[] Mark = (int[])ViewState["Mark"];
        int[] Question = (int[])ViewState["ExamQuestion"];
        string[] StudentAnswer = (string[])ViewState["StudentAnswer"];
        // Not yet on the last question: save into slot Number2, advance both indexes by one, and
        // render Question[num + 1] with any earlier answer refilled.
        if (num < Question.Length - 1)
        {
            LMS.Model.UserAnswer userAnswer = new LMS.Model.UserAnswer();
            userAnswer.ThemaID = Question[num];
            userAnswer.Answer = GetQuestionAnswer();
            userAnswer.UserID = SysAccess.UserId;
            userAnswer.ExamNameID = int.Parse(Request.QueryString["ExamID"]);
            userAnswer.Type = 1;
            StudentAnswer[stuNum] = userAnswer.Answer;
            stuNum++;
            ViewState["StudentAnswer"] = StudentAnswer;
            ViewState["Number2"] = stuNum;
            int result = AchievementBFL.Instance.ModifyAnswer(userAnswer);
            if (result > 0)
            {
                ControlVisable(false);
            }
            else
            {
                Js.InfoArtMsg(this, "保存失败！请重新保存！");
            }
            DataSet dss = AchievementBFL.Instance.FindQuestion(Question[num + 1]);
            num = num + 1;
            lblNumber.Text = (num + 1).ToString() + ".";

            ViewState["QuestnNum"] = (num + 1).ToString() + ".";
            ControlType(dss);
            if (dss.Tables[0].Rows[0]["Type"].ToString() == "4")
            {
                txtAnswer.Text = string.Empty;
            }
            if (dss.Tables[0].Rows[0]["Type"].ToString() == "5")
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
            VisibleAnswer(StudentAnswer[num], dss.Tables[0].Rows[0]["Type"].ToString());
            ViewState["ExamType"] = dss.Tables[0].Rows[0]["Type"].ToString();
            ViewState["Number1"] = num;
        }
        else if (num == Question.Length - 1)
        {
            LMS.Model.UserAnswer userAnswer = new LMS.Model.UserAnswer();
            userAnswer.ThemaID = Question[num];
            userAnswer.Answer = GetQuestionAnswer();
            userAnswer.UserID = SysAccess.UserId;
            userAnswer.ExamNameID = int.Parse(Request.QueryString["ExamID"]);
            userAnswer.Type = 1;
            StudentAnswer[stuNum] = userAnswer.Answer;
            ViewState["StudentAnswer"] = StudentAnswer;
            ViewState["Number2"] = stuNum;

            int result = AchievementBFL.Instance.ModifyAnswer(userAnswer);
            if (result > 0)
            {
                ControlVisable(false);
                // The question is rendered again only after a successful save. On failure only the
                // message shows.
                DataSet dss = AchievementBFL.Instance.FindQuestion(Question[num]);
                lblNumber.Text = (num + 1).ToString() + ".";

                ViewState["QuestnNum"] = (num + 1).ToString() + ".";
                ControlType(dss);
                if (dss.Tables[0].Rows[0]["Type"].ToString() == "4")
                {
                    txtAnswer.Text = string.Empty;
                }
                if (dss.Tables[0].Rows[0]["Type"].ToString() == "5")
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
                VisibleAnswer(StudentAnswer[num], dss.Tables[0].Rows[0]["Type"].ToString());
            }
            else
            {
                Js.InfoArtMsg(this, "保存失败！请重新保存！");
            }
            Js.RegisterStartupScript(this, "CheckEnd();");
            btnNext.Enabled = false;
            btnNext.CssClass = "invisible_btn";
            //显示是否确定交卷呢?
        }
        ShowFinishBtn();
        ShowNowBtn(num + 1);
        Js.RegisterStartupScript(this, "setTimeEnd()");

    }


    /// <summary>
    /// Saves the current answer, scores every question, writes the mark and pass flag to the
    /// attempt record, then hides the exam and shows the result.
    /// </summary>
    protected void btnEnd_Click(object sender, EventArgs e)
    {
        PanelCloze.Visible = false;
        txtAnswer.Visible = false;
        lblRequest.Visible = false;
        int falg = -1;
        int Mark = 0;
        int num = (int)ViewState["Number1"];
        int stuNum = (int)ViewState["Number2"];
        int[] ExamMark = (int[])ViewState["Mark"];
        int[] Question = (int[])ViewState["ExamQuestion"];
        string[] Answer = (string[])ViewState["Answer"];
        string[] StudentAnswer = (string[])ViewState["StudentAnswer"];
        // The on-screen answer is saved into slot Number2 and the database before scoring, so the
        // last edit counts.
        if (num < Question.Length)
        {
            LMS.Model.UserAnswer userAnswer = new LMS.Model.UserAnswer();
            userAnswer.ThemaID = Question[num];
            userAnswer.Answer = GetQuestionAnswer();
            userAnswer.UserID = SysAccess.UserId;
            userAnswer.ExamNameID = int.Parse(Request.QueryString["ExamID"]);
            userAnswer.Type = 1;
            StudentAnswer[stuNum] = userAnswer.Answer;
            ViewState["StudentAnswer"] = StudentAnswer;
            AchievementBFL.Instance.ModifyAnswer(userAnswer);
        }
        // A row here holds a score per type in the columns Radio, Check, Options, Answer and
        // Cloze. With no row, the score becomes the percentage of questions correct.
        DataSet ds = AchievementBFL.Instance.SelectSetMark(int.Parse(Request.QueryString["ExamID"].ToString()), 1);
        string[] successID;

        string WrongID = "";
        successID = (string[])ViewState["StudentAnswer"];
        // A question scores only when the trimmed stored answer equals the trimmed student answer
        // exactly, so letter case matters. Slots never saved are null and count as wrong. Every
        // wrong or unanswered question's ID is added to WrongID.
        for (int count = 0; count < Answer.Length; count++)
        {
            if (successID[count] != null)
            {
                if (Answer[count].Trim() == successID[count].Trim())
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // The type code cached in btnStart_Click picks the score column. Any code
                        // other than 1 to 4 uses the Cloze column.
                        if (ExamMark[count] == 1)
                        {
                            Mark += int.Parse(ds.Tables[0].Rows[0]["Radio"].ToString());
                        }
                        else if (ExamMark[count] == 2)
                        {
                            Mark += int.Parse(ds.Tables[0].Rows[0]["Check"].ToString());
                        }
                        else if (ExamMark[count] == 3)
                        {
                            Mark += int.Parse(ds.Tables[0].Rows[0]["Options"].ToString());
                        }
                        else if (ExamMark[count] == 4)
                        {
                            Mark += int.Parse(ds.Tables[0].Rows[0]["Answer"].ToString());
                            // falg is set only when a type-4 question's answer matched. It then
                            // adds a note to the mark label.
                            falg = 1;
                        }
                        else
                        {
                            Mark += int.Parse(ds.Tables[0].Rows[0]["Cloze"].ToString());
                        }
                    }
                    else
                    {
                        // With no per-type scores, this only counts correct answers, and the count
                        // is turned into a percentage below.
                        Mark = Mark + 1;
                    }
                }
                else
                {
                    WrongID += Question[count].ToString() + ",";
                }
            }
            else
            {
                WrongID += Question[count].ToString() + ",";
            }
        }
        if (ds.Tables[0].Rows.Count > 0)
        {
            if (falg > 0)
            {
                lblMark.Text = "<font size='5px'>考试结束！您当前得分:</font><font color='red' size='5px'>" + Mark.ToString() + "</font><font size='5px'>(不包括问答题)</font>";
            }
            else
            {
                lblMark.Text = "<font size='5px'>您当前得分:</font><font color='red' size='5px'>" + Mark.ToString() + "</font>";
            }
            int Id = (int)ViewState["ExamID"];
            //将成绩写入到数据库中
            int isPass;
            // The mark passes when it is at least PassMark, which gives isPass 1; otherwise isPass
            // is 2. For example, a mark of 60 against a pass mark of 60 passes.
            if (Mark >= int.Parse(ViewState["PassMark"].ToString()))
            {
                isPass = 1;
            }
            else
            {
                isPass = 2;
            }
            int result = AchievementBFL.Instance.Modify(Id, Mark, isPass);
            if (result > 0)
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
            // Percentage scoring uses integer division. For example, 15 right out of 20 gives 75,
            // and 2 out of 3 gives 66. The same value is used for the label, the pass check and
            // the stored mark.
            lblMark.Text = "<font size='5px'>考试结束！您当前得分:</font><font color='red' size='5px'>" + (Mark * 100 / Question.Length).ToString() + "</font>";
            if (ViewState["haveAnswer"] != null)
            {
                lblMark.Text += "<font size='5px'>(不包括问答题)</font>";
            }
            int Id = (int)ViewState["ExamID"];
            //将成绩写入到数据库中
            int isPass;
            if (Mark * 100 / Question.Length >= int.Parse(ViewState["PassMark"].ToString()))
            {
                isPass = 1;
            }
            else
            {
                isPass = 2;
            }
            int result = AchievementBFL.Instance.Modify(Id, Mark * 100 / Question.Length, isPass);
            if (result > 0)
            {
                btnEnd.Enabled = false;
                btnEnd.CssClass = "invisible_btn";
            }
            else
            {
                Js.InfoArtMsg(this, "考试成绩保存失败！");
            }
        }
        //将ID放到进缓存中
        ViewState["WrongId"] = WrongID.TrimEnd(',');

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
        PanelCloze.Visible = false;
        PanelMessage.Visible = false;
        btnReturn.Enabled = true;
        btnReturn.CssClass = "conn_btn";


        DataSet ds1 = (DataSet)ViewState["ds"];

        // The wrong-answer review button appears only when the exam settings allow showing answers
        // and at least one question was wrong.
        if (ds1.Tables[0].Rows[0]["ShowAnswer"].ToString() == "1")
        {
            if (WrongID.TrimEnd(',') != "")
            {
                btnLock.Visible = true;
            }
        }

    }
    /// <summary>
    /// 自定义单击事件
    /// </summary>
    /// <param name="num"></param>
    protected void QuestionChanged(int num)
    {
        // Called with the 1-based number of the clicked button. It saves the current answer the
        // same way the other navigation handlers do, then jumps straight to question num.
        lblRequest.Visible = false;
        txtAnswer.Visible = false;
        ShowManage(true);
        ControlAnswer(false, 8);
        ControlCloze(false, 8);
        int Numer = (int)ViewState["Number1"];
        int stuNum = (int)ViewState["Number2"];
        int[] Mark = (int[])ViewState["Mark"];
        int[] Question = (int[])ViewState["ExamQuestion"];
        string[] StudentAnswer = (string[])ViewState["StudentAnswer"];
        LMS.Model.UserAnswer userAnswer = new LMS.Model.UserAnswer();
        userAnswer.ThemaID = Question[Numer];
        userAnswer.Answer = GetQuestionAnswer();
        userAnswer.UserID = SysAccess.UserId;
        userAnswer.ExamNameID = int.Parse(Request.QueryString["ExamID"]);
        userAnswer.Type = 1;
        StudentAnswer[stuNum] = userAnswer.Answer;
        ViewState["StudentAnswer"] = StudentAnswer;
        // Number2 is set to the target's 0-based slot. For example, button 4 gives slot 3, which
        // matches the Number1 set below.
        if (num > 0)
        {
            ViewState["Number2"] = num - 1;
        }
        int result = AchievementBFL.Instance.ModifyAnswer(userAnswer);
        if (result > 0)
        {
            ControlVisable(false);
        }
        else
        {
            Js.InfoArtMsg(this, "保存失败！请重新保存！");
        }
        // Button numbers start at 1, so a target of 0 only shows a message and the current
        // question stays.
        if (num != 0)
        {
            Numer = num - 1;
            DataSet dss = AchievementBFL.Instance.FindQuestion(Question[Numer]);
            lblNumber.Text = (Numer + 1).ToString() + ".";
            ViewState["QuestnNum"] = (Numer + 1).ToString() + ".";
            ControlType(dss);
            if (dss.Tables[0].Rows[0]["Type"].ToString() == "4")
            {
                txtAnswer.Text = string.Empty;
            }
            if (dss.Tables[0].Rows[0]["Type"].ToString() == "5")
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
            VisibleAnswer(StudentAnswer[Numer], dss.Tables[0].Rows[0]["Type"].ToString());
            ViewState["ExamType"] = dss.Tables[0].Rows[0]["Type"].ToString();
            ViewState["Number1"] = Numer;
        }
        else
        {
            Js.InfoArtMsg(this, "没有选中任何题目！");
        }
        ShowFinishBtn();
        ShowNowBtn(Numer + 1);
    }

    /// <summary>
    /// 动态创建按钮
    /// </summary>
    /// <param name="intNum"></param>
    private void CreateBtn(int intNum)
    {
        // Builds buttons "btn1" to "btnN" with their numbers as text, and btn_Click parses that
        // text back. After every tenth button a Label carrying a break tag starts a new row. For
        // example, 25 buttons form rows of 10, 10 and 5.
        for (int i = 1; i <= intNum; i++)
        {
            Button btn = new Button();
            btn.ID = "btn" + i.ToString();
            btn.Text = i.ToString();
            btn.Width = 50;
            btn.BorderStyle = BorderStyle.Solid;
            btn.BorderColor = Color.Gray;
            btn.BorderWidth = new Unit("1px");
            btn.Click += new EventHandler(btn_Click);
            btn.SkinID = "no_btn";
            // Buttons go into PanelContent, and ShowFinishBtn and ShowNowBtn find them there by
            // ID.
            PanelContent.Controls.Add(btn);
            if (i % 10 == 0)
            {
                Label newLine = new Label();
                newLine.Text = "</br>";
                PanelContent.Controls.Add(newLine);
            }
        }
    }
    private void ShowFinishBtn()
    {
        // Builds a comma list of 1-based numbers for non-empty answer slots, then colours buttons
        // and updates the progress bar. An empty answer string does not count as done.
        int num = (int)ViewState["ExamNumber"];
        string flag = "";
        string[] StudentNum = (string[])ViewState["StudentAnswer"];
        for (int i = 0; i < StudentNum.Length; i++)
        {
            if (!String.IsNullOrEmpty(StudentNum[i]))
            {
                flag += (i + 1).ToString() + ",";
            }
        }
        int intIndex = 0;
        // Any non-empty list ends with a comma, so it is always trimmed. For example, slots 0 and
        // 2 answered give "1,3,", which becomes "1,3".
        if (flag.Length > 1)
        {
            intIndex = flag.Length - 1;
            flag = flag.Substring(0, intIndex);
        }
        int FinishCount = 0;
        // The two conditions are opposites, so each button gets exactly one colour: light green if
        // answered, white if not. For example, with "1,3", buttons 1 and 3 are green and
        // FinishCount is 2.
        for (int i = 1; i <= num; i++)
        {
            if (mystr.IsTagStringInTagString("," + i.ToString() + ",", "," + flag + ","))
            {
                Button btn = (Button)PanelContent.FindControl("btn" + i.ToString());
                btn.BackColor = Color.LightGreen;
                btn.ForeColor = Color.White;
                FinishCount++;
            }
            if (!mystr.IsTagStringInTagString("," + i.ToString() + ",", "," + flag + ","))
            {
                Button btn = (Button)PanelContent.FindControl("btn" + i.ToString());
                btn.BackColor = Color.White;
                btn.ForeColor = Color.Black;
            }
        }
        // The progress bar receives the answered count and the total number of questions.
        lblProgress.Text = GetStudyProgress(FinishCount.ToString(), num.ToString());
    }

    private void ShowNowBtn(int i)
    {
        // i is 1-based. Callers run this after ShowFinishBtn so the sky-blue current marker
        // overrides the answered colour.
        Button btn = (Button)PanelContent.FindControl("btn" + i.ToString());
        btn.BackColor = Color.SkyBlue;
        btn.ForeColor = Color.White;
    }
    /// <summary>
    /// 动态按钮事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btn_Click(object sender, System.EventArgs e)
    {
        // Next is re-enabled because jumping away from the last question should allow moving
        // forward again.
        btnNext.Enabled = true;
        btnNext.CssClass = "conn_btn";
        QuestionChanged(int.Parse(((Button)sender).Text));
        Js.RegisterStartupScript(this, @"setTimeEnd();");
    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
        // A "from" query value sends the user to the course management page with the same
        // pageIndex. Otherwise they go back to the URL saved on first load.
        if (Request.QueryString["from"] != null)
        {
            Response.Redirect("../Course/ApplyCourseManagement.aspx?pageIndex=" + Request.QueryString["pageIndex"]);
        }
        else
        {
            Response.Redirect(ViewState["BackUrl"].ToString());
        }
    }
    protected void btnLock_Click(object sender, EventArgs e)
    {
        // ViewState["WrongId"] is set only in btnEnd_Click, which is also the only place that
        // shows this button.
        if (ViewState["WrongId"].ToString() == "")
        {
            Js.InfoArtMsg(this, "您没有做错试题！", "succeed");
            return;
        }
        // The wrong question IDs are passed through Session, and the review page is opened from
        // script with a fixed URL.
        Session["WrongID"] = ViewState["WrongId"].ToString();
        string url = "ShowWrongQuestion.aspx?ID=0";
        Js.RegisterStartupScript(this, "showWrong('" + url + "');");
    }

    #endregion
    #region 开发人员
    #region 完成进度
    /// <summary>
    /// 完成进度
    /// </summary>
    /// <param name="one">已完成数量</param>
    /// <param name="two">题目总数量</param>
    /// <returns>完成进度</returns>
    public string GetStudyProgress(string one, string two)
    {
        // one is the answered count and two is the total, both as strings. The bar always has ten
        // segments of "||", and the percentage is rounded down to a multiple of ten.
        string point = "";
        if (one == "0")
        {
            point = "<font color='gray'><b>||||||||||||||||||||</b></font> <font>0%</font>";
        }
        else
        {
            
            // An empty total becomes "0". A non-zero count divided by zero as doubles gives
            // infinity, which takes the full 100% branch below.
            if (two == "")
            {
                two = "0";
            }

            double percent = double.Parse(one) / double.Parse(two);
            if (percent > 1)
            {
                point = "<font color='#0066A1'><b>||||||||||||||||||||</b>100%</font>";
            }
            else
            {
                // Truncates the ratio to whole tenths. For example, 7 of 20 is 0.35, which gives 3
                // blue segments, 7 grey segments and "30%". 20 of 20 gives 10 blue segments and
                // "100%".
                int tagPercent = (int)(percent * 10);
                for (int i = 0; i < tagPercent; i++)
                {
                    point += "<font color='#0066A1'><b>||</b></font>";
                }
                for (int i = 0; i < 10 - tagPercent; i++)
                {
                    point += "<font color='gray'><b>||</b></font>";
                }
                point += (tagPercent * 10).ToString() + "%";
            }
        }
        return "考试完成进度:<br/>" + point;
    }
    #endregion
    #endregion
}

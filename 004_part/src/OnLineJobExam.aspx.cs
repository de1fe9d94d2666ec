/*
 * Runs a timed online interview exam for one candidate across postbacks of a single Web Forms
 * page. The first request reads the candidate and job details from the session array JobExamAdd,
 * loads the job's exam settings, and builds one numbered navigation button per configured
 * question. Start then records the attempt, creates a blank answer row per question, caches the
 * correct answers and shows the first question. The previous, next and numbered-button handlers
 * save the current selection through GetQuestionAnswer and ModifyAnswer, fetch another question,
 * lay it out with ControlType and refill an earlier answer with VisibleAnswer. End counts answers
 * that exactly match the cached ones and stores that count as the mark, while progress lives in
 * ViewState as Number1 (index of the shown question), Number2 (StudentAnswer slot) and arrays of
 * question ids, correct answers and candidate answers.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using LMS.BFL;
using SMART.Web.Tool;
using System.Text.RegularExpressions;

public partial class Exam_OnLineJobExam : System.Web.UI.Page
{
    #region 屏蔽SQL关键字处理

    /// <summary>
    /// 屏蔽SQL关键字
    /// </summary>
    /// <param name="inputString"></param>
    /// <returns></returns>
    public string ProcessSqlStr(string inputString)
    {
        //过滤 ' --

        string SqlStr =
            "and|or|exec|execute|insert|select|delete|update|alter|create|drop|count|\\*|chr|char|asc|mid|substring|master|truncate|" +
            "declare|xp_cmdshell|restore|backup|net +user|net +localgroup +administrators";
        // The keyword list is wrapped in \b(...)\b and matched ignoring case, so a whole word such
        // as "Select" or "DROP" anywhere in the input makes the method return an empty string,
        // while a word that only contains a keyword, such as "selection", does not match; "net
        // +user" accepts one or more spaces between the two words.
        try
        {
            // Null or empty input skips the regex test and goes straight to the quote replacement.
            if ((inputString != null) && (inputString != String.Empty))
            {
                string withoutSqlStr = @"\b(" + SqlStr + @")\b";
                Regex r = new Regex(withoutSqlStr, RegexOptions.IgnoreCase);
                if (r.IsMatch(inputString))
                {
                    return "";
                }
            }
        }
        catch
        {
            // Any exception from building or running the regex yields an empty string rather than
            // the original input.
            return "";
        }
        // Input that passed the keyword test comes back with every single quote turned into a
        // double quote; for example "it's" becomes it"s.
        return inputString.Replace("'", "\"");//过滤单引号
    }

    #endregion

    /// <summary>
    /// Used by ShowFinishBtn, which passes comma-wrapped question numbers to its
    /// IsTagStringInTagString method.
    /// </summary>
    str mystr = new str();


    /// <summary>
    /// Turns the current state of the answer controls into the string that is saved and later
    /// compared with the correct answer.
    /// </summary>
    private string GetQuestionAnswer()
    {
        // Needs ViewState["ExamType"] to have been set by a previous render; type "4" takes the
        // trimmed essay text, and every other type is read from the option controls.
        string Answer = "";
        if (ViewState["ExamType"].ToString() == "4")
        {
            Answer = Answer + txtAnswer.Text.ToString().Trim();
        }
        else
        {

            // For true/false questions the right button gives "A" and the wrong button gives "B";
            // when either is checked the lettered options are not read at all.
            if (rbtnRight.Checked)
            {
                Answer = Answer + "A";
            }

            else if (rbtnWrong.Checked)
            {
                Answer = Answer + "B";
            }

            else
            {

                // Letters are appended in fixed A to H order, with a checkbox taking precedence
                // over the radio of the same letter, so each letter appears at most once; checking
                // C and then A still gives "AC".
                if (chkAnswerA.Checked)
                {
                    Answer = Answer + "A";
                }

                else if (rbtnA.Checked)
                {
                    Answer = Answer + "A";
                }
                if (chkAnswerB.Checked)
                {
                    Answer = Answer + "B";
                }
                else if (rbtnB.Checked)
                {
                    Answer = Answer + "B";
                }
                if (chkAnswerC.Checked)
                {
                    Answer = Answer + "C";
                }
                else if (rbtnC.Checked)
                {
                    Answer = Answer + "C";
                }
                if (chkAnswerD.Checked)
                {
                    Answer = Answer + "D";
                }
                else if (rbtnD.Checked)
                {
                    Answer = Answer + "D";
                }
                if (chkAnswerE.Checked)
                {
                    Answer = Answer + "E";
                }
                else if (rbtnE.Checked)
                {
                    Answer = Answer + "E";
                }
                if (chkAnswerF.Checked)
                {
                    Answer = Answer + "F";
                }
                else if (rbtnF.Checked)
                {
                    Answer = Answer + "F";
                }
                if (chkAnswerG.Checked)
                {
                    Answer = Answer + "G";
                }
                else if (rbtnG.Checked)
                {
                    Answer = Answer + "G";
                }
                if (chkAnswerH.Checked)
                {
                    Answer = Answer + "H";
                }
                else if (rbtnH.Checked)
                {
                    Answer = Answer + "H";
                }

            }
        }
        // An empty string means nothing was selected, which ShowFinishBtn treats as unanswered.
        return Answer;
    }
    /// <summary>
    /// Reverses GetQuestionAnswer: puts a saved answer string back onto the controls of a freshly
    /// rendered question, using Type to choose essay box, true/false buttons, checkboxes or radios.
    /// </summary>
    private void VisibleAnswer(string answer, string Type)
    {
        // A null answer, meaning the slot was never saved, leaves the controls exactly as the
        // render left them.
        if (answer != null)
        {
            if (Type == "4")
            {
                txtAnswer.Text = answer;
                return;
            }

            // For true/false only "A" or "B" checks a button; an empty or other string checks
            // nothing.
            if (Type == "3")
            {
                if (answer == "A")
                {
                    rbtnRight.Checked = true;
                    return;
                }
                if (answer == "B")
                {
                    rbtnWrong.Checked = true;
                    return;
                }
            }
            else
            {
                // Each character is handled on its own; for type "2" the matching checkbox is
                // ticked, otherwise the matching radio, so "BD" on a multiple-choice question
                // ticks chkAnswerB and chkAnswerD, and characters outside A to H are ignored.
                string[] arrAnswer = new string[answer.Length];
                for (int i = 0; i < answer.Length; i++)
                {
                    arrAnswer[i] = answer.Substring(i, 1);
                    if (arrAnswer[i] == "A")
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
                    if (arrAnswer[i] == "B")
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
                    if (arrAnswer[i] == "C")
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
                    if (arrAnswer[i] == "D")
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
                    if (arrAnswer[i] == "E")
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
                    if (arrAnswer[i] == "F")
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
                    if (arrAnswer[i] == "G")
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
                    if (arrAnswer[i] == "H")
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
    /// With false, clears every option selection and hides options C to H along with their text
    /// labels, images and media players, so ControlType can show again only the options the next
    /// question has; the A and B checkboxes and text labels are left to ShowManage and
    /// HideQuestion.
    /// </summary>
    private void ControlVisable(bool flag)
    {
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
    /// Switches the text labels of options A to H; image and media layouts turn them off so only
    /// the picture or player shows beside the letter.
    /// </summary>
    private void ControlVisable1(bool flag)
    {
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
    /// Lays out the options of a single- or multiple-choice question from a DataSet that holds one
    /// row per option, where row order gives the letter and row 0 also carries the question text
    /// and OptionType.
    /// </summary>
    private void ShowQuestion(DataSet ds)
    {
        // The number prefix such as "3." is placed directly before the question text.
        string intQuestionNumber = ViewState["QuestnNum"].ToString();
        //各项选项数量
        int iRow = ds.Tables[0].Rows.Count;
        // OptionType 1 means the Content column is option text.
        if (Convert.ToInt32(ds.Tables[0].Rows[0]["OptionType"]) == 1)
        {
            lblAnswerA.Visible = true;
            lblAnswerB.Visible = true;
            //题目内容
            lblTitle.Text = intQuestionNumber + ds.Tables[0].Rows[0]["Question"].ToString();
            //选项内容
            lblAnswerA.Text = ds.Tables[0].Rows[0]["Content"].ToString();
            // Options A and B are always filled from rows 0 and 1, so the question must have at
            // least two option rows.
            lblAnswerB.Text = ds.Tables[0].Rows[1]["Content"].ToString();
            // Each further option appears once the row count reaches its position, so five rows
            // show A to E as checkboxes; ControlAnswer later swaps them to radios for single
            // choice.
            if (iRow >= 3)
            {
                lblC.Visible = true;
                lblAnswerC.Visible = true;
                lblAnswerC.Text = ds.Tables[0].Rows[2]["Content"].ToString();
                chkAnswerC.Visible = true;
            }
            if (iRow >= 4)
            {
                lblD.Visible = true;
                lblAnswerD.Visible = true;
                lblAnswerD.Text = ds.Tables[0].Rows[3]["Content"].ToString();
                chkAnswerD.Visible = true;
            }
            if (iRow >= 5)
            {
                lblE.Visible = true;
                lblAnswerE.Visible = true;
                lblAnswerE.Text = ds.Tables[0].Rows[4]["Content"].ToString();
                chkAnswerE.Visible = true;
            }
            if (iRow >= 6)
            {
                lblF.Visible = true;
                lblAnswerF.Visible = true;
                lblAnswerF.Text = ds.Tables[0].Rows[5]["Content"].ToString();
                chkAnswerF.Visible = true;
            }
            if (iRow >= 7)
            {
                lblG.Visible = true;
                lblAnswerG.Visible = true;
                lblAnswerG.Text = ds.Tables[0].Rows[6]["Content"].ToString();
                chkAnswerG.Visible = true;
            }

            // Option H needs exactly eight rows; with more than eight it stays hidden.
            if (iRow == 8)
            {
                lblH.Visible = true;
                lblAnswerH.Visible = true;
                lblAnswerH.Text = ds.Tables[0].Rows[7]["Content"].ToString();
                chkAnswerH.Visible = true;
            }

        }
        // OptionType 2 means Content holds an image URL; the text labels are hidden first because
        // an earlier question may have left them visible.
        if (Convert.ToInt32(ds.Tables[0].Rows[0]["OptionType"]) == 2)
        {
            ControlVisable1(false);
            //题目内容
            lblTitle.Text = intQuestionNumber + ds.Tables[0].Rows[0]["Question"].ToString();
            imgA.Visible = true;
            imgB.Visible = true;
            //选项内容
            imgA.ImageUrl = ds.Tables[0].Rows[0]["Content"].ToString();
            imgB.ImageUrl = ds.Tables[0].Rows[1]["Content"].ToString();
            if (iRow >= 3)
            {
                lblC.Visible = true;
                imgC.Visible = true;
                imgC.ImageUrl = ds.Tables[0].Rows[2]["Content"].ToString();
                chkAnswerC.Visible = true;
            }
            if (iRow >= 4)
            {
                lblD.Visible = true;
                imgD.Visible = true;
                imgD.ImageUrl = ds.Tables[0].Rows[3]["Content"].ToString();
                chkAnswerD.Visible = true;
            }
            if (iRow >= 5)
            {
                lblE.Visible = true;
                imgE.Visible = true;
                imgE.ImageUrl = ds.Tables[0].Rows[4]["Content"].ToString();
                chkAnswerE.Visible = true;
            }
            if (iRow >= 6)
            {
                lblF.Visible = true;
                imgF.Visible = true;
                imgF.ImageUrl = ds.Tables[0].Rows[5]["Content"].ToString();
                chkAnswerF.Visible = true;
            }
            if (iRow >= 7)
            {
                lblG.Visible = true;
                imgG.Visible = true;
                imgG.ImageUrl = ds.Tables[0].Rows[6]["Content"].ToString();
                chkAnswerG.Visible = true;
            }

            if (iRow == 8)
            {
                lblH.Visible = true;
                imgH.Visible = true;
                imgH.ImageUrl = ds.Tables[0].Rows[7]["Content"].ToString();
                chkAnswerH.Visible = true;
            }
        }
        // OptionType 3 means Content holds a path given to a media player control through
        // MovePath.
        if (Convert.ToInt32(ds.Tables[0].Rows[0]["OptionType"]) == 3)
        {
            ControlVisable1(false);
            //题目内容
            lblTitle.Text = intQuestionNumber + ds.Tables[0].Rows[0]["Question"].ToString();
            WinMediaPlayerA.Visible = true;
            WinMediaPlayerB.Visible = true;
            //选项内容
            WinMediaPlayerA.MovePath = ds.Tables[0].Rows[0]["Content"].ToString();
            WinMediaPlayerB.MovePath = ds.Tables[0].Rows[1]["Content"].ToString();
            if (iRow >= 3)
            {
                lblC.Visible = true;
                WinMediaPlayerC.Visible = true;
                WinMediaPlayerC.MovePath = ds.Tables[0].Rows[2]["Content"].ToString();
                chkAnswerC.Visible = true;
            }
            if (iRow >= 4)
            {
                lblD.Visible = true;
                WinMediaPlayerD.Visible = true;
                WinMediaPlayerD.MovePath = ds.Tables[0].Rows[3]["Content"].ToString();
                chkAnswerD.Visible = true;
            }
            if (iRow >= 5)
            {
                lblE.Visible = true;
                WinMediaPlayerE.Visible = true;
                WinMediaPlayerE.MovePath = ds.Tables[0].Rows[4]["Content"].ToString();
                chkAnswerE.Visible = true;
            }
            if (iRow >= 6)
            {
                lblF.Visible = true;
                WinMediaPlayerF.Visible = true;
                WinMediaPlayerF.MovePath = ds.Tables[0].Rows[5]["Content"].ToString();
                chkAnswerF.Visible = true;
            }
            if (iRow >= 7)
            {
                lblG.Visible = true;
                WinMediaPlayerG.Visible = true;
                WinMediaPlayerG.MovePath = ds.Tables[0].Rows[6]["Content"].ToString();
                chkAnswerG.Visible = true;
            }

            if (iRow == 8)
            {
                lblH.Visible = true;
                WinMediaPlayerH.Visible = true;
                WinMediaPlayerH.MovePath = ds.Tables[0].Rows[7]["Content"].ToString();
                chkAnswerH.Visible = true;
            }
        }
    }
    /// <summary>
    /// With true, shows radios and hides checkboxes for the first intNum options; with false, the
    /// reverse.
    /// </summary>
    private void ControlAnswer(bool flag, int intNum)
    {
        // ControlType passes true with the option row count for single choice, e.g. four rows show
        // rbtnA to rbtnD; the navigation handlers pass false with 8 to return every letter to
        // checkbox mode before the next render.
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
        // As in ShowQuestion, H needs intNum to equal 8.
        if (intNum == 8)
        {
            rbtnH.Visible = flag;
            chkAnswerH.Visible = !flag;
        }



    }


    /// <summary>
    /// True shows the A/B option row and hides the true/false controls; false does the opposite,
    /// which is the starting layout for true/false and essay questions.
    /// </summary>
    private void ShowManage(bool flag)
    {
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
    /// Chooses the layout from the Type of row 0: "1" single choice, "2" multiple choice, "3"
    /// true/false, and any other value the essay layout, which GetQuestionAnswer reads when
    /// ExamType is "4".
    /// </summary>
    private void ControlType(DataSet ds)
    {


        if (ds.Tables[0].Rows[0]["Type"].ToString() == "1")
        {

            // Single choice reuses the checkbox layout from ShowQuestion and then swaps in radios
            // for as many options as there are rows.
            lblType.Text = "考试题型：单选题。";
            ShowQuestion(ds);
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

            // True/false reads only row 0; its Content is shown in the A media or image slot when
            // OptionType is 3 or 2, and plain text needs no extra control.
            ShowManage(false);
            lblTitle.Text = ViewState["QuestnNum"].ToString() + ds.Tables[0].Rows[0]["Question"].ToString();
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
        else
        {
            // Essay questions show only the question text, lblRequest and the text box.
            lblType.Text = "考试题型：问答题。";
            ShowManage(false);
            // ShowManage(false) makes the true/false controls visible, so they are hidden again
            // here.
            lblRight.Visible = false;
            lblWrong.Visible = false;
            rbtnRight.Visible = false;
            rbtnWrong.Visible = false;
            lblTitle.Text = ViewState["QuestnNum"].ToString() + ds.Tables[0].Rows[0]["Question"].ToString();
            lblRequest.Visible = true;
            txtAnswer.Visible = true;
        }
    }
    /// <summary>
    /// Switches the A/B option row; Page_Load and EndCountrol hide it, and Start shows it.
    /// </summary>
    private void HideQuestion(bool flag)
    {
        lblA.Visible = flag;
        lblB.Visible = flag;
        lblAnswerA.Visible = flag;
        lblAnswerB.Visible = flag;
        chkAnswerA.Visible = flag;
        chkAnswerB.Visible = flag;
    }

    /// <summary>
    /// Runs on every request; first-time setup happens only outside postbacks, and the navigation
    /// buttons are rebuilt every time.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // These headers mark the response as already expired and not cacheable, so the browser
        // requests the page again rather than showing a stored copy of a question.
        Response.Buffer = true;
        Response.ExpiresAbsolute = DateTime.Now;
        Response.Expires = 0;
        Response.CacheControl = "no-cache";

        //为结束考试按钮添加确认提示
        btnEnd.Attributes.Add("onclick", "return confirm('您确定要结束考试吗?');");
        //txtExamTime设为隐藏
        txtExamTime.Style["display"] = "none";
        // First request only: loads settings and prepares the start screen.
        if (!IsPostBack)
        {
            // Zero until settings are found, so CreateBtn draws no buttons if the lookup fails
            // before the count is set.
            ViewState["ExamNumber"] = 0;

            //隐藏本科试题
            HideQuestion(false);

            // The session array must be present with at least five entries: [0] job id, [1]
            // position, [2] user name, [3] user id, [4] phone; it is copied into ViewState and
            // later handlers read only that copy.
            string[] JobExamAdd = (string[])Session["JobExamAdd"];

            ViewState["JobExamAdd"] = JobExamAdd;

            //取得本科考试设置

            DataSet ds = JobInterviewSetBFL.Instance.GetJobInterviewSetDS("JobID=" + int.Parse(JobExamAdd[0]));

            // At least one settings row is needed; row 0 supplies the exam time, the subject name
            // and the count of each question type.
            if (ds.Tables[0].Rows.Count > 0)
            {


                // The whole DataSet rides in ViewState so btnStart_Click can read Examtime without
                // another query.
                ViewState["ds"] = ds;

                //给本科试题数量赋值

                int QuestionNumber = int.Parse(ds.Tables[0].Rows[0]["RadioButtons"].ToString())
                                     + int.Parse(ds.Tables[0].Rows[0]["CheckBoxs"].ToString())
                                     + int.Parse(ds.Tables[0].Rows[0]["Opinions"].ToString())
                                     + int.Parse(ds.Tables[0].Rows[0]["Answer"].ToString());

                // The total is the sum of the four type counts, e.g. 5 + 3 + 2 + 1 = 11; it sets
                // how many navigation buttons CreateBtn makes and the size of the arrays made in
                // btnStart_Click.
                ViewState["ExamNumber"] = QuestionNumber;



                // The start screen message names the subject and gives the total and the count of
                // each question type.
                string strMessage = "本次考试的科目为"
                                    + ds.Tables[0].Rows[0]["JobName"].ToString()
                                    + "，共"
                                    + QuestionNumber.ToString()
                                    + "道题，其中单选题"
                                    + ds.Tables[0].Rows[0]["RadioButtons"].ToString()
                                    + "题，多选题"
                                    + ds.Tables[0].Rows[0]["CheckBoxs"].ToString()
                                    + "题，判断题"
                                    + ds.Tables[0].Rows[0]["Opinions"].ToString()
                                    + "题，问答题"
                                    + ds.Tables[0].Rows[0]["Answer"].ToString()
                                    + "题";

                lblMessage.Text = strMessage;

                //启动开始考试按钮
                btnStart.Enabled = true;
            }
            else
            {
                // Without settings the exam cannot start; Start stays disabled and the question
                // row stays hidden.
                btnStart.Enabled = false;
                //如果没有本科考试信息则弹出提示
                js.MessageBox(this, "没有本科考试信息！管理员没有设置本科考试信息！");

                //隐藏本科试题
                HideQuestion(false);

                //设置本科试题数量为1，
                ViewState["ExamNumber"] = 1;
                btnStart.Enabled = false;
                // Returning here skips the button rebuild for this request; later postbacks build
                // one button from the ExamNumber of 1 set just above.
                return;
            }

        }
        // The lines below run on every request, postbacks included: the numbered buttons are
        // dynamic controls that are not kept between requests, so they are rebuilt from ExamNumber
        // during Load, before postback events fire; without them btn_Click would never run and
        // FindControl in ShowFinishBtn and ShowNowBtn would return null.
        ViewState["Flag"] = "";

        //建立试题按钮
        CreateBtn((int)ViewState["ExamNumber"]);
    }


    #region 按钮单击事件

    /// <summary>
    /// Starts the attempt: checks for an earlier attempt, records a new one, prepares answer rows
    /// and caches, then shows question 1.
    /// </summary>
    protected void btnStart_Click(object sender, EventArgs e)
    {
        DataSet ds = (DataSet)ViewState["ds"];
        // Examtime is in minutes and is written to the hidden box in seconds, e.g. 30 becomes
        // 1800.
        int time = (int.Parse(ds.Tables[0].Rows[0]["Examtime"].ToString()) * 60);
        txtExamTime.Text = time.ToString();


        PanelContent.Visible = true;
        PanelMessage.Visible = true;
        lblMessage.Visible = false;
        lblType.Visible = true;
        lblTitle.Visible = true;
        //建立考试试题序号格式数组
        int[] ExamQuestion = new int[(int)ViewState["ExamNumber"]];
        //建立考试试题答案格式数组
        string[] Answer = new string[(int)ViewState["ExamNumber"]];
        //考生答案
        string[] StudentAnswer = new string[(int)ViewState["ExamNumber"]];

        //试题分值
        int[] Mark = new int[(int)ViewState["ExamNumber"]];
        // Every slot starts null, which both ShowFinishBtn and the scoring in btnEnd_Click treat
        // as unanswered.
        ViewState["StudentAnswer"] = StudentAnswer;
        //设置起始值
        int Number1 = 0;

        // Starting value for Number2, the StudentAnswer slot, which the navigation handlers move
        // in step with Number1.
        int ivalue = 0;
        // Stays -1 unless AddJobInterviewMark returns an id; btnEnd_Click passes the stored value
        // to Modify.
        int ExamID = -1;


        // Indexes follow the layout described in Page_Load: [0] job id, [1] position, [2] user
        // name, [3] user id, [4] phone.
        string[] JobExamAdd = (string[])ViewState["JobExamAdd"];

        //设置试题对应值
        LMS.Model.JobInterviewMark JobExam = new LMS.Model.JobInterviewMark();

        JobExam.UserName = JobExamAdd[2];
        JobExam.Tel = JobExamAdd[4];
        JobExam.Postion = JobExamAdd[1];
        JobExam.JobID = int.Parse(JobExamAdd[0]);
        JobExam.UserID = JobExamAdd[3];

        // The mark starts at -1; btnEnd_Click later writes the counted score through Modify.
        JobExam.ExamMark = -1;
        JobExam.ExamTime = DateTime.Now;

        JobExam.IsPass = 2;
        JobExam.LastWriteTime = DateTime.Now;
        // Shows the A/B option row that Page_Load hid.
        HideQuestion(true);

        //查找本科已考标记如果值大于0就表明已考过
        DataSet RetJobMark = JobInterviewSetBFL.Instance.FindJobMsg(JobExam.UserID, JobExam.JobID);
        // Any existing record for this user and job ends the attempt here: the content panels are
        // hidden and EndCountrol shows the refusal text.
        if (RetJobMark.Tables[0].Rows.Count > 0)
        {
            js.MessageBox(this, "您已参加过该面试考试！不能再次参加！");
            PanelContent.Visible = false;
            PanelMessage.Visible = false;
            lblMessage.Visible = true;
            EndCountrol("您已参加过该面试考试！不能再次参加！");

            return;
        }



        // The returned id identifies this attempt's record; a value of zero or less is followed by
        // the failure message.
        ExamID = JobInterviewSetBFL.Instance.AddJobInterviewMark(JobExam);


        if (ExamID <= 0)
        {
            js.MessageBox(this, "插入考生信息失败，请重新开始");
        }


        //初始化本科试题序号列表
        DataSet QuestionDs = JobInterviewSetBFL.Instance.GetJobQuestionDataSet("JobID=" + int.Parse(JobExamAdd[0]));
        // Question ids come from ThemaID in row order and fill ExamQuestion by position, so the
        // list must have no more rows than ExamNumber; unfilled positions stay 0.
        if (QuestionDs.Tables[0].Rows.Count > 0)
        {
            for (int i = 0; i < QuestionDs.Tables[0].Rows.Count; i++)
            {
                ExamQuestion[i] = int.Parse(QuestionDs.Tables[0].Rows[i]["ThemaID"].ToString());
            }
        }
        else
        {
            // With no questions configured the question area is hidden and the handler stops
            // before any question is shown.
            HideQuestion(false);


            PanelMessage.Visible = false;
            PanelContent.Visible = false;
            //如果管理员没有设置本科试题则弹出提示
            js.MessageBox(this, "管理员没有设置该面试考题！");
            return;
        }

        #region 设置参加面试考试的相关问题

        // Creates one answer row per question with an empty answer; later saves go through
        // ModifyAnswer with the same ThemaID, UserID and HomeWorkID, where HomeWorkID carries the
        // job id.
        LMS.Model.JobInterviewAnswers JobAnswer = new LMS.Model.JobInterviewAnswers();
        JobAnswer.HomeWorkID = int.Parse(JobExamAdd[0]);
        JobAnswer.UserID = JobExamAdd[3];
        JobAnswer.LastWriteTime = DateTime.Now;
        JobAnswer.Answer = "";
        for (int i = 0; i < ExamQuestion.Length; i++)
        {
            JobAnswer.ThemaID = ExamQuestion[i];
            JobInterviewSetBFL.Instance.InsertAnswer(JobAnswer);
            // The correct answer for each question is cached by position in Answer so btnEnd_Click
            // can score without querying again; Mark takes the row's Type value.
            DataSet ds1 = AchievementBFL.Instance.FindAnswerAndMark(ExamQuestion[i]);
            Answer[i] = ds1.Tables[0].Rows[0]["Answer"].ToString();
            Mark[i] = Convert.ToInt32(ds1.Tables[0].Rows[0]["Type"]);

        }
        #endregion

        #region 设置试题、试题答案和试题分值
        // Position 0 is the first question.
        DataSet dsQuestion = AchievementBFL.Instance.FindQuestion(ExamQuestion[Number1]);

        // lblNumber shows the number, and QuestnNum keeps the same prefix for ShowQuestion and
        // ControlType to put before the question text.
        lblNumber.Text = (Number1 + 1).ToString() + ".";
        ViewState["QuestnNum"] = (Number1 + 1).ToString() + ".";
        ControlType(dsQuestion);
        // Stored after rendering; GetQuestionAnswer reads it on the next postback to know how to
        // read the controls.
        ViewState["ExamType"] = dsQuestion.Tables[0].Rows[0]["Type"].ToString();
        ViewState["Mark"] = Mark;
        ViewState["ExamQuestion"] = ExamQuestion;
        ViewState["Answer"] = Answer;
        // Number1 is the position of the shown question and Number2 its slot in StudentAnswer;
        // both start at 0.
        ViewState["Number1"] = Number1;
        ViewState["Number2"] = ivalue;
        ViewState["ExamID"] = ExamID;
        #endregion


        //启动按钮
        btnNext.Enabled = true;
        // Navigation and End become usable, and Start is disabled so the attempt cannot be
        // restarted from this page.
        btnUp.Enabled = true;
        btnEnd.Enabled = true;
        btnStart.Enabled = false;

        // ShowFinishBtn recolours every navigation button first and ShowNowBtn then marks the
        // current one; in the other order the current marking would be overwritten.
        ShowFinishBtn();
        ShowNowBtn(Number1 + 1);
        Js.RegisterStartupScript(this, "getExamTime();setTimeEnd()");
    }

    //上一题
    protected void btnUp_Click(object sender, EventArgs e)
    {
        // Resets the layout before the next render: hides the essay box, shows the A/B row and
        // puts every letter in checkbox mode.
        lblRequest.Visible = false;
        txtAnswer.Visible = false;
        ShowManage(true);
        ControlAnswer(false, 8);
        //下一题启用
        btnNext.Enabled = true;

        // All exam state comes back from ViewState; these values are written only by
        // btnStart_Click, so the handler needs Start to have run.
        int Number1 = (int)ViewState["Number1"];
        int Number2 = (int)ViewState["Number2"];
        int[] ExamQuestion = (int[])ViewState["ExamQuestion"];
        string[] StudentAnswer = (string[])ViewState["StudentAnswer"];
        string[] JobExamAdd = (string[])ViewState["JobExamAdd"];


        //保存数据

        if (Number1 < ExamQuestion.Length)
        {
            // Saves the selection of the question being left, keyed by its ThemaID, the user id
            // and the job id.
            LMS.Model.JobInterviewAnswers JobAnswers = new LMS.Model.JobInterviewAnswers();
            JobAnswers.ThemaID = ExamQuestion[Number1];

            JobAnswers.Answer = GetQuestionAnswer();
            JobAnswers.UserID = JobExamAdd[3];
            JobAnswers.HomeWorkID = int.Parse(JobExamAdd[0]);

            // The answer goes into slot Number2, which then moves back one with a floor of 0,
            // keeping it equal to Number1; on question 3 both are 2, slot 2 is saved and both
            // become 1.
            StudentAnswer[Number2] = JobAnswers.Answer;
            if (Number2 != 0)
            {
                //设置考生答案的数组序号
                Number2 = Number2 - 1;
            }
            ViewState["StudentAnswer"] = StudentAnswer;

            ViewState["Number2"] = Number2;

            // A result above zero counts as saved; then ControlVisable(false) clears every
            // selection and hides options C to H so the previous question starts blank before its
            // saved answer is restored.
            int i = JobInterviewSetBFL.Instance.ModifyAnswer(JobAnswers);
            if (i > 0)
            {
                ControlVisable(false);
            }
            else
            {
                js.MessageBox(this, "保存失败！请重新保存！");
            }


            // Not on the first question: step back one, render that question and restore its saved
            // answer.
            if (Number1 != 0)
            {

                Number1 = Number1 - 1;
                DataSet dsQuestion = AchievementBFL.Instance.FindQuestion(ExamQuestion[Number1]);
                lblNumber.Text = (Number1 + 1).ToString() + ".";

                ViewState["QuestnNum"] = (Number1 + 1).ToString() + ".";
                ControlType(dsQuestion);
                // The essay box is emptied first so the text of the question just left does not
                // carry over; VisibleAnswer then refills it if this question has a saved answer.
                if (dsQuestion.Tables[0].Rows[0]["Type"].ToString() == "4")
                {
                    txtAnswer.Text = string.Empty;
                }
                VisibleAnswer(StudentAnswer[Number1], dsQuestion.Tables[0].Rows[0]["Type"].ToString());
                ViewState["ExamType"] = dsQuestion.Tables[0].Rows[0]["Type"].ToString();
                ViewState["Number1"] = Number1;


            }
            else
            {
                // Already on the first question: it is rendered again with its saved answer, and
                // the stored ExamType still belongs to it because Number1 has not changed.
                DataSet dsQuestion = AchievementBFL.Instance.FindQuestion(ExamQuestion[0]);
                lblNumber.Text = (1).ToString() + ".";
                ViewState["QuestnNum"] = (Number1 + 1).ToString() + ".";
                ControlType(dsQuestion);
                VisibleAnswer(StudentAnswer[Number1], ViewState["ExamType"].ToString());
                js.MessageBox(this, "已经是第一题！");
            }
        }
        // Recolours the buttons with the current question marked, then repeats the startup script
        // call made in btnStart_Click.
        ShowFinishBtn();
        ShowNowBtn(Number1 + 1);
        Js.RegisterStartupScript(this, "setTimeEnd()");
    }

    //下一题
    protected void btnNext_Click(object sender, EventArgs e)
    {

        // Same layout reset as in btnUp_Click.
        lblRequest.Visible = false;
        txtAnswer.Visible = false;
        ShowManage(true);
        ControlAnswer(false, 8);
        int Number1 = (int)ViewState["Number1"];
        int Number2 = (int)ViewState["Number2"];
        int[] Mark = (int[])ViewState["Mark"];
        int[] ExamQuestion = (int[])ViewState["ExamQuestion"];
        string[] StudentAnswer = (string[])ViewState["StudentAnswer"];
        string[] JobExamAdd = (string[])ViewState["JobExamAdd"];



        // Any question but the last: save it and advance; with 11 questions, positions 0 to 9 take
        // this branch and position 10 the next one.
        if (Number1 < ExamQuestion.Length - 1)
        {
            LMS.Model.JobInterviewAnswers JobAnswers = new LMS.Model.JobInterviewAnswers();
            JobAnswers.ThemaID = ExamQuestion[Number1];
            JobAnswers.Answer = GetQuestionAnswer();
            JobAnswers.UserID = JobExamAdd[3];
            JobAnswers.HomeWorkID = int.Parse(JobExamAdd[0]);

            // The answer goes into slot Number2, which then moves forward one, staying equal to
            // Number1 after the advance.
            StudentAnswer[Number2] = JobAnswers.Answer;
            //设置考生答案的数组序号
            Number2 = Number2 + 1;
            ViewState["StudentAnswer"] = StudentAnswer;
            ViewState["Number2"] = Number2;
            int i = JobInterviewSetBFL.Instance.ModifyAnswer(JobAnswers);
            if (i > 0)
            {
                ControlVisable(false);
            }
            else
            {
                js.MessageBox(this, "保存失败！请重新保存！");
            }


            // The next question is fetched by position Number1 + 1 before Number1 itself is
            // incremented.
            DataSet dsQuestion = AchievementBFL.Instance.FindQuestion(ExamQuestion[Number1 + 1]);

            Number1 = Number1 + 1;
            lblNumber.Text = (Number1 + 1).ToString() + ".";
            ViewState["QuestnNum"] = (Number1 + 1).ToString() + ".";
            ControlType(dsQuestion);
            if (dsQuestion.Tables[0].Rows[0]["Type"].ToString() == "4")
            {
                txtAnswer.Text = string.Empty;
            }
            // Restores an answer saved on an earlier visit; a slot never saved is null and leaves
            // the fresh controls blank.
            VisibleAnswer(StudentAnswer[Number1], dsQuestion.Tables[0].Rows[0]["Type"].ToString());
            ViewState["ExamType"] = dsQuestion.Tables[0].Rows[0]["Type"].ToString();
            ViewState["Number1"] = Number1;

        }
        else if (Number1 == ExamQuestion.Length - 1)
        {

            // On the last question: save it and render it again without moving; Number1 and
            // Number2 stay the same.
            LMS.Model.JobInterviewAnswers JobAnswers = new LMS.Model.JobInterviewAnswers();
            JobAnswers.ThemaID = ExamQuestion[Number1];
            JobAnswers.Answer = GetQuestionAnswer();
            JobAnswers.UserID = JobExamAdd[3];
            JobAnswers.HomeWorkID = int.Parse(JobExamAdd[0]);



            StudentAnswer[Number2] = JobAnswers.Answer;

            ViewState["StudentAnswer"] = StudentAnswer;

            ViewState["Number2"] = Number2;
            int i = JobInterviewSetBFL.Instance.ModifyAnswer(JobAnswers);
            if (i > 0)
            {
                ControlVisable(false);
#region 显示最后一题
                // The last question is redrawn only when the save succeeded, because
                // ControlVisable(false) has just hidden its options.
                DataSet dsQuestion = AchievementBFL.Instance.FindQuestion(ExamQuestion[Number1]);
                lblNumber.Text = (Number1 + 1).ToString() + ".";
                ViewState["QuestnNum"] = (Number1 + 1).ToString() + ".";
                ControlType(dsQuestion);
                if (dsQuestion.Tables[0].Rows[0]["Type"].ToString() == "4")
                {
                    txtAnswer.Text = string.Empty;
                }
                VisibleAnswer(StudentAnswer[Number1], dsQuestion.Tables[0].Rows[0]["Type"].ToString());
#endregion
            }
            else
            {
                js.MessageBox(this, "保存失败！请重新保存！");
            }



            // Next is disabled at the end; btn_Click turns it back on, and btnUp_Click does too.
            js.MessageBox(this, "已是最后一题，请检查提交！");

            btnNext.Enabled = false;
        }
        ShowFinishBtn();
        ShowNowBtn(Number1 + 1);
        Js.RegisterStartupScript(this, "setTimeEnd()");
    }

    //结束考试
    protected void btnEnd_Click(object sender, EventArgs e)
    {
        //设置记数变量
        int num = 0;
        // End reads the same ViewState state as the navigation handlers, so Start must have run
        // first.
        int Number1 = (int)ViewState["Number1"];
        int Number2 = (int)ViewState["Number2"];
        int[] Mark = (int[])ViewState["Mark"];
        int[] ExamQuestion = (int[])ViewState["ExamQuestion"];
        string[] Answer = (string[])ViewState["Answer"];
        string[] StudentAnswer = (string[])ViewState["StudentAnswer"];
        string[] JobExamAdd = (string[])ViewState["JobExamAdd"];

        // The question on screen is saved once more before scoring; the ModifyAnswer result is not
        // checked here.
        if (Number1 < ExamQuestion.Length)
        {
            LMS.Model.JobInterviewAnswers JobAnswers = new LMS.Model.JobInterviewAnswers();
            JobAnswers.ThemaID = ExamQuestion[Number1];
            JobAnswers.Answer = GetQuestionAnswer();
            JobAnswers.UserID = JobExamAdd[3];
            JobAnswers.HomeWorkID = int.Parse(JobExamAdd[0]);

            StudentAnswer[Number2] = JobAnswers.Answer;
            ViewState["StudentAnswer"] = StudentAnswer;

            JobInterviewSetBFL.Instance.ModifyAnswer(JobAnswers);

        }


        //考生答案
        string[] strStudentAnswer = (string[])ViewState["StudentAnswer"];

        //判断结束时将全部答案进行判断
        for (int i = 0; i < Answer.Length; i++)
        {
            // Null slots were never saved and score nothing; otherwise both strings are trimmed
            // and compared exactly and case-sensitively, so "AC" against "AC" scores but "A"
            // against "AC" does not, and an essay scores only if its text equals the stored
            // answer.
            if (strStudentAnswer[i] != null)
            {                //是否与答案相符合
                if (Answer[i].Trim() == strStudentAnswer[i].Trim())
                {
                    num = num + 1;
                }
            }

        }
        //取得考试ID编号
        int ExamID = (int)ViewState["ExamID"];
        // The mark is the count of matching answers, one point per question whatever its type.
        lblMark.Text = num.ToString();

        //修改成绩和通过情况
        int i1 = JobInterviewSetBFL.Instance.Modify(ExamID, num);
        // Modify receives the attempt id and the count; a result above zero disables End so the
        // score is not submitted again.
        if (i1 > 0)
        {
            btnEnd.Enabled = false;
        }
        else
        {
            js.MessageBox(this, "考试成绩保存失败！");

        }

        // The exam screen closes whether or not the score was saved.
        EndCountrol("面试完成！谢谢！");

    }

    //试题导航
    protected void QuestionChanged(int num)
    {
        // Handles a numbered button: the same layout reset and save as the other navigation
        // handlers, then a jump to question num, counted from 1.
        lblRequest.Visible = false;
        txtAnswer.Visible = false;
        ShowManage(true);
        ControlAnswer(false, 8);
        int Number1 = (int)ViewState["Number1"];
        int Number2 = (int)ViewState["Number2"];
        int[] Mark = (int[])ViewState["Mark"];
        int[] ExamQuestion = (int[])ViewState["ExamQuestion"];
        string[] StudentAnswer = (string[])ViewState["StudentAnswer"];
        string[] JobExamAdd = (string[])ViewState["JobExamAdd"];

        LMS.Model.JobInterviewAnswers JobAnswers = new LMS.Model.JobInterviewAnswers();
        // The question being left is saved under its own ThemaID before Number1 changes.
        JobAnswers.ThemaID = ExamQuestion[Number1];

        JobAnswers.Answer = GetQuestionAnswer();
        JobAnswers.UserID = JobExamAdd[3];
        JobAnswers.HomeWorkID = int.Parse(JobExamAdd[0]);

        StudentAnswer[Number2] = JobAnswers.Answer;
        ViewState["StudentAnswer"] = StudentAnswer;
        // Only the stored Number2 moves to the target slot num - 1; the local copy is not used
        // again.
        if (num > 0)
        {
            ViewState["Number2"] = num - 1;
        }
        int i = JobInterviewSetBFL.Instance.ModifyAnswer(JobAnswers);
        if (i > 0)
        {
            ControlVisable(false);
        }
        else
        {
            js.MessageBox(this, "保存失败！请重新保存！");
        }

        // Button texts start at 1, so num is at least 1 when called from btn_Click; clicking "5"
        // sets Number1 to 4 and shows the fifth question, while 0 leaves the current question
        // index unchanged.
        if (num != 0)
        {
            Number1 = num - 1;
            DataSet dsQuestion = AchievementBFL.Instance.FindQuestion(ExamQuestion[Number1]);
            lblNumber.Text = (Number1 + 1).ToString() + ".";
            ViewState["QuestnNum"] = (Number1 + 1).ToString() + ".";
            ControlType(dsQuestion);
            if (dsQuestion.Tables[0].Rows[0]["Type"].ToString() == "4")
            {
                txtAnswer.Text = string.Empty;
            }
            VisibleAnswer(StudentAnswer[Number1], dsQuestion.Tables[0].Rows[0]["Type"].ToString());
            ViewState["ExamType"] = dsQuestion.Tables[0].Rows[0]["Type"].ToString();
            ViewState["Number1"] = Number1;
        }
        else
        {
            js.MessageBox(this, "没有选中任何题目！");
        }
        // Recolours the buttons, marking the target question, or the unchanged one when num is 0.
        ShowFinishBtn();


        ShowNowBtn(Number1 + 1);
    }

    //创建按钮
    private void CreateBtn(int intNum)
    {

        // Makes buttons btn1 to btnN with their number as text; these IDs and texts are what
        // ShowFinishBtn, ShowNowBtn and btn_Click rely on.
        for (int i = 1; i <= intNum; i++)
        {
            Button btn = new Button();

            btn.ID = "btn" + i.ToString();

            btn.Text = i.ToString();
            btn.Width = 50;
            // The Click handler is attached again on every request, because a rebuilt dynamic
            // button has no handler until this line runs.
            btn.Click += new EventHandler(btn_Click);
            PanelContent.Controls.Add(btn);
            // After every tenth button a Label whose text is a line-break tag is added, so 23
            // buttons render in rows of 10, 10 and 3.
            if (i % 10 == 0)
            {
                Label lbl = new Label();
                lbl.Text = "</br>";
                PanelContent.Controls.Add(lbl);
            }

        }
    }

    /// <summary>
    /// Colours the navigation buttons by whether their StudentAnswer slot holds a non-empty answer:
    /// light green with white text if so, white with black text if not.
    /// </summary>
    private void ShowFinishBtn()
    {
        int intNum = (int)ViewState["ExamNumber"];
        // Collects the 1-based numbers of answered slots, e.g. answers at positions 0 and 2 give
        // "1,3,".
        string intStudentAnswer = "";
        string[] strStudentAnswer = (string[])ViewState["StudentAnswer"];
        for (int i = 0; i < strStudentAnswer.Length; i++)
        {
            if (strStudentAnswer[i] != null && strStudentAnswer[i] != "")
            {
                intStudentAnswer = intStudentAnswer + (i + 1).ToString() + ",";
            }
        }
        int iLength = 0;
        // Drops the trailing comma; "1," becomes "1", and an empty list stays empty.
        if (intStudentAnswer.Length > 1)
        {
            iLength = intStudentAnswer.Length - 1;
            intStudentAnswer = intStudentAnswer.Substring(0, iLength);
        }
        // The number i and the list are each wrapped in commas before being passed to
        // IsTagStringInTagString, and the two opposite conditions give every button one of the two
        // colour pairs.
        for (int i = 1; i <= intNum; i++)
        {
            if (mystr.IsTagStringInTagString("," + i.ToString() + ",", "," + intStudentAnswer + ","))
            {
                // The cast assumes CreateBtn has already made a button for every number up to
                // ExamNumber on this request.
                Button btn = (Button)PanelContent.FindControl("btn" + i.ToString());
                btn.BackColor = System.Drawing.Color.LightGreen;
                btn.ForeColor = System.Drawing.Color.White;
            }
            if (!mystr.IsTagStringInTagString("," + i.ToString() + ",", "," + intStudentAnswer + ","))
            {
                Button btn = (Button)PanelContent.FindControl("btn" + i.ToString());
                btn.BackColor = System.Drawing.Color.White;
                btn.ForeColor = System.Drawing.Color.Black;
            }
        }
    }
    /// <summary>
    /// Marks the current question, given as a 1-based number, in sky blue over whatever
    /// ShowFinishBtn set.
    /// </summary>
    private void ShowNowBtn(int i)
    {
        Button btn = (Button)PanelContent.FindControl("btn" + i.ToString());
        btn.BackColor = System.Drawing.Color.SkyBlue;
        btn.ForeColor = System.Drawing.Color.White;
    }

    /// <summary>
    /// A numbered button's text is its question number, counted from 1.
    /// </summary>
    private void btn_Click(object sender, EventArgs e)
    {
        //下一题启用
        btnNext.Enabled = true;
        // Next is re-enabled first because it may have been disabled on the last question.
        QuestionChanged(int.Parse(((Button)sender).Text));

        Js.RegisterStartupScript(this, "setTimeEnd();");

    }
    #endregion
    /// <summary>
    /// Closes the exam screen with a message: clears and hides every question control and panel and
    /// disables Up and Next; Start and End are left as they are.
    /// </summary>
    private void EndCountrol(string strMsg)
    {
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
        lblMessage.Text = strMsg;
        btnUp.Enabled = false;
        btnNext.Enabled = false;
        PanelContent.Visible = false;
        PanelMessage.Visible = false;



        lblRequest.Visible = false;
        txtAnswer.Visible = false;

    }
}

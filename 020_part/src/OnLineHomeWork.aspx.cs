/*
 * Runs one online homework attempt for the homework whose id comes from the ExamID query value. On
 * first load it checks that the question bank holds enough questions per course, type and
 * difficulty, shows a summary, and stores the total question count; every request then rebuilds
 * one numbered jump button per question. Starting loads the question ids, creates or reuses the
 * user's mark record, replaces earlier answer rows with blank ones and shows question 1. Previous,
 * next and the jump buttons each read the on-screen answer, store it in the ViewState array and
 * through ModifyAnswer, then render another question; ending grades the stored answers and saves
 * the score. Everything between postbacks lives in ViewState: Number1 (shown question index),
 * Number2 (answer slot), ExamQuestion, Mark (types), StudentAnswer and ExamType.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using SMART.Web.Tool;
using LMS.BFL;
using LMS.Model;

public partial class Exam_OnLineHomeWork : LMS.PageBase
{
    /// <summary>
    /// Used only by ShowFinishBtn, which asks it whether a comma-wrapped number such as ",3,"
    /// occurs in a comma-wrapped list such as ",1,3,4,".
    /// </summary>
    str mystr = new str();
    /// <summary>
    /// Runs on every request. Only the first load performs the checks and setup; every postback
    /// just rebuilds the jump buttons from ExamNumber so that their click events and FindControl
    /// lookups work.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // These headers make the response expire at once and forbid caching, so going back to the
        // page asks the server for it again.
        Response.Buffer = true;
        Response.ExpiresAbsolute = DateTime.Now;
        Response.Expires = 0;
        Response.CacheControl = "no-cache";

        // The client-side confirm returns false when the user cancels, and that stops the End
        // postback.
        this.btnEnd.Attributes.Add("onclick", "return confirm('您确定要结束作业吗?');");

        if (!IsPostBack)
        {
            // Kept for btnReturn. When the browser sends no referrer, the page's own raw URL is
            // used instead.
            ViewState["BackUrl"] = Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : Request.RawUrl;

            // Default count. With 0, CreateBtn builds no buttons.
            ViewState["ExamNumber"] = 0;

            // int.Parse throws when ExamID is missing or not numeric, so this page needs a valid
            // ExamID on every first load.
            DataSet dsSets = HomeWorkSetBFL.Instance.SelectHomeWorkCourse(int.Parse(Request.QueryString["ExamID"]));
            ViewState["setNumber"] = dsSets;


            // One row per course taking part in this homework. Each row holds the twelve required
            // counts (four types times three difficulties) that are checked below.
            if (dsSets.Tables[0].Rows.Count > 0)
            {
                for (int n = 0; n < dsSets.Tables[0].Rows.Count; n++)
                {
                    // The code reads rows 0 to 11 of the returned table as available counts, in
                    // the same order as the twelve required columns below. It assumes at least
                    // twelve rows.
                    DataSet dsTheSPNum = AchievementBFL.Instance.FindExamNum(int.Parse(dsSets.Tables[0].Rows[n]["CourseID"].ToString()));
                    int num = 0;
                    // Each comparison adds 1 when the bank holds fewer questions than required.
                    // For example, 5 available against a RadioEasy of 8 makes num 1, and that
                    // alone blocks the attempt.
                    if (int.Parse(dsTheSPNum.Tables[0].Rows[0][0].ToString()) < int.Parse(dsSets.Tables[0].Rows[n]["RadioEasy"].ToString())) { ++num; }
                    if (int.Parse(dsTheSPNum.Tables[0].Rows[1][0].ToString()) < int.Parse(dsSets.Tables[0].Rows[n]["RadioCommonly"].ToString())) { ++num; }
                    if (int.Parse(dsTheSPNum.Tables[0].Rows[2][0].ToString()) < int.Parse(dsSets.Tables[0].Rows[n]["RadioHard"].ToString())) { ++num; }
                    if (int.Parse(dsTheSPNum.Tables[0].Rows[3][0].ToString()) < int.Parse(dsSets.Tables[0].Rows[n]["CheckEasy"].ToString())) { ++num; }
                    if (int.Parse(dsTheSPNum.Tables[0].Rows[4][0].ToString()) < int.Parse(dsSets.Tables[0].Rows[n]["CheckCommonly"].ToString())) { ++num; }
                    if (int.Parse(dsTheSPNum.Tables[0].Rows[5][0].ToString()) < int.Parse(dsSets.Tables[0].Rows[n]["CheckHard"].ToString())) { ++num; }
                    if (int.Parse(dsTheSPNum.Tables[0].Rows[6][0].ToString()) < int.Parse(dsSets.Tables[0].Rows[n]["OpinionsEasy"].ToString())) { ++num; }
                    if (int.Parse(dsTheSPNum.Tables[0].Rows[7][0].ToString()) < int.Parse(dsSets.Tables[0].Rows[n]["OpinionsCommonly"].ToString())) { ++num; }
                    if (int.Parse(dsTheSPNum.Tables[0].Rows[8][0].ToString()) < int.Parse(dsSets.Tables[0].Rows[n]["OpinionsHard"].ToString())) { ++num; }
                    if (int.Parse(dsTheSPNum.Tables[0].Rows[9][0].ToString()) < int.Parse(dsSets.Tables[0].Rows[n]["AnswerEasy"].ToString())) { ++num; }
                    if (int.Parse(dsTheSPNum.Tables[0].Rows[10][0].ToString()) < int.Parse(dsSets.Tables[0].Rows[n]["AnswerCommonly"].ToString())) { ++num; }
                    if (int.Parse(dsTheSPNum.Tables[0].Rows[11][0].ToString()) < int.Parse(dsSets.Tables[0].Rows[n]["AnswerHard"].ToString())) { ++num; }
                    // One shortfall in any course stops setup. Start is disabled, the page can
                    // only be left through Return, and ExamNumber 1 makes later postbacks build a
                    // single jump button.
                    if (num > 0)
                    {
                        this.btnStart.Enabled = false;
                        HideQuestion(false);
                        ViewState["ExamNumber"] = 1;
                        this.btnReturn.Enabled = true;
                        SMART.Web.Tool.js.MessageBox(this, "题库中该科目题目数量不足，无法进行考试！");
                        // Returning here skips CreateBtn for this request, so no jump buttons
                        // appear until the next postback.
                        return;
                    }
                }
            }

            // The homework's settings row. Only row 0 is used for the pass mark, the four type
            // counts and the name.
            DataSet dsExamSet = HomeWorkSetBFL.Instance.GetHomeWorkSetDS("HomeWorkID=" + int.Parse(Request.QueryString["ExamID"]));
            if (dsExamSet.Tables[0].Rows.Count > 0)
            {
                this.ViewState["ds"] = dsExamSet;
                // PassMark becomes the full-score scale in btnEnd_Click when no per-type point
                // values exist.
                this.ViewState["PassMark"] = dsExamSet.Tables[0].Rows[0]["Mark"].ToString();
                // The total is the sum of the four type counts. For example, 10 single, 5
                // multiple, 5 true/false and 2 essay give 22 questions and 22 jump buttons.
                int num = int.Parse(dsExamSet.Tables[0].Rows[0]["RadioButtons"].ToString())
                    + int.Parse(dsExamSet.Tables[0].Rows[0]["CheckBoxs"].ToString())
                    + int.Parse(dsExamSet.Tables[0].Rows[0]["Opinions"].ToString())
                    + int.Parse(dsExamSet.Tables[0].Rows[0]["Answer"].ToString());
                ViewState["ExamNumber"] = num;
                string str = "本次考试的科目为" + dsExamSet.Tables[0].Rows[0]["HomeWorkName"].ToString() + "，共" + num.ToString() + "道题，其中单选题" +
                    dsExamSet.Tables[0].Rows[0]["RadioButtons"].ToString() + "题，多选题" + dsExamSet.Tables[0].Rows[0]["CheckBoxs"].ToString() + "题，判断题"
                    + dsExamSet.Tables[0].Rows[0]["Opinions"].ToString() + "题，问答题" + dsExamSet.Tables[0].Rows[0]["Answer"].ToString() + "题";
                lblMessage.Text = str;
            }
            else
            {
                // With no settings row, the page is locked the same way as a shortage: Start
                // disabled, one jump button on later postbacks, Return enabled.
                this.btnStart.Enabled = false;
                SMART.Web.Tool.js.MessageBox(this, "没有本科考试信息！管理员没有设置本科考试信息！");
                HideQuestion(false);
                ViewState["ExamNumber"] = 1;
                this.btnReturn.Enabled = true;
                return;
            }
            // Keeps the A/B option controls hidden until Start is pressed.
            HideQuestion(false);
        }
        this.ViewState["Flag"] = "";
        // Dynamic controls do not survive postbacks, so the buttons must be re-added before event
        // handling. The cast needs ExamNumber to already be stored as an int.
        CreateBtn((int)ViewState["ExamNumber"]);
    }

    /// <summary>
    /// Starts or restarts the attempt. The order matters: the mark record must exist, old answers
    /// are removed and blank rows inserted, types are collected, and only then is the first
    /// question shown.
    /// </summary>
    protected void btnStart_Click(object sender, EventArgs e)
    {
        DataSet ds = (DataSet)ViewState["ds"];

        this.PanelContent.Visible = true;
        this.PanelMessage.Visible = true;
        this.lblMessage.Visible = false;

        // All three arrays have ExamNumber slots. The question rows loaded below must not
        // outnumber these slots, or the assignment throws; any unused slots keep id 0.
        int[] ExamQuestion = new int[(int)ViewState["ExamNumber"]];  //作业题

        string[] StudentAnswer = new string[(int)ViewState["ExamNumber"]]; //考生作业题回答
        int[] Mark = new int[(int)ViewState["ExamNumber"]];     //每道题的类型

        // A fresh array of nulls. Null means "not visited", which ShowFinishBtn and grading both
        // treat as unanswered.
        ViewState["StudentAnswer"] = StudentAnswer;

        int Number1;
        int Length = 0;
        int ID = -1;
        Number1 = 0; Length = 0;

        // The placeholder mark record: ExamMark -1 and IsPass 2, with both times set to now.
        // btnEnd_Click later writes the real score through Modify with the record's ID.
        UserHomeWorkMark userMark = new UserHomeWorkMark();
        userMark.UserID = SysAccess.UserId;
        userMark.HomeWorkID = int.Parse(Request.QueryString["ExamID"]);
        userMark.ExamMark = -1;
        userMark.ExamTime = System.DateTime.Now;
        userMark.IsPass = 2;
        userMark.LastWriteTime = System.DateTime.Now;
        HideQuestion(true);

        // An existing record for this user and homework is reused, so repeated starts update one
        // record instead of adding more.
        DataSet ds_Userid = HomeWorkSetBFL.Instance.FindHomeWorkMsg(userMark.UserID, userMark.HomeWorkID);
        if (ds_Userid.Tables[0].Rows.Count > 0)
        {
            ID = Convert.ToInt32(ds_Userid.Tables[0].Rows[0]["ID"]);
            userMark.ID = ID;
        }
        else
        {
            // AddHomeWorkMark's return value is taken as the new record's ID. On failure, values
            // of 0 or below only trigger a message, and the handler carries on.
            ID = HomeWorkSetBFL.Instance.AddHomeWorkMark(userMark);
            if (ID <= 0)
            {
                SMART.Web.Tool.js.MessageBox(this, "插入考生信息失败，请重新开始");
            }
        }

        // 删除上次学员作业记录
        HomeWorkAnswers delAnswer = new HomeWorkAnswers();
        delAnswer.HomeWorkID = int.Parse(Request.QueryString["ExamID"]);
        delAnswer.UserID = SysAccess.UserId;
        delAnswer.LastWriteTime = System.DateTime.Now;
        // Runs before the blank rows are inserted below, so the rows that ModifyAnswer later
        // updates are the ones from this start.
        HomeWorkSetBFL.Instance.DeleteOldHomeWork(delAnswer);

        // The row order of this result fixes the question numbering. Row i becomes question i+1
        // and jump button i+1.
        DataSet dsn = HomeWorkSetBFL.Instance.GetHomeWorkQuestionDataSet("HomeWorkID=" + int.Parse(Request.QueryString["ExamID"]));
        if (dsn.Tables[0].Rows.Count > 0)
        {
            for (int i = 0; i < dsn.Tables[0].Rows.Count; i++)
            {
                ExamQuestion[i] = Int32.Parse(dsn.Tables[0].Rows[i]["ThemaID"].ToString());
            }
        }
        else
        {
            // With no questions configured, the page reverts to its locked state and stops before
            // anything is inserted or shown.
            HideQuestion(false);
            this.btnReturn.Enabled = true;
            this.PanelMessage.Visible = false;
            this.PanelContent.Visible = false;
            SMART.Web.Tool.js.MessageBox(this, "管理员没有设置作业题，无法进行作业活动！");
            return;
        }

        // 插入空白学员作业记录
        HomeWorkAnswers delAnswerSave = new HomeWorkAnswers();
        // One object is reused for every insert, and only ThemaID changes. Each question therefore
        // gets an empty-answer row for this user and homework.
        delAnswerSave.Answer = "";
        delAnswerSave.UserID = SysAccess.UserId;
        delAnswerSave.HomeWorkID = int.Parse(Request.QueryString["ExamID"]);

        for (int j = 0; j < ExamQuestion.Length; j++)
        {
            delAnswerSave.ThemaID = ExamQuestion[j];
            HomeWorkSetBFL.Instance.InsertAnswer(delAnswerSave);

            DataSet ds_Answer = AchievementBFL.Instance.FindAnswerAndMark(ExamQuestion[j]);

            // The question type is read from row 0 of the answer lookup. The values used later are
            // 1 single choice, 2 multiple choice, 3 true/false, and anything else essay.
            Mark[j] = Convert.ToInt32(ds_Answer.Tables[0].Rows[0]["Type"]);
        }
        // 提取第一道题目的信息
        DataSet ds_Question = AchievementBFL.Instance.FindQuestion(ExamQuestion[Number1]);
        lblNumber.Text = (Number1 + 1).ToString() + ".";
        // QuestnNum must be set before ControlType runs, because the question title is built from
        // it.
        ViewState["QuestnNum"] = (Number1 + 1).ToString() + ".";
        ControlType(ds_Question);
        // On the next postback, GetQuestionAnswer reads ExamType to decide between the text box
        // and option letters, so it must always describe the question on screen.
        ViewState["ExamType"] = ds_Question.Tables[0].Rows[0]["Type"].ToString();//试题类型
        ViewState["Mark"] = Mark;            //存每道题的类型
        ViewState["ExamQuestion"] = ExamQuestion;

        // Number1 is the 0-based index of the shown question. Number2 is the StudentAnswer slot
        // that the next save writes to. Both start at 0.
        ViewState["Number1"] = Number1;
        ViewState["Number2"] = Length;
        ViewState["ExamID"] = ID;

        this.btnNext.Enabled = true;
        this.btnUp.Enabled = true;
        this.btnEnd.Enabled = true;
        this.btnStart.Enabled = false;
        this.btnReturn.Enabled = false;
        // Colours the answered buttons green, then the current one sky blue. Because this comes
        // second, the current button's colour wins.
        ShowFinishBtn();
        ShowNowBtn(1);
    }

    /// <summary>
    /// 点击上一题
    /// </summary>
    protected void btnUp_Click(object sender, EventArgs e)
    {
        // Resets the layout before saving. ShowManage(true) brings back the option layout, and
        // ControlAnswer(false, 8) hides every radio and shows all eight checkboxes; ControlType
        // later narrows this for the new question.
        lblRequest.Visible = false;
        txtAnswer.Visible = false;
        ShowManage(true);
        ControlAnswer(false, 8);
        btnNext.Enabled = true;

        int Number1 = (int)ViewState["Number1"];
        int Number2 = (int)ViewState["Number2"];
        int ID = (int)ViewState["ExamID"];
        int[] ExamQuestion = (int[])ViewState["ExamQuestion"];           //作业题
        string[] StudentAnswer = (string[])ViewState["StudentAnswer"];     //学员作答

        // Always true while Number1 is a valid index. Previous is handled inside this block.
        if (Number1 < ExamQuestion.Length)
        {
            HomeWorkAnswers userAnswer = new HomeWorkAnswers();
            userAnswer.ThemaID = ExamQuestion[Number1];
            // Read before ControlVisable clears the selections, otherwise the answer would come
            // back empty.
            userAnswer.Answer = GetQuestionAnswer();                 //获得学生回答作业题
            userAnswer.UserID = SysAccess.UserId;
            userAnswer.HomeWorkID = int.Parse(Request.QueryString["ExamID"]);

            // The answer goes into slot Number2, not Number1, and Number2 then steps back without
            // going below 0. For example, Number2 3 stores at slot 3 and becomes 2.
            StudentAnswer[Number2] = userAnswer.Answer;              //保存学生回答作业题到数组
            if (Number2 != 0)
                Number2--;
            ViewState["StudentAnswer"] = StudentAnswer;
            ViewState["Number2"] = Number2;

            // A result above 0 counts as saved. Only then are the selections cleared; on failure
            // the message appears but the page still moves back.
            int ii = HomeWorkSetBFL.Instance.ModifyAnswer(userAnswer);

            if (ii > 0)
            {
                ControlVisable(false);
            }
            else
            {
                SMART.Web.Tool.js.MessageBox(this, "保存失败！请重新保存！");
            }

            // At index 0 there is no earlier question, so the first question is re-rendered and a
            // notice is shown.
            if (Number1 != 0)
            {
                Number1--;

                DataSet ds_Question = AchievementBFL.Instance.FindQuestion(ExamQuestion[Number1]);
                lblNumber.Text = (Number1 + 1).ToString() + ".";
                ViewState["QuestnNum"] = (Number1 + 1).ToString() + ".";
                ControlType(ds_Question);
                // The essay box is emptied first, so it stays blank when no earlier answer was
                // stored for this question.
                if (ds_Question.Tables[0].Rows[0]["Type"].ToString() == "4")
                {
                    txtAnswer.Text = string.Empty;
                }
                // Restores the earlier answer for the question now shown, reading it by its own
                // index Number1.
                VisibleAnswer(StudentAnswer[Number1], ds_Question.Tables[0].Rows[0]["Type"].ToString());

                ViewState["ExamType"] = ds_Question.Tables[0].Rows[0]["Type"].ToString();
                ViewState["Number1"] = Number1;
            }
            else
            {
                //返回第一道题目
                DataSet ds_Question = AchievementBFL.Instance.FindQuestion(ExamQuestion[0]);
                lblNumber.Text = (1).ToString() + ".";
                ViewState["QuestnNum"] = (Number1 + 1).ToString() + ".";
                ControlType(ds_Question);
                VisibleAnswer(StudentAnswer[Number1], ViewState["ExamType"].ToString());
                SMART.Web.Tool.js.MessageBox(this, "已经是第一题！");
            }
        }
        ShowFinishBtn();
        // Number1 has already been moved, so this highlights the button of the question now shown.
        ShowNowBtn(Number1 + 1);
    }

    /// <summary>
    /// 点击下一题
    /// </summary>
    protected void btnNext_Click(object sender, EventArgs e)
    {
        // Same reset as btnUp_Click, so answers from the previous question's controls do not carry
        // over.
        lblRequest.Visible = false;
        txtAnswer.Visible = false;
        ShowManage(true);
        ControlAnswer(false, 8);

        int Number1 = (int)ViewState["Number1"];
        int Number2 = (int)ViewState["Number2"];
        int[] Mark = (int[])ViewState["Mark"];            //每道题的类型
        int[] ExamQuestion = (int[])ViewState["ExamQuestion"];          //作业题
        string[] StudentAnswer = (string[])ViewState["StudentAnswer"];    //学员作答

        // Any question before the last: save, advance Number2, then render question Number1+1.
        if (Number1 < ExamQuestion.Length - 1)
        {
            HomeWorkAnswers userAnswer = new HomeWorkAnswers();
            userAnswer.ThemaID = ExamQuestion[Number1];
            userAnswer.Answer = GetQuestionAnswer();//获得学生回答作业题
            userAnswer.UserID = SysAccess.UserId;
            userAnswer.HomeWorkID = int.Parse(Request.QueryString["ExamID"]);

            StudentAnswer[Number2] = userAnswer.Answer;     //保存学生回答作业题到数组

            // Number2 is not limited here. It moves in step with Number1 when the user navigates
            // only with Next.
            Number2++;

            ViewState["StudentAnswer"] = StudentAnswer;
            ViewState["Number2"] = Number2;

            int ii = HomeWorkSetBFL.Instance.ModifyAnswer(userAnswer);

            if (ii > 0)
            {
                ControlVisable(false);
            }
            else
            {
                SMART.Web.Tool.js.MessageBox(this, "保存失败！请重新保存！");
            }

            // The next question is fetched before Number1 is increased, so the index used is the
            // new one.
            DataSet ds_Question = AchievementBFL.Instance.FindQuestion(ExamQuestion[Number1 + 1]);
            Number1++;
            lblNumber.Text = (Number1 + 1).ToString() + ".";

            ViewState["QuestnNum"] = (Number1 + 1).ToString() + ".";
            ControlType(ds_Question);//根据题目类型绑定

            // Type 4 is the essay type here. The box is blanked before VisibleAnswer fills in any
            // stored text.
            if (ds_Question.Tables[0].Rows[0]["Type"].ToString() == "4")
            {
                txtAnswer.Text = string.Empty;
            }

            VisibleAnswer(StudentAnswer[Number1], ds_Question.Tables[0].Rows[0]["Type"].ToString());

            ViewState["ExamType"] = ds_Question.Tables[0].Rows[0]["Type"].ToString();
            ViewState["Number1"] = Number1;
        }
        else if (Number1 == ExamQuestion.Length - 1)
        {
            HomeWorkAnswers userAnswer = new HomeWorkAnswers();
            userAnswer.ThemaID = ExamQuestion[Number1];
            userAnswer.Answer = GetQuestionAnswer();	//获得学生回答考试题
            userAnswer.UserID = SysAccess.UserId;
            userAnswer.HomeWorkID = int.Parse(Request.QueryString["ExamID"]);

            StudentAnswer[Number2] = userAnswer.Answer; //保存学生回答考试题到数组
            ViewState["StudentAnswer"] = StudentAnswer;
            ViewState["Number2"] = Number2;

            int ii = HomeWorkSetBFL.Instance.ModifyAnswer(userAnswer);
            if (ii > 0)
            {
                ControlVisable(false);

                DataSet ds_Question = AchievementBFL.Instance.FindQuestion(ExamQuestion[Number1]);
                lblNumber.Text = (Number1 + 1).ToString() + ".";
                ViewState["QuestnNum"] = (Number1 + 1).ToString() + ".";
                ControlType(ds_Question);//根据题目类型绑定
                if (ds_Question.Tables[0].Rows[0]["Type"].ToString() == "4")
                {
                    txtAnswer.Text = string.Empty;
                }

                VisibleAnswer(StudentAnswer[Number1], ds_Question.Tables[0].Rows[0]["Type"].ToString());
            }
            else
            {
                SMART.Web.Tool.js.MessageBox(this, "保存失败！请重新保存！");
            }
            // This notice is shown whether or not the save succeeded. Next stays disabled until a
            // jump button re-enables it.
            SMART.Web.Tool.js.MessageBox(this, "已是最后一题，请检查提交！");
            this.btnNext.Enabled = false;

        }
        ShowFinishBtn();
        ShowNowBtn(Number1 + 1);
    }
    /// <summary>
    /// Saves the answer on screen, grades every stored answer against the correct answers, writes
    /// the score to the mark record, then hides the question area.
    /// </summary>
    protected void btnEnd_Click(object sender, EventArgs e)
    {
        // Set to 1 when a matching answer is of a type other than 1 to 3. It only adds a note to
        // the score label.
        int flagAnswer = -1;
        int Mark = 0;
        int Number1 = (int)ViewState["Number1"];
        int Number2 = (int)ViewState["Number2"];
        int[] mark = (int[])ViewState["Mark"];            //每道题的类型
        int[] ExamQuestion = (int[])ViewState["ExamQuestion"];          //作业题
        // Correct answers are looked up again for every question, in the same order as
        // ExamQuestion, so index i lines up with sa[i] and mark[i].
        string[] Answer = new string[ExamQuestion.Length];          //真实答案
        for (int k = 0; k < ExamQuestion.Length; k++)
        {
            DataSet ds_Answer = AchievementBFL.Instance.FindAnswerAndMark(ExamQuestion[k]);
            Answer[k] = ds_Answer.Tables[0].Rows[0]["Answer"].ToString();
        }
        string[] StudentAnswer = (string[])ViewState["StudentAnswer"];    //学员作答


        // The same save as in navigation. Here the ModifyAnswer result is not checked.
        if (Number1 < ExamQuestion.Length)
        {
            HomeWorkAnswers userAnswer = new HomeWorkAnswers();
            userAnswer.ThemaID = ExamQuestion[Number1];
            userAnswer.Answer = GetQuestionAnswer();	//获得学生回答考试题
            userAnswer.UserID = SysAccess.UserId;
            userAnswer.HomeWorkID = int.Parse(Request.QueryString["ExamID"]);

            StudentAnswer[Number2] = userAnswer.Answer; //保存学生回答考试题到数组
            ViewState["StudentAnswer"] = StudentAnswer;
            HomeWorkSetBFL.Instance.ModifyAnswer(userAnswer);
        }
        // Per-type point values for this homework. If the result has no row, grading falls back to
        // counting correct answers and scaling by PassMark.
        DataSet ds_Mark = HomeWorkSetBFL.Instance.SelectSetMark(int.Parse(Request.QueryString["ExamID"].ToString()));
        string[] sa;
        string WrongId = "";
        sa = (string[])ViewState["StudentAnswer"];
        for (int i = 0; i < Answer.Length; i++)
        {
            // Slots that stayed null are never visited. They add no points and are not listed as
            // wrong.
            if (sa[i] != null)
            {
                // An exact match after trimming, so letter order counts. GetQuestionAnswer always
                // builds letters from A to H, so checking C and A produces "AC".
                if (Answer[i].Trim() == sa[i].Trim())
                {
                    if (ds_Mark.Tables[0].Rows.Count > 0)
                    {
                        // The points come from the column for the question's type. Type 1 uses
                        // Radio, 2 uses Check, 3 uses Options, and every other type uses Answer.
                        if (mark[i] == 1)
                        {
                            Mark = Mark + int.Parse(ds_Mark.Tables[0].Rows[0]["Radio"].ToString());
                        }
                        else if (mark[i] == 2)
                        {
                            Mark = Mark + int.Parse(ds_Mark.Tables[0].Rows[0]["Check"].ToString());
                        }
                        else if (mark[i] == 3)
                        {
                            Mark = Mark + int.Parse(ds_Mark.Tables[0].Rows[0]["Options"].ToString());
                        }
                        else
                        {
                            Mark = Mark + int.Parse(ds_Mark.Tables[0].Rows[0]["Answer"].ToString());
                            flagAnswer = 1;
                        }
                    }
                    else
                    {
                        // With no point table, each correct answer counts as one.
                        Mark++;
                    }
                }
                else
                {
                    // Builds a comma-terminated list of wrongly answered question ids, for example
                    // "12,15,". The trailing comma is trimmed when the list is stored.
                    WrongId = WrongId + ExamQuestion[i].ToString() + ",";
                }
            }
        }

        int ID = (int)ViewState["ExamID"];

        if (ds_Mark.Tables[0].Rows.Count > 0)
        {
            // flagAnswer only changes the label text. The saved score is the same in both
            // branches.
            if (flagAnswer > 0)
            {
                lblMark.Text = Mark.ToString() + "(不包括问答题)";
            }
            else
            {
                lblMark.Text = Mark.ToString();
            }
            // A result above 0 counts as success. End is disabled only then, so a failed save can
            // be tried again.
            int iii = HomeWorkSetBFL.Instance.Modify(ID, Mark);
            if (iii > 0)
            {
                this.btnEnd.Enabled = false;
            }
            else
            {
                SMART.Web.Tool.js.MessageBox(this, "考试成绩保存失败！");
            }
        }
        else
        {
            // Integer division of correct count times PassMark by the number of questions. For
            // example, 7 correct with PassMark 100 over 9 questions gives 700/9 = 77.
            lblMark.Text = (Mark * int.Parse(ViewState["PassMark"].ToString()) / (ExamQuestion.Length)).ToString();
            int iiiii = HomeWorkSetBFL.Instance.Modify(ID, Mark * int.Parse(ViewState["PassMark"].ToString()) / (ExamQuestion.Length));
            if (iiiii > 0)
            {
                this.btnEnd.Enabled = false;
            }
            else
            {
                SMART.Web.Tool.js.MessageBox(this, "考试成绩保存失败！");
            }
        }
        // Kept for btnLock_Click, for example "12,15".
        this.ViewState["WrongId"] = WrongId.TrimEnd(',');
        // Clears the selections and hides every question control, leaving only the finish message
        // and Return.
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
        lblMessage.Text = "完成作业！谢谢！";
        btnUp.Enabled = false;
        btnNext.Enabled = false;
        PanelContent.Visible = false;
        PanelMessage.Visible = false;
        btnReturn.Enabled = true;
        lblRequest.Visible = false;
        txtAnswer.Visible = false;
    }

    /// <summary>
    /// 翻题
    /// </summary>
    protected void QuestionChanged(int num)
    {
        // Called by the jump buttons with a 1-based question number. It saves the shown answer the
        // same way Previous and Next do, then renders question num.
        lblRequest.Visible = false;
        txtAnswer.Visible = false;

        ShowManage(true);
        ControlAnswer(false, 8);

        int Number1 = (int)ViewState["Number1"];
        int Number2 = (int)ViewState["Number2"];
        int[] Mark = (int[])ViewState["Mark"];            //每道题的类型
        int[] ExamQuestion = (int[])ViewState["ExamQuestion"];          //作业题
        string[] StudentAnswer = (string[])ViewState["StudentAnswer"];    //学员作答

        HomeWorkAnswers userAnswer = new HomeWorkAnswers();
        userAnswer.ThemaID = ExamQuestion[Number1];
        userAnswer.Answer = GetQuestionAnswer();	//获得学生回答考试题
        userAnswer.UserID = SysAccess.UserId;
        userAnswer.HomeWorkID = int.Parse(Request.QueryString["ExamID"]);

        // The answer is stored in slot Number2. Number2 is then set to the target's index, so the
        // next save writes to the slot of the question about to be shown.
        StudentAnswer[Number2] = userAnswer.Answer; //保存学生回答考试题到数组
        ViewState["StudentAnswer"] = StudentAnswer;

        if (num > 0)
        {
            ViewState["Number2"] = num - 1;
        }

        int ii = HomeWorkSetBFL.Instance.ModifyAnswer(userAnswer);

        if (ii > 0)
        {
            ControlVisable(false);
        }
        else
        {
            SMART.Web.Tool.js.MessageBox(this, "保存失败！请重新保存！");
        }
        // Jump buttons are numbered from 1, so num is 0 only when called from elsewhere. The
        // current question then stays on screen.
        if (num != 0)
        {
            // Converts the 1-based button number into the 0-based index used by ExamQuestion and
            // StudentAnswer.
            Number1 = num - 1;

            DataSet ds_Question = AchievementBFL.Instance.FindQuestion(ExamQuestion[Number1]);
            lblNumber.Text = (Number1 + 1).ToString() + ".";
            ViewState["QuestnNum"] = (Number1 + 1).ToString() + ".";
            ControlType(ds_Question);
            if (ds_Question.Tables[0].Rows[0]["Type"].ToString() == "4")
            {
                txtAnswer.Text = string.Empty;
            }
            VisibleAnswer(StudentAnswer[Number1], ds_Question.Tables[0].Rows[0]["Type"].ToString());
            ViewState["ExamType"] = ds_Question.Tables[0].Rows[0]["Type"].ToString();
            ViewState["Number1"] = Number1;
        }
        else
        {
            SMART.Web.Tool.js.MessageBox(this, "没有选中任何题目！");
        }
        ShowFinishBtn();
        ShowNowBtn(Number1 + 1);
    }

    #region 获得学生回答的考试题答案
    /// <summary>
    /// Turns the controls into the stored answer form. For type 4 it is the trimmed essay text;
    /// otherwise it is option letters. The result is compared as a string with the correct answer
    /// in btnEnd_Click.
    /// </summary>
    private string GetQuestionAnswer()
    {
        string answer = "";
        if (ViewState["ExamType"].ToString() == "4")
        {
            answer = answer + txtAnswer.Text.ToString().Trim();
        }
        else
        {
            // The true/false radios are tested first, and one of them set gives "A" or "B" alone.
            // ControlVisable clears them on every move, so they are set only when the user picked
            // one.
            if (this.rbtnRight.Checked == true)
            {
                answer = answer + "A";
            }
            else if (this.rbtnWrong.Checked == true)
            {
                answer = answer + "B";
            }
            else
            {
                // Each letter is added at most once, from either its checkbox or its radio, in
                // fixed A to H order. Nothing checked gives an empty string, which ShowFinishBtn
                // treats as unanswered.
                if (this.chkAnswerA.Checked == true)
                {
                    answer = answer + "A";
                }
                else if (this.rbtnA.Checked == true)
                {
                    answer = answer + "A";
                }

                if (this.chkAnswerB.Checked == true)
                {
                    answer = answer + "B";
                }
                else if (this.rbtnB.Checked == true)
                {
                    answer = answer + "B";
                }

                if (this.chkAnswerC.Checked == true)
                {
                    answer = answer + "C";
                }
                else if (this.rbtnC.Checked == true)
                {
                    answer = answer + "C";
                }

                if (this.chkAnswerD.Checked == true)
                {
                    answer = answer + "D";
                }
                else if (this.rbtnD.Checked == true)
                {
                    answer = answer + "D";
                }

                if (this.chkAnswerE.Checked == true)
                {
                    answer = answer + "E";
                }
                else if (this.rbtnE.Checked == true)
                {
                    answer = answer + "E";
                }

                if (this.chkAnswerF.Checked == true)
                {
                    answer = answer + "F";
                }
                else if (this.rbtnF.Checked == true)
                {
                    answer = answer + "F";
                }

                if (this.chkAnswerG.Checked == true)
                {
                    answer = answer + "G";
                }
                else if (this.rbtnG.Checked == true)
                {
                    answer = answer + "G";
                }

                if (this.chkAnswerH.Checked == true)
                {
                    answer = answer + "H";
                }
                else if (this.rbtnH.Checked == true)
                {
                    answer = answer + "H";
                }
            }
        }
        return answer;
    }
    #endregion
    #region 显示学生曾经回答的考试题答案
    /// <summary>
    /// Puts a stored answer back on screen. Null (never visited) changes nothing, type 4 fills the
    /// text box, and type 3 maps "A" to right and "B" to wrong.
    /// </summary>
    private void VisibleAnswer(string answer, string Type)
    {
        if (answer != null)
        {
            if (Type == "4")
            {
                txtAnswer.Text = answer;
            }
            else
            {
                if (Type == "3")
                {
                    if (answer == "A")
                    {
                        this.rbtnRight.Checked = true;
                        return;
                    }
                    else if (answer == "B")
                    {
                        this.rbtnWrong.Checked = true;
                    }
                }
                else
                {
                    // Each character is handled on its own. For type 2, "BD" ticks checkboxes B
                    // and D; for other types the matching radio is set; characters outside A to H
                    // are ignored.
                    string[] testSet = new string[answer.Length];
                    for (int k = 0; k < answer.Length; k++)
                    {
                        testSet[k] = answer.Substring(k, 1);
                        if (testSet[k] == "A")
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
                        if (testSet[k] == "B")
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
                        if (testSet[k] == "C")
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
                        if (testSet[k] == "D")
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
                        if (testSet[k] == "E")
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
                        if (testSet[k] == "F")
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
                        if (testSet[k] == "G")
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
                        if (testSet[k] == "H")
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
    }
    #endregion

    #region 控件重置
    /// <summary>
    /// 翻题同时对所选答案默认选项的隐藏
    /// </summary>
    private void ControlVisable(bool flag)
    {
        // Called with false after each successful save. It unchecks every option and true/false
        // control and hides options C to H, all radios, images and players; A/B checkbox and label
        // visibility is left for ShowManage and ControlType.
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
    /// 翻题同时对题项的隐藏
    /// </summary>
    private void ControlVisable1(bool flag)
    {
        // Hides all eight option text labels. Image and video questions call it so that only the
        // media show.
        lblAnswerA.Visible = flag;
        lblAnswerB.Visible = flag;
        lblAnswerC.Visible = flag;
        lblAnswerD.Visible = flag;
        lblAnswerE.Visible = flag;
        lblAnswerF.Visible = flag;
        lblAnswerG.Visible = flag;
        lblAnswerH.Visible = flag;
    }
    #endregion

    #region 根据题型生成题目
    /// <summary>
    /// 根据题型生成题目
    /// </summary>
    private void ShowQuestion(DataSet ds)
    {
        // Maps option rows to letters, so row 0 is A, row 1 is B, and so on. Rows 0 and 1 are read
        // without a check, so choice questions need at least two option rows.
        string questnNum = ViewState["QuestnNum"].ToString();
        // The row count decides how many of options C to H are revealed. For example, 5 rows
        // reveal C, D and E, and F to H stay hidden.
        int intNum = ds.Tables[0].Rows.Count;
        //选择题！
        if (Convert.ToInt32(ds.Tables[0].Rows[0]["OptionType"]) == 1)
        {
            lblAnswerA.Visible = true;
            lblAnswerB.Visible = true;
            lblTitle.Text = questnNum + ds.Tables[0].Rows[0]["Question"].ToString();
            lblAnswerA.Text = ds.Tables[0].Rows[0]["Content"].ToString();
            lblAnswerB.Text = ds.Tables[0].Rows[1]["Content"].ToString();
            if (intNum >= 3)
            {
                lblC.Visible = true;
                lblAnswerC.Visible = true;
                lblAnswerC.Text = ds.Tables[0].Rows[2]["Content"].ToString();
                chkAnswerC.Visible = true;
            }
            if (intNum >= 4)
            {
                lblD.Visible = true;
                lblAnswerD.Visible = true;
                lblAnswerD.Text = ds.Tables[0].Rows[3]["Content"].ToString();
                chkAnswerD.Visible = true;
            }
            if (intNum >= 5)
            {
                lblE.Visible = true;
                lblAnswerE.Visible = true;
                lblAnswerE.Text = ds.Tables[0].Rows[4]["Content"].ToString();
                chkAnswerE.Visible = true;
            }
            if (intNum >= 6)
            {
                lblF.Visible = true;
                lblAnswerF.Visible = true;
                lblAnswerF.Text = ds.Tables[0].Rows[5]["Content"].ToString();
                chkAnswerF.Visible = true;
            }
            if (intNum >= 7)
            {
                lblG.Visible = true;
                lblAnswerG.Visible = true;
                lblAnswerG.Text = ds.Tables[0].Rows[6]["Content"].ToString();
                chkAnswerG.Visible = true;
            }
            // Eight is the highest count handled. With more than eight rows, only A to H are
            // shown.
            if (intNum == 8)
            {
                lblH.Visible = true;
                lblAnswerH.Visible = true;
                lblAnswerH.Text = ds.Tables[0].Rows[7]["Content"].ToString();
                chkAnswerH.Visible = true;
            }
        }
        //图片题！
        if (Convert.ToInt32(ds.Tables[0].Rows[0]["OptionType"]) == 2)
        {
            // Image options hide the text labels, then reveal one image per row. The letter labels
            // and checkboxes follow the same row-count steps as text options.
            ControlVisable1(false);
            lblTitle.Text = questnNum + ds.Tables[0].Rows[0]["Question"].ToString(); ;
            imgA.Visible = true;
            imgB.Visible = true;
            imgA.ImageUrl = ds.Tables[0].Rows[0]["Content"].ToString();
            imgB.ImageUrl = ds.Tables[0].Rows[1]["Content"].ToString();
            if (intNum >= 3)
            {
                lblC.Visible = true;
                imgC.Visible = true;
                imgC.ImageUrl = ds.Tables[0].Rows[2]["Content"].ToString();
                chkAnswerC.Visible = true;
            }
            if (intNum >= 4)
            {
                lblD.Visible = true;
                imgD.Visible = true;
                imgD.ImageUrl = ds.Tables[0].Rows[3]["Content"].ToString();
                chkAnswerD.Visible = true;
            }
            if (intNum >= 5)
            {
                lblE.Visible = true;
                imgE.Visible = true;
                imgE.ImageUrl = ds.Tables[0].Rows[4]["Content"].ToString();
                chkAnswerE.Visible = true;
            }
            if (intNum >= 6)
            {
                lblF.Visible = true;
                imgF.Visible = true;
                imgF.ImageUrl = ds.Tables[0].Rows[5]["Content"].ToString();
                chkAnswerF.Visible = true;
            }
            if (intNum >= 7)
            {
                lblG.Visible = true;
                imgG.Visible = true;
                imgG.ImageUrl = ds.Tables[0].Rows[6]["Content"].ToString();
                chkAnswerG.Visible = true;
            }
            if (intNum == 8)
            {
                lblH.Visible = true;
                imgH.Visible = true;
                imgH.ImageUrl = ds.Tables[0].Rows[7]["Content"].ToString();
                chkAnswerH.Visible = true;
            }
        }
        //视频题！
        if (Convert.ToInt32(ds.Tables[0].Rows[0]["OptionType"]) == 3)
        {
            // Video options follow the same pattern, with MovePath set from each row's Content.
            ControlVisable1(false);
            lblTitle.Text = questnNum + ds.Tables[0].Rows[0]["Question"].ToString(); ;
            WinMediaPlayerA.Visible = true;
            WinMediaPlayerB.Visible = true;
            WinMediaPlayerA.MovePath = ds.Tables[0].Rows[0]["Content"].ToString();
            WinMediaPlayerB.MovePath = ds.Tables[0].Rows[1]["Content"].ToString();
            if (intNum >= 3)
            {
                lblC.Visible = true;
                WinMediaPlayerC.Visible = true;
                WinMediaPlayerC.MovePath = ds.Tables[0].Rows[2]["Content"].ToString();
                chkAnswerC.Visible = true;
            }
            if (intNum >= 4)
            {
                lblD.Visible = true;
                WinMediaPlayerD.Visible = true;
                WinMediaPlayerD.MovePath = ds.Tables[0].Rows[3]["Content"].ToString();
                chkAnswerD.Visible = true;
            }
            if (intNum >= 5)
            {
                lblE.Visible = true;
                WinMediaPlayerE.Visible = true;
                WinMediaPlayerE.MovePath = ds.Tables[0].Rows[4]["Content"].ToString();
                chkAnswerE.Visible = true;
            }
            if (intNum >= 6)
            {
                lblF.Visible = true;
                WinMediaPlayerF.Visible = true;
                WinMediaPlayerF.MovePath = ds.Tables[0].Rows[5]["Content"].ToString();
                chkAnswerF.Visible = true;
            }
            if (intNum >= 7)
            {
                lblG.Visible = true;
                WinMediaPlayerG.Visible = true;
                WinMediaPlayerG.MovePath = ds.Tables[0].Rows[6]["Content"].ToString();
                chkAnswerG.Visible = true;
            }
            if (intNum == 8)
            {
                lblH.Visible = true;
                WinMediaPlayerH.Visible = true;
                WinMediaPlayerH.MovePath = ds.Tables[0].Rows[7]["Content"].ToString();
                chkAnswerH.Visible = true;
            }
        }
    }
    #endregion

    #region 选择题控件的可见性
    /// <summary>
    /// 选项FLAG，类型INTNUM
    /// </summary>
    private void ControlAnswer(bool flag, int intNum)
    {
        // With flag true, radios are shown and checkboxes hidden for the first intNum options;
        // false does the reverse. A and B are always switched. With intNum 4, options A to D
        // switch and E to H keep their current state.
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
    #endregion

    #region 判断题
    /// <summary>
    /// 判断题答案的Visiable
    /// </summary>
    private void ShowManage(bool flag)
    {
        // true selects the option layout (A/B labels and checkboxes). false selects the true/false
        // layout with the right and wrong radios.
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
    #endregion

    /// <summary>
    /// 根据题目类型绑定
    /// </summary>
    /// <param name="ds"></param>
    private void ControlType(DataSet ds)
    {

        // Type 1 renders the options, then switches to radios, one per option row.
        if (ds.Tables[0].Rows[0]["Type"].ToString() == "1")
        {//选择题1
            lblType.Text = "考试题型：单选题。";
            ShowQuestion(ds);
            ControlAnswer(true, ds.Tables[0].Rows.Count);//选项个数
            return;
        }
        // Type 2 keeps the checkboxes that ShowQuestion revealed.
        if (ds.Tables[0].Rows[0]["Type"].ToString() == "2")
        {//选择题2
            lblType.Text = "考试题型：多选题。";
            ShowQuestion(ds);
            return;
        }
        // True/false uses only row 0. Video or image content is shown when OptionType is 3 or 2;
        // with any other OptionType only the title appears.
        if (ds.Tables[0].Rows[0]["Type"].ToString() == "3")
        {//判断题
            lblType.Text = "考试题型：判断题。";
            ShowManage(false);
            lblTitle.Text = ViewState["QuestnNum"].ToString() + ds.Tables[0].Rows[0]["Question"].ToString();
            if (Convert.ToInt32(ds.Tables[0].Rows[0]["OptionType"]) == 3)
            {
                WinMediaPlayerA.Visible = true;
                WinMediaPlayerA.MovePath = ds.Tables[0].Rows[0]["Content"].ToString();
                return;
            }
            if (Convert.ToInt32(ds.Tables[0].Rows[0]["OptionType"]) == 2)
            {
                imgA.Visible = true;
                imgA.ImageUrl = ds.Tables[0].Rows[0]["Content"].ToString();
                return;
            }
        }
        else
        {//问答题
            // Every type other than 1 to 3 is rendered as an essay. The true/false controls that
            // ShowManage(false) revealed are hidden again, and only the text box remains.
            lblType.Text = "考试题型：问答题。";
            ShowManage(false);
            lblRight.Visible = false;
            lblWrong.Visible = false;
            rbtnRight.Visible = false;
            rbtnWrong.Visible = false;
            lblTitle.Text = ViewState["QuestnNum"].ToString() + ds.Tables[0].Rows[0]["Question"].ToString();
            lblRequest.Visible = true;
            txtAnswer.Visible = true;
        }
    }

    #region 控件隐藏
    private void HideQuestion(bool flag)
    {
        // Toggles only the A/B option controls. It hides them before Start and after End, and
        // shows them when a question is displayed.
        lblA.Visible = flag;
        lblB.Visible = flag;
        lblAnswerA.Visible = flag;
        lblAnswerB.Visible = flag;
        chkAnswerA.Visible = flag;
        chkAnswerB.Visible = flag;
    }
    #endregion

    /// <summary>
    /// 动态生成按钮
    /// </summary>
    /// <param name="intNum">总题数</param>
    private void CreateBtn(int intNum)
    {
        // Button IDs are "btn1" to "btnN", matching the lookups in ShowFinishBtn and ShowNowBtn. A
        // label is added after every tenth button, for example after 10 and 20 when there are 22
        // questions.
        for (int k = 1; k <= intNum; k++)
        {
            Button btn1 = new Button();
            btn1.ID = "btn" + k.ToString();
            btn1.Text = k.ToString();
            btn1.Width = 50;
            // All jump buttons share one handler, which reads the question number from the button
            // text.
            btn1.Click += new EventHandler(this.btn_Click);
            this.PanelContent.Controls.Add(btn1);
            if (k % 10 == 0)
            {
                Label lbl = new Label();
                lbl.Text = "</br>";
                this.PanelContent.Controls.Add(lbl);
            }
        }
    }
    /// <summary>
    /// 翻页后点击完成处理按钮的样式
    /// </summary>
    private void ShowFinishBtn()
    {
        // Colours every jump button from StudentAnswer. Slots holding a non-empty answer mark
        // button k+1 green; all others are reset to white.
        int intExamNum = (int)ViewState["ExamNumber"];
        //按顺序获得已完成的控件号
        string strNumber = "";
        string[] strAnswer = (string[])ViewState["StudentAnswer"];
        for (int k = 0; k < strAnswer.Length; k++)//答案数量
        {
            // Null (not visited) and empty (visited with nothing chosen) both count as unanswered.
            if (strAnswer[k] != null && strAnswer[k] != "")//如果存在答案
            {
                strNumber = strNumber + (k + 1).ToString() + ",";
            }
        }
        int intLength = 0;
        // Removes the trailing comma, so "1,3,4," becomes "1,3,4". An empty list stays empty.
        if (strNumber.Length > 1)//去掉最后一逗号
        {
            intLength = strNumber.Length - 1;
            strNumber = strNumber.Substring(0, intLength);
        }
        for (int j = 1; j <= intExamNum; j++)
        {
            // Wrapping both sides in commas makes ",1," match only the whole number 1, so it does
            // not match inside ",11,".
            if (mystr.IsTagStringInTagString("," + j.ToString() + ",", "," + strNumber + ","))
            {
                // The cast assumes CreateBtn built button j in this request, so j must not exceed
                // the count used there.
                Button btnText = (Button)this.PanelContent.FindControl("btn" + j.ToString());
                btnText.BackColor = System.Drawing.Color.LightGreen;
                btnText.ForeColor = System.Drawing.Color.White;
            }
            if (!mystr.IsTagStringInTagString("," + j.ToString() + ",", "," + strNumber + ","))
            {
                Button btnText = (Button)this.PanelContent.FindControl("btn" + j.ToString());
                btnText.BackColor = System.Drawing.Color.White;
                btnText.ForeColor = System.Drawing.Color.Black;
            }
        }
    }
    /// <summary>
    /// 显示正在操作的按钮，颜色改变
    /// </summary>
    /// <param name="i"></param>
    private void ShowNowBtn(int i)
    {
        // Question i's button is highlighted. Callers run this after ShowFinishBtn so the
        // highlight is not overwritten.
        Button btnText = (Button)this.PanelContent.FindControl("btn" + i.ToString());
        btnText.BackColor = System.Drawing.Color.SkyBlue;
        btnText.ForeColor = System.Drawing.Color.White;
    }

    /// <summary>
    /// 动态按钮对应的事件
    /// </summary>
    private void btn_Click(object sender, EventArgs e)
    {
        // Next may have been disabled at the last question. Jumping re-enables it before the move.
        this.btnNext.Enabled = true;
        QuestionChanged(int.Parse(((Button)(sender)).Text));

    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
        // When the query string has "from", the user is sent to the course management page with
        // the same pageIndex; otherwise to the URL remembered on first load.
        if (Request.QueryString["from"] != null)
        {
            Response.Redirect("../Course/ApplyCourseManagement.aspx?pageIndex="
                               + Request.QueryString["pageIndex"]);
        }
        else
        {
            Response.Redirect(ViewState["BackUrl"].ToString());
        }
    }
    protected void btnLock_Click(object sender, EventArgs e)
    {
        // WrongId is written only by btnEnd_Click. An empty list means every answered question
        // matched.
        if (ViewState["WrongId"].ToString() == "")
        {
            SMART.Web.Tool.js.MessageBox(this, "您没有做错试题！");
            return;
        }
        // The wrong question ids are handed to the next page through Session under the key
        // "WrongID".
        Session["WrongID"] = ViewState["WrongId"].ToString();
        Response.Redirect("ShowWrongQuestion.aspx?ID=0");
    }
}

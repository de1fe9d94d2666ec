/*
 * Works out, on every request, which menu entries the current user may see. Every int flag starts
 * at 1 and Page_Load only ever lowers it to 0. An item flag drops when CheckRight returns false
 * for its right. A group flag (suffix 0) drops when the group's rights are missing. The
 * appsettings keys "zuoye" and "mianshi" can also force some flags to 0. The group flags are then
 * summed into intSysOne, intSysTwo and intSysThree. On the first load only, the method also fills
 * the profile photo, the labels and the user controls from SysAccess.
 */
using System;
using System.Configuration;





using System.Web;

using System.Web.UI;

using System.Web.UI.WebControls;

using LMS.BFL;
using LMS.Model;


public partial class Left : LMS.PageBase
{
    /// <summary>
    /// Flags use 1 for shown and 0 for hidden. The letter groups related flags, and the suffix-0
    /// flag of each group is the one summed into the intSys totals at the end of Page_Load.
    /// </summary>
    public int intA0 = 1;
    public int intA1 = 1;
    public int intA2 = 1;
    public int intAc0 = 1;
    public int intAc1 = 1;
    public int intC0 = 1;
    public int intC1 = 1;
    public int intC2 = 1;
    public int intC3 = 1;
    public int intE0 = 1;
    public int intE1 = 1;
    public int intE2 = 1;
    public int intE3 = 1;
    public int intE4 = 1;
    public int intE5 = 1;
    public int intE6 = 1;
    public int intE7 = 1;
    public int intE8 = 1;
    public int intK0 = 1;
    public int intK1 = 1;
    public int intK2 = 1;
    public int intL0 = 1;
    public int intL1 = 1;
    public int intL2 = 1;
    public int intM0 = 1;
    public int intM1 = 1;
    public int intM2 = 1;
    public int intM3 = 1;
    public int intM4 = 1;
    public int intM5 = 1;
    public int intP0 = 1;
    public int intP1 = 1;
    public int intPl0 = 1;
    public int intPl1 = 1;
    public int intPl2 = 1;
    public int intPl3 = 1;
    /// <summary>
    /// Read from appSettings when the page instance is constructed; it is null if the key is
    /// absent.
    /// </summary>
    public string numOne = System.Configuration.ConfigurationSettings.AppSettings["diaocha"];
    public int intS0 = 1;
    public int intS1 = 1;
    public int intS2 = 1;
    /// <summary>
    /// Read from appSettings key "shijianxianzhi" at construction; it is null when the key is
    /// missing.
    /// </summary>
    public string numTwo = System.Configuration.ConfigurationSettings.AppSettings["shijianxianzhi"];
    public int intT0 = 1;
    public int intT1 = 1;
    public int intT2 = 1;
    public int intU0 = 1;
    public int intU1 = 1;
    public int intU2 = 1;
    public int intUc0 = 1;
    public int intUc1 = 1;
    public int intX0 = 1;
    public int intX1 = 1;
    public int intX10 = 1;
    public int intX2 = 1;
    public int intX3 = 1;
    public int intX4 = 1;
    public int intX5 = 1;
    public int intX6 = 1;
    public int intX7 = 1;
    public int intX8 = 1;
    public int intX9 = 1;
    /// <summary>
    /// 在线学习
    /// </summary>
    public int intSysOne;
    /// <summary>
    /// 公告与时间限制
    /// </summary>
    public int intSysTwo;
    /// <summary>
    /// 统计报表
    /// </summary>
    public int intSysThree;
    /// <summary>
    /// The profile setup is guarded by IsPostBack, but the rights checks sit outside it. A new page
    /// instance resets every flag to 1 on each request, so the checks must run every time.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The photo URL assumes a .jpg file named after the user id under upload/userphoto;
            // nothing here checks that the file exists.
            this.imgPhoto.ImageUrl = "upload/userphoto/" + this.SysAccess.UserId + ".jpg";
            this.lblName.Text = this.SysAccess.CName;
            this.lblPosition.Text = this.SysAccess.PositionName;

            // Each user control gets the user id. The license and career controls also get the
            // position, because they are filtered by post.
            MyAbility1.UserID = this.SysAccess.UserId;

            MyLicense1.UserID = this.SysAccess.UserId;
            MyLicense1.PostID = this.SysAccess.Position;

            MyCareer1.UserID = this.SysAccess.UserId;
            MyCareer1.PostID = this.SysAccess.Position;

            MyKnowledge1.UserID = this.SysAccess.UserId;
        }

        //在线学习
        if (!this.CheckRight("CourseTypeSEE")) { this.intC1 = 0; }
        if (!this.CheckRight("CourseSEE")) { this.intC2 = 0; }
        if (!this.CheckRight("ApprovalCourseSEE")) { this.intC3 = 0; }
        // The group flag stays 1 while any one of the three rights is held. For example, a user
        // with only CourseSEE gets intC1 = 0, intC2 = 1, intC3 = 0 and intC0 = 1.
        if (!this.CheckRight("CourseTypeSEE") && !this.CheckRight("CourseSEE") && !this.CheckRight("ApprovalCourseSEE")) { this.intC0 = 0; }

        if (!this.CheckRight("AbilityTypeSEE")) { this.intA1 = 0; }
        if (!this.CheckRight("AbilitySEE")) { this.intA2 = 0; }
        if (!this.CheckRight("AbilityTypeSEE") && !this.CheckRight("AbilitySEE")) { this.intA0 = 0; }

        if (!this.CheckRight("LicenseSEE")) { this.intL1 = 0; }
        if (!this.CheckRight("ApprovalLicenseSEE")) { this.intL2 = 0; }
        if (!this.CheckRight("LicenseSEE") && !this.CheckRight("ApprovalLicenseSEE")) { this.intL0 = 0; }

        if (!this.CheckRight("ProgrammingSEE")) { this.intP1 = 0; }
        // intP0 follows the same single right as intP1, so the two are always equal.
        if (!this.CheckRight("ProgrammingSEE")) { this.intP0 = 0; }

        if (!this.CheckRight("PlanTypeSEE")) { this.intPl1 = 0; }
        if (!this.CheckRight("PlanSEE")) { this.intPl2 = 0; }
        if (!this.CheckRight("ApprovalPlanSEE")) { this.intPl3 = 0; }
        if (!this.CheckRight("PlanTypeSEE") && !this.CheckRight("PlanSEE") && !this.CheckRight("ApprovalPlanSEE")) { this.intPl0 = 0; }

        if (!this.CheckRight("KnowledgeManage_ESEE")) { this.intM1 = 0; }
        if (!this.CheckRight("QuestionsManage_AdminSEE")) { this.intM2 = 0; }
        if (!this.CheckRight("GradeManageSEE")) { this.intM3 = 0; }
        if (!this.CheckRight("KnowledgeClassManage_ESEE")) { this.intM4 = 0; }
        if (!this.CheckRight("KnowledgeTransfer_ESEE")) { this.intM5 = 0; }
        // intM0 drops only when all five knowledge-management rights are missing.
        if (!this.CheckRight("KnowledgeManage_ESEE") && !this.CheckRight("QuestionsManage_AdminSEE") && !this.CheckRight("GradeManageSEE")
            && !this.CheckRight("KnowledgeClassManage_ESEE") && !this.CheckRight("KnowledgeTransfer_ESEE")) { this.intM0 = 0; }

        if (!this.CheckRight("UrgeLicenseSEE")) { this.intU1 = 0; }
        if (!this.CheckRight("UrgePlanSEE")) { this.intU2 = 0; }
        // intU0 follows UrgeLicenseSEE alone. A user holding only UrgePlanSEE therefore ends with
        // intU2 = 1 but intU0 = 0, which also keeps intU0 out of intSysOne.
        if (!this.CheckRight("UrgeLicenseSEE")) { this.intU0 = 0; }

        if (!this.CheckRight("ExamQuestionSEE")) { this.intE1 = 0; }
        if (!this.CheckRight("ExemOptionsSettingSEE")) { this.intE2 = 0; }
        if (!this.CheckRight("AloneExamSetLFRMSEE")) { this.intE3 = 0; }
        if (!this.CheckRight("MarkMessageSEE")) { this.intE4 = 0; }
        if (!this.CheckRight("LockOldExamSEE")) { this.intE5 = 0; }
        if (!this.CheckRight("HomeWorkMessageSEE")) { this.intE6 = 0; }
        // With "zuoye" set to "1", intE6 is 0 whatever the right says. The intE0 test below reads
        // rights, not flags, so a user holding only HomeWorkMessageSEE still keeps intE0 = 1.
        if (System.Configuration.ConfigurationSettings.AppSettings["zuoye"] == "1")
        {
            this.intE6 = 0;
        }
        if (!this.CheckRight("JobExamSEE")) { this.intE7 = 0; }
        if (!this.CheckRight("JobMarkMessageSEE")) { this.intE8 = 0; }

        if (!this.CheckRight("ExamQuestionSEE") && !this.CheckRight("ExemOptionsSettingSEE") && !this.CheckRight("AloneExamSetLFRMSEE")
            && !this.CheckRight("MarkMessageSEE") && !this.CheckRight("LockOldExamSEE") && !this.CheckRight("HomeWorkMessageSEE")
            && !this.CheckRight("JobExamSEE") && !this.CheckRight("JobMarkMessageSEE"))
        {
            // Reached only when none of the eight exam rights is held.
            this.intE0 = 0;
        }
        
        if (!this.CheckRight("SurveyAddSEE")) { this.intS1 = 0; }
        if (!this.CheckRight("SurveyManagementSEE")) { this.intS2 = 0; }
        // intS0 tests AbilityTypeSEE and SurveyManagementSEE, not SurveyAddSEE. A user with only
        // SurveyAddSEE gets intS1 = 1 and intS0 = 0, while a user with only AbilityTypeSEE keeps
        // intS0 = 1.
        if (!this.CheckRight("AbilityTypeSEE") && !this.CheckRight("SurveyManagementSEE")) { this.intS0 = 0; }

        if (!this.CheckRight("AfficheSEE")) { this.intAc1 = 0; }
        if (!this.CheckRight("AfficheSEE")) { this.intAc0 = 0; }

        if (!this.CheckRight("TimelimitSEE")) { this.intT1 = 0; }
        if (!this.CheckRight("UserTimeLimitSEE")) { this.intT2 = 0; }
        // intT0 drops only when both time-limit rights are missing.
        if (!this.CheckRight("TimelimitSEE") && !this.CheckRight("UserTimeLimitSEE")) { this.intT0 = 0; }

        if (!this.CheckRight("LicenseStatisticsSEE")) { this.intX1 = 0; }
        if (!this.CheckRight("ProgrammingStatisticsSEE")) { this.intX2 = 0; }
        if (!this.CheckRight("AbilityStatisticsSEE")) { this.intX3 = 0; }
        if (!this.CheckRight("MarkInToSEE")) { this.intX4 = 0; }
        if (!this.CheckRight("ExamPassRateLFRMSEE")) { this.intX5 = 0; }
        if (!this.CheckRight("AbleExamReportLFRMSEE")) { this.intX6 = 0; }
        if (!this.CheckRight("AdminLockUserMarkSEE")) { this.intX7 = 0; }
        if (!this.CheckRight("SurveyStatisticsSEE")) { this.intX8 = 0; }
        if (!this.CheckRight("GeneralStatisticsSEE")) { this.intX9 = 0; }
        if (!this.CheckRight("StaffContrastSEE")) { this.intX10 = 0; }
        if (!this.CheckRight("LicenseStatisticsSEE") && !this.CheckRight("ProgrammingStatisticsSEE")
            && !this.CheckRight("AbilityStatisticsSEE") && !this.CheckRight("MarkInToSEE")
            && !this.CheckRight("ExamPassRateLFRMSEE") && !this.CheckRight("AbleExamReportLFRMSEE")
            && !this.CheckRight("AdminLockUserMarkSEE") && !this.CheckRight("SurveyStatisticsSEE")
            && !this.CheckRight("GeneralStatisticsSEE") && !this.CheckRight("StaffContrastSEE"))
        {
            // Reached only when all ten statistics rights are missing.
            this.intX0 = 0;
        }

        // This runs after intE0 and intX0 are already decided, so with "mianshi" = "1" those group
        // flags still reflect rights alone, even if E7, E8 or X7 were the only items left.
        if (System.Configuration.ConfigurationSettings.AppSettings["mianshi"] == "1")
        {
            this.intE7 = 0;
            this.intE8 = 0;
            this.intX7 = 0;
        }


        if (!this.CheckRight("ReportSEE")) { this.intK1 = 0; }
        if (!this.CheckRight("KnowledgeClassReportSEE")) { this.intK2 = 0; }
        // Same pattern as the groups above: intK0 drops only when neither report right is held.
        if (!this.CheckRight("ReportSEE") && !this.CheckRight("KnowledgeClassReportSEE")) { this.intK0 = 0; }

        if (!this.CheckRight("UserLogStatisticsSEE")) { this.intUc1 = 0; }
        if (!this.CheckRight("UserLogStatisticsSEE")) { this.intUc0 = 0; }

        // Each term is 0 or 1, so intSysOne ranges from 0 to 9, and 0 means no learning group is
        // visible. A user holding only CourseSEE and LicenseSEE gets intC0 = 1 and intL0 = 1, with
        // every other term 0, giving 2.
        intSysOne = intC0 + intA0 + intL0 + intP0 + intPl0 + intM0 + intU0 + intE0 + intS0;
        // Ranges from 0 to 2.
        intSysTwo = intAc0 + intT0;
        // Ranges from 0 to 3; it is 0 when the user holds none of the statistics, report or
        // user-log rights.
        intSysThree = intX0 + intK0 + intUc0;
    }
}

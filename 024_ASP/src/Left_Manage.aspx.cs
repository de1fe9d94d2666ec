/*
 * Works out which management menu entries the current user may see. Every flag field starts at 1.
 * On the first request, Page_Load calls CheckRightNow, which asks the base class's CheckRight for
 * one named right per leaf entry and sets that entry's flag to 0 when the right is refused. Flags
 * then roll up in three levels: a group such as intSM_A0 drops to 0 when all its entries are 0,
 * and a module such as intSM drops to 0 when all its groups are 0. So entries must be settled
 * before their group, and groups before their module.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Data.SqlClient;
using LMS.Model;

public partial class Left_Manage : LMS.PageBase
{
    #region 声明权限变量
    /// <summary>
    /// The naming follows module_group plus an index: the letter picks the group, index 0 is the
    /// group flag and 1 upward are its entries. Each flag holds only 1 or 0, so a sum of flags is 0
    /// exactly when every member is 0.
    /// </summary>
    public int intSM = 1;//培训管理
    public int intSM_A0 = 1;//培训项目
    public int intSM_A1 = 1;//培训项目维护
    public int intSM_A2 = 1;//培训项目报名单位
    public int intSM_A3 = 1;//报名审批

    public int intSM_B0 = 1;//培训计划
    public int intSM_B1 = 1;//培训计划维护
    public int intSM_B2 = 1;//培训计划审批

    public int intSM_C0 = 1;//培训资料
    public int intSM_C1 = 1;//培训资料管理

    public int intSM_D0 = 1;//培训统计
    public int intSM_D1 = 1;//培训学员统计
    public int intSM_D2 = 1;//培训课程统计

    public int intEM = 1;//在线考试
    public int intEM_A0 = 1;//考试题库
    public int intEM_A1 = 1;//题库维护

    public int intEM_B0 = 1;//考试设置
    public int intEM_B1 = 1;//考试选项
    public int intEM_B2 = 1;//单独考试
    public int intEM_B3 = 1;//成绩通知

    public int intEM_C0 = 1;//考试统计
    public int intEM_C1 = 1;//考试成绩
    public int intEM_C2 = 1;//单位统计

    public int intBM = 1;//知识管理
    public int intBM_A0 = 1;//课程与专业
    public int intBM_A1 = 1;//公共课程
    public int intBM_A2 = 1;//自建课程

    public int intBM_B0 = 1;//知识维护
    public int intBM_B1 = 1;//课件维护
    public int intBM_B2 = 1;//自建试题
    public int intBM_B3 = 1;//知识管理
    public int intBM_B4 = 1;//知识转授

    public int intBM_C0 = 1;//课程专业配置
    public int intBM_C1 = 1;//课件类别设置
    public int intBM_C2 = 1;//培训类别设置
    public int intBM_C3 = 1;//职工等级设置
    public int intBM_C4 = 1;//专业维护

    public int intUM = 1;//用户管理
    public int intUM_A0 = 1;//员工管理
    public int intUM_A1 = 1;//添加员工
    public int intUM_A2 = 1;//员工列表

    public int intRM = 1;//统计报表
    public int intRM_A0 = 1;//学习记录
    public int intRM_A1 = 1;//课程学习情况
    public int intRM_A2 = 1;//考试成绩
    public int intRM_A3 = 1;//成绩审核
    public int intRM_A4 = 1;//个人学习记录

    public int intRM_B0 = 1;//统计查询
    public int intRM_B1 = 1;//按月统计
    public int intRM_B2 = 1;//学习绩效
    public int intRM_B3 = 1;//访问日志
    public int intRM_B4 = 1;//单位学习记录

    public int intRM_C0 = 1;//统计分析
    public int intRM_C1 = 1;//优秀学员
    public int intRM_C2 = 1;//热门课程
    public int intRM_C3 = 1;//已完成课程

    public int intAM = 1;//调研
    public int intAM_A0 = 1;//调研
    public int intAM_A1 = 1;//调研管理
    public int intAM_A2 = 1;//调研培训

    public int intSysM = 1;//系统管理
    public int intSysM_A0 = 1;//单位管理
    public int intSysM_A1 = 1;//单位列表
    public int intSysM_A2 = 1;

    public int intSysM_B0 = 1;//管理员管理
    public int intSysM_B1 = 1;//管理员列表

    public int intSysM_C0 = 1;//权限管理
    public int intSysM_C1 = 1;//用户组管理
    public int intSysM_C2 = 1;//组权限管理
    #endregion
    /// <summary>
    /// lblT is hidden on every request, but rights are checked only on the first one; a postback
    /// builds a new page instance whose flags keep their initial value of 1.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        lblT.Style["display"] = "none";

        if (!IsPostBack)
        {
            CheckRightNow();
        }
    }

    /// <summary>
    /// A refused right only clears flags and nothing sets one back to 1, so repeating the checks
    /// gives the same result. One right can gate entries in several modules.
    /// </summary>
    private void CheckRightNow()
    {
        #region 培训管理
        if (!base.CheckRight("SurveyManagementSEE"))
        {
            this.intSM_A1 = 0;
        }

        if (!base.CheckRight("CourseToOrgSEE"))
        {
            this.intSM_A2 = 0;
        }

        if (!base.CheckRight("ApprovalCourseSEE"))
        {
            this.intSM_A3 = 0;
        }

        // Example: with all three project rights refused the sum is 0 + 0 + 0 = 0 and the group
        // flag is cleared; one granted right keeps the sum at 1 and the group at 1.
        if (this.intSM_A1 + this.intSM_A2 + this.intSM_A3 == 0)
        {
            this.intSM_A0 = 0;
        }

        if (!base.CheckRight("PlanSEE"))
        {
            this.intSM_B1 = 0;
        }

        if (!base.CheckRight("ApprovalPlanSEE"))
        {
            this.intSM_B2 = 0;
        }

        if (this.intSM_B1 + this.intSM_B2 == 0)
        {
            this.intSM_B0 = 0;
        }

        if (!base.CheckRight("OrgStudyMonthSEE"))
        {
            this.intSM_C1 = 0;
        }

        // The materials group has a single entry, so its flag simply follows intSM_C1.
        if (this.intSM_C1 == 0)
        {
            this.intSM_C0 = 0;
        }

        if (!base.CheckRight("StudyNoteSEE"))
        {
            this.intSM_D1 = 0;
        }

        if (!base.CheckRight("CourseStudyInfoSEE"))
        {
            this.intSM_D2 = 0;
        }

        if (this.intSM_D1 + this.intSM_D2 == 0)
        {
            this.intSM_D0 = 0;
        }

        // This reads the four group flags set above, so it has to stay after them.
        if (this.intSM_A0 + this.intSM_B0 + this.intSM_C0 + this.intSM_D0 == 0)
        {
            this.intSM = 0;
        }
        #endregion

        #region 在线考试
        if (!base.CheckRight("ExamQuestionSEE"))
        {
            this.intEM_A1 = 0;
        }

        if (this.intEM_A1 == 0)
        {
            this.intEM_A0 = 0;
        }

        if (!base.CheckRight("ExemOptionsSettingSEE"))
        {
            this.intEM_B1 = 0;
        }

        if (!base.CheckRight("AloneExamSetLFRMSEE"))
        {
            this.intEM_B2 = 0;
        }

        if (!base.CheckRight("MarkMessageSEE"))
        {
            this.intEM_B3 = 0;
        }

        if (this.intEM_B1 + this.intEM_B2 + this.intEM_B3 == 0)
        {
            this.intEM_B0 = 0;
        }

        if (!base.CheckRight("MarkInToSEE"))
        {
            this.intEM_C1 = 0;
        }

        // Both statistics entries use MarkInToSEE, so they are 0 together and intEM_C0 is 0
        // exactly when that right is refused.
        if (!base.CheckRight("MarkInToSEE"))
        {
            this.intEM_C2 = 0;
        }

        if (this.intEM_C1 + this.intEM_C2 == 0)
        {
            this.intEM_C0 = 0;
        }

        // If any of the three groups is 1, the online exam module stays at 1.
        if (this.intEM_A0 + this.intEM_B0 + this.intEM_C0 == 0)
        {
            this.intEM = 0;
        }
        #endregion

        #region 知识管理
        if (!base.CheckRight("PublicCourseSEE"))
        {
            this.intBM_A1 = 0;
        }

        if (!base.CheckRight("DIYCourseSEE"))
        {
            this.intBM_A2 = 0;
        }

        if (this.intBM_A1 + this.intBM_A2 == 0)
        {
            this.intBM_A0 = 0;
        }

        if (!base.CheckRight("CourseSEE"))
        {
            this.intBM_B1 = 0;
        }

        // ExamQuestionSEE also drives intEM_A1, so the question bank entry and this self-built
        // question entry share one right.
        if (!base.CheckRight("ExamQuestionSEE"))
        {
            this.intBM_B2 = 0;
        }

        if (!base.CheckRight("KnowledgeManage_ESEE"))
        {
            this.intBM_B3 = 0;
        }

        if (!base.CheckRight("KnowledgeTransfer_ESEE"))
        {
            this.intBM_B4 = 0;
        }

        if (this.intBM_B1 + this.intBM_B2 + this.intBM_B3 + this.intBM_B4 == 0)
        {
            this.intBM_B0 = 0;
        }

        if (!base.CheckRight("CourseTypeSEE"))
        {
            this.intBM_C1 = 0;
        }

        if (!base.CheckRight("PlanTypeSEE"))
        {
            this.intBM_C2 = 0;
        }

        if (!base.CheckRight("GradeManageSEE"))
        {
            this.intBM_C3 = 0;
        }

        if (!base.CheckRight("KnowledgeClassManage_ESEE"))
        {
            this.intBM_C4 = 0;
        }

        // Four configuration entries each need their own right; the group drops only when all four
        // rights are refused.
        if (this.intBM_C1 + this.intBM_C2 + this.intBM_C3 + this.intBM_C4 == 0)
        {
            this.intBM_C0 = 0;
        }

        if (this.intBM_A0 + this.intBM_B0 + this.intBM_C0 == 0)
        {
            this.intBM = 0;
        }
        #endregion

        #region 用户管理
        if (!base.CheckRight("LMSUserSEE"))
        {
            this.intUM_A1 = 0;
        }

        if (!base.CheckRight("UserInfoListSEE"))
        {
            this.intUM_A2 = 0;
        }

        // The staff group follows intUM_A2 alone; intUM_A1 is set from LMSUserSEE but is not part
        // of this check.
        if (this.intUM_A2 == 0)
        {
            this.intUM_A0 = 0;
        }

        if (this.intUM_A0 == 0)
        {
            this.intUM = 0;
        }
        #endregion
        #region 统计报表
        if (!base.CheckRight("CourseStudyInfoSEE"))
        {
            this.intRM_A1 = 0;
        }

        if (!base.CheckRight("MarkInToSEE"))
        {
            this.intRM_A2 = 0;
        }

        // Like the exam statistics entries, intRM_A2 and intRM_A3 share MarkInToSEE and are
        // cleared together.
        if (!base.CheckRight("MarkInToSEE"))
        {
            this.intRM_A3 = 0;
        }

        if (!base.CheckRight("UserInfoListSEE"))
        {
            this.intRM_A4 = 0;
        }

        if (this.intRM_A1 + this.intRM_A2 + this.intRM_A3 + this.intRM_A4 == 0)
        {
            this.intRM_A0 = 0;
        }

        if (!base.CheckRight("OrgStudyMonthSEE"))
        {
            this.intRM_B1 = 0;
        }

        if (!base.CheckRight("UserPerformanceSEE"))
        {
            this.intRM_B2 = 0;
        }

        if (!base.CheckRight("LoginLogSEE"))
        {
            this.intRM_B3 = 0;
        }

        if (!base.CheckRight("OrgUserSEE"))
        {
            this.intRM_B4 = 0;
        }

        // The query group stays at 1 while any one of its four rights is granted.
        if (this.intRM_B1 + this.intRM_B2 + this.intRM_B3 + this.intRM_B4 == 0)
        {
            this.intRM_B0 = 0;
        }

        if (!base.CheckRight("GoodUserSEE"))
        {
            this.intRM_C1 = 0;
        }

        if (!base.CheckRight("HotCourseSEE"))
        {
            this.intRM_C2 = 0;
        }

        if (this.intRM_C1 + this.intRM_C2 == 0)
        {
            this.intRM_C0 = 0;
        }

        if (this.intRM_A0 + this.intRM_B0 + this.intRM_C0 == 0)
        {
            this.intRM = 0;
        }
        #endregion

        #region 调研
        // These are the same two rights used for intSM_A1 and intSM_A2, so the survey entries
        // always match the training project entries.
        if (!base.CheckRight("SurveyManagementSEE"))
        {
            this.intAM_A1 = 0;
        }

        if (!base.CheckRight("CourseToOrgSEE"))
        {
            this.intAM_A2 = 0;
        }

        if (this.intAM_A1 + this.intAM_A2 == 0)
        {
            this.intAM_A0 = 0;
        }

        if (this.intAM_A0 == 0)
        {
            this.intAM = 0;
        }
        #endregion

        #region 系统管理
        if (!base.CheckRight("LMSOrgSEE"))
        {
            this.intSysM_A1 = 0;
        }

        if (this.intSysM_A1 == 0)
        {
            this.intSysM_A0 = 0;
        }

        // LMSUserSEE also drives intUM_A1, so the administrator list and the add-staff entry are
        // gated by one right.
        if (!base.CheckRight("LMSUserSEE"))
        {
            this.intSysM_B1 = 0;
        }

        if (this.intSysM_B1 == 0)
        {
            this.intSysM_B0 = 0;
        }

        if (!base.CheckRight("LMSUserGroupSEE"))
        {
            this.intSysM_C1 = 0;
        }

        if (!base.CheckRight("LMSUserGroupRightSEE"))
        {
            this.intSysM_C2 = 0;
        }

        if (this.intSysM_C1 + this.intSysM_C2 == 0)
        {
            this.intSysM_C0 = 0;
        }

        // This is the last roll-up, so it must run after the three system groups are settled.
        if (this.intSysM_A0 + this.intSysM_B0 + this.intSysM_C0 == 0)
        {
            this.intSysM = 0;
        }
        #endregion
    }
}

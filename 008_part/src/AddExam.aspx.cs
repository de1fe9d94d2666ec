/*
 * Lets a plan gain or edit an exam activity through the SetPlanExam1 wizard control. Page_Load
 * hands the control the page and subscribes to its finish event. On first load it copies the
 * activity and plan ids from the query string into hidden fields, caches the existing activity in
 * ViewState, and starts the wizard at step one. When the wizard finishes, the handler reads the
 * saved exam set, then either creates an activity linked to the plan or updates the cached one,
 * pointing it at the exam set id.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LMS.BFL;
using LMS.Model;

/// <summary>
///功能：为计划添加或修改考试活动
///创建时间：2009-4-21
/// </summary>
public partial class Plan_AddExam : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Page page = this.Page;

        SetPlanExam1.Count = page;

        //注册"完成二维计划考试设置事件"的处理函数
        SetPlanExam1.FinishPlanExamSetEvent += new FinishPlanExamSetHandler(SetPlanExam1_FinishPlanExamSetEvent);

        // The event subscription above runs on every request, postbacks included, because handlers
        // are not kept between requests; the setup below runs only on the first load.
        if (!IsPostBack)
        {
            if (Request.QueryString["ID"] != null)
            {
                this.hideActivityID.Value = Request.QueryString["ID"].ToString();
                // Caching the activity in ViewState lets the edit branch of the finish handler
                // reuse it on a later postback, so the object must be serializable.
                this.ViewState["Activity"] = ActivityBFL.Instance.GetActivity(int.Parse(this.hideActivityID.Value));
            }
            if (Request.QueryString["planid"] != null)
            {
                this.hidePlanID.Value = Request.QueryString["planid"].ToString();
            }


            if (Request.QueryString["ExamID"] != null)
            {
                //指定某个考试类型进入设置页，则跳过类型配置步骤，直接进入该类型的设置
                SetPlanExam1.ExamID = int.Parse(Request.QueryString["ExamID"].ToString());
                SetPlanExam1.RequestBindData();

            }
            else
            {
                //进入类型配置页
                SetPlanExam1.ExamID = 0;
                SetPlanExam1.RequestBindData();
            }

            //第一步
            SetPlanExam1.GoStepOne();
        }
    }


    /// <summary>
    /// 二维考试设定完成，新增或修改考试类型，扩展集，试卷设置
    /// </summary>
    protected void SetPlanExam1_FinishPlanExamSetEvent(object sender, string ExamSetId)
    {
        //更新活动活动对定扩展集ID
        ActivityBFL.Instance.UpdateActivityIDByID(Int32.Parse(hideActivityID.Value), Int32.Parse(ExamSetId));

        //重新绑定活动列表
        BindActivityList();


        // The exam name comes from the stored exam set rather than from a page field, so an empty
        // name there stops both adding and editing.
        PlanExamSet examSet = ExemOptionsSettingBFL.Instance.GetPlanExamSet(int.Parse(ExamSetId));

        //判断活动名称是否输入
        if (string.IsNullOrEmpty(examSet.ExamName))
        {
            Js.InfoArtMsg(this, "活动名称不能为空");
            return;
        }
        int planID = int.Parse(this.hidePlanID.Value);
        string name = examSet.ExamName;
        DateTime lastWriteTime = System.DateTime.Now;
        Activity a;
        // QueryString lookups ignore case, so this matches the "ID" parameter read in Page_Load:
        // with no id the activity is added, otherwise it is edited.
        if (Request.QueryString["id"] == null)
        {
            //添加
            a = new Activity()
            {
                Name = name,
                Type = 2,   //二维考试
                PlanID = planID,
                ActivityID = 0,
                SetID = 0,
                Deleted = 0,
                LastWriteTime = lastWriteTime
            };
            try
            {
                // A non-empty result is taken as the new activity's id, for example "15", which is
                // then parsed to link the activity to the plan and to the exam set.
                string result = ActivityBFL.Instance.AddActivity(a).ToString();
                if (!string.IsNullOrEmpty(result))
                {
                    this.hideActivityID.Value = result;
                    ActivityInPlan aip = new ActivityInPlan()
                    {
                        PlanID = int.Parse(this.hidePlanID.Value),
                        ActivityID = int.Parse(result),
                        LastWriteTime = DateTime.Now
                    };
                    ActivityInPlanBFL.Instance.AddActivityInPlan(aip);
                    ActivityBFL.Instance.UpdateActivityIDByID(Int32.Parse(result), Int32.Parse(ExamSetId));
                    Js.InfoArtMsg(this, "新增考试活动成功！", "succeed");
                }
                else
                {
                    Js.InfoArtMsg(this, "新增考试活动失败！");
                }
            }
            catch
            {
                Js.InfoArtMsg(this, "新增考试活动失败！");
            }
        }
        else
        {
            //修改
            a = (Activity)this.ViewState["Activity"];
            // For an edit, ActivityID takes the exam set id, and UpdateActivityIDByID then writes
            // the same value again using the activity's own ID.
            a.Name = name;
            a.Type = 2;
            a.PlanID = planID;
            a.ActivityID = int.Parse(ExamSetId);
            a.LastWriteTime = lastWriteTime;
            try
            {
                ActivityBFL.Instance.UpdateActivity(a);
                ActivityBFL.Instance.UpdateActivityIDByID(a.ID.Value, Int32.Parse(ExamSetId));
                Js.InfoArtMsg(this, "修改成功！");
            }
            catch
            { Js.InfoArtMsg(this, "修改失败！"); ; }
        }
    }

    /// <summary>
    /// 重新绑定活动列表
    /// </summary>
    private void BindActivityList()
    {
       
    }
}

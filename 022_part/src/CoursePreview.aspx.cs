/*
 * Shows a course's details, its attachments and a count of its test questions by type, all loaded
 * once on the first request for the course in query string Id. BindData keeps the Course in
 * ViewState for DoOn. Enabling requires at least one attachment and, when the course requires an
 * exam, at least one exam setting, before the state becomes 1. Disabling sets the state to 0 with
 * no checks.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using System.Collections.Generic;
using LMS.Model;

public partial class Course_CoursePreview : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
            BindDataAdjunct();
            BindTheme();

        }
    }

    private void BindData()
    {
        Course course = CourseBFL.Instance.GetCourse(Int32.Parse(Request.QueryString["Id"].ToString()));
        // Kept for DoOn, which runs on a later postback where BindData is not called again.
        this.ViewState["course"] = course;
        lblCouseName.Text = course.Name;
        
        // Only the value 1 shows the yes text; any other value shows the no text.
        if (course.IsCanApply == 1)
            lblIsCanApply.Text = "是";
        else
            lblIsCanApply.Text = "否";
        if (course.IsMustExam == 1)
            lblIsExam.Text = "是";
        else
            lblIsExam.Text = "否";
        lblMin.Text = course.Minutes.ToString();

        CourseType coursetype = CourseTypeBFL.Instance.GetCourseType(course.TypeID.Value);
        lblTypeName.Text = coursetype.Name;
        imgView.Src = "../Upload/CourseImage/" + course.PhotoPath;
    }

    /// <summary>
    /// 课程测试主题
    /// </summary>
    private void BindTheme()
    {
        IList<ExamQuestion> question_lil = ExamQuestionBFL.Instance.GetExamQuestionList(" and a.courseid=" + int.Parse(Request.QueryString["Id"].ToString()));   //课程试题信息
        lblTNum.Text = question_lil.Count.ToString();
        int danxuan = 0;
        int duoxuan = 0;
        int panduan = 0;
        int jianda = 0;
        int qita = 0;
        // Types 1 to 5 each have their own counter, and any other type is counted only in lblTNum.
        // For example, types 1, 1, 3 and 7 give lblTNum 4, lblTNum1 2 and lblTNum3 1.
        for (int i = 0; i < question_lil.Count; i++)
        {
            switch (question_lil[i].Type)
            {
                case 1:
                    danxuan += 1;
                    break;
                case 2:
                    duoxuan += 1;
                    break;
                case 3:
                    panduan += 1;
                    break;
                case 4:
                    jianda += 1;
                    break;
                case 5:
                    qita += 1;
                    break;
            }
        }
        lblTNum1.Text = danxuan.ToString();
        lblTNum2.Text = duoxuan.ToString();
        lblTNum3.Text = panduan.ToString();
        lblTNum4.Text = jianda.ToString();
        lblTNum5.Text = qita.ToString();
    }

    private void BindDataAdjunct()
    {
        DataSet ds = CourseAdjunctBFL.Instance.GetCourseAdjunctDS(" courseID=" + int.Parse(Request.QueryString["id"].ToString()));
        gvCourseAdjunct.DataSource = ds;
        gvCourseAdjunct.DataBind();
    }

    protected void gvCourseAdjunct_RowDataBound(object sender, GridViewRowEventArgs e)
    {
    }

    /// <summary>
    /// 设置启用时，验证
    /// </summary>
    private void DoOn()
    {
        try
        {
            int courseid = Int32.Parse(Request.QueryString["id"].ToString());
            // The checks run in order, and the first failing one returns with its message, leaving
            // the course state unchanged.
            if (CourseBFL.Instance.GetAdjunctCountByCourseID(courseid.ToString()) < 1)
            {
                Js.InfoArtMsg(this, "该程由于未添加课件，不能设为启用，请查验！");
                return;
            }
            // Read from ViewState because this runs on a postback, after BindData saved it on the
            // first load.
            Course course = (Course)this.ViewState["course"];
            if (course.IsMustExam == 1)
            {
                IList<ExemOptionsSetting> settinglist = ExemOptionsSettingBFL.Instance.GetExemOptionsSettingList(" and CourseID="+courseid.ToString());
                if (settinglist.Count==0)
                {
                    Js.InfoArtMsg(this, "在基本信息中设置了要求考试，但是您还没有为该课程配置考试！");
                    return;
                }
            }
            LMS.BFL.CourseBFL.Instance.UpdateCourseState(courseid, 1);
            Js.InfoArtMsg(this, "设置启用成功！", "succeed");
        }
        catch
        {
            Js.InfoArtMsg(this, "设置启用失败!");
        }
    }

    protected void btnOn_Click(object sender, EventArgs e)
    {
        DoOn();        
    }
    protected void btnOff_Click(object sender, EventArgs e)
    {
        try
        {
            // Disabling skips the checks that DoOn makes before enabling.
            LMS.BFL.CourseBFL.Instance.UpdateCourseState(int.Parse(Request.QueryString["id"].ToString()), 0);
            Js.InfoArtMsg(this, "设置停用成功！");
        }
        catch
        {
            Js.InfoArtMsg(this, "设置停用失败!");
        }
    }
   
}

/*
 * Runs a step-by-step course editor. One iframe, iframeContent, shows each step's page: every step
 * button posts back and registers a startup script that points the iframe at that page with the
 * current course id. The id is kept in the hidden field hideCourseId, and while it is empty only
 * step 1, the course form, is usable. After adding a course, the form fills that field and clicks
 * the hidden btnBindData, which reloads the form and enables every step.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using LMS.BFL;
using LMS.Model;
/// <summary>
/// 课程编辑 Description
/// </summary>
public partial class Course_CourseWizard : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // btnBindData stays on the page so the course form's script can click it, but users never
        // see it.
        btnBindData.Style["display"] = "none";
        if (!this.IsPostBack && Request.QueryString["CourseId"] != null)
        {
            this.hideCourseId.Value = Request.QueryString["CourseId"].ToString();
            // Opening the wizard with CourseId loads that course's form in the iframe straight
            // away.
            string str = "document.getElementById('iframeContent').src='CourseEFRM.aspx?id=" + ScriptUrlValue(Request.QueryString["CourseId"].ToString()) + "';";
            Js.RegisterStartupScript(this, str);
        }
        // This runs on every request before any click handler, so a step handler's ControlClicked
        // later overrides the styles reset here.
        ControlVisible();
    }

    private static string ScriptUrlValue(string value)
    {
        // The value is URL-encoded for the query string, then JavaScript-string-encoded so it
        // cannot end the single-quoted script literal; for example, a b becomes a+b.
        return HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(value));
    }

    private void ControlClicked(Button btn)
    {
        // With a course id, every Button placed directly in PanelSteps is reset to the active
        // style, so only the clicked one shows as clicked.
        if (this.hideCourseId.Value != "")
        {
            foreach (Control ctl in this.PanelSteps.Controls)
            {
                if (ctl is Button)
                {
                    ((Button)ctl).CssClass = "StepBtnActive";
                }
            }
        }
        btn.CssClass = "StepBtnClicked";
    }

    private void ControlVisible()
    {
        btnStep1.CssClass = "StepBtn";
        btnStep2.CssClass = "StepBtn";
        btnStep3.CssClass = "StepBtn";
        btnStep4.CssClass = "StepBtn";
        btnReturn.CssClass = "StepBtn";
        btnStep5.CssClass = "StepBtn";
        btnStep6.CssClass = "StepBtn";
        btnReturn0.CssClass = "StepBtnActive";
        // An empty id means the course is not saved yet, so steps 2 to 6 and btnReturn are
        // disabled.
        if (hideCourseId.Value == "")
        {
            btnStep1.CssClass = "StepBtnActive";
            btnStep2.CssClass = "StepBtn";
            btnStep3.CssClass = "StepBtn";
            btnStep4.CssClass = "StepBtn";
            btnStep5.CssClass = "StepBtn"; //分成班
            btnStep6.CssClass = "StepBtn"; //预览
            btnStep2.Enabled = false;
            btnStep3.Enabled = false;
            btnStep4.Enabled = false;
            btnStep5.Enabled = false;
            btnStep6.Enabled = false;
            btnReturn.Enabled = false;
        }
        else
        {
            btnStep1.CssClass = "StepBtnActive";
            btnStep2.CssClass = "StepBtnActive";
            btnStep3.CssClass = "StepBtnActive";
            btnStep4.CssClass = "StepBtnActive";
            btnStep5.CssClass = "StepBtnActive"; //分成班
            btnStep6.CssClass = "StepBtnActive"; //预览
            btnStep2.Enabled = true;
            btnStep3.Enabled = true;
            btnStep4.Enabled = true;
            btnStep5.Enabled = true;
            btnStep6.Enabled = true;
            btnReturn.Enabled = true;
            btnReturn.CssClass = "StepBtnActive";
        }
    }

    protected void btnBindData_Click(object sender, EventArgs e)
    {
        if (this.hideCourseId.Value != "")
        {
            string str = "document.getElementById('iframeContent').src='CourseEFRM.aspx?id=" + ScriptUrlValue(this.hideCourseId.Value) + "';";
            Js.RegisterStartupScript(this, str);
        }
        ControlVisible();
    }

    protected void btnStep2_Click(object sender, EventArgs e)
    {
        ControlClicked((Button)sender);
        string str = "document.getElementById('iframeContent').src='CourseAdjunctLFRM.aspx?id=" + ScriptUrlValue(hideCourseId.Value) + "';";
        Js.RegisterStartupScript(this, str);
    }

    protected void btnStep1_Click(object sender, EventArgs e)
    {
        ControlClicked((Button)sender);
        string str = "document.getElementById('iframeContent').src='CourseEFRM.aspx?id=" + ScriptUrlValue(hideCourseId.Value) + "';";
        Js.RegisterStartupScript(this, str);
    }

    protected void btnStep3_Click(object sender, EventArgs e)
    {
        ControlClicked((Button)sender);
        string str = "document.getElementById('iframeContent').src='../Exam/ExamQuestionLFRM.aspx?id=" + ScriptUrlValue(hideCourseId.Value) + "&condition=';";
        Js.RegisterStartupScript(this, str);
    }

    protected void btnStep4_Click(object sender, EventArgs e)
    {
        ControlClicked((Button)sender);

        int courseId;
        // An empty or non-numeric id leaves courseId at 0 for the lookup.
        int.TryParse(hideCourseId.Value, out courseId);
        IList<LMS.Model.ExemOptionsSetting> list = LMS.BFL.ExemOptionsSettingBFL.Instance.GetExemOptionsSettingList(" and CourseID=" + courseId);
        // With no exam settings, AddExamSet opens to create one; otherwise the first setting's
        // ExamID is passed as id so that setting is edited.
        if (list.Count == 0)
        {
            string str1 = "document.getElementById('iframeContent').src='../Exam/AddExamSet.aspx?courseid=" + ScriptUrlValue(hideCourseId.Value) + "';";
            Js.RegisterStartupScript(this, str1);
        }
        else
        {
            string str2 = "document.getElementById('iframeContent').src='../Exam/AddExamSet.aspx?courseid=" + ScriptUrlValue(hideCourseId.Value) + "&id=" + ScriptUrlValue(Convert.ToString(list[0].ExamID)) + "';";
            Js.RegisterStartupScript(this, str2);
        }
    }

    protected void btnStep5_Click(object sender, EventArgs e)
    {
        ControlClicked((Button)sender);
        string str = "document.getElementById('iframeContent').src='AssignUser.aspx?id=" + ScriptUrlValue(hideCourseId.Value) + "';";
        Js.RegisterStartupScript(this, str);
    }

    protected void btnStep6_Click(object sender, EventArgs e)
    {
        ControlClicked((Button)sender);
        string str = "document.getElementById('iframeContent').src='CoursePreview.aspx?id=" + ScriptUrlValue(hideCourseId.Value) + "&condition=';";
        Js.RegisterStartupScript(this, str);
    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("CourseLFRM.aspx?tag=1");
    }
}

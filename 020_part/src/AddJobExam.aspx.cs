/*
 * Lets a candidate pick an active interview post, enter a name, number and phone, and then go on
 * to the exam page. The post list is bound on the first load only. On submit, the entered number
 * and chosen post are checked for an earlier attempt. If there is none, the details are put in
 * session under "JobExamAdd" before redirecting to JobExamInToLFRM.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
public class Exam_AddJobExam : System.Web.UI.Page
{
    protected DropDownList ddlPost;
    protected TextBox txtName;
    protected TextBox txtNum;
    protected TextBox txtTel;
    protected Button btnAdd;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding only on the first request keeps the user's post selection when the form posts
        // back.
        if (!IsPostBack)
        {
            DataSet dsTemp = LMS.BFL.JobInterviewSetBFL.Instance.GetJobInterviewSetDS(" state=1");
            ddlPost.DataSource = dsTemp;
            ddlPost.DataValueField = "JobID";
            ddlPost.DataTextField = "Post";
            ddlPost.DataBind();
        }
    }

    protected void btnAdd_Click(object sender, EventArgs e)
    {
        DataSet dsTemp = LMS.BFL.JobInterviewSetBFL.Instance.FindJobMsg(txtNum.Text.Trim(), int.Parse(ddlPost.SelectedValue));
        // Any returned row means this number has already sat this post's exam, so the user gets a
        // message and the session is left untouched.
        if (dsTemp.Tables[0].Rows.Count > 0)
        {
            SMART.Web.Tool.js.MessageBox(this, "您已参加过该面试考试！不能再次参加！");
            return;
        }
        Session["JobExamAdd"] = null;
        // The order is post value, post text, name, number, phone, and anything that reads this
        // array depends on those positions.
        string[] YerMsg = { ddlPost.SelectedValue, ddlPost.SelectedItem.ToString(), txtName.Text.Trim(), txtNum.Text.Trim(), txtTel.Text.Trim() };
        Session["JobExamAdd"] = YerMsg;
        Response.Redirect("JobExamInToLFRM.aspx");
    }
}

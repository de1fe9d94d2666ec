/*
 * Binds a chart to an exam's mark distribution, using the exam id and type from the query string
 * on every request.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LMS.BFL;
using System.Data;

public partial class Exam_ScoreDistribute : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        BindData();
    }
    //获取数据
    public void BindData()
    {
        // Both query values must be present; examid must also parse as an integer.
        string examttype = Request.QueryString["examtype"].ToString();
        string examid = Request.QueryString["examid"].ToString();
     
        DataSet ds = AchievementBFL.Instance.SelectAbleMarkMap(Int32.Parse(examid), examttype);
        int i = ds.Tables[0].Rows.Count;
        Chart1.DataSource = ds.Tables[0];
        Chart1.DataBind();
    }
}

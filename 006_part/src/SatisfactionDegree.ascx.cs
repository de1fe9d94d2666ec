/*
 * Lets a user rate an object and saves that rating. The host sets ParentPage, UserId, ObjectType
 * and ObjectID. On submit, the selected radio value becomes a SatisfactionDegree record. The
 * record is added if GetUserCount finds no earlier rating by this user for the object, and updated
 * otherwise. Every result is reported as an alert script registered on ParentPage, so ParentPage
 * must be set before any message can show.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.Model;
using LMS.BFL;
using SMART;
public partial class UserControls_SatisfactionDegree : System.Web.UI.UserControl
{
    /// <summary>
    /// 评价对象ID
    /// </summary>
    private int ibjectid;

    /// <summary>
    /// 评价的对象类型
    /// 0：资源库，1：班级，2：课件，3：资料
    /// </summary>
    private int objecttype;
    
    /// <summary>
    /// The page on which every startup script is registered, set through ParentPage.
    /// </summary>
    private System .Web.UI .Page page ;

    private string userid;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Zero ids and an empty user id count as missing input; this check only shows a
            // message and does not stop the control from working.
            if (objecttype == 0 || ibjectid == 0 || userid == "")
            {
                Js.RegisterStartupScript(page, "传入对象为null！");
            }
        }
    }
    /// <summary>
    /// 确定评价上传的点击
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnOk_Click(object sender, EventArgs e)
    {
        // SelectedValue is empty when no rating is picked, so the submit stops before any
        // saving happens.
        if (string.IsNullOrEmpty(rblfos.SelectedValue))
        {
            Js.RegisterStartupScript(page, string.Format("alert('{0}');", "请选择评价！"));
            return;
        }
        // Because of int.Parse, each rblfos item value must be an integer; the record is built
        // once and used for either the add or the update.
        LMS.Model.SatisfactionDegree sd = new LMS.Model.SatisfactionDegree
        {
            Degree = int.Parse(rblfos.SelectedValue),
            ObjectType = ObjectType,
            ObjectID = ObjectID,
            UserID = UserId ,
            LastWriteTime = DateTime.Now,
        };
        // A count of zero means this user has not rated this object yet.
        if (SatisfactionDegreeBFL.Instance.GetUserCount(UserId , ObjectType, ObjectID) == 0)
        {
            try
            {
                SatisfactionDegreeBFL.Instance.AddSatisfactionDegree(sd);
                Js.RegisterStartupScript(page, string.Format("alert('{0}');", "添加评价成功！"));

            }
            catch
            {

                // Any exception from saving is caught and turned into a failure alert, so nothing
                // propagates to the page.
                Js.RegisterStartupScript(page, string.Format("alert('{0}');", "添加评价失败！"));
            }
        }
        else
        {
            try
            {
                SatisfactionDegreeBFL.Instance.UpdateDegree(sd);
                Js.RegisterStartupScript(page, string.Format("alert('{0}');", "修改评价成功！"));
            }
            catch
            {

                 Js.RegisterStartupScript(page, string.Format("alert('{0}');", "修改评价失败！"));
            }

        }


    }

    /// <summary>
    /// The host must assign this before Page_Load, since every script in this control is registered
    /// on it.
    /// </summary>
    public System.Web.UI.Page ParentPage
    {
        get { return page; }
        set { page = value; }
    }

    public string UserId
    {
        get { return userid; }
        set { userid = value; }
    }
    public int ObjectType
    {
        get { return objecttype; }
        set { objecttype = value; }
    }
    public int ObjectID
    {
        get { return ibjectid; }
        set { ibjectid = value; }
    }
}

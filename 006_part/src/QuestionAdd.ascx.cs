/*
 * Lets a user post a question under a knowledge category, then asks the hosting page to close the
 * form. The category list is filled on the first request. On submit, the inputs pass through
 * Common.ReplaceBadChar and are checked in order: category, title, content. They are then saved as
 * a Questions model, and hideQuestionDiv is invoked on the host page by reflection. UserID and
 * UserName are held only in fields, so the host must set them again on the postback.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SMART.Web.Tool;

using LMS.Model;
using LMS.BFL;

public partial class UserControls_QuestionAdd : System.Web.UI.UserControl
{
    /// <summary>
    /// 用户ID
    /// </summary>
    private string userID;
    public string UserID
    {
        set { userID = value; }
    }

    private string userName;
    public string UserName
    {
        set { userName = value; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.InitClassList();
        }
    }

    protected void btnOk_Click(object sender, EventArgs e)
    {
        string classid = Common.ReplaceBadChar(this.ddlClass.SelectedValue);
        string title = Common.ReplaceBadChar(this.txtTitle.Text.Trim());
        string contents = Common.ReplaceBadChar(this.tbxMess1.Text.Trim());

        try
        {
            // An empty value means the placeholder item is still selected. The first failing check
            // shows its message and stops.
            if (string.IsNullOrEmpty(classid))
            {
                js.MessageBox(this.Parent.Page, "请选择类别名称。");
                return;
            }
            if (string.IsNullOrEmpty(title))
            {
                js.MessageBox(this.Parent.Page, "请输入标题。");
                return;
            }
            if (string.IsNullOrEmpty(contents))
            {
                js.MessageBox(this.Parent.Page, "请输入内容。");
                return;
            }
            Questions model = new Questions()
            {
                ClassID = int.Parse(classid),
                Title = title,
                Content = contents,
                UserID = this.userID,
                UserName = this.userName
            };
            QuestionsBFL.Instance.AddQuestions(model);
            js.MessageBox(this.Parent.Page, "添加成功！");
            Page p = this.Parent.Page;
            System.Type type = p.GetType();
            // GetMethod finds only public methods, so the host page must declare a public
            // parameterless hideQuestionDiv. Otherwise Invoke throws, and the catch shows the
            // failure message.
            System.Reflection.MethodInfo method = type.GetMethod("hideQuestionDiv");
            method.Invoke(p, null); //调用方法 
        }
        catch
        {
            js.MessageBox(this.Parent.Page, "添加失败！");
        }
    }

    protected void btnReset_Click(object sender, EventArgs e)
    {
        this.tbxMess1.Text = "";
        Page p = this.Parent.Page;
        System.Type type = p.GetType();
        System.Reflection.MethodInfo method = type.GetMethod("hideQuestionDiv");
        method.Invoke(p, null); //调用方法 
    }

    /// <summary>
    /// 初始化版块
    /// </summary>
    private void InitClassList()
    {
        this.ddlClass.Items.Clear();
        this.ddlClass.Items.Add(new ListItem("选择类别", ""));
        // Keeps the placeholder, with its empty value, at the top, because the bound leaf
        // categories are appended instead of replacing it.
        this.ddlClass.AppendDataBoundItems = true;
        this.ddlClass.DataSource = KnowledgeClass_EBFL.Instance.GetKnowledgeLeafClass();
        this.ddlClass.DataValueField = "ID";
        this.ddlClass.DataTextField = "ClassName";
        this.ddlClass.DataBind();
    }
}

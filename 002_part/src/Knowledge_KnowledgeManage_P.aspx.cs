/*
 * Turns a question into a knowledge item. On first load it reads the question by the query-string
 * id, shows its class and title, and fills the description with the text of its best or true
 * answers. It also loads the user's knowledge-class XML into XmlDataSource2. btnSelectClas opens
 * the class-picker layers, and btnSelectClass copies a leaf node's text and value into
 * lblClassName and the hidden txtClassID. btnSave_Click validates the form, saves a Knowledge_P
 * and marks the question as transferred through QuestionsBFL. It then redirects back to
 * QuestionInfo.aspx with the same id and source.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Wuqi.Webdiyer;
using LMS;
using LMS.Model;
using LMS.BFL;
using LMS.BSL;
public partial class Knowledge_KnowledgeTransfer_P : PageBase
{
    SMART.Web.Tool.str str = new SMART.Web.Tool.str();

    /// <summary>
    /// Parsed from the "id" query value on every request, postbacks included; a missing value
    /// converts to 0.
    /// </summary>
    private int questionID;
    /// <summary>
    /// Only passed back unchanged in the redirect URL after a successful save.
    /// </summary>
    private string source;//1我问人答 2专家问答
    protected void Page_Load(object sender, EventArgs e)
    {
        questionID = Convert.ToInt32(Request["id"]);
        if(Request["source"]!=null)
        {source = Request["source"].ToString();}
       
        if (!IsPostBack)
        {
            // Kept in ViewState so btnSave_Click reads the same question id the page was opened
            // with.
            ViewState["QuestionID"] = questionID;
            //绑定文本框
            Questions q = QuestionsBFL.Instance.GetQuestions(questionID);

            lblClassName_Q.Text = q.ClassName;
            txtName.Text = q.Title;

            // Picks answers flagged as either best or true, so both kinds go into the description.
            string where =string.Format(" (IsBestAnswer=1 or TrueAnswer=1) and QuestionID={0}",questionID);

            DataSet ds = AnswersBFL.Instance.GetAnswersDS(where);

            if (ds != null)
            {
                DataTable dt = ds.Tables[0];
                string content=string.Empty;  
                // Each answer's Content is followed by CRLF. For example, answers "A" and "B" give
                // "A\r\nB\r\n", and no matching rows give an empty description.
                foreach(DataRow dr in dt.Rows)
                {
                    content=content+dr["Content"].ToString()+"\r\n";
                }
                txtDescription.Text = content;
            }

            //获取知识类别列表XML
            string xmlStr = KnowledgeClass_PBSL.Instance.GetKnowledgeClassXML(@SysAccess.UserId);
            // The XML is stored in ViewState as well as being handed to XmlDataSource2.
            ViewState["xmlStr"] = xmlStr;
            XmlDataSource2.Data = xmlStr;

        }

    }
    private void BindData()
    {
        BindData("");
    }
    /// <summary>
    /// 加载数据
    /// </summary>
    private void BindData(string condition)
    {
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Each field is passed through ReplaceBadChar before the empty check, so input that
        // filtering reduces to nothing is rejected as if blank; the checks stop at the first
        // failure.
        if (string.IsNullOrEmpty(Common.ReplaceBadChar(lblClassName.Text.Trim())))
        {
            SMART.Web.Tool.js.MessageBox(this, "请选择类别名称。");
            return;
        }
        if (string.IsNullOrEmpty(Common.ReplaceBadChar(txtName.Text.Trim())))
        {
            SMART.Web.Tool.js.MessageBox(this, "请输入标题。");
            return;
        }
        if (string.IsNullOrEmpty(Common.ReplaceBadChar(txtDescription.Text.Trim())))
        {
            SMART.Web.Tool.js.MessageBox(this, "请输入内容。");
            return;
        }

        // GetKnowledgeFromTextbox parses txtClassID, which holds a number only after
        // btnSelectClass has accepted a leaf class.
        Knowledge_P knowledge = GetKnowledgeFromTextbox();//获得知识信息文本框的内容
        knowledge.UserID = SysAccess.UserId;
        knowledge.UserName = SysAccess.CName;
        knowledge.Keyword = "Keyword";


        // Read from ViewState, where Page_Load stored it on the first request.
        int qID = Convert.ToInt32(ViewState["QuestionID"]);

   
        

        try
        {

            // The knowledge row is added before the question is marked transferred. If
            // AddKnowledge_P throws, QuestionTransfer is never called. If QuestionTransfer throws,
            // the added row stays and the error message is shown.
            int newid = Knowledge_PBFL.Instance.AddKnowledge_P(knowledge);
            ViewState["id"] = newid;

            QuestionsBFL.Instance.QuestionTransfer(qID);

            SMART.Web.Tool.js.MessageBox(this, "保存成功。");

            // Returns to the question page, carrying the same id and source it was opened with.
            Response.Redirect(string.Format("QuestionInfo.aspx?id={0}&source={1}", qID, source));
        }
        catch (Exception)
        {
            SMART.Web.Tool.js.MessageBox(this, "操作错误。");
        }



    }

    /// <summary>
    /// 获得知识信息文本框的内容
    /// </summary>
    /// <returns>知识信息</returns>
    private Knowledge_P GetKnowledgeFromTextbox()
    {
        Knowledge_P knowledge = new Knowledge_P();

        // int.Parse needs txtClassID to hold digits; btnSelectClass fills it from the chosen tree
        // node's value.
        knowledge.ClassID = int.Parse(Common.ReplaceBadChar(txtClassID.Text.Trim()));
          knowledge.Title = Common.ReplaceBadChar(txtName.Text.Trim());
          knowledge.Content = Common.ReplaceBadChar(txtDescription.Text.Trim());
         // Keyword is a fixed literal, and btnSave_Click assigns the same value again.
         knowledge.Keyword = "Keyword";
      

        return knowledge;
    }

    /// <summary>
    /// 绑定文本框
    /// </summary>
    /// <param name="knowledge">知识信息</param>
    private void InitTextbox(Knowledge_P knowledge)
    {
        // Reverse of GetKnowledgeFromTextbox: the class id goes back into txtClassID as text and
        // the class name into the label.
        lblClassName.Text = knowledge.ClassName;
        txtName.Text = knowledge.Title;
        txtDescription.Text = knowledge.Content;
        txtClassID.Text = knowledge.ClassID.ToString();

    }


    protected void tree_DataBound1(object sender, EventArgs e)
    {

    }

    protected void tree_SelectedNodeChanged1(object sender, EventArgs e)
    {

    }
    protected void btnSelectClass_Click(object sender, EventArgs e)
    {
        // Relies on a node being selected; btnSelectClas selects the first root node when the
        // picker opens.
        TreeNode treeNode = TreeView1.SelectedNode;
        int cou = treeNode.ChildNodes.Count;
        // Only leaves are accepted: a node whose value parses to -1, or that has any child nodes,
        // is refused. int.Parse throws if the node value is not numeric.
        if ((Int32.Parse(treeNode.Value)) == -1 || cou > 0)
        {
            SMART.Web.Tool.js.MessageBox(this, "请选择叶子节点的类别名称！");

            return;
        }
        lblClassName.Text = treeNode.Text;
        // txtClassID carries the class id to GetKnowledgeFromTextbox on save.
        txtClassID.Text = treeNode.Value;

        // Closes the picker by hiding both layers, the same as hideLayer.
        LayerAll.Style.Add("display", "none");
        LayerShow.Style.Add("display", "none");
    }
    protected void btnSelectClas_Click(object sender, EventArgs e)
    {
        // LayerAll is forced to block, while LayerShow's display is cleared back to its default.
        LayerAll.Style.Add("display", "block");
        LayerShow.Style.Add("display", "");
        // Requires TreeView1 to have at least one root node; selecting it keeps SelectedNode
        // non-null for btnSelectClass.
        TreeView1.Nodes[0].Select();
    }

    private void hideLayer()
    {
        LayerAll.Style.Add("display", "none");
        LayerShow.Style.Add("display", "none");
    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {
        hideLayer();
    }
}

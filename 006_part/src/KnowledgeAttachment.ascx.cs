/*
 * Lists the attachments of one knowledge item in a grid and lets the user delete them. BindData
 * keeps the knowledge ID in ViewState and loads attachments by ID and type. Row binding adds hover
 * colouring and a delete prompt. A delete removes the file on disk, then the record, then rebinds
 * from the stored ID and the type set through Type.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LMS.BFL;
using SMART.Web.Tool;
using LMS.BSL;
using LMS.Model;
using System.IO;
public partial class UserControls_KnowledgeAttachment : System.Web.UI.UserControl
{
    /// <summary>
    /// Written only through Type and read when rebinding after a delete; as an instance field it is
    /// 0 on each request unless the host sets Type again.
    /// </summary>
    int type;
    public int Type
    {
        set { type = value; }
    }
    #region 绑定数据
    /// <summary>
    /// 绑定数据
    /// </summary>
    /// <param name="knowledgeID">知识ID</param>
    public void BindData(int knowledgeID, int type)
    {
        if (string.IsNullOrEmpty(knowledgeID.ToString()))
        {
            return;
        }
        this.ViewState["KnowledgeID"] = knowledgeID;
        // Both values are ints, so the filter holds only digits, e.g. knowledgeID 12 and type 2
        // give " KnowledgeID=12 and Type=2".
        string conditionSql = string.Format(@" KnowledgeID={0} and Type={1}", knowledgeID, type);
        gvAttachment.DataSource = AttachmentBFL.Instance.GetAttachmentDS(conditionSql);
        gvAttachment.DataBind();
    }
    #endregion
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    protected void gvAttachment_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#BED4E9'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            // The delete LinkButton is looked for as the first control of the last cell; if that
            // control is something else, the cast yields null and no prompt is added.
            if (e.Row.Cells[e.Row.Cells.Count - 1].Controls.Count > 0)
            {
                //获取行中的控件
                LinkButton lbtnDelete = e.Row.Cells[e.Row.Cells.Count - 1].Controls[0] as LinkButton;
                if (lbtnDelete != null)
                {
                    //为control添加删除时的确认提示
                    lbtnDelete.Attributes.Add("onclick", "return confirm('您确定要删除吗？');");
                }
            }
        }
    }
    protected void gvAttachment_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        int intAttachmentID = Convert.ToInt32(gvAttachment.DataKeys[e.RowIndex].Value);
        // The file is deleted before the record, so if the record delete fails the file is already
        // gone; any failure shows the reload message.
        try
        {
            //根据编号获得附件实体
            Attachment model = AttachmentBFL.Instance.GetAttachment(intAttachmentID);
            //获取附件实体中的地址
            string fileUrl = Server.MapPath("~") + model.Address;
            //根据地址删除文件
            File.Delete(fileUrl);
            //删除附件实体
            AttachmentBFL.Instance.DeleteAttachment(intAttachmentID);
            int KnowledgeID = Convert.ToInt32(this.ViewState["KnowledgeID"]);
            BindData(KnowledgeID, type);
        }
        catch
        {
            js.MessageBox(this.Parent.Page, "未找到此信息，重新加载列表以查看此信息是否已经被删除。");
        }
    }
}

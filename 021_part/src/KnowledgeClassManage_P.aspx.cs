/*
 * Manages the signed-in user's knowledge categories in a GridView, with inline editing, row
 * deletion and adding through a popup layer. The grid is filled from the categories for the
 * current user id on the first request, and again after every change. RowEditing saves the row's
 * current name in ViewState before the row is rebound. RowUpdating compares against that saved
 * name, so the duplicate-name lookup runs only when the name has changed. Deletion is guarded
 * twice: a client-side script on each delete link, set during row binding, and a server-side query
 * before the delete call.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

using SMART.Web.Tool;
using LMS.BFL;

public partial class KnowledgeClassManage_P : LMS.PageBase
{
    str str = new str();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }

    /// <summary>
    /// 绑类别
    /// </summary>
    private void BindData()
    {
        // Categories are fetched for the logged-in user only. Every edit, cancel, update, delete
        // and add ends here, so the grid always reflects the current EditIndex and database state.
        DataSet ds = KnowledgeClass_PBFL.Instance.GetKnowledgeClass_PDS(base.SysAccess.UserId);
        gridView.DataSource = ds;
        gridView.DataBind();
    }

    /// <summary>
    /// 在数据源行绑定事件中按鼠标滑过事件改变背景颜色，并在删除按钮上添加删除提示框
    /// </summary>
    protected void gridView_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // DataKeys is read by the row's index, so the grid must declare its key field for this
            // lookup to return the category id.
            int classID = Convert.ToInt32(gridView.DataKeys[e.Row.RowIndex].Value);
            // The third cell holds the delete link. The as-cast below leaves any row whose first
            // control there is not a LinkButton without a click script.
            if (e.Row.Cells[2].Controls.Count > 0)
            {
                // This issues one lookup per bound data row to decide which script the delete link
                // gets.
                bool hasKnowledge = Knowledge_PBFL.Instance.HasKnowledge_P(classID);
                LinkButton btn = e.Row.Cells[2].Controls[0] as LinkButton;
                if (btn != null)
                {
                    if (hasKnowledge)
                    {
                        // Returning false from onclick cancels the postback, so a category that
                        // still has items never reaches RowDeleting through this link.
                        btn.Attributes.Add("onclick", "alert('该类别下有知识信息，不能删除。'); return false;");
                    }
                    else
                    {
                        btn.Attributes.Add("onclick", "return confirm('您确定要删除吗？');");
                    }
                }
            }
            
        }
    }

    /// <summary>
    /// 编辑类别
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gridView_RowEditing(object sender, GridViewEditEventArgs e)
    {

        //编辑前记录原来的类别名称
        ViewState["originalName"] = ((Label)gridView.Rows[e.NewEditIndex].Cells[0].Controls[1]).Text;

        // The original name is read before this rebind because, once the row renders in edit mode,
        // the same control position holds the TextBox instead of the Label.
        gridView.EditIndex = e.NewEditIndex;
        //重新绑定数据
        BindData();
    }

    /// <summary>
    /// 取消编辑类别
    /// </summary>
    protected void gridView_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
        //取消编辑状态
        gridView.EditIndex = -1;
        //重新绑定数据
        BindData();
    }

    /// <summary>
    /// 更新类别
    /// </summary>
    protected void gridView_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
        // The edit TextBox sits at Controls[1] of the first cell. The count check skips the update
        // when that cell has no controls, and then only edit mode is left.
        if (gridView.Rows[e.RowIndex].Cells[0].Controls.Count>0)
        {
            int ID =Convert.ToInt32(gridView.DataKeys[e.RowIndex].Value);
            string className =((TextBox)gridView.Rows[e.RowIndex].Cells[0].Controls[1]).Text;
            LMS.Model.KnowledgeClass_P knowledgeClass = new LMS.Model.KnowledgeClass_P();
            knowledgeClass.ID = ID;
            knowledgeClass.ClassName = className;
            //更新数据库
            try
            {
                //如果名称有修改，则进行重复性验证
                if (ViewState["originalName"].ToString() != className)
                {
                    // The duplicate check is skipped when the name is unchanged. For example, if
                    // originalName is "A" and "A" is submitted, no lookup runs and the category
                    // would not clash with itself.
                    bool has = KnowledgeClass_PBFL.Instance.HasKnowledgeClassName(className, base.SysAccess.UserId);
                    if (has)
                    {
                        Js.InfoArtMsg(this, "类别名称重复。");

                        // Returning here skips the EditIndex reset, so the row stays in edit mode
                        // with the rejected text still in it.
                        return;
                    }
                }
                KnowledgeClass_PBFL.Instance.UpdateKnowledgeClass_P(knowledgeClass);
            }
            catch 
            {
                // Any exception from the lookup or the update ends up here, and the row again
                // stays in edit mode.
                Js.InfoArtMsg(this, "更新失败。", "error");

                return;
            }

        }
        //取消编辑状态
        gridView.EditIndex = -1;
        //重新绑定数据
        BindData();
    }

    /// <summary>
    /// 删除类别
    /// </summary>
    protected void gridView_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        //判断类别下是否有知识点
        int ID = Convert.ToInt32(gridView.DataKeys[e.RowIndex].Value);
        // Builds the filter passed to the item query. For ID 5 it produces "ClassID in (5)".
        string condition = string.Format("ClassID in ({0})", ID);
        DataSet ds = Knowledge_PBFL.Instance.GetKnowledge_PDS(condition);
        // This server-side check repeats the rule enforced by the client script in row binding,
        // and it blocks the delete when any item still exists.
        if (ds.Tables[0].Rows.Count != 0)
        {
            Js.InfoArtMsg(this, "您选中的类别下有信息，请先删除此类别的下的所有信息。");
            return;
        }

        //删除类别
        KnowledgeClass_PBFL.Instance.DeleteKnowledgeClass_P(ID);
        //绑定数据
        BindData();
    }

    /// <summary>
    /// Joins the keys of the checked rows. Checked keys 3 and 7 build ",3,7", and the leading comma
    /// is then removed to give "3,7". When nothing is checked, a message is shown and an empty
    /// string is returned.
    /// </summary>
    private string GetBatchID()
    {
        string ids = "";
        CheckBox chk;
        foreach (GridViewRow gr in gridView.Rows)
        {
            chk = gr.Cells[0].Controls[1] as CheckBox;
            if (chk != null)
            {
                if (chk.Checked)
                {
                    try
                    {
                        // A failure reading a row's key is swallowed, so that row is left out of
                        // the list.
                        ids += "," + gridView.DataKeys[gr.RowIndex].Value.ToString();
                    }
                    catch { }
                }
            }

        }
        if (ids.Length > 0)
        {
            ids = ids.Remove(0, 1);
        }
        else
        {
            Js.InfoArtMsg(this, "没有选中任何行，请先勾选要操作的行。");
        }
        return ids;

    }

    /// <summary>
    /// 添加知识类别
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        //显示窗体层,将光标定位到textbox
        LayerAll.Style.Add("display", "block");
        // An empty display value removes the inline setting and falls back to the element's
        // default display.
        LayerShow.Style.Add("display", "");
        txtClassName.Focus();
        txtClassName.Text = string.Empty;
    }

    /// <summary>
    /// 弹出层中的保存按钮事件
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        LMS.Model.KnowledgeClass_P knowledgeClass = new LMS.Model.KnowledgeClass_P();
        // The empty-name check runs on the cleaned, trimmed value, so input that ReplaceBadChar
        // reduces to nothing is rejected as missing.
        string className = Common.ReplaceBadChar(txtClassName.Text.Trim());
        knowledgeClass.ClassName = className;
        knowledgeClass.UserID = base.SysAccess.UserId;
        if (string.IsNullOrEmpty(className))
        {
            Js.InfoArtMsg(this, "请输入类别名称。");
            return;
        }
        try
        {
            bool has = KnowledgeClass_PBFL.Instance.HasKnowledgeClassName(className, base.SysAccess.UserId);
            if (has)
            {
                Js.InfoArtMsg(this, "类别名称重复。");
                return;
            }
            KnowledgeClass_PBFL.Instance.AddKnowledgeClass_P(knowledgeClass);
            // The layer is hidden only after a successful add. On a duplicate name or an error,
            // the method returns before the rebind.
            hideLayer();
        }
        catch
        {
            Js.InfoArtMsg(this, "添加类别出错。", "error");

            return;
        }
        BindData();
    }

    /// <summary>
    /// 隐藏窗体
    /// </summary>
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

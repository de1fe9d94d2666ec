/*
 * Adds a new plan type or renames an existing one, chosen by the query string "id": "0" means add,
 * any other value is the id of the type to edit. Page_Load sends users without the "PlanTypeSEE"
 * right to an error page, and on first load fills the name box from the stored record. The OK
 * button routes to the add or modify path. Both paths reject blank names and names already used by
 * another plan type, report the result through Js messages, and on success call myClose after two
 * seconds.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using LMS.Model;
using LMS.BFL;

public partial class Plan_PlanTypeEFRM : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!CheckRight("PlanTypeSEE")) Response.Redirect("~/Err_NoRight.aspx");
        if (!IsPostBack)
        {
            BindData();
        }
    }
    private void BindData()
    {
        // With id "0" there is no record yet, so the name box stays empty.
        if (Request.QueryString["id"] != "0")
        {
            LMS.Model.PlanType ptModel = PlanTypeBFL.Instance.GetPlanType(int.Parse(Request.QueryString["id"].ToString()));
            this.txtPlanTypeName.Text = ptModel.Name;
        }
    }
    protected void btnOK_Click(object sender, EventArgs e)
    {
        if (Request.QueryString["id"] == "0")
        {
            AddPlanType();
        }
        else
        {
            ModifyType();
        }
    }
    void AddPlanType()
    {

        if (string.IsNullOrEmpty(this.txtPlanTypeName.Text.Trim()))
        {
            Js.InfoArtMsg(this, "计划类型名称不能为空，请重新输入。");
            return;
        }
        // A new type is always stored with parent -1.
        int parentid = -1;
        string name = Common.ReplaceBadChar(this.txtPlanTypeName.Text.Trim());
        // Single quotes are doubled because the name is placed directly inside the quoted Name
        // literal of the filter string.
        DataSet ds = PlanTypeBFL.Instance.GetPlanTypeDS(" and Name='" + name.Replace("'", "''") + "'");
        if (ds.Tables[0].Rows.Count > 0)
        {
            Js.InfoArtMsg(this, "已有同名的计划类型！请重命名！");
            return;
        }
        LMS.Model.PlanType mPlanType = new LMS.Model.PlanType();
        mPlanType.ParentID = parentid;
        mPlanType.Name = name;
        mPlanType.Descrip = "";
        mPlanType.Deleted = 0;
        mPlanType.LastWriteTime = System.DateTime.Now;
        // The full code comes from the parent, and the new id is appended after the insert. For
        // example, if GetFullCode returns P and the insert returns 12, the stored full code
        // becomes "P:12".
        string fullcode = PlanTypeBFL.Instance.GetFullCode(mPlanType.ParentID.Value);
        mPlanType.FullCode = fullcode;
        try
        {
            int planTypeId = PlanTypeBFL.Instance.AddPlanType(mPlanType);
            // If the returned id is not positive, the full code update is skipped, but success is
            // still shown.
            if (planTypeId > 0)
            {
                fullcode = fullcode + ":" + planTypeId;
                PlanTypeBFL.Instance.UpdatePlanTypeFullCode(fullcode, planTypeId.ToString());
            }
            Js.InfoArtMsg(this, "添加类型成功！", "succeed");
            Js.RegisterStartupScript(this, "window.setTimeout(myClose,2000);");
        }
        catch
        {
            Js.InfoArtMsg(this, "添加类型失败！");
        }
    }
    void ModifyType()
    {
        if (string.IsNullOrEmpty(this.txtPlanTypeName.Text.Trim()))
        {
            Js.InfoArtMsg(this, "输入的类型名称有误，请重新输入。");
            return;
        }
        int id = int.Parse(Request.QueryString["id"].ToString());
        string name = Common.ReplaceBadChar(this.txtPlanTypeName.Text).Trim();

        // This excludes the edited record's own id, so saving a type under its current name passes
        // the duplicate check.
        DataSet ds = PlanTypeBFL.Instance.GetPlanTypeDS(" and Name='" + name.Replace("'", "''") + "' and TypeID<>" + id);
        if (ds.Tables[0].Rows.Count > 0)
        {
            Js.InfoArtMsg(this, "已有同名的计划类型！请重命名！");
            return;
        }
        LMS.Model.PlanType mPlanType = new LMS.Model.PlanType();

        mPlanType.TypeID = id;
        mPlanType.Name = name;
        mPlanType.LastWriteTime = System.DateTime.Now;
        try
        {
            PlanTypeBFL.Instance.UpdatePlanType(mPlanType);
            Js.InfoArtMsg(this, "修改类型成功！", "succeed");
            Js.RegisterStartupScript(this, "window.setTimeout(myClose,2000);");
        }
        catch
        {
            Js.InfoArtMsg(this, "修改类型名称出错，请稍候再试或与技术部相关人员联系。");
        }
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        // Cancel closes the 'myDialogNote' dialog in the parent window without saving.
        Js.RegisterStartupScript(this, "parent.art.dialog({id:'myDialogNote'}).close();");
    }
}

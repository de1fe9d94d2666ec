/*
 * Creates or edits an Affiche record, depending on whether the query string carries an Id. On
 * first load, BindData fetches the record for that Id, fills the form and keeps the object in
 * ViewState. On save, btnSave_Click either builds a new object or changes the stored one. Saving
 * and the return button both redirect to AfficheLFRM.aspx, passing on the info and page query
 * values.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LMS;
using LMS.BFL;
using LMS.Model;
using SMART.Web.Tool;
public partial class SysManage_AfficheAddEFRM : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, including postbacks, so a user without the "AfficheSEE" right is
        // redirected before any button handler runs.
        if (!CheckRight("AfficheSEE"))
            Response.Redirect("~/Err_NoRight.aspx");
        // Fills the form only on first load, so on postback the user's edits are not replaced by
        // the stored record.
        if (!IsPostBack)
        {
            this.txtPublisher.Text = SysAccess.CName;
            BindData();
        }
    }

    //数据绑定
    private void BindData()
    {
        if (Request.QueryString["Id"] != null)
        {
            Affiche affiche = AfficheBFL.Instance.GetAffiche(int.Parse(Request.QueryString["Id"]));
            // Lets the save handler change and update this same object on postback without
            // fetching it again.
            ViewState["affiche"] = affiche;
            this.txtTitle.Text = affiche.Title ;
            txtContent.Value = affiche.Contents;
            this.txtPublisher.Text = affiche.Publisher;
            // Written as year-month-day text, which DateTime.Parse in the save handler reads back.
            txtMatureTime.Value = affiche.MatureTime.Value.ToString("yyyy-MM-dd");
            txtRemark.Text = affiche.Remark;
        }

    }
    //返回
    protected void btnReturn_Click(object sender, EventArgs e)
    {

        string info = Request.QueryString["info"];
        string page = Request.QueryString["page"];

        Response.Redirect("AfficheLFRM.aspx?info=" + info + "&page=" + page);
    }
    //保存
    protected void btnSave_Click(object sender, EventArgs e)
    {

        string tiTle = txtTitle.Text.Trim();
        string Content = txtContent.Value.Trim();
        if (Content == "")
        {
            js.MessageBox(this, "公告内容不能为空！");
            return;
        }
        // The publisher is set to the current user on both paths, whatever value was loaded into
        // txtPublisher.
        string preson = SysAccess.CName;
        DateTime time = DateTime.Now;
        DateTime Maturetime = DateTime.Parse(txtMatureTime.Value);
        string remaek = txtRemark.Text.Trim();
        // No Id means a new record. The check against a past maturity time runs only on this path,
        // so an edit can keep a time already passed.
        if (Request.QueryString["Id"] == null)
        {
            if (Maturetime < DateTime.Now)
            {
                Js.InfoArtMsg(this, "到期时间不能小于当前时间！");
                return;
            }
            Affiche af = new Affiche();
            af.Title = tiTle;
            af.Contents = Content;
            af.Publisher = preson;
            af.PublishTime = time;
            af.MatureTime = Maturetime;
            af.Remark = remaek;
            af.LastWriteTime = DateTime.Now;
            try
            {
                LMS.BFL.AfficheBFL.Instance.AddAffiche(af);
                string info = Request.QueryString["info"];
                string page = Request.QueryString["page"];

                Response.Redirect("AfficheLFRM.aspx?info=" + info + "&page=" + page);
            }
            catch
            {
                Js.InfoArtMsg(this, "新增失败！");
            }
        }
        else
        {
            // Reuses the object BindData stored; unlike the add path, LastWriteTime is not set
            // here.
            Affiche af = (Affiche)ViewState["affiche"];
            af.Title = tiTle;
            af.Contents = Content;
            af.Publisher = preson;
            af.PublishTime = time;
            af.MatureTime = Maturetime;
            af.Remark = remaek;
            try
            {
                LMS.BFL.AfficheBFL.Instance.UpdateAffiche(af);
                string info = Request.QueryString["info"];
                string page = Request.QueryString["page"];
                Response.Redirect("AfficheLFRM.aspx?info=" + info + "&page=" + page);

            }
            catch
            {
                Js.InfoArtMsg(this, "修改失败！");
            }
        }
    }
}

/*
 * Lists the open surveys a user has not yet answered and redirects to the answering page for a
 * chosen one. BindData reads surveys with State 1 whose Maturity is after now. For each survey it
 * runs one answers query for this user and copies only unanswered surveys into a table bound to
 * the DataList. Count is set to 1 or 0 from that filtered number. IDs is kept in ViewState so the
 * item command can choose the target page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class UserControls_SurveyMsInfo : System.Web.UI.UserControl
{
    /// <summary>
    /// 用户ID
    /// </summary>
    private string userid;
    public string UserId
    {
        get { return userid; }
        set { userid = value; }
    }

    /// <summary>
    /// 共几条未评估
    /// </summary>
    private int count;
    public int Count
    {
        get { return count; }
        set { count = value; }
    }

    /// <summary>
    /// 页面类型ID
    /// </summary>
    private string ids;
    public string IDs
    {
        get { return ids; }
        set { ids = value; }
    }

    public string numts;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            ViewState["ids"] = ids;
            // A null userid also passes this test and is stored as null.
            if (userid != "")
            {
                ViewState["UserId"] = this.userid;
            }
            this.BindData();
        }
    }

    private void BindData()
    {
        System.Data.DataTable gTable = new System.Data.DataTable();
        gTable.Columns.Add("id", Type.GetType("System.String"));
        gTable.Columns.Add("Theme", Type.GetType("System.String"));

        int mun = 0;
        System.Data.DataTable dt = LMS.BFL.SurveyBFL.Instance.GetSurveyDS(" State=1 and Maturity > '" + DateTime.Now + "'").Tables[0];
        if (dt.Rows.Count > 0)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                System.Data.DataRow dr = gTable.NewRow();
                System.Data.DataTable dat = LMS.BFL.SurveyAnswersBFL.Instance.GetSurveyAnswersDS(" userid='" + (userid ?? "").Replace("'", "''") + "' and SurveyID=" + int.Parse(dt.Rows[i]["id"].ToString())).Tables[0];
                // Example: three open surveys, one already answered, give two list rows, mun 2 and
                // Count 1.
                if (dat.Rows.Count == 0)
                {
                    dr["id"] = dt.Rows[i]["id"].ToString();
                    dr["Theme"] = dt.Rows[i]["Theme"].ToString();
                    gTable.Rows.Add(dr);
                    mun++;
                }
            }
            this.dlone.DataSource = gTable;
            this.dlone.DataBind();
        }
        if (mun == 0)
        {
            tab.Style.Add("display", "none");
            count = 0;
            divt.Style.Add("display", "block");
        }
        else
        {
            divt.Style.Add("display", "none");
            tab.Style.Add("display", "block");
            count = 1;
        }
    }

    protected void dlone_ItemCommand(object source, DataListCommandEventArgs e)
    {
        // Both command names lead to the same redirect. IDs "1" opens the page under Survey, "0"
        // or an absent value opens index.aspx with comid 5, and any other value does nothing. The
        // key goes through int.Parse, so only numeric IDs reach the URL.
        if (e.CommandName.ToLower().Equals("can") || e.CommandName.ToLower().Equals("canfo"))
        {
            string id = dlone.DataKeys[e.Item.ItemIndex].ToString();
            if (Convert.ToString(ViewState["ids"]) == "1")
            {
                Response.Redirect("Survey/SurveyAnswersInfo.aspx?id=" + int.Parse(id));
            }
            else if (Convert.ToString(ViewState["ids"]) == "0")
            {
                Response.Redirect("index.aspx?comid=5&id=" + int.Parse(id));
            }
            else if (ViewState["ids"] == null)
            {
                Response.Redirect("index.aspx?comid=5&id=" + int.Parse(id));
            }
        }
    }
}

/*
 * Shows knowledge statistics for the user given by the userID query value in rptUserStatistics,
 * toggling divEmpty by whether the first table has rows. RankTransfer turns a numeric rank into a
 * level label.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using LMS.BFL;

public partial class Repoort_MyKnowledge : System.Web.UI.Page
{
    private string userID;
    protected void Page_Load(object sender, EventArgs e)
    {
        // userID is read on every request, postbacks included, because the field does not survive
        // between requests.
        userID = Request.QueryString["userID"];
        if (!IsPostBack)
        {
            BindData();
        }
    }

    /// <summary>
    /// 绑定数据
    /// </summary>
    public void BindData()
    {
        // Without a userID nothing is bound, and divEmpty keeps its markup state.
        if (string.IsNullOrEmpty(userID))
        {
            return;
        }
        DataSet ds = Knowledge_PBFL.Instance.GetUserStatisticsInfo(userID);
        rptUserStatistics.DataSource = ds;
        rptUserStatistics.DataBind();

        // Only the first table of the DataSet decides whether the empty notice is shown.
        if (ds.Tables[0].Rows.Count == 0)
        {
            divEmpty.Visible = true;
            return;
        }
        else
        {
            divEmpty.Visible = false;
        }



    }


    /// <summary>
    /// 难易度级别转换 1 2 3 4 5 6 7
    /// </summary>
    /// <param name="r"></param>
    /// <returns></returns>
    protected string RankTransfer(object r)
    {
        // Values 1 to 7 map to level labels. Any other value yields an empty string, and a null
        // converts to 0.
        int rank = Convert.ToInt32(r);
        string strShow = string.Empty;

        switch (rank)
        {
            case 1:
                strShow = "一级";
                break;
            case 2:
                strShow = "二级";
                break;
            case 3:
                strShow = "三级";
                break;
            case 4:
                strShow = "四级";
                break;
            case 5:
                strShow = "五级";
                break;
            case 6:
                strShow = "六级";
                break;
            case 7:
                strShow = "七级";
                break;
        }
        return strShow;
    }
}

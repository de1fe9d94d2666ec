/*
 * Lists the current user's ability exams in a paged grid and allows entry to an exam only when
 * enough study time is recorded. Page_Load binds once on the first request. The pager's
 * PageChanging handler stores the zero-based grid index in ViewState["dex1"] and the one-based
 * pager index in pagaIndex, then rebinds. RowDataBound turns empty or coded result cells into
 * display text and sets a passed row's button command to "pass". RowCommand reads that command and
 * the row's data keys, then either shows a message or redirects to the online exam page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LMS.Model;
using LMS.BFL;
using Wuqi.Webdiyer;

public partial class Exam_JoinAbleExamLFRM : LMS.PageBase
{
    /// <summary>
    /// One-based pager position; a field resets on each request, so it differs from 1 only when
    /// PageChanging sets it before BindData runs.
    /// </summary>
    int pagaIndex = 1;
    
    private void BindData()
    {
        System.Data.DataSet ds = AchievementBFL.Instance.GetAllAbilityByUserID(this.SysAccess.UserId,this.SysAccess.Position);
        // ViewState["dex1"] must already hold a value, which Page_Load or PageChanging sets before
        // each call.
        gvAchievement.PageIndex = Int32.Parse(ViewState["dex1"].ToString());
        // The pager works out its page count from this total row count of the first table.
        this.myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
        this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + this.myAspNetPager.RecordCount + "</font> 条记录";
        this.myAspNetPager.CurrentPageIndex = this.pagaIndex;
        gvAchievement.DataSource = ds;
        gvAchievement.DataBind();
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            ViewState["dex1"] = 0;          
            BindData();
        }
    }

    protected void AspNetPager1_PageChanging(object src, PageChangingEventArgs e)
    {
        ViewState["dex1"] = e.NewPageIndex - 1;
        this.pagaIndex = e.NewPageIndex;
        BindData(); 
    }

    protected void gvAchievement_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string courseid = string.Empty;
        string examid = string.Empty;
        string ableID = string.Empty;
        try
        {
            // The clicked button's naming container is its GridViewRow, whose index selects the
            // row's DataKeys entry.
            Control control = e.CommandSource as Control;
            GridViewRow row = control.NamingContainer as GridViewRow;
            int rowindex = row.RowIndex;
            // Value is the first key field (course id); Values[1] and Values[2] hold the exam and
            // ability ids, in the grid's key order.
            courseid = gvAchievement.DataKeys[rowindex].Value.ToString();
            examid = gvAchievement.DataKeys[rowindex].Values[1].ToString();
            ableID = gvAchievement.DataKeys[rowindex].Values[2].ToString();            
        }
        catch { }

        // Lower-casing makes the command match regardless of case.
        if (e.CommandName.ToLower().Equals("add"))
        {
            // With no row for this user, ability and course, the else branch treats the study time
            // as insufficient.
            System.Data.DataSet ds1 = LearnTimeBFL.Instance.GetLearnTimeDataSet(this.SysAccess.UserId, int.Parse(ableID), int.Parse(courseid));
          
          if(ds1.Tables[0].Rows.Count>0){
              // A total of "0" is rejected here, before the percentage is computed.
              if (ds1.Tables[0].Rows[0]["totaltime"].ToString()=="0")
              {
                SMART.Web.Tool.js.MessageBox(this, "学习时间不足，不能参加考试！");
                return;
                }
             
                float stand = float.Parse(ds1.Tables[0].Rows[0]["Standardtime"].ToString());
                float total = float.Parse(ds1.Tables[0].Rows[0]["totaltime"].ToString());
                float pra=0;
                // The percentage of required time that was studied: 48 of 60 gives 80 and is
                // allowed, while 40 of 60 gives about 66.7 and is refused.
                pra = (total*100 )/stand;
                if (pra < 80)
                {
                    SMART.Web.Tool.js.MessageBox(this, "学习时间不足，不能参加考试！");
                    return;
                }
                         
            }
              else
              {
                  SMART.Web.Tool.js.MessageBox(this, "学习时间不足，不能参加考试！");
                  return;
                 
              }

			Response.Redirect("../Exam/OnLineExamAble.aspx?ExamID=" + examid+"&&strAbleID="+ableID+"&&CourseID="+courseid);
		}
        // RowDataBound sets "pass" on rows that have already passed, so those exams cannot be
        // entered again.
        if (e.CommandName.ToLower().Equals("pass"))
        {
            SMART.Web.Tool.js.MessageBox(this, "考试已通过，不能再次参加考试！");
            return;
        }
      
    }

    protected void gvAchievement_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType== DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            // The row's button; its CommandName is changed below for passed rows.
            LinkButton lb = (LinkButton)e.Row.FindControl("ibtnEdit");
            // An empty bound cell renders as "&nbsp;", so that text marks a missing value.
            if (e.Row.Cells[2].Text == "&nbsp;")
            {
                e.Row.Cells[2].Text = "未考试";
            }
            // When the status cell is empty, both the score and status cells get the "not
            // examined" and "not passed" text.
            if (e.Row.Cells[3].Text == "&nbsp;")
            {
                e.Row.Cells[2].Text = "未考试";
                e.Row.Cells[3].Text = "未通过";
            }
            else 
            {
                // Status "2" is shown as not passed; any other non-empty value is shown as passed.
                if (e.Row.Cells[3].Text == "2")
                {
                    e.Row.Cells[3].Text = "未通过";
                }
                else
                {
                    e.Row.Cells[3].Text = "通过";
                    lb.CommandName = "pass";
                }
            }
             
        }
    }

    /// <summary>
    /// Returns to the exam entry page.
    /// </summary>
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("ExamInToLFRM.aspx");
    }
   
}

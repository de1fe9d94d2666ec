/*
 * Shows, for one plan chosen in ddlAble, each exam row with the learner's name, exam time, mark
 * and pass state, and exports the same data to Excel. BindData loads every row for the plan at
 * once and lets the GridView page it, with ViewState "dex1" as the zero-based grid page and
 * pagaIndex as the one-based pager page. RowDataBound looks up each mark through
 * SelectExamMarkAble, then swaps the user ID for a name. btnExcel_Click repeats these lookups over
 * the whole table, writes it through Excel interop to TempDownFile and redirects to the file.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using SMART.Web.Tool;

public partial class Exam_AllUserPlanExamMarkLFRM : LMS.PageBase
{
    AuthorityServiceClient client = new AuthorityServiceClient();
    private int pagaIndex = 1;//第几页

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Zero-based grid page kept across postbacks; reset to 0 whenever the plan changes.
            ViewState["dex1"] = 0;
            DataSet ds = HomeWorkSetBFL.Instance.GetPlanDS(" deleted=0");
            this.ddlAble.DataSource = ds;
            this.ddlAble.DataValueField = "PlanID";
            this.ddlAble.DataTextField = "PlanName";
            this.ddlAble.DataBind();
            BindData();
        }
    }
    private void BindData()
    {
        // When the selected plan value is "0" the grid is emptied and no query runs.
        if (ddlAble.SelectedValue == "0")
        {
            this.gvAchievement.DataSource = null;
            this.gvAchievement.DataBind();
            return;
        }
        // Column 6 is visible only while binding, because a hidden BoundField does not fill its
        // cell text and RowDataBound reads that cell as the exam ID; it is hidden again once rows
        // are built.
        this.gvAchievement.Columns[6].Visible = true;
        DataTable dt = AchievementBFL.Instance.GetExamInfoByPlanID(ddlAble.SelectedValue);
        // The pager is one-based and the grid zero-based: pager page 3 stores 2 in dex1, so the
        // grid shows its third page.
        this.gvAchievement.PageIndex = int.Parse(ViewState["dex1"].ToString());
        // The count covers every row of the plan, since the grid pages the full table itself.
        this.myAspNetPager.RecordCount = dt.Rows.Count;
        this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        this.myAspNetPager.CurrentPageIndex = pagaIndex;
        this.gvAchievement.DataSource = dt;
        this.gvAchievement.DataBind();
        this.gvAchievement.Columns[6].Visible = false;
    }
    /// <summary>
    /// 分页事件
    /// </summary>
    /// <param name="src"></param>
    /// <param name="e"></param>
    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        this.ViewState["dex1"] = (e.NewPageIndex - 1);
        pagaIndex = e.NewPageIndex;
        BindData();
    }
    //给gvAchievement加鼠标经过效果和鼠标离开效果
   
    protected void gvAchievement_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'"); //移动到行上变成的颜色
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c"); //离开后显示的颜色

            Label LblTime = ((Label)e.Row.FindControl("lblTime"));
            Label LblMark = ((Label)e.Row.FindControl("lblMark"));
            Label LblPass = ((Label)e.Row.FindControl("lblPass"));
            // Cell 2 still holds the user ID here and cell 6 the exam ID; both must be non-empty
            // once &nbsp; is removed.
            if ((e.Row.Cells[2].Text.Replace("&nbsp;","").Trim() != "") && (e.Row.Cells[6].Text.Replace("&nbsp;","").Trim() != ""))
            {
                DataSet ds = AchievementBFL.Instance.SelectExamMarkAble(e.Row.Cells[2].Text,int.Parse(e.Row.Cells[6].Text), 2);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    LblTime.Text = ds.Tables[0].Rows[0]["ExamTime"].ToString();
                    LblMark.Text = ds.Tables[0].Rows[0]["ExamMark"].ToString();
                    LblPass.Text = ds.Tables[0].Rows[0]["IsPass"].ToString();
                    if (LblMark.Text == "-1")
                    {
                        LblMark.Text = "0";
                    }
                    // Any IsPass value other than "1" is shown as not passed.
                    if (LblPass.Text == "1")
                    {
                        LblPass.Text = "通过";
                    }
                    else
                    {
                        LblPass.Text = "未通过";
                    }
                }
                else
                {
                    // No record for this user and exam means not taken: time reads 未考试, mark 无,
                    // and the row shows not passed.
                    LblTime.Text = "未考试";
                    LblMark.Text = "无";
                    LblPass.Text = "未通过";
                }
            }
            // The name lookup must follow the mark lookup, because it overwrites the user ID in
            // cell 2; if no user is found, cell 1's text is shown instead.
            if (e.Row.Cells[2].Text != "")
            {
                SMART_Authority.Model.User student = client.GetUserById(e.Row.Cells[2].Text.Trim());
                try
                {
                    e.Row.Cells[2].Text = student.UserCName;
                }
                catch 
                {
                    e.Row.Cells[2].Text = e.Row.Cells[1].Text;
                }
            }
        }
    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("MarkInToLFRM.aspx");
    }
    protected void ddlAble_SelectedIndexChanged(object sender, EventArgs e)
    {
        // A new plan starts from the first grid page.
        ViewState["dex1"] = 0;
        BindData();
    }
    //Excel
    protected void btnExcel_Click(object sender, EventArgs e)
    {
        // Fetches all users once with empty filters and matches them to rows by ID below, instead
        // of one service call per row.
        IList<SMART_Authority.Model.User> list = client.GetUserByCon("", "", "");

        DataTable dtT = AchievementBFL.Instance.GetExamInfoByPlanID(ddlAble.SelectedValue);
        dtT.Columns.Add("examtime");
        dtT.Columns.Add("exammark");
        dtT.Columns.Add("ispass");
        dtT.Columns.Add("username");
        for (int i = 0; i < dtT.Rows.Count; i++)
        {
            foreach (SMART_Authority.Model.User Item in list)
            {
                // A row whose user ID matches no user keeps an empty username, which exports as an
                // empty cell.
                if (dtT.Rows[i]["userid"].ToString()==Item.ID)
                {
                    dtT.Rows[i]["username"] = Item.UserCName;
                }
            }
            // Same lookup and rules as RowDataBound, so the file shows the same mark and pass text
            // as the grid, but for every row of the plan.
            DataTable dt = AchievementBFL.Instance.SelectExamMarkAble(dtT.Rows[i]["userid"].ToString(), int.Parse(dtT.Rows[i]["examid"].ToString()), 2).Tables[0];
            if (dt.Rows.Count > 0)
            {
                dtT.Rows[i]["examtime"] = dt.Rows[0]["examtime"].ToString();
                dtT.Rows[i]["exammark"] = dt.Rows[0]["exammark"].ToString();
                if (dt.Rows[0]["exammark"].ToString() == "-1")
                {
                    dtT.Rows[i]["exammark"] = "0";
                }
                if (dt.Rows[0]["IsPass"].ToString() == "1")
                {
                    dtT.Rows[i]["ispass"] = "通过";
                }
                else
                {
                    dtT.Rows[i]["ispass"] = "未通过";
                }

            }
            else
            {
                dtT.Rows[i]["examtime"] = "未考试";
                dtT.Rows[i]["exammark"] = "无";
                dtT.Rows[i]["ispass"] = "未通过";
            }
        }
        dtT.AcceptChanges();
        // A fresh table fixes the exported columns and their Chinese headers in order: plan name,
        // exam name, name, exam time, mark, passed.
        DataTable dtN = new DataTable();
        dtN.Columns.Add("计划名称");
        dtN.Columns.Add("考试名称");
        dtN.Columns.Add("姓名");
        dtN.Columns.Add("考试时间");
        dtN.Columns.Add("成绩");
        dtN.Columns.Add("是否通过");
        for (int i = 0; i < dtT.Rows.Count; i++)
        {
            DataRow newRow = dtN.NewRow();
            newRow["计划名称"] = dtT.Rows[i]["planname"].ToString();
            newRow["考试名称"] = dtT.Rows[i]["examname"].ToString();
            newRow["姓名"] = dtT.Rows[i]["username"].ToString();
            newRow["考试时间"] = dtT.Rows[i]["examtime"].ToString();
            newRow["成绩"] = dtT.Rows[i]["exammark"].ToString();
            newRow["是否通过"] = dtT.Rows[i]["ispass"].ToString();
            dtN.Rows.Add(newRow);
        }
        dtN.AcceptChanges();
        // The yyyyMMddHHmmss timestamp names the file, and the same name serves both the disk path
        // and the redirect URL.
        string fileName = DateTime.Now.ToString("yyyyMMddHHmmss");
        string path = Server.MapPath("../TempDownFile") + "\\ExcelFile" + fileName + ".xls";
        DataTabletoExcel(dtN, path);
        Response.Redirect("../TempDownFile/ExcelFile" + fileName+".xls");
    }

    /// <summary>
    /// Writes a table into a new one-sheet workbook through Office interop, which needs Excel on
    /// the server; a null table writes nothing.
    /// </summary>
    public void DataTabletoExcel(System.Data.DataTable tmpDataTable, String strFileName)
    {
        if (tmpDataTable == null)
            return;
        int rowNum = tmpDataTable.Rows.Count;
        int columnNum = tmpDataTable.Columns.Count;
        // Excel cells are one-based: headers go in row 1 and data starts at row 2, column 1.
        int rowIndex = 1;
        int columnIndex = 0;


        Microsoft.Office.Interop.Excel.Application xlApp = new Microsoft.Office.Interop.Excel.Application();
        xlApp.DefaultFilePath = "";
        xlApp.DisplayAlerts = true;
        xlApp.SheetsInNewWorkbook = 1;
        Microsoft.Office.Interop.Excel.Workbook xlBook = xlApp.Workbooks.Add(true);

        foreach (DataColumn col in tmpDataTable.Columns)
        {
            columnIndex++;
            xlApp.Cells[rowIndex, columnIndex] = col.ColumnName;
        }

        #region

        for (int i = 0; i < rowNum; i++)
        {
            rowIndex++;
            columnIndex = 0;
            for (int j = 0; j < columnNum; j++)
            {
                columnIndex++;
                xlApp.Cells[rowIndex, columnIndex] = tmpDataTable.Rows[i][j].ToString();
            }

        }
        #endregion
        xlBook.SaveCopyAs(strFileName);
    }
}

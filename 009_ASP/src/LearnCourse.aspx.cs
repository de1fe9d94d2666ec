/*
 * Shows one course's details and attachment list, and loads whichever attachment the learner picks
 * into the LearnPanel frame by setting its src. Page_Load reads the type, pid and id query values
 * on every request, and binds the course and attachment grid only on the first request.
 * gvCourseAdjunct_RowDataBound turns rar/zip rows into "scorm" rows when SCORM is enabled.
 * gvCourseAdjunct_RowCommand then either lists that package's SCOs in the row's repeater or opens
 * an ordinary file in a viewer page chosen by file type. ViewState keeps the highlighted row and
 * the full-screen flag between postbacks; the "show" query value switches the page into preview
 * mode.
 */
using SCORMLib;
using SCORMLib.Model;
using System;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Learn_LearnCourse : LMS.PageBase
{
    public string photopath = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        // Any "show" value means preview mode, which hides the note, question and satisfaction
        // controls here and skips learning-time tracking later.
        if (Request.QueryString["show"] != null)
        {
            btnNote.Visible = false;
            btnQ.Visible = false;
            SatisfactionDegree.Visible = false;
        }
        // These parses run on every request, including postbacks, so a missing or non-numeric
        // type, pid or id stops the page with an exception.
        SatisfactionDegree.ObjectType = Int32.Parse(Request.QueryString["type"].ToString());
        SatisfactionDegree.ObjectID = Int32.Parse(Request.QueryString["pid"].ToString());
        SatisfactionDegree.UserId = SysAccess.UserId;
        SatisfactionDegree.ParentPage = this.Page;
        txtUserID.Text = SysAccess.UserId;
        txtUserName.Text = SysAccess.CName;
        txtCourseID.Text = Request.QueryString["id"].ToString();
        if (!IsPostBack)
        {
            try
            {
                // IntervalTime is taken as minutes and turned into milliseconds for client script,
                // e.g. 5 becomes 5 * 60 * 1000 = 300000; a missing or bad setting is ignored and
                // the hidden field keeps its markup value.
                int time = int.Parse(System.Configuration.ConfigurationManager.AppSettings["IntervalTime"].ToString());
                hideIntervalTime.Value = (time * 60 * 1000).ToString();

            }
            catch
            {

            }
            BindData();
            BindDataAdjunct();
            // Both flags start fresh on first load; the string "-1" for rowIndex means no
            // attachment row is highlighted yet.
            this.ViewState["isfull"] = false;
            this.ViewState["rowIndex"] = "-1";
        }
    }
    #region 绑定数据
    private void BindData()
    {
        if (Request.QueryString["id"] == null)
        {
            return;
        }
        LMS.Model.Course course = LMS.BFL.CourseBFL.Instance.GetCourse(int.Parse(Request.QueryString["id"].ToString()));
        lblName.Text = course.Name;
        lblTypeID.Text = GetCourseTypeName(course.TypeID.ToString()); //课程类别
        lblLearnTime.Text = course.Minutes.ToString() + " 分钟";
        // The stored photo path is HTML-encoded, so it is decoded before being kept in photopath.
        photopath = Server.HtmlDecode(course.PhotoPath);
    }
    /// <summary>
    /// 绑定课程的附件
    /// </summary>
    private void BindDataAdjunct()
    {
        DataSet listadjunct;
        string strListStatement;
        // int.Parse makes sure only a number reaches the filter text, e.g. id=12 gives "
        // courseID=12".
        strListStatement = " courseID=" + int.Parse(Request.QueryString["id"].ToString());
        listadjunct = LMS.BFL.CourseAdjunctBFL.Instance.GetCourseAdjunctDS(strListStatement);//根据ID返回数据
        gvCourseAdjunct.DataSource = listadjunct;
        gvCourseAdjunct.DataBind();
    }
    public string GetCourseTypeName(string str)
    {
        LMS.Model.CourseType model = LMS.BFL.CourseTypeBFL.Instance.GetCourseType(int.Parse(str));
        // A type ID with no matching record shows a placeholder label instead of failing.
        if (model == null)
        {
            return "未定义";
        }
        return model.Name;
    }
    #endregion
    #region 学习课件附件
    protected void gvCourseAdjunct_RowCommand(object sender, System.Web.UI.WebControls.GridViewCommandEventArgs e)
    {
        string id = string.Empty;
        int index = 0;
        Control ctr = e.CommandSource as Control;//将CommandSource强制转换为Control
        // The clicked control's NamingContainer is the grid row, which gives the index used to
        // read the attachment ID from DataKeys.
        GridViewRow gRow = ctr.NamingContainer as GridViewRow;//转换为gridview的一行
        index = gRow.RowIndex;//获得索引
        id = gvCourseAdjunct.DataKeys[index].Value.ToString();
        this.Session["learnobject"] = "";//表示学习对象，是材料还是课件

        #region 学习scorm课程
        if (e.CommandName.ToLower().Equals("scorm"))
        {//如果是展开
            Label lblFolder = (Label)gvCourseAdjunct.Rows[index].FindControl("lblFolder");
            LearnPanel.Attributes["src"] = string.Format("learnSCORM.aspx?adjunctID={0}&folder={1}", id, lblFolder.Text);

            Panel pScoIndex = (Panel)gRow.FindControl("PanelSCOIndex");
            Repeater rptSCO = (Repeater)gRow.FindControl("rptSCO");
            // The repeater's handlers are attached here, inside the scorm command, not in markup,
            // so its ItemDataBound styling applies to the binding done just below.
            rptSCO.ItemCommand += new RepeaterCommandEventHandler(rptSCO_ItemCommand);
            rptSCO.ItemDataBound += new RepeaterItemEventHandler(rptSCO_ItemDataBound);
            // SCOs of this attachment are shown in SortHeight order.
            var scodatalist = (from s in SCO_LMS.GetSCODataList(" and adjunctid=" + id )
                               orderby s.SortHeight
                               select s).ToList();

            // Each launch URL joins the package folder and the SCO entry point with the current
            // user, e.g. folder "c1" and entry "a.htm" give
            // "../scorm/default.aspx?url=scormfiles/c1/a.htm&username=...&userid=...".
            var list = from s in scodatalist select new { Adlcp = s.SCOEntryPoint, ID = s.ID, Title = s.Title, Url = "../scorm/default.aspx?url=scormfiles/" + lblFolder.Text + "/" + s.SCOEntryPoint + "&username=" + SysAccess.CName + "&userid=" + SysAccess.UserId };

            rptSCO.DataSource = list.ToList();
            rptSCO.DataBind();
        }
        #endregion

        #region 学习课件材料附件
        if (e.CommandName.ToLower().Equals("read"))
        {
            //判断该附件是否已被删除
            DataTable dt = LMS.BFL.CourseAdjunctBFL.Instance.GetCourseAdjunctDS(" ID =" + int.Parse(id)).Tables[0];
            if (dt.Rows.Count == 0)
            {
                SMART.Web.Tool.js.MessageBox(this, "该附件可能被删除，请刷新页面后再试！");
                return;
            }
            // The previously red row is set back to black only when it differs from the clicked
            // row and is not the "-1" start value; after this rowIndex holds an int, which
            // int.Parse(ToString()) reads back the same way.
            if (int.Parse(this.ViewState["rowIndex"].ToString()) != index && int.Parse(this.ViewState["rowIndex"].ToString()) != -1)
            {
                LinkButton lbtn = (LinkButton)gvCourseAdjunct.Rows[int.Parse(this.ViewState["rowIndex"].ToString())].FindControl("lbtnFileName");
                lbtn.ForeColor = System.Drawing.Color.Black;
            }
            LinkButton lbtn1 = (LinkButton)gvCourseAdjunct.Rows[index].FindControl("lbtnFileName");
            lbtn1.ForeColor = System.Drawing.Color.Red;
            this.ViewState["rowIndex"] = index;
            LMS.Model.CourseAdjunct Adjunt;
            Adjunt = LMS.BFL.CourseAdjunctBFL.Instance.GetCourseAdjunct(int.Parse(id));
            // The same parameter string goes to a visible label and a hidden field, where
            // client-side learning-time script can read it.
            lblMessage.Text = "userid=" + SysAccess.UserId + "&Module=" + Request.QueryString["type"].ToString() + "&ModuleID=" + Request.QueryString["pid"].ToString() + " &CourseID=" + Request.QueryString["id"].ToString();
            hideMessage.Value = "userid=" + SysAccess.UserId + "&Module=" + Request.QueryString["type"].ToString() + "&ModuleID=" + Request.QueryString["pid"].ToString() + " &CourseID=" + Request.QueryString["id"].ToString();
            if (Request.QueryString["show"] == null)
            {
                // Time tracking starts only outside preview mode.
                Js.RegisterStartupScript(this, "LearningTimeStatistics();");
            }
            // The lower-cased file type picks the viewer page: mp3, wmv, wma and avi go to the
            // media player; pdf, swf and flv each have their own page; anything else opens in the
            // document reader.
            switch (Adjunt.FileType.ToLower())
            {
                case "mp3": LearnPanel.Attributes["src"] = string.Format("MediaPlay.aspx?ID={0}", id);
                    break;
                case "wmv": LearnPanel.Attributes["src"] = string.Format("MediaPlay.aspx?ID={0}", id);
                    break;
                case "wma": LearnPanel.Attributes["src"] = string.Format("MediaPlay.aspx?ID={0}", id);
                    break;
                case "avi": LearnPanel.Attributes["src"] = string.Format("MediaPlay.aspx?ID={0}", id);
                    break;
                case "pdf": LearnPanel.Attributes["src"] = string.Format("ReadDocument.aspx?ID={0}", id);
                    break;
                case "swf": LearnPanel.Attributes["src"] = string.Format("FlashPlayer.aspx?ID={0}", id);
                    break;
                case "flv": LearnPanel.Attributes["src"] = string.Format("FlvPlayer.aspx?ID={0}", id);
                    break;
                default: LearnPanel.Attributes["src"] = string.Format("DocReader.aspx?ID={0}", id);
                    break;
            }
        }
        #endregion
    }

    #endregion
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        // Response.Redirect with one argument ends the response, so in preview mode the type
        // switch below is never reached.
        if (Request.QueryString["show"] != null)
        {
            Response.Redirect("../Course/DIYCoursePreview.aspx");
        }
        // A type other than 1, 2 or 3 redirects nowhere and the page just posts back.
        switch (Request.QueryString["type"].ToString())
        {
            case "1":
                Response.Redirect("../Course/LearnMyCourse.aspx");
                break;
            case "2":
                Response.Redirect("../Career/EnterLicense.aspx?Id=" + Request.QueryString["pid"] + "&Name=" + Request.QueryString["Name"]);
                break;
            case "3":
                Response.Redirect("../Plan/PersonalActivity.aspx?Id=" + Request.QueryString["pid"]);
                break;
        }
    }
    protected void fullScreen_toggle_Click(object sender, ImageClickEventArgs e)
    {
        // The ViewState flag records the current state, so each click calls the opposite client
        // function and then flips the flag.
        bool isfull = Convert.ToBoolean(this.ViewState["isfull"]);
        if (isfull)
        {
            Js.RegisterStartupScript(this, "restoreScreen();");
            this.ViewState["isfull"] = false;
        }
        else
        {
            Js.RegisterStartupScript(this, "fullScreeen();");
            this.ViewState["isfull"] = true;
        }
    }
    protected void gvCourseAdjunct_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The row's old background colour is kept in the page-level script variable c so that
            // onmouseout can restore it.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            // Only when the scorm setting is "1" are rar and zip attachments treated as SCORM
            // packages; their button and link are given the "scorm" command so that RowCommand
            // expands the SCO list instead of opening the file.
            if (System.Configuration.ConfigurationSettings.AppSettings["scorm"] == "1")
            {
                string s = ((Label)e.Row.FindControl("lblFileType")).Text;
                if (s.ToLower() == "rar" || s.ToLower() == "zip")
                {
                    Button btnRead = (Button)e.Row.FindControl("btnRead");
                    btnRead.CommandName = "scorm";
                    btnRead.Text = "展开";
                    LinkButton lbtn = (LinkButton)e.Row.FindControl("lbtnFileName");
                    lbtn.CommandName = "scorm";
                    lbtn.Text = lbtn.Text + "▽";
                }
            }
        }
    }
    protected void rptSCO_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        if (e.CommandName.ToLower() == "study")
        {
            // An empty argument means the SCO has no launch URL, so there is nothing to open.
            if (e.CommandArgument.ToString() == "")
                return;

            Label lblId = (Label)e.Item.FindControl("lblId");
            // A new SCO instance is saved for the user, and its ID is added to the launch link,
            // e.g. "...&userid=7&SCOInstanceID=42".
            string instanceid = SCO_LMS.SaveSCOInstance(SysAccess.UserId, lblId.Text);
            string studylink = e.CommandArgument.ToString() + "&SCOInstanceID=" + instanceid; ;
            LearnPanel.Attributes["src"] = studylink;

            if (Request.QueryString["show"] == null)
            {

                this.lblMessage.Text = "userid=" + SysAccess.UserId + "&Module=" + Request.QueryString["type"].ToString() + "&ModuleID=" + Request.QueryString["pid"].ToString() + " &CourseID=" + Request.QueryString["id"].ToString();
                this.hideMessage.Value = "userid=" + SysAccess.UserId + "&Module=" + Request.QueryString["type"].ToString() + "&ModuleID=" + Request.QueryString["pid"].ToString() + " &CourseID=" + Request.QueryString["id"].ToString();
                Js.RegisterStartupScript(this, "LearningTimeStatistics();");
            }
        }

    }
    protected void rptSCO_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
        {
            Label lblSCOEntryPoint = (Label)e.Item.FindControl("lblSCOEntryPoint");
            // Items with no entry point are drawn in bold, cannot be clicked and lose their icon,
            // so only launchable SCOs can start a study command.
            if (lblSCOEntryPoint.Text == "")
            {
                LinkButton lbtnStudy = (LinkButton)e.Item.FindControl("lbtnStudy");
                lbtnStudy.Font.Bold = true;
                lbtnStudy.Enabled = false;
                System.Web.UI.HtmlControls.HtmlImage imgPic = (System.Web.UI.HtmlControls.HtmlImage)e.Item.FindControl("imgPic");
                imgPic.Visible = false;
            }
        }
    }
}

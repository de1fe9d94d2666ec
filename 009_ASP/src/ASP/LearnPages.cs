/*
 * Code-behind classes for the course-learning pages. A course page lists a course's attachments
 * and, based on each attachment's file type, loads a viewer page into a frame, passing the
 * attachment ID. Each viewer looks the attachment up by that ID and builds a path under
 * ../Upload/CourseAdjunct/ for a redirect, a user control, a frame or a startup script. Other
 * pages launch SCORM content, record learning time per module, and let a user page through, edit,
 * delete, merge and convert study notes. State carries between requests through query strings,
 * ViewState and Session.
 */
namespace ASP {
    using System;
    using System.Collections;
    using System.Configuration;
    using System.Text;
    using System.Web;
    using System.Web.Caching;
    using System.Web.DynamicData;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using LMS.BFL;
    using LMS.Model;
    using SCORMLib;
    using SCORMLib.Model;
    using SMART.Web.Tool;
    using SMART_Authority.Model;
    using SMART.Web;
    using System.Linq;
    using System.Collections.Generic;
    using System.Data;
    using SMART_Authority;
    using LMS;
    using Wuqi.Webdiyer;
    
    
    /// <summary>
    /// Looks up a course attachment from the ID parameter. It then either sends the browser
    /// straight to an mht file or points DocReaderPanel's src at Document.aspx, which renders the
    /// file.
    /// </summary>
    public class Learn_DocReader : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
        
        protected global::System.Web.UI.WebControls.Image img;
        
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DocReaderPanel;
        
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        /// <summary>
        /// Helper used here only to read the file type from the built path.
        /// </summary>
        private SMART.Web.Tool.str str = new SMART.Web.Tool.str();
        
        protected void Page_Load(object sender, EventArgs e) {
            // Only the first request looks up the attachment and sets the panel source; postbacks
            // skip this block entirely.
            if ((!Page.IsPostBack)) {
                // Request.Params.GetValues returns null when ID is absent from the query string,
                // form, cookies and server variables. In that case an error text is written and
                // Response.End stops the page.
                if ((Request.Params.GetValues("ID") == null)) {
                    Response.Write("参数错误!");
                    Response.End();
                    return;
                }
                // A non-numeric ID makes int.Parse throw, so the page fails rather than writing
                // the error text.
                int _id = int.Parse(Request.QueryString["ID"]);
                CourseAdjunct model = LMS.BFL.CourseAdjunctBFL.Instance.GetCourseAdjunct(_id);
                // The stored FilePath is relative to the upload folder; for example, FilePath
                // "a.doc" gives "../Upload/CourseAdjunct/a.doc".
                string path = ("../Upload/CourseAdjunct/" + model.FilePath);
                string type = this.str.GetFileType(path);
                // The type is lowercased before comparing, so "MHT" also matches; such files open
                // directly in the browser by redirect instead of going through the document frame.
                if ((type.ToLower() == "mht")) {
                    Response.Redirect(path);
                    return;
                }
                // For FilePath "a.txt" the src becomes
                // "Document.aspx?file=a.txt&docname=../Upload/CourseAdjunct/a.txt"; the file
                // parameter carries the bare stored path.
                this.DocReaderPanel.Attributes.Add("src", ("Document.aspx?file=" + (model.FilePath + ("&docname=" + path))));
            }
        }
        
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
    }
    
    /// <summary>
    /// Lists the SCORM items (SCOs) of one attachment for the signed-in user. With exactly one SCO
    /// it skips the list and opens the SCORM player straight away.
    /// </summary>
    public class Learn_LearnSCORM : LMS.PageBase, System.Web.SessionState.IRequiresSessionState {
        
        protected global::System.Web.UI.HtmlControls.HtmlTable tableerr;
        
        protected global::System.Web.UI.WebControls.DataList dlSCO;
        
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        
        protected void Page_Load(object sender, EventArgs e) {
            if ((!Page.IsPostBack)) {
                this.BindData();
            }
        }
        
        private void BindData() {
            // The error table is hidden first and shown again only when the attachment has no
            // SCOs.
            tableerr.Visible = false;
            int adjunctId;
            // TryParse leaves adjunctId at 0 for a non-numeric value. Because only the parsed int
            // is concatenated, the filter holds nothing but digits from the query string.
            int.TryParse(Request.QueryString["adjunctid"].ToString(), out adjunctId);
            System.Collections.Generic.IList<SCOData> list = SCO_LMS.GetSCODataList((" and adjunctid=" + adjunctId));
            if ((list.Count == 0)) {
                tableerr.Visible = true;
            }
            // With a single SCO, a SCO instance is saved for the current user and the browser is
            // redirected. Response.Redirect ends the response, so the DataList binding below runs
            // only for zero or several SCOs.
            if ((list.Count == 1)) {
                string str = SCO_LMS.SaveSCOInstance(SysAccess.UserId, list[0].ID);
                // For folder "c1", entry point "index.html" and instance "42", this gives
                // "../scorm/default.aspx?url=scormfiles/c1/index.html&SCOInstanceID=42&username=…&userid=…".
                Response.Redirect(("../scorm/default.aspx?url=scormfiles/" + (Request.QueryString["folder"].ToString() + ("/" + (list[0].SCOEntryPoint + ("&SCOInstanceID=" + (str + ("&username=" + (SysAccess.CName + ("&userid=" + SysAccess.UserId))))))))));
            }
            // Items are sorted by SortHeight in ascending order; with a nullable int key, OrderBy
            // puts SCOs with no SortHeight first.
            this.dlSCO.DataSource = list.OrderBy<SCOData, int?>(x => x.SortHeight).ToList<SCOData>();
            this.dlSCO.DataBind();
        }
        
        protected void dlSCO_ItemDataBound(object sender, DataListItemEventArgs e) {
            switch (e.Item.ItemType) {
                case System.Web.UI.WebControls.ListItemType.Item:
                    break;
            }
        }
        
        /// <summary>
        /// The command name is lowercased before comparing. DataKeys supplies the SCO ID of the
        /// clicked row, and CommandArgument supplies its entry point, which is used to build the
        /// same player URL as in BindData.
        /// </summary>
        protected void dlSCO_ItemCommand(object source, DataListCommandEventArgs e) {
            if ((e.CommandName.ToLower() == "study")) {
                string str = SCO_LMS.SaveSCOInstance(SysAccess.UserId, dlSCO.DataKeys[e.Item.ItemIndex].ToString());
                Response.Redirect(("../scorm/default.aspx?url=scormfiles/" + (Request.QueryString["folder"].ToString() + ("/" + (e.CommandArgument.ToString() + ("&SCOInstanceID=" + (str + ("&username=" + (SysAccess.CName + ("&userid=" + SysAccess.UserId))))))))));
            }
        }
    }
    
    /// <summary>
    /// Shows the signed-in user's study notes four to a page, optionally filtered by course. Edits
    /// go through a popup made of LayerShow and LayerAll, with the note's identity held in
    /// ViewState between the edit click and the save. Checked notes on the current page can be
    /// merged into one note or sent to the knowledge conversion page. The page number lives in
    /// ViewState["page"], which BindData reads and the pager updates.
    /// </summary>
    public class StudyNotesInfo : LMS.PageBase, System.Web.SessionState.IRequiresSessionState {
        
        protected global::System.Web.UI.WebControls.Image img;
        
        protected global::System.Web.UI.WebControls.Label lblnum;
        
        protected global::System.Web.UI.WebControls.DropDownList ddlCourse;
        
        protected global::System.Web.UI.WebControls.Button btnCoalition;
        
        protected global::System.Web.UI.WebControls.Button btnConversion;
        
        protected global::System.Web.UI.HtmlControls.HtmlTableCell numid;
        
        protected global::System.Web.UI.WebControls.Label lbltext;
        
        protected global::System.Web.UI.WebControls.Panel p1;
        
        protected global::System.Web.UI.WebControls.DataList dlOne;
        
        protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
        
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerAll;
        
        protected global::System.Web.UI.WebControls.TextBox tbxMess;
        
        protected global::System.Web.UI.WebControls.Button btnt;
        
        protected global::System.Web.UI.WebControls.Button btnReset;
        
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerShow;
        
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        /// <summary>
        /// Authority service client used in BindData to look up user display names for the notes.
        /// </summary>
        private AuthorityServiceClient client = new AuthorityServiceClient();
        
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        
        protected void Page_Load(object sender, EventArgs e) {
            if ((!Page.IsPostBack)) {
                // The breadcrumb text depends on numfos: "1" and "2" select two different labels,
                // and any other non-null value leaves the label as set in markup.
                if ((Request.QueryString["numfos"] != null)) {
                    if ((Request.QueryString["numfos"] == "1")) {
                        lblnum.Text = "我的学习 > 我的笔记";
                    }
                    else {
                        if ((Request.QueryString["numfos"] == "2")) {
                            lblnum.Text = "我的知识库 > 我的笔记";
                        }
                    }
                }
                else {
                    lblnum.Text = "我的笔记";
                }
                // Cleared on first load; the merge handler writes a checked item's label text into
                // it.
                this.ViewState["IDS"] = "";
                // Restores a page number kept in Session if there is one, otherwise starts at page
                // 1. This page itself stores 1 there after its first binding.
                if ((this.Session["page"] != null)) {
                    this.ViewState["page"] = this.Session["page"];
                }
                else {
                    this.ViewState["page"] = 1;
                }
                System.Collections.ArrayList arrList = new System.Collections.ArrayList();
                // Each row of the user's course list becomes a DictionaryEntry of (Name,
                // CourseID), bound with Key as text and Value as value. For example, a row
                // ("Math", 5) shows "Math" with value "5".
                DataTable dt = LMS.BFL.LearnNoteBFL.Instance.SelectLearnfo(SysAccess.UserId).Tables[0];
                // If the user has no course rows, the empty panel p1 is shown and the course
                // filter and both action buttons are disabled.
                if ((dt.Rows.Count > 0)) {
                    p1.Visible = false;
                    numid.Style.Add("display", "block");
                    ddlCourse.Enabled = true;
                    btnCoalition.Enabled = true;
                    btnConversion.Enabled = true;
                    for (int i = 0; (i < dt.Rows.Count); i = (i + 1)) {
                        // CourseID must be a non-null integer; otherwise int.Parse throws during
                        // the first load.
                        int iValue = int.Parse(dt.Rows[i]["CourseID"].ToString());
                        string sText = dt.Rows[i]["Name"].ToString();
                        arrList.Add(new System.Collections.DictionaryEntry(sText, iValue));
                    }
                    this.ddlCourse.DataSource = arrList;
                    this.ddlCourse.DataTextField = "Key";
                    this.ddlCourse.DataValueField = "Value";
                    this.ddlCourse.DataBind();
                }
                else {
                    numid.Style.Add("display", "none");
                    p1.Visible = true;
                    ddlCourse.Enabled = false;
                    btnCoalition.Enabled = false;
                    btnConversion.Enabled = false;
                }
                this.BindData();
                this.Session["page"] = 1;
            }
        }
        
        /// <summary>
        /// Builds a SQL condition for the user and the selected course, fetches one page of notes,
        /// joins them with user records to get display names, and binds the list and the pager.
        /// </summary>
        public void BindData() {
            string userid = SysAccess.UserId;
            // Single quotes are doubled so the user ID stays inside the quoted SQL literal; for
            // example, ab'c becomes ab''c. A null user ID becomes an empty string.
            string safeUserId = (userid ?? "").Replace("'", "''");
            System.Web.UI.WebControls.PagedDataSource ohoPages = new PagedDataSource();
            string condition = "";
            // The values "-1" and "" both filter by user only. Any other value also filters on
            // l.CourseID and must parse as an int, or int.Parse throws.
            if ((this.ddlCourse.SelectedValue == "-1")) {
                condition = (" and UserID=\'" + (safeUserId + "\' "));
            }
            else {
                if ((this.ddlCourse.SelectedValue != "")) {
                    condition = (" and UserID=\'" + (safeUserId + ("\' and l.CourseID=" + (int.Parse(this.ddlCourse.SelectedValue) + " "))));
                }
                else {
                    condition = (" and UserID=\'" + (safeUserId + "\' "));
                }
            }
            int RecordCount;
            int contentCount;
            // Four notes per page. GetLearnList receives the condition, page size and current
            // page, and returns the total row count through RecordCount for the pager.
            int pageSize1 = 4;
            DataTable dt1 = LMS.BFL.LearnNoteBFL.Instance.GetLearnList(condition, pageSize1, int.Parse(this.ViewState["page"].ToString()), out RecordCount, out contentCount);
            // Merge and conversion act only on notes shown on the current page, so both buttons
            // are disabled when that page is empty.
            if ((dt1.Rows.Count == 0)) {
                this.btnCoalition.Enabled = false;
                this.btnConversion.Enabled = false;
            }
            else {
                this.btnCoalition.Enabled = true;
                this.btnConversion.Enabled = true;
            }
            // All users are fetched with empty conditions and matched on UserID equal to the
            // user's ID. Because this is an inner join, notes whose UserID has no matching user
            // drop out of the displayed page.
            System.Collections.Generic.IList<SMART_Authority.Model.User> users = client.GetUserByCon("", "", "");
            var data = from c in dt1.AsEnumerable()
                       join u in users on c.Field<string>("UserID") equals u.ID
                       select new {
                           // Field<int> and Field<DateTime> need ID, CourseID and LastWriteTime to
                           // be non-null in every row, or the projection throws when ToList runs.
                           ID = c.Field<int>("ID"),
                           UserName = u.UserCName,
                           Name = c.Field<string>("Name"),
                           CourseID = c.Field<int>("CourseID"),
                           Contents = c.Field<string>("Contents"),
                           LastWriteTime = c.Field<System.DateTime>("LastWriteTime")
                       };
            ohoPages.DataSource = data.ToList();
            ohoPages.PageSize = (int.Parse(this.ViewState["page"].ToString()) - 1);
            this.dlOne.DataSource = ohoPages;
            this.dlOne.DataBind();
            // The pager derives its page count from these values; for example, 10 records at 4 per
            // page gives 3 pages.
            this.myAspNetPager.RecordCount = RecordCount;
            this.myAspNetPager.PageSize = pageSize1;
            this.myAspNetPager.CurrentPageIndex = int.Parse(this.ViewState["page"].ToString());
            this.myAspNetPager.CustomInfoHTML = ("共 <font color=red>" + (this.myAspNetPager.RecordCount + "</font> 条记录"));
            this.ViewState["page"] = int.Parse(this.ViewState["page"].ToString());
        }
        
        /// <summary>
        /// The pager's new index is stored before rebinding because BindData reads the page number
        /// only from ViewState.
        /// </summary>
        protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e) {
            this.ViewState["page"] = e.NewPageIndex;
            this.BindData();
        }
        
        /// <summary>
        /// Saves the note edited in the popup. It relies on ViewState id, CourseId and UserId set
        /// by the "ed" command in dlOne_ItemCommand. If those are missing, ToString on null throws
        /// and the catch shows the failure message.
        /// </summary>
        protected void btnt_Click(object sender, EventArgs e) {
            // The length check counts characters of the raw text box value; longer text is
            // rejected before anything is written.
            if ((this.tbxMess.Text.Length > 480)) {
                Js.InfoArtMsg(this, "笔记内容不得超过450字！");
                return;
            }
            try {
                LearnNote model = new LearnNote();
                model.CourseID = int.Parse(this.ViewState["CourseId"].ToString());
                model.ID = int.Parse(this.ViewState["id"].ToString());
                model.UserID = this.ViewState["UserId"].ToString();
                model.Contents = this.tbxMess.Text;
                model.LastWriteTime = System.DateTime.Now;
                LMS.BFL.LearnNoteBFL.Instance.UpdateLearnNote(model);
                Js.InfoArtMsg(this, "修改成功！", "succeed");
                // After saving, the list is rebound so the new text shows, and both popup layers
                // are hidden.
                this.BindData();
                this.LayerShow.Style.Add("display", "none");
                this.LayerAll.Style.Add("display", "none");
            }
            catch {
                Js.InfoArtMsg(this, "修改失败！", "error");
            }
        }
        
        /// <summary>
        /// Cancel only hides the popup layers; ViewState and stored data stay as they were.
        /// </summary>
        protected void btnReset_Click(object sender, EventArgs e) {
            this.LayerShow.Style.Add("display", "none");
            this.LayerAll.Style.Add("display", "none");
        }
        
        /// <summary>
        /// Merges the checked notes on the current page into one new note, then deletes the
        /// originals.
        /// </summary>
        protected void btnCoalition_Click(object sender, EventArgs e) {
            int iside = this.dlOne.Items.Count;
            int iLogo = 0;
            string Contents = "";
            try {
                for (int i = 0; (i < iside); i = (i + 1)) {
                    CheckBox cb = ((CheckBox)(this.dlOne.Items[i].FindControl("cblist")));
                    Label lab = ((Label)(this.dlOne.Items[i].FindControl("lblIDS")));
                    Label lab1 = ((Label)(this.dlOne.Items[i].FindControl("tbxContens")));
                    if (cb.Checked) {
                        // Checked contents are joined with a trailing "|"; for example, notes "a"
                        // and "b" give "a|b|", with iLogo counting 2.
                        Contents = (Contents + (lab1.Text + "|"));
                        this.ViewState["IDS"] = lab.Text;
                        iLogo = (iLogo + 1);
                    }
                }
                // At least two notes must be checked; nothing is written otherwise.
                if ((iLogo < 2)) {
                    Js.InfoArtMsg(this, "请选择两个以上的笔记进行合并!");
                    return;
                }
                // The length limit includes the separators and the trailing "|", so "a|b|" counts
                // as 4 characters.
                if ((Contents.Length > 480)) {
                    Js.InfoArtMsg(this, "笔记字数过多不能合并!");
                    return;
                }
                LearnNote LearnNote = new LearnNote();
                LearnNote.CourseID = int.Parse(this.ViewState["IDS"].ToString());
                LearnNote.UserID = SysAccess.UserId;
                // The trailing separator is removed, so "a|b|" is stored as "a|b". The new note
                // belongs to the current user and gets a fresh timestamp.
                LearnNote.Contents = Contents.Substring(0, (Contents.Length - 1));
                LearnNote.LastWriteTime = System.DateTime.Now;
                LMS.BFL.LearnNoteBFL.Instance.AddLearnNote(LearnNote);
                // Deletions run after the add, each one a separate call keyed by the item's lblid
                // label. An exception partway leaves the new note in place next to any originals
                // not yet deleted, and the catch only reports failure.
                for (int i = 0; (i < iside); i = (i + 1)) {
                    CheckBox cb = ((CheckBox)(this.dlOne.Items[i].FindControl("cblist")));
                    Label lab = ((Label)(this.dlOne.Items[i].FindControl("lblid")));
                    if (cb.Checked) {
                        LMS.BFL.LearnNoteBFL.Instance.DeleteLearnNote(int.Parse(lab.Text));
                    }
                }
                Js.InfoArtMsg(this, "合并成功!", "succeed");
                this.BindData();
            }
            catch {
                Js.InfoArtMsg(this, "合并失败!", "error");
            }
        }
        
        /// <summary>
        /// Collects the IDs of checked notes on the current page and hands them to the conversion
        /// page.
        /// </summary>
        protected void btnConversion_Click(object sender, EventArgs e) {
            int iside = this.dlOne.Items.Count;
            int iLogo = 0;
            string ids = "";
            for (int i = 0; (i < iside); i = (i + 1)) {
                CheckBox cb = ((CheckBox)(this.dlOne.Items[i].FindControl("cblist")));
                Label lab = ((Label)(this.dlOne.Items[i].FindControl("lblid")));
                if (cb.Checked) {
                    // IDs are joined with "|" and the trailing separator is cut before
                    // redirecting; for example, checked notes 3 and 7 give "ids=3|7".
                    ids = (ids + (lab.Text + "|"));
                    iLogo = (iLogo + 1);
                }
            }
            // At least one note must be checked; otherwise a message is shown and no redirect
            // happens.
            if ((iLogo < 1)) {
                Js.InfoArtMsg(this, "至少选择一个笔记进行知识转换！");
                return;
            }
            Response.Redirect(("ConversionKnowledge.aspx?ids=" + ids.Substring(0, (ids.Length - 1))));
        }
        
        /// <summary>
        /// The row key comes from DataKeys. Command names are compared in lowercase: "ed" opens the
        /// edit popup and "de" deletes.
        /// </summary>
        protected void dlOne_ItemCommand(object source, DataListCommandEventArgs e) {
            string iID = this.dlOne.DataKeys[e.Item.ItemIndex].ToString();
            if (e.CommandName.ToLower().Equals("ed")) {
                LearnNote model = LMS.BFL.LearnNoteBFL.Instance.GetLearnNote(int.Parse(iID));
                if ((model != null)) {
                    // These ViewState values are what btnt_Click later reads to rebuild the note
                    // for UpdateLearnNote.
                    this.ViewState["id"] = iID;
                    // CourseID.Value throws if the note has no course, so editing requires a
                    // course on the note.
                    this.ViewState["CourseId"] = model.CourseID.Value;
                    this.ViewState["UserId"] = model.UserID;
                    this.tbxMess.Text = model.Contents;
                    this.LayerShow.Style.Add("display", "block");
                    this.LayerAll.Style.Add("display", "block");
                }
                else {
                    // A null result means the note no longer exists, so a message is shown instead
                    // of opening the popup.
                    Js.InfoArtMsg(this, "该数据可能被删除！");
                    return;
                }
            }
            if (e.CommandName.ToLower().Equals("de")) {
                try {
                    LMS.BFL.LearnNoteBFL.Instance.DeleteLearnNote(int.Parse(iID));
                    Js.InfoArtMsg(this, "删除成功！", "succeed");
                    // The list is rebound at the current page number after a successful delete.
                    this.BindData();
                }
                catch {
                    Js.InfoArtMsg(this, "删除失败！", "error");
                }
            }
        }
        
        protected void dlOne_ItemDataBound(object sender, DataListItemEventArgs e) {
            System.Web.UI.WebControls.LinkButton ibtn = ((System.Web.UI.WebControls.LinkButton)(e.Item.FindControl("ibtnDelete")));
            // The confirm dialog returns false when the user cancels, which stops the delete
            // postback in the browser.
            ibtn.Attributes.Add("onclick", "return confirm(\'确认要删除吗?\')");
        }
        
        /// <summary>
        /// Changing the course rebinds using the page number already in ViewState; the page number
        /// is not reset.
        /// </summary>
        protected void ddlCourse_SelectedIndexChanged(object sender, EventArgs e) {
            this.BindData();
        }
    }
    
    /// <summary>
    /// Records learning time for the signed-in user on the module named by the Module, ModuleID and
    /// CourseID parameters. It updates an existing LearnTime record or adds one.
    /// </summary>
    public class Default3 : LMS.PageBase, System.Web.SessionState.IRequiresSessionState {
        
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        
        protected void Page_Load(object sender, EventArgs e) {
            string str_userid = SysAccess.UserId;
            // All three parameters are required: a missing one makes Trim throw, and each must
            // parse as an int below.
            string str_Module = this.Request.Params["Module"].Trim();
            string str_ModuleID = this.Request.Params["ModuleID"].Trim();
            string str_CourseID = this.Request.Params["CourseID"].Trim();

            LearnTime model = new LearnTime();
            model.UserID = str_userid;
            model.Module = int.Parse(str_Module);
            model.ModuleID = int.Parse(str_ModuleID);
            model.CourseID = int.Parse(str_CourseID);
            // A default of 5 is used when the IntervalTime setting is missing or not a number; the
            // parse exception is swallowed. For example, IntervalTime "30" gives 30.
            model.TotalTime = 5;
            try {
                model.TotalTime = int.Parse(System.Configuration.ConfigurationManager.AppSettings["IntervalTime"].ToString());
            }
            catch {
            }
            model.LastWriteTime = System.DateTime.Now;
            //先查看该字段是否存在
            bool isselect = true;
            // Session keeps the last module key in the form "Module|ModuleID|CourseID", for
            // example "2|15|7". HasRecord is queried only when the key changes. For a repeated
            // key, isselect stays true and an update runs, because the earlier call for that key
            // either found or added the record.
            if (((this.Session["learnobject"] == null) 
                        || (this.Session["learnobject"].ToString() != (str_Module + ("|" + (str_ModuleID + ("|" + str_CourseID))))))) {
                isselect = LMS.BFL.LearnTimeBFL.Instance.HasRecord(model);
                this.Session["learnobject"] = (str_Module + ("|" + (str_ModuleID + ("|" + str_CourseID))));
            }
            if (isselect) {
                //如果该字端存在则，修改
                LMS.BFL.LearnTimeBFL.Instance.UpdateLearnTime(model);
            }
            else {
                //则添加记录
                LMS.BFL.LearnTimeBFL.Instance.AddLearnTime(model);
            }
        }
    }
    
    /// <summary>
    /// Passes the stored path of the attachment named by ID to the PDF reader user control.
    /// </summary>
    public class Learn_ReadDocument : LMS.PageBase, System.Web.SessionState.IRequiresSessionState {
        
        protected global::System.Web.UI.WebControls.Image img;
        
        protected global::UserControls_PDFreader PDFreader;
        
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl clew;
        
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        public string _path = "";
        
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        
        protected void Page_Load(object sender, EventArgs e) {
            if ((!Page.IsPostBack)) {
                if ((Request.Params.GetValues("ID") == null)) {
                    Response.Write("参数错误!");
                    Response.End();
                    return;
                }
                int _id = int.Parse(Request.QueryString["ID"]);
                CourseAdjunct model = LMS.BFL.CourseAdjunctBFL.Instance.GetCourseAdjunct(_id);
                string path = ("../Upload/CourseAdjunct/" + model.FilePath);
                // The reader control receives the same relative path form used by the other
                // viewers.
                this.PDFreader.Path = path;
            }
        }
    }
    
    /// <summary>
    /// Looks up the attachment by ID and registers a startup script that calls playflv with its
    /// relative path.
    /// </summary>
    public class Learn_FlvPlayer : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
        
        protected global::System.Web.UI.WebControls.Image img;
        
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        protected void Page_Load(object sender, EventArgs e) {
            if ((!Page.IsPostBack)) {
                if ((Request.Params.GetValues("ID") == null)) {
                    Response.Write("参数错误!");
                    Response.End();
                    return;
                }
                int _id = int.Parse(Request.QueryString["ID"]);
                CourseAdjunct model = LMS.BFL.CourseAdjunctBFL.Instance.GetCourseAdjunct(_id);
                if ((model == null)) {
                    // Returns without Response.End, so the page markup still renders after the
                    // message.
                    Response.Write("无法读取对应数值!");
                    return;
                }
                string path = ("../Upload/CourseAdjunct/" + model.FilePath);
                // The path is placed in single quotes in the script; for FilePath "v.flv" this
                // emits playflv('../Upload/CourseAdjunct/v.flv');.
                Js.RegisterStartupScript(this, ("playflv(\'" + (path + "\');")));
            }
        }
        
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
    }
    
    /// <summary>
    /// Shows a course's picture, name and type, and lists its attachments in a grid. Clicking
    /// "learn" on an attachment loads the matching viewer page into the LearnPanel frame. A toggle
    /// switches the frame between full-screen and normal mode through startup scripts, with the
    /// state kept in ViewState["isfull"].
    /// </summary>
    public class Learn_ExamineCourse : LMS.PageBase, System.Web.SessionState.IRequiresSessionState {
        
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        
        protected global::System.Web.UI.WebControls.Label lblMessage;
        
        protected global::System.Web.UI.WebControls.ImageButton fullScreen_toggle;
        
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl LearnPanel;
        
        protected global::System.Web.UI.UpdatePanel UpdatePanelGvUser;
        
        protected global::System.Web.UI.WebControls.Image imgPic;
        
        protected global::System.Web.UI.WebControls.Label lblName;
        
        protected global::System.Web.UI.WebControls.Label lblTypeID;
        
        protected global::System.Web.UI.WebControls.GridView gvCourseAdjunct;
        
        protected global::System.Web.UI.HtmlControls.HtmlTableCell course_intro;
        
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        
        protected void Page_Load(object sender, EventArgs e) {
            if ((!Page.IsPostBack)) {
                this.BindData();
                this.BindDataAdjunct();
                // Full-screen mode starts off; fullScreen_toggle_Click flips this flag on each
                // click.
                this.ViewState["isfull"] = false;
            }
        }
        
        private void BindData() {
            // Without courseid the header is left empty. BindDataAdjunct still runs, and its
            // TryParse turns the missing value into courseID=0.
            if ((Request.QueryString["courseid"] == null)) {
                return;
            }
            Course model = LMS.BFL.CourseBFL.Instance.GetCourse(int.Parse(Request.QueryString["courseid"]));
            // The picture URL is built from the course's PhotoPath after HTML-decoding it.
            this.imgPic.ImageUrl = ("../Upload/CourseImage/" + Server.HtmlDecode(model.PhotoPath));
            this.lblName.Text = model.Name;
            this.lblTypeID.Text = this.GetCourseTypeName(model.TypeID.ToString());
        }
        
        private void BindDataAdjunct() {
            int courseId;
            int.TryParse(Request.QueryString["courseid"], out courseId);
            DataSet dst = LMS.BFL.CourseAdjunctBFL.Instance.GetCourseAdjunctDS((" courseID=" + courseId));
            this.gvCourseAdjunct.DataSource = dst;
            this.gvCourseAdjunct.DataBind();
        }
        
        /// <summary>
        /// Returns the name of the course type; an unknown type ID gives a fixed placeholder text,
        /// and a non-numeric string makes int.Parse throw.
        /// </summary>
        public string GetCourseTypeName(string str) {
            CourseType model = LMS.BFL.CourseTypeBFL.Instance.GetCourseType(int.Parse(str));
            if ((model == null)) {
                return "未定义";
            }
            return model.Name;
        }
        
        protected void gvCourseAdjunct_RowCommand(object sender, GridViewCommandEventArgs e) {
            string id = string.Empty;
            try {
                // The clicked control's NamingContainer is its GridViewRow, whose index selects
                // the row's data key. If this lookup fails, the exception text is shown and id
                // stays empty.
                System.Web.UI.Control ctl = (e.CommandSource as System.Web.UI.Control);
                System.Web.UI.WebControls.GridViewRow row = (ctl.NamingContainer as GridViewRow);
                int rowindex = row.RowIndex;
                id = this.gvCourseAdjunct.DataKeys[rowindex].Value.ToString();
            }
            catch (Exception ex) {
                js.MessageBox(this, ex.ToString());
            }
            if (e.CommandName.ToLower().Equals("learn")) {
                CourseAdjunct model = LMS.BFL.CourseAdjunctBFL.Instance.GetCourseAdjunct(int.Parse(id));
                string url;
                // The type is lowercased before matching. mp3, wmv, wma and avi go to MediaPlay;
                // pdf goes to ReadDocument; swf to FlashPlayer; flv to FlvPlayer; anything else to
                // DocReader. The full-screen toggle is visible only for pdf and the DocReader
                // case.
                switch (model.FileType.ToLower()) {
                    case "mp3":
                        url = "MediaPlay";
                        this.fullScreen_toggle.Visible = false;
                        break;
                    case "wmv":
                        url = "MediaPlay";
                        this.fullScreen_toggle.Visible = false;
                        break;
                    case "wma":
                        url = "MediaPlay";
                        this.fullScreen_toggle.Visible = false;
                        break;
                    case "avi":
                        url = "MediaPlay";
                        this.fullScreen_toggle.Visible = false;
                        break;
                    case "pdf":
                        url = "ReadDocument";
                        this.fullScreen_toggle.Visible = true;
                        break;
                    case "swf":
                        url = "FlashPlayer";
                        this.fullScreen_toggle.Visible = false;
                        break;
                    case "flv":
                        url = "FlvPlayer";
                        this.fullScreen_toggle.Visible = false;
                        break;
                    default:
                        url = "DocReader";
                        this.fullScreen_toggle.Visible = true;
                        break;
                }
                // For attachment 12 with type "PDF" the frame source becomes
                // "ReadDocument.aspx?ID=12".
                this.LearnPanel.Attributes["src"] = string.Format("{0}.aspx?ID={1}", url, id);
            }
        }
        
        protected void fullScreen_toggle_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
            // Convert.ToBoolean returns false for a null ViewState value, so a missing flag counts
            // as not full screen.
            bool isfullScreen = System.Convert.ToBoolean(this.ViewState["isfull"]);
            if (isfullScreen) {
                // Each branch registers the matching client script, flips the flag and swaps the
                // icon, so the icon always shows the action the next click will take.
                Js.RegisterStartupScript(this, "restoreScreen();");
                this.ViewState["isfull"] = false;
                this.fullScreen_toggle.ImageUrl = "~/Images/all_scn.gif";
            }
            else {
                Js.RegisterStartupScript(this, "fullScreeen();");
                this.ViewState["isfull"] = true;
                this.fullScreen_toggle.ImageUrl = "~/Images/exit_scn.gif";
            }
        }
    }
    
    /// <summary>
    /// Works out the media path for the attachment named by ID and stores it in _path. When the
    /// StreamMedia setting is "1", the path comes from the streaming base URL instead of the upload
    /// folder.
    /// </summary>
    public class videio_MediaPlay : LMS.PageBase, System.Web.SessionState.IRequiresSessionState {
        
        protected global::System.Web.UI.WebControls.Image img;
        
        protected global::UserControls_WinMediaPlayer MediaPlayer1;
        
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        /// <summary>
        /// Empty until the first request sets it from the attachment.
        /// </summary>
        protected string _path = "";
        
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        
        protected void Page_Load(object sender, EventArgs e) {
            if ((!Page.IsPostBack)) {
                if ((Request.QueryString["ID"] == null)) {
                    Response.Write("参数错误!");
                    Response.End();
                    return;
                }
                int _id = int.Parse(Request.QueryString["ID"].ToString());
                CourseAdjunct model = LMS.BFL.CourseAdjunctBFL.Instance.GetCourseAdjunct(_id);
                string path = ("../Upload/CourseAdjunct/" + model.FilePath);
                // The StreamMedia setting must exist or ToString throws. With "1", the path is
                // StreamURL followed directly by FilePath, so StreamURL must end with its own
                // separator.
                if ((System.Configuration.ConfigurationManager.AppSettings["StreamMedia"].ToString() == "1")) {
                    path = (System.Configuration.ConfigurationManager.AppSettings["StreamURL"].ToString() + model.FilePath);
                }
                if ((path == "")) {
                    Response.Write("无法读取对应数值!");
                    return;
                }
                this._path = path;
            }
        }
    }
    
    /// <summary>
    /// Looks up the attachment by ID and registers a startup script that calls showflash with its
    /// relative path.
    /// </summary>
    public class Learn_FlashPlayer : LMS.PageBase, System.Web.SessionState.IRequiresSessionState {
        
        protected global::System.Web.UI.WebControls.Image img;
        
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        
        protected void Page_Load(object sender, EventArgs e) {
            if ((!Page.IsPostBack)) {
                if ((Request.Params.GetValues("ID") == null)) {
                    Response.Write("参数错误!");
                    Response.End();
                    return;
                }
                int id = int.Parse(Request.QueryString["ID"]);
                CourseAdjunct model = LMS.BFL.CourseAdjunctBFL.Instance.GetCourseAdjunct(id);
                if ((model == null)) {
                    // Returns without Response.End, so the page markup still renders after the
                    // message.
                    Response.Write("无法读取对应数值!");
                    return;
                }
                string path = ("../Upload/CourseAdjunct/" + model.FilePath);
                Js.RegisterStartupScript(this, ("showflash(\'" + (path + "\');")));
            }
        }
    }
    
    /// <summary>
    /// Reads a text file from the upload folder, named by the file parameter, and writes it into
    /// the response as HTML with a line break after each line.
    /// </summary>
    public class Learn_Document : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
        
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        
        protected void Page_Load(object sender, EventArgs e) {
            #region Code
            // The requested name is appended to the physical upload folder; a missing file
            // parameter leaves just the folder path, which the reader then fails to open.
            string path = Server.MapPath("~") + @"\Upload\CourseAdjunct\" + Request.QueryString["file"];
            try
             {
                 // GetFullPath resolves ".." segments, so the prefix check compares the final
                 // location with the upload folder. A name such as "..\web.config" resolves
                 // outside it and is turned into a FileNotFoundException.
                 string baseDir = System.IO.Path.GetFullPath(Server.MapPath("~") + @"\Upload\CourseAdjunct\");
                 path = System.IO.Path.GetFullPath(path);
                 if (!path.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                 {
                     throw new System.IO.FileNotFoundException();
                 }
                 // Encoding.Default reads the file in the server's system code page.
                 System.IO.StreamReader sr = new System.IO.StreamReader(path, System.Text.Encoding.Default);
                 sr.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
                 string strLine = "";
                 strLine = sr.ReadLine();
                 string content = "";
                 while (strLine != null)
                 {
                     // Each line gets "<br />" appended, so a file with lines "a" and "b" is
                     // written as "a<br />b<br />".
                     content += strLine + "<br />";
                     strLine = sr.ReadLine();
                 }
                 Response.Write(content);
                 sr.Close();
             }
             catch
             {
                 // Every failure, including a missing file, a rejected path or a read error, shows
                 // the same message.
                 js.MessageBox(this, "该文件不存在，请与管理员联系！");
             }
            #endregion
        }
    }
}

/*
 * Drives a per-user reminder calendar page: the signed-in user's schedule records are loaded
 * through DailyArrangeBFL, flattened by GetEvents into one DataTable row per calendar day, and
 * handed to the EventCalendar control. Selecting a day fills the dlist grid with that day's
 * entries, where a record can be opened for editing or deleted; btnTian opens an empty editor for
 * the selected day. ViewState["page"] holds the mode these handlers share: an empty string means
 * btnSave adds a new record, otherwise it holds the ID of the record being edited. After each
 * successful add, update or delete, the event source is rebuilt and the day list is refreshed by
 * calling the selection handler directly.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using LMS.Model;
using ExtendedControls;


public class Remind_RemindInfo : LMS.PageBase
{
    protected ScriptManager ScriptManager1;
    /// <summary>
    /// LayerAll goes with right (the add/edit dialog) and LayerAllone with divt (the selected day's
    /// list); handlers show or hide each pair together by setting the CSS display style.
    /// </summary>
    protected HtmlGenericControl LayerAll;
    protected HtmlGenericControl LayerAllone;
    protected RadioButton rbtnTimePoint1;
    protected RadioButton rbtnTimeSpan1;
    protected HtmlInputText txtTP1;
    protected HtmlInputText txtTSS1;
    protected HtmlInputText txtTSE1;
    /// <summary>
    /// Hour choices 0 to 23 and minute choices 0, 10, ..., 50 are filled once in Page_Load; for a
    /// time span, their values are appended to both dates when saving.
    /// </summary>
    protected DropDownList ddlh;
    protected DropDownList ddlm;
    protected HtmlGenericControl divTime;
    protected RadioButtonList rbtlist;
    protected TextBox txtTitle1;
    protected TextBox txtContent1;
    protected Button btnSave;
    protected Button btnCloseDiv;
    protected HtmlGenericControl right;
    /// <summary>
    /// Its EventSource is the table built by GetEvents, which CalendarRemind_SelectionChanged reads
    /// back to find the selected day's entries.
    /// </summary>
    protected EventCalendar CalendarRemind;
    protected Button btnTian;
    protected Button btng;
    /// <summary>
    /// Lists the selected day's entries; dlist_RowCommand parses the value in its DataKeys as the
    /// record ID.
    /// </summary>
    protected GridView dlist;
    protected HtmlGenericControl divt;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // On postbacks the event source and dropdown items are not rebuilt here; handlers that
        // change records reassign EventSource themselves.
        if (!IsPostBack)
        {
            // An empty mode means the next save adds a record.
            ViewState["page"] = "";
            CalendarRemind.EventHeaderColumnName = "EventHeader";
            CalendarRemind.EventDateColumnName = "EventDate"; ;
            CalendarRemind.EventDescriptionColumnName = "EventDescription";

            CalendarRemind.EventSource = GetEvents();
            System.Collections.ArrayList al = new System.Collections.ArrayList();
            System.Collections.ArrayList al2 = new System.Collections.ArrayList();
            for (int i = 0; i < 24; i++)
            {
                al.Add(new System.Collections.DictionaryEntry(i, i));
            }
            // Minutes step by 10, giving six items: 0, 10, 20, 30, 40, 50.
            for (int j = 0; j < 60; j = j + 10)
            {
                al2.Add(new System.Collections.DictionaryEntry(j, j));
            }
            // Each DictionaryEntry carries the same number as key and value, so the shown text and
            // the posted value match, e.g. "9" and "30".
            ddlh.DataSource = al;
            ddlh.DataTextField = "Key";
            ddlh.DataValueField = "Value";
            ddlh.DataBind();
            ddlm.DataSource = al2;
            ddlm.DataTextField = "Key";
            ddlm.DataValueField = "Value";
            ddlm.DataBind();

        }
        // Runs on every request, before control events. When the time-point radio is checked, the
        // single-date box is shown and the span block hidden; when the span radio is checked, it
        // changes nothing.
        rbtnTimePoint1_CheckedChanged(this, null);
    }

    /// <summary>
    /// Builds the calendar's event table from the current user's records. A type 1 record becomes
    /// one row per day from StartTime to EndTime inclusive, and a type 2 record becomes one row at
    /// StartTime. Records of any other type are left out, and a user with no records gets an empty
    /// table with the five columns.
    /// </summary>
    private DataTable GetEvents()
    {
        DataTable dt = new DataTable();

        dt.Columns.Add("EventId", Type.GetType("System.String"));
        dt.Columns.Add("EventType", Type.GetType("System.String"));
        dt.Columns.Add("EventDate", Type.GetType("System.DateTime"));
        dt.Columns.Add("EventHeader", Type.GetType("System.String"));
        dt.Columns.Add("EventDescription", Type.GetType("System.String"));

        DataRow dr;
        // The user ID is embedded in a filter string, with single quotes doubled and null treated
        // as empty.
        DataTable dtable = DailyArrangeBFL.Instance.GetDailyArrangeDS(" UserID='" + (SysAccess.UserId ?? "").Replace("'", "''") + "' ").Tables[0];

        if (dtable.Rows.Count > 0)
        {
            for (int i = 0; i < dtable.Rows.Count; i++)
            {
                if (dtable.Rows[i]["Type"].ToString() == "1")
                {
                    String stime = dtable.Rows[i]["StartTime"].ToString();
                    String etime = dtable.Rows[i]["EndTime"].ToString();

                    DateTime newtime = Convert.ToDateTime(Convert.ToDateTime(stime).ToString());
                    DateTime newetime = Convert.ToDateTime(Convert.ToDateTime(etime).ToString());
                    // Steps one day at a time while the current value is not past EndTime, keeping
                    // StartTime's time of day. For example, a start on day 3 at 09:00 and an end
                    // on day 5 at 09:00 yield rows for days 3, 4 and 5. Saving gives both ends the
                    // same time of day, so the last day is included.
                    while (newetime >= newtime)
                    {
                        dr = dt.NewRow();
                        dr["EventDate"] = newtime;
                        dr["EventId"] = dtable.Rows[i]["ID"].ToString();
                        dr["EventType"] = zhuan(dtable.Rows[i]["Type"].ToString());
                        dr["EventHeader"] = dtable.Rows[i]["Title"].ToString();
                        dr["EventDescription"] = dtable.Rows[i]["Detail"].ToString();
                        dt.Rows.Add(dr);
                        newtime = newtime.AddDays(1);
                    }
                }
                else
                    if (dtable.Rows[i]["Type"].ToString() == "2")
                    {
                        dr = dt.NewRow();
                        // The DateTime-typed EventDate column converts this string on assignment.
                        dr["EventDate"] = dtable.Rows[i]["StartTime"].ToString();
                        dr["EventId"] = dtable.Rows[i]["ID"].ToString();
                        dr["EventType"] = zhuan(dtable.Rows[i]["Type"].ToString());
                        dr["EventHeader"] = dtable.Rows[i]["Title"].ToString();
                        dr["EventDescription"] = dtable.Rows[i]["Detail"].ToString();
                        dt.Rows.Add(dr);
                    }
            }
        }
        return dt;
    }

    /// <summary>
    /// Maps a record type code to its display label: "1" to 时间段 (time span) and "2" to 时间点 (time
    /// point); any other code gives an empty string.
    /// </summary>
    public string zhuan(string id)
    {
        string shijian = "";
        if (id == "1")
        {
            shijian = "时间段";
        }
        else
            if (id == "2")
            {
                shijian = "时间点";
            }
        return shijian;
    }
    /// <summary>
    /// Gives every day cell a fixed height of 80 and empties the cells of days from adjacent
    /// months, so only the current month shows content.
    /// </summary>
    protected void CalendarRemind_DayRender(object sender, DayRenderEventArgs e)
    {

        //绘制行高 
        e.Cell.Height = new Unit(80);
        if (e.Day.IsOtherMonth)
        {
            //清除控件 
            e.Cell.Controls.Clear();
        }
    }
    /// <summary>
    /// Shows the day list panel and binds dlist to the events whose date falls on any selected
    /// date. It is also called directly, with the selected date as sender and null arguments, to
    /// refresh the list after a save or delete; it reads neither argument.
    /// </summary>
    protected void CalendarRemind_SelectionChanged(object sender, EventArgs e)
    {
        // Selecting a day resets the editor to add mode.
        ViewState["page"] = "";
        divt.Style.Add("display", "block");
        LayerAllone.Style.Add("display", "block");

        string strdate;
        SelectedDatesCollection dates = CalendarRemind.SelectedDates;
        DataTable dtSource, dtNew;
        DataRow drSource, drNew;

        DateTime dd = CalendarRemind.SelectedDate;
        // Saved for btnTian_Click, which pre-fills the date boxes with it.
        strdate = dd.ToString("yyyy-MM-dd hh:mm:ss");
        ViewState["time"] = strdate;

        dates = CalendarRemind.SelectedDates;
        dtSource = CalendarRemind.EventSource;
        // Clone copies only the schema; the four added columns are the ones the grid is filled
        // from.
        dtNew = dtSource.Clone();
        dtNew.Columns.Add("id", Type.GetType("System.String"));
        dtNew.Columns.Add("type", Type.GetType("System.String"));
        dtNew.Columns.Add("time", Type.GetType("System.DateTime"));
        dtNew.Columns.Add("tm", Type.GetType("System.String"));
        foreach (DataRow drCurrentEvent in dtSource.Rows)
        {
            foreach (DateTime date in dates)
            {
                // Matches by day only, comparing short date strings, so the time of day is
                // ignored. A span record appears on each day it covers because GetEvents made a
                // row per day.
                if (Convert.ToDateTime(drCurrentEvent[CalendarRemind.EventDateColumnName]).ToShortDateString() == date.ToShortDateString())
                {
                    drNew = dtNew.NewRow();
                    drNew["id"] = drCurrentEvent[CalendarRemind.EventSource.Columns["EventId"].ToString()];
                    drNew["type"] = drCurrentEvent[CalendarRemind.EventSource.Columns["EventType"].ToString()];
                    drNew["time"] = drCurrentEvent[CalendarRemind.EventSource.Columns["EventDate"].ToString()];
                    drNew["tm"] = drCurrentEvent[CalendarRemind.EventSource.Columns["EventHeader"].ToString()];
                    dtNew.Rows.Add(drNew);
                }
            }
        }
        dlist.DataSource = dtNew;
        dlist.DataBind();
    }
    /// <summary>
    /// Validates the dialog and adds or updates one record, depending on ViewState["page"]. The
    /// record type follows the radios: time point gives 2 and time span gives 1; if neither is
    /// checked, type1 stays 0 and no branch saves anything. Rejected input shows a message and
    /// returns without touching the dialog. On success, the calendar and day list are rebuilt, the
    /// inputs cleared and the dialog hidden.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        string userid = SysAccess.UserId;
        string detail = txtContent1.Text.Trim();
        string title = txtTitle1.Text.Trim();
        int type1 = 0;//提醒类型
        int isEnd1 = 0;
        // The limit is checked on the untrimmed text, while the trimmed text is what gets saved.
        if (txtContent1.Text.Length > 250)
        {
            SMART.Web.Tool.js.MessageBox(this, "提醒类容不能超过250个字!");
            return;
        }
        // The repeat choice is stored in IsSustain; with no selection, isEnd1 stays 0.
        if (rbtlist.SelectedValue == "0")
        {
            isEnd1 = 0;
        }
        else if (rbtlist.SelectedValue == "1")
        {
            isEnd1 = 1;
        }
        if (rbtnTimePoint1.Checked == true)
        {
            type1 = 2;
        }
        // Checked after the time-point radio, so the span type wins if both report checked.
        if (rbtnTimeSpan1.Checked == true)
        {
            type1 = 1;
        }
        DateTime dt = DateTime.Now;
        if (ViewState["page"].ToString() == "")
        {
            DailyArrange da = new DailyArrange();//增加
            // A time point stores the same parsed moment as both start and end, so GetEvents shows
            // it on that one day only.
            if (type1 == 2)
            {
                if (txtTP1.Value == "")
                {
                    SMART.Web.Tool.js.MessageBox(this, "请填写正确的时间段!");
                    return;
                }
                da.UserID = userid;
                da.StartTime = DateTime.Parse(txtTP1.Value);
                da.EndTime = DateTime.Parse(txtTP1.Value);
                da.Type = type1;
                da.Title = title;
                da.Detail = detail;
                da.IsSustain = isEnd1;
                da.IsEnd = 0;
                // AheadRemindTime is always 24 and IsEnd always 0 in every save path of this page.
                da.AheadRemindTime = 24;
                da.LastWriteTime = dt;
                try
                {
                    DailyArrangeBFL.Instance.AddDailyArrange(da);
                    SMART.Web.Tool.js.MessageBox(this, "添加成功!");
                    CalendarRemind.EventHeaderColumnName = "EventHeader";
                    CalendarRemind.EventDateColumnName = "EventDate"; ;
                    CalendarRemind.EventDescriptionColumnName = "EventDescription";

                    CalendarRemind.EventSource = GetEvents();
                    // Re-runs the day list so the new entry appears under the selected date.
                    CalendarRemind_SelectionChanged(CalendarRemind.SelectedDate, null);

                    txtContent1.Text = "";
                    txtTitle1.Text = "";
                    txtTP1.Value = "";
                    txtTSS1.Value = "";
                    txtTSE1.Value = "";

                    right.Style.Add("display", "none");
                    LayerAll.Style.Add("display", "none");
                }
                catch
                {
                    SMART.Web.Tool.js.MessageBox(this, "添加失败!");
                }

            }
            else if (type1 == 1)
            {
                if (txtTSS1.Value == "")
                {
                    SMART.Web.Tool.js.MessageBox(this, "请填写正确的时间段!");
                    return;
                }
                if (txtTSE1.Value == "")
                {
                    SMART.Web.Tool.js.MessageBox(this, "请填写正确的时间段!");
                    return;
                }
                // Compares the parsed box values before the dropdown time is applied to them.
                if (DateTime.Parse(txtTSS1.Value) > DateTime.Parse(txtTSE1.Value))
                {
                    SMART.Web.Tool.js.MessageBox(this, "起始时间不能大于结束时间!");
                    return;
                }
                da.UserID = userid;
                // Keeps only the date of each box and appends the dropdown time. For example, a
                // start date with hour "9" and minute "30" becomes that date at 9:30:00. Start and
                // end therefore share the same time of day.
                da.StartTime = DateTime.Parse(DateTime.Parse(txtTSS1.Value).ToString("yyyy-MM-dd") + " " + ddlh.SelectedValue + ":" + ddlm.SelectedValue + ":00");
                da.EndTime = DateTime.Parse(DateTime.Parse(txtTSE1.Value).ToString("yyyy-MM-dd") + " " + ddlh.SelectedValue + ":" + ddlm.SelectedValue + ":00");
                da.Type = type1;
                da.Title = title;
                da.Detail = detail;
                da.IsSustain = isEnd1;
                da.IsEnd = 0;
                da.AheadRemindTime = 24;
                da.LastWriteTime = dt;
                try
                {
                    DailyArrangeBFL.Instance.AddDailyArrange(da);
                    SMART.Web.Tool.js.MessageBox(this, "添加成功!");
                    CalendarRemind.EventHeaderColumnName = "EventHeader";
                    CalendarRemind.EventDateColumnName = "EventDate"; ;
                    CalendarRemind.EventDescriptionColumnName = "EventDescription";

                    CalendarRemind.EventSource = GetEvents();
                    CalendarRemind_SelectionChanged(CalendarRemind.SelectedDate, null);


                    txtContent1.Text = "";
                    txtTitle1.Text = "";
                    txtTP1.Value = "";
                    txtTSS1.Value = "";
                    txtTSE1.Value = "";

                    right.Style.Add("display", "none");
                    LayerAll.Style.Add("display", "none");

                }
                catch
                {
                    SMART.Web.Tool.js.MessageBox(this, "添加失败!");
                }
            }

        }
        else
        {
            // The confirm handler is added to the button's markup in this response, so it takes
            // effect when the button is clicked again.
            btnSave.Attributes.Add("onclick", "return confirm('确认要修改吗?修改后会删除以前数据！')");
            // In edit mode, ViewState["page"] holds the record ID set by dlist_RowCommand. The
            // same fields as an add are sent, with that ID, to UpDeDailyArrange.
            int p = int.Parse(ViewState["page"].ToString());//修改
            DailyArrange da = new DailyArrange();
            if (type1 == 2)
            {
                if (txtTP1.Value == "")
                {
                    SMART.Web.Tool.js.MessageBox(this, "请填写正确的时间段!");
                    return;
                }
                da.ID = p;
                da.UserID = userid;
                da.StartTime = DateTime.Parse(txtTP1.Value);
                da.EndTime = DateTime.Parse(txtTP1.Value);
                da.Type = type1;
                da.Title = title;
                da.Detail = detail;
                da.IsSustain = isEnd1;
                da.IsEnd = 0;
                da.AheadRemindTime = 24;
                da.LastWriteTime = dt;
                try
                {
                    DailyArrangeBFL.Instance.UpDeDailyArrange(da);
                    SMART.Web.Tool.js.MessageBox(this, "修改成功!");
                    CalendarRemind.EventHeaderColumnName = "EventHeader";
                    CalendarRemind.EventDateColumnName = "EventDate"; ;
                    CalendarRemind.EventDescriptionColumnName = "EventDescription";

                    CalendarRemind.EventSource = GetEvents();
                    CalendarRemind_SelectionChanged(CalendarRemind.SelectedDate, null);

                    txtContent1.Text = "";
                    txtTitle1.Text = "";
                    txtTP1.Value = "";
                    txtTSS1.Value = "";
                    txtTSE1.Value = "";

                    right.Style.Add("display", "none");
                    LayerAll.Style.Add("display", "none");
                }
                catch
                {
                    SMART.Web.Tool.js.MessageBox(this, "修改失败!");
                }

            }
            else if (type1 == 1)
            {
                if (txtTSS1.Value == "")
                {
                    SMART.Web.Tool.js.MessageBox(this, "请填写正确的时间段!");
                    return;
                }
                if (txtTSE1.Value == "")
                {
                    SMART.Web.Tool.js.MessageBox(this, "请填写正确的时间段!");
                    return;
                }
                if (DateTime.Parse(txtTSS1.Value) > DateTime.Parse(txtTSE1.Value))
                {
                    SMART.Web.Tool.js.MessageBox(this, "起始时间不能大于结束时间!");
                    return;
                }
                da.ID = p;
                da.UserID = userid;
                da.StartTime = DateTime.Parse(DateTime.Parse(txtTSS1.Value).ToString("yyyy-MM-dd") + " " + ddlh.SelectedValue + ":" + ddlm.SelectedValue + ":00");
                da.EndTime = DateTime.Parse(DateTime.Parse(txtTSE1.Value).ToString("yyyy-MM-dd") + " " + ddlh.SelectedValue + ":" + ddlm.SelectedValue + ":00");
                da.Type = type1;
                da.Title = title;
                da.Detail = detail;
                da.IsSustain = isEnd1;
                da.IsEnd = 0;
                da.AheadRemindTime = 24;
                da.LastWriteTime = dt;
                try
                {
                    DailyArrangeBFL.Instance.UpDeDailyArrange(da);
                    SMART.Web.Tool.js.MessageBox(this, "修改成功!");
                    CalendarRemind.EventHeaderColumnName = "EventHeader";
                    CalendarRemind.EventDateColumnName = "EventDate"; ;
                    CalendarRemind.EventDescriptionColumnName = "EventDescription";

                    CalendarRemind.EventSource = GetEvents();
                    CalendarRemind_SelectionChanged(CalendarRemind.SelectedDate, null);

                    txtContent1.Text = "";
                    txtTitle1.Text = "";
                    txtTP1.Value = "";
                    txtTSS1.Value = "";
                    txtTSE1.Value = "";

                    right.Style.Add("display", "none");
                    LayerAll.Style.Add("display", "none");
                }
                catch
                {
                    SMART.Web.Tool.js.MessageBox(this, "修改失败!");
                }
            }

        }
    }
    /// <summary>
    /// Hides the dialog and clears its inputs. The add/edit mode in ViewState is left as it is
    /// until a day selection, btnTian or an edit command sets it again.
    /// </summary>
    protected void btnCloseDiv_Click(object sender, EventArgs e)
    {
        right.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");
        txtContent1.Text = "";
        txtTitle1.Text = "";
        txtTP1.Value = "";
        txtTSS1.Value = "";
        txtTSE1.Value = "";
    }
    /// <summary>
    /// Shows the single-date box and hides the span block with the hour and minute lists. It does
    /// nothing when the radio is unchecked, which is why Page_Load can call it on every request
    /// with null arguments.
    /// </summary>
    protected void rbtnTimePoint1_CheckedChanged(object sender, EventArgs e)
    {
        if (rbtnTimePoint1.Checked == true)
        {
            txtTP1.Visible = true;
            divTime.Style.Add("display", "none");
        }
    }
    /// <summary>
    /// Counterpart for the span radio: hides the single-date box and shows the span block.
    /// </summary>
    protected void rbtnTimeSpan1_CheckedChanged(object sender, EventArgs e)
    {
        if (rbtnTimeSpan1.Checked == true)
        {
            txtTP1.Visible = false;
            divTime.Style.Add("display", "block");
        }


    }
    /// <summary>
    /// Closes the day list panel and moves the calendar selection to the current date and time.
    /// </summary>
    protected void btng_Click(object sender, EventArgs e)
    {
        divt.Style.Add("display", "none");
        LayerAllone.Style.Add("display", "none");
        CalendarRemind.SelectedDate = DateTime.Now;
    }
    /// <summary>
    /// Opens the dialog in add mode, pre-filling the point box and the span start box from
    /// ViewState["time"]. That value is set by CalendarRemind_SelectionChanged, so a day must have
    /// been selected first.
    /// </summary>
    protected void btnTian_Click(object sender, EventArgs e)
    {

        right.Style.Add("display", "block");
        LayerAll.Style.Add("display", "block");

        ViewState["page"] = "";
        txtTP1.Value = ViewState["time"].ToString();
        txtTSS1.Value = ViewState["time"].ToString();
    }
    /// <summary>
    /// For data rows only, adds a delete confirmation to the ibtnDelte link. It also adds a hover
    /// highlight that keeps the row's background colour in the script variable c and restores it on
    /// mouse-out.
    /// </summary>
    protected void dlist_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            LinkButton linkbtnDelte = (LinkButton)e.Row.FindControl("ibtnDelte");
            linkbtnDelte.Attributes.Add("onclick", "return confirm('确认要删除吗?')");
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c;");
        }
    }
    /// <summary>
    /// Handles the grid's row commands: "ed" loads the record into the dialog and switches to edit
    /// mode, and "de" deletes it and refreshes. The command name is compared in lower case, and the
    /// record ID comes from the DataKeys entry of the row holding the clicked control.
    /// </summary>
    protected void dlist_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        Control ctl = e.CommandSource as Control;
        GridViewRow rows = ctl.NamingContainer as GridViewRow;
        int idx = rows.RowIndex;
        string id = dlist.DataKeys[idx].Value.ToString();


        if (e.CommandName.ToLower().Equals("ed"))
        {
            right.Style.Add("display", "block");
            LayerAll.Style.Add("display", "block");
            // StartTime and EndTime are nullable here; their Value is read when filling the boxes.
            DailyArrange da = DailyArrangeBFL.Instance.GetDailyArrange(int.Parse(id));

            if (da.Type == 1)
            {
                rbtnTimePoint1.Checked = false;
                rbtnTimeSpan1.Checked = true;
                txtTP1.Visible = false;
                divTime.Style.Add("display", "block");
                txtTSS1.Value = da.StartTime.Value.ToString("yyyy-MM-dd");
                txtTSE1.Value = da.EndTime.Value.ToString("yyyy-MM-dd");
                // The lists hold only hours 0 to 23 and minutes in steps of 10. Span records saved
                // from this page take their time from these lists, so the stored hour and minute
                // match an item.
                ddlh.SelectedValue = da.StartTime.Value.Hour.ToString();
                ddlm.SelectedValue = da.StartTime.Value.Minute.ToString();
            }
            else if (da.Type == 2)
            {
                rbtnTimeSpan1.Checked = false;
                rbtnTimePoint1.Checked = true;
                txtTP1.Visible = true;
                divTime.Style.Add("display", "none");
                // The full StartTime text goes into the point box, and btnSave parses it back with
                // DateTime.Parse.
                txtTP1.Value = da.StartTime.ToString();
            }
            // The repeat list is filled from IsSustain, where saving writes the choice.
            rbtlist.SelectedValue = da.IsSustain.ToString();
            txtTitle1.Text = da.Title;
            txtContent1.Text = da.Detail;

            // Switches btnSave to updating this record until a day selection or btnTian resets the
            // mode.
            ViewState["page"] = id;
        }
        if (e.CommandName.ToLower().Equals("de"))
        {
            try
            {
                // The record is deleted at once; the confirm added in dlist_RowDataBound is the
                // only prompt.
                DailyArrangeBFL.Instance.DeleteDailyArrange(int.Parse(id));
                SMART.Web.Tool.js.MessageBox(this, "删除成功!");
                CalendarRemind.EventHeaderColumnName = "EventHeader";
                CalendarRemind.EventDateColumnName = "EventDate"; ;
                CalendarRemind.EventDescriptionColumnName = "EventDescription";

                CalendarRemind.EventSource = GetEvents();
                CalendarRemind_SelectionChanged(CalendarRemind.SelectedDate, null);
            }
            catch
            {
                SMART.Web.Tool.js.MessageBox(this, "删除失败!");
            }
        }
    }
}

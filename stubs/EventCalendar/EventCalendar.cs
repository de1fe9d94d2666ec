// Stand-in for ExtendedControls.EventCalendar (an outside Calendar control): a Calendar that shows, in
// each day's cell, the header of every row of its EventSource whose date column falls on that day
// (the description as the header's tooltip). The source is kept in view state across postbacks.
using System;
using System.Data;
using System.Web.UI.WebControls;

namespace ExtendedControls
{
    public class EventCalendar : Calendar
    {
        public DataTable EventSource
        {
            get { return (DataTable)ViewState["EventSource"]; }
            set { ViewState["EventSource"] = value; }
        }

        public string EventDateColumnName
        {
            get { return (string)ViewState["EventDateColumnName"]; }
            set { ViewState["EventDateColumnName"] = value; }
        }

        public string EventHeaderColumnName
        {
            get { return (string)ViewState["EventHeaderColumnName"]; }
            set { ViewState["EventHeaderColumnName"] = value; }
        }

        public string EventDescriptionColumnName
        {
            get { return (string)ViewState["EventDescriptionColumnName"]; }
            set { ViewState["EventDescriptionColumnName"] = value; }
        }

        protected override void OnDayRender(TableCell cell, CalendarDay day)
        {
            if (EventSource != null)
            {
                foreach (DataRow row in EventSource.Rows)
                {
                    if (Convert.ToDateTime(row[EventDateColumnName]).Date == day.Date)
                    {
                        Label header = new Label();
                        header.Text = "<br />" + System.Web.HttpUtility.HtmlEncode(row[EventHeaderColumnName].ToString());
                        header.ToolTip = row[EventDescriptionColumnName].ToString();
                        cell.Controls.Add(header);
                    }
                }
            }
            base.OnDayRender(cell, day);
        }
    }
}

/*
 * Shows a reminder list of upcoming exams for the current user. It reads unread messages with
 * Comefrom=4 and checks each one. A message adds a Title/time row to the table bound to dlistOne
 * when its URL2 date is from today up to ten days ahead and its comma-separated RecID list
 * contains UserId. The tab element is shown and Count set to 1 only if at least one row ends up in
 * that table; otherwise it is hidden and Count is 0. UserId must be set before the first load.
 */
using System;
using System.Data;
using LMS.BFL;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class UserControls_ExaminationReminder : System.Web.UI.UserControl
{
    /// <summary>
    /// Set to 1 or 0 on the first load, so the host can tell whether a reminder is shown.
    /// </summary>
    private int count;
    public int Count
    {
        get { return count; }
        set { count = value; }
    }
    private string userid ;
    public string UserId
    {
        get { return userid; }
        set { userid = value; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string nid = "";
            string timestart = "";
            DateTime tms = new DateTime();
            string title = "";
            DataTable dt = LMS.BFL.SMessageBFL.Instance.GetSMessageTOPOne(" Comefrom=4 and ReadState=0  ").Tables[0];
            if (dt.Rows.Count > 0)
            {
                DataTable dataTable = new DataTable();
                dataTable.Columns.Add("Title", System.Type.GetType("System.String"));
                dataTable.Columns.Add("time", System.Type.GetType("System.DateTime"));
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow row = dataTable.NewRow();
                    nid = dt.Rows[i]["RecID"].ToString();
                    title = dt.Rows[i]["Title"].ToString();
                    tms = DateTime.Parse(dt.Rows[i]["URL2"].ToString());
                    // Formatting both dates as yyyy-MM-dd and parsing them back drops the time of
                    // day, so an exam later today still counts as not past.
                    if (System.DateTime .Parse(tms.ToString ("yyyy-MM-dd"))>=System .DateTime .Parse(System.DateTime .Now .ToString("yyyy-MM-dd"))) {

                        tab.Style.Add("display", "block");
                        count = 1;
                        foreach (string s in nid.Split(','))
                        {
                            if (s == userid)
                            {
                                // Only one j can equal today, so the row is added once when tms is
                                // 0 to 10 days ahead; for example, an exam 3 days out matches at
                                // j=3, while one 11 days out never matches.
                                for (int j = 0; j <= 10; j++)
                                {
                                    DateTime time = tms.AddDays(-j);
                                    if (time.ToString("yyyy-MM-dd") == System.DateTime.Now.ToString("yyyy-MM-dd"))
                                    {
                                        row["Title"] = title;
                                        row["time"] = tms;
                                        dataTable.Rows.Add(row);
                                    };
                                }

                            }
                        }
                    }
                    // This runs after every message, so a row added earlier keeps the tab visible;
                    // the tab is hidden only while no row has been added yet.
                    if (dataTable.Rows.Count == 0)
                    {
                        tab.Style.Add("display", "none");
                        count = 0;
                    }
                }

                dlistOne.DataSource = dataTable;
                dlistOne.DataBind();
            }
            else
            {
                tab.Style.Add("display", "none");
                count = 0;
            }

                 

        }
    }
}

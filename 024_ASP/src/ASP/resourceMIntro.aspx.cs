/*
 * Renders a resource summary on the first request: labels with totals and this month's additions
 * for courses, exam questions and knowledge items, two pie charts of courses per type and
 * attachments per file type, and two bar charts of course survey values. The pie charts read
 * grouped counts through the shared db instance, colour each slice and a matching legend entry
 * with GetColor, and draw in 3D. The bar charts take rows from LicenseBFL.GetSurveyForCourse, one
 * in its default order and one sorted by count descending, and colour points from a fixed table.
 * Postbacks rebind nothing.
 */
namespace ASP
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.WebControls.WebParts;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.DataVisualization.Charting;
	using System.Drawing;
	using System.Text;
	using LMS.BFL;
	using LMS.Model;
	using System.Collections.Generic;
	using System.Linq;
	using SMART.Web.Data;


	public class ResourceMIntro : System.Web.UI.Page, global::System.Web.SessionState.IRequiresSessionState {
		
		protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
		
		protected global::System.Web.UI.WebControls.Image img;
		
		protected global::System.Web.UI.DataVisualization.Charting.Chart ChartCourseType;
		
		protected global::System.Web.UI.DataVisualization.Charting.Chart ChartFileType;
		
		protected global::System.Web.UI.WebControls.Label lblAllCourse;
		
		protected global::System.Web.UI.WebControls.Label lblAddCourse;
		
		protected global::System.Web.UI.WebControls.Label lblAllQ;
		
		protected global::System.Web.UI.WebControls.Label lblAddQ;
		
		protected global::System.Web.UI.WebControls.Label lblAllKnowledge;
		
		protected global::System.Web.UI.WebControls.Label lblAddKnowledge;
		
		protected global::System.Web.UI.DataVisualization.Charting.Chart ChartSMSCount;
		
		protected global::System.Web.UI.DataVisualization.Charting.Chart ChartSMSCoun;
		
		protected global::System.Web.UI.HtmlControls.HtmlForm form1;
		
		protected global::System.Web.Profile.DefaultProfile Profile {
			get {
				return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
			}
		}
		
		protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindData(); 
                BindCourseType();
                BindFileType();
                BindDataTop();
                BindDataLast();
            }

        }

        private void BindData()
        {
            // dt1 is midnight on the first of the current month and dt2 midnight on its last day:
            // on 15 March at 14:30 that is 1 March 00:00 to 31 March 00:00, so a write at 09:00 on
            // 31 March falls outside the range.
            DateTime dt1 = DateTime.Now;
            dt1 = new DateTime(dt1.Year,dt1.Month,1);
            DateTime dt2 = dt1.AddMonths(1).AddDays(-1);


            // Each total is the size of the fetched list and each monthly figure is counted in
            // memory over that same list; the knowledge list is fetched with an empty filter, so
            // no deleted condition is added here.
            IList<Course> courseList = CourseBFL.Instance.GetCourseList(" and deleted=0");
            lblAllCourse.Text = courseList.Count.ToString();
            lblAddCourse.Text = courseList.Where(x => x.LastWriteTime >= dt1 && x.LastWriteTime <= dt2).Count().ToString();

            IList<ExamQuestion> examquestionList = ExamQuestionBFL.Instance.GetExamQuestionList(" and deleted=0");
            lblAllQ.Text = examquestionList.Count.ToString();
            lblAddQ.Text = examquestionList.Where(x => x.LastWriteTime >= dt1 && x.LastWriteTime <= dt2).Count().ToString();

            IList<Knowledge_E> knowledgeList = Knowledge_EBFL.Instance.GetKnowledge_EList("");
            lblAllKnowledge.Text = knowledgeList.Count.ToString();
            lblAddKnowledge.Text = knowledgeList.Where(x => x.LastWriteTime >= dt1 && x.LastWriteTime <= dt2).Count().ToString();


        
        }

        /// <summary>
        /// Counts undeleted courses per undeleted course type, sum(1) giving one per joined row; a
        /// course whose type is missing or deleted drops out of the inner join. With no rows, no
        /// series is added and the chart has no data.
        /// </summary>
        private void BindCourseType()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select coursetype.name, sum(1) as num from course inner join coursetype on course.typeid = coursetype.typeid and course.deleted=0 and coursetype.deleted=0 group by coursetype.name  ");
            DataTable dt = mydb.RunDataSet(strSql.ToString()).Tables[0];
            if (dt.Rows.Count != 0)
            {
                 Series series1 = new Series("1");
                series1.ChartType = SeriesChartType.Pie;
                series1.IsVisibleInLegend = false;
                series1.IsValueShownAsLabel = true;
                series1.MarkerStyle = MarkerStyle.Diamond;
                series1.MarkerSize = 4;
                series1.CustomProperties = "DrawingStyle=Cylinder";
                series1.BorderColor = System.Drawing.Color.FromArgb(180, 2, 2, 2);
                series1.BorderWidth = 1;
                series1.ShadowOffset = 1;

                // The legend is built by hand from custom items and the series itself is hidden
                // from it, so clearing first leaves exactly one entry per type.
                ChartCourseType.Legends[0].CustomItems.Clear();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The same colour feeds the legend swatch and the slice, so both match for row
                    // i.
                    int[,] color = GetColor(i);
                    string strTemp = dt.Rows[i]["num"].ToString();
                    ChartCourseType.Legends[0].CustomItems.Add(new LegendItem(dt.Rows[i]["name"].ToString(), System.Drawing.Color.FromArgb(color[0, 0], color[0, 1], color[0, 2]), ""));
                    // A DBNull cell turns into an empty string, which double.Parse would reject,
                    // so it is read as 0.
                    if (strTemp == "")
                    {
                        strTemp = "0";
                    }
                    // X values run 1, 2, 3 and so on; the pie sizes each slice by its Y count.
                    DataPoint dp1 = new DataPoint((i + 1), double.Parse(strTemp));
                    dp1.Font = new Font("微软雅黑", 9f, FontStyle.Regular);

                    dp1.Color = System.Drawing.Color.FromArgb(color[0, 0], color[0, 1], color[0, 2]);
                    series1.Points.Add(dp1);
                    // Each point's own Color takes precedence over this series colour.
                    series1.Color = System.Drawing.Color.Blue;
                    

                }
                (ChartCourseType.ChartAreas[0] as System.Web.UI.DataVisualization.Charting.ChartArea).AxisY.MajorGrid.LineDashStyle = System.Web.UI.DataVisualization.Charting.ChartDashStyle.NotSet;
                (ChartCourseType.ChartAreas[0] as System.Web.UI.DataVisualization.Charting.ChartArea).AxisX.MajorGrid.LineDashStyle = System.Web.UI.DataVisualization.Charting.ChartDashStyle.NotSet;
                ChartCourseType.Series.Add(series1);
                // Relies on a chart area named ChartArea1 being defined in the page markup.
                ChartCourseType.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = true;
            }
        }

        /// <summary>
        /// Same drawing steps as BindCourseType, over attachment counts grouped by file type with
        /// no deleted filter; the legend text is the file type value itself.
        /// </summary>
        private void BindFileType()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select filetype,sum(1) as num from courseadjunct group by filetype ");
            DataTable dt = mydb.RunDataSet(strSql.ToString()).Tables[0];
            if (dt.Rows.Count != 0)
            {
                Series series1 = new Series("1");
                series1.ChartType = SeriesChartType.Pie;
                series1.IsVisibleInLegend = false;
                series1.IsValueShownAsLabel = true;
                series1.MarkerStyle = MarkerStyle.Diamond;
                series1.MarkerSize = 4;
                series1.CustomProperties = "DrawingStyle=Cylinder";
                series1.BorderColor = System.Drawing.Color.FromArgb(180, 2, 2, 2);
                series1.BorderWidth = 1;
                series1.ShadowOffset = 1;

                ChartFileType.Legends[0].CustomItems.Clear();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int[,] color = GetColor(i);
                    string strTemp = dt.Rows[i]["num"].ToString();
                    ChartFileType.Legends[0].CustomItems.Add(new LegendItem(dt.Rows[i]["filetype"].ToString(), System.Drawing.Color.FromArgb(color[0, 0], color[0, 1], color[0, 2]), ""));
                    if (strTemp == "")
                    {
                        strTemp = "0";
                    }
                    DataPoint dp1 = new DataPoint((i + 1), double.Parse(strTemp));
                    dp1.Font = new Font("微软雅黑", 9f, FontStyle.Regular);

                    dp1.Color = System.Drawing.Color.FromArgb(color[0, 0], color[0, 1], color[0, 2]);
                    series1.Points.Add(dp1);
                    series1.Color = System.Drawing.Color.Blue;


                }

                (ChartFileType.ChartAreas[0] as System.Web.UI.DataVisualization.Charting.ChartArea).AxisY.MajorGrid.LineDashStyle = System.Web.UI.DataVisualization.Charting.ChartDashStyle.NotSet;
                (ChartFileType.ChartAreas[0] as System.Web.UI.DataVisualization.Charting.ChartArea).AxisX.MajorGrid.LineDashStyle = System.Web.UI.DataVisualization.Charting.ChartDashStyle.NotSet;
                ChartFileType.Series.Add(series1);
                ChartFileType.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = true;
            }
        }

        /// <summary>
        /// Draws one stacked bar per row returned by GetSurveyForCourse with an empty argument:
        /// column 0 supplies the label text and column 1 the bar value.
        /// </summary>
        private void BindDataLast()
        {
            DataTable dt = new DataTable();
            dt = LicenseBFL.Instance.GetSurveyForCourse("").Tables[0];
            if (dt.Rows.Count != 0)
            {
                Series series1 = new Series("1");
                series1.ChartType = SeriesChartType.StackedBar;
                series1.BorderWidth = 3;
                series1.ShadowOffset = 1;

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Only rows 0 to 6 are filled; the eighth point reads the all-zero row and is
                    // drawn black. GetSurveyForCourse returns at most eight courses, one per row.
                    int[,] color = new int[8, 3];
                    color[0, 0] = 255; color[0, 1] = 248; color[0, 2] = 198;
                    color[1, 0] = 195; color[1, 1] = 229; color[1, 2] = 251;
                    color[2, 0] = 251; color[2, 1] = 195; color[2, 2] = 250;
                    color[3, 0] = 221; color[3, 1] = 254; color[3, 2] = 198;
                    color[4, 0] = 101; color[4, 1] = 204; color[4, 2] = 246;
                    color[5, 0] = 195; color[5, 1] = 251; color[5, 2] = 223;
                    color[6, 0] = 250; color[6, 1] = 255; color[6, 2] = 198;

                    // AddY appends one point per row, so Points[i] below is the point just added
                    // for row i.
                    series1.Points.AddY(new object[] { dt.Rows[i][1] });
                    if (dt.Rows[i][0].ToString().Length > 10)
                    {
                        // Texts longer than 10 characters are passed through Common.CutString with
                        // a length of 10 and written back into the row, which the label line then
                        // reads.
                        dt.Rows[i][0] = Common.CutString(dt.Rows[i][0].ToString(), 10);
                    }
                    // A row with text Intro and value 87 gets a label of leading spaces, Intro, a
                    // space, 87 and the trailing suffix.
                    series1.Points[i].Label = "             " + dt.Rows[i][0].ToString() + " " + dt.Rows[i][1].ToString() + "分";
                    series1.Points[i].Font = new Font("SIm hei", 8f, FontStyle.Regular);
                    series1.Points[i].Color = System.Drawing.Color.FromArgb(color[i, 0], color[i, 1], color[i, 2]);
                    series1.Color = System.Drawing.Color.Blue;
                }
                (ChartSMSCount.ChartAreas[0] as System.Web.UI.DataVisualization.Charting.ChartArea).AxisY.MajorGrid.LineDashStyle = System.Web.UI.DataVisualization.Charting.ChartDashStyle.NotSet;
                (ChartSMSCount.ChartAreas[0] as System.Web.UI.DataVisualization.Charting.ChartArea).AxisX.MajorGrid.LineDashStyle = System.Web.UI.DataVisualization.Charting.ChartDashStyle.NotSet;
                ChartSMSCount.Series.Add(series1);
                // This chart area stays 2D, unlike the two pie charts.
                ChartSMSCount.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = false;

            }
        }

        /// <summary>
        /// Same bar drawing as BindDataLast, but passes an ordering clause so rows come sorted by
        /// count descending, and draws on ChartSMSCoun in ChartArea2; it uses the same eight-row
        /// colour table with row 7 unset.
        /// </summary>
        private void BindDataTop()
        {
            DataTable dt = new DataTable();
            dt = LicenseBFL.Instance.GetSurveyForCourse(" order by count desc").Tables[0];
            if (dt.Rows.Count != 0)
            {
                Series series1 = new Series("1");
                series1.ChartType = SeriesChartType.StackedBar;
                series1.BorderWidth = 3;
                series1.ShadowOffset = 1;

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int[,] color = new int[8, 3];
                    color[0, 0] = 255; color[0, 1] = 248; color[0, 2] = 198;
                    color[1, 0] = 195; color[1, 1] = 229; color[1, 2] = 251;
                    color[2, 0] = 251; color[2, 1] = 195; color[2, 2] = 250;
                    color[3, 0] = 221; color[3, 1] = 254; color[3, 2] = 198;
                    color[4, 0] = 101; color[4, 1] = 204; color[4, 2] = 246;
                    color[5, 0] = 195; color[5, 1] = 251; color[5, 2] = 223;
                    color[6, 0] = 250; color[6, 1] = 255; color[6, 2] = 198;

                    series1.Points.AddY(new object[] { dt.Rows[i][1] });
                    if (dt.Rows[i][0].ToString().Length > 10)
                    {
                        dt.Rows[i][0] = Common.CutString(dt.Rows[i][0].ToString(), 10);
                    }
                    series1.Points[i].Label = "             " + dt.Rows[i][0].ToString() + " " + dt.Rows[i][1].ToString() + "分";
                    series1.Points[i].Font = new Font("SIm hei", 8f, FontStyle.Regular);
                    series1.Points[i].Color = System.Drawing.Color.FromArgb(color[i, 0], color[i, 1], color[i, 2]);
                    series1.Color = System.Drawing.Color.Blue;
                }
                (ChartSMSCoun.ChartAreas[0] as System.Web.UI.DataVisualization.Charting.ChartArea).AxisY.MajorGrid.LineDashStyle = System.Web.UI.DataVisualization.Charting.ChartDashStyle.NotSet;
                (ChartSMSCoun.ChartAreas[0] as System.Web.UI.DataVisualization.Charting.ChartArea).AxisX.MajorGrid.LineDashStyle = System.Web.UI.DataVisualization.Charting.ChartDashStyle.NotSet;
                ChartSMSCoun.Series.Add(series1);
                ChartSMSCoun.ChartAreas["ChartArea2"].Area3DStyle.Enable3D = false;
            }
        
        }
        /// <summary>
        /// Created with the page, before Page_Load runs, and shared by the two pie-chart methods
        /// for their SQL queries.
        /// </summary>
        db mydb = new db();

        /// <summary>
        /// Returns a 1 by 3 array holding the RGB of palette entry intCount % 10, which callers
        /// read as [0,0], [0,1] and [0,2]. The loop overwrites cr on each pass, so only the last
        /// pass, i = intCount, counts: intCount 13 gives entry 3, (206, 254, 254). A negative
        /// intCount skips the loop and leaves cr at zeros, which is black.
        /// </summary>
        private int[,] GetColor(int intCount)
        {
            // Rows are assigned out of numeric order; the row index, not the order of assignment,
            // decides which colour a caller gets.
            int[,] color = new int[10, 3];
            color[0, 0] = 153; color[0, 1] = 204; color[0, 2] = 1;
            color[4, 0] = 153; color[4, 1] = 204; color[4, 2] = 255;
            color[2, 0] = 249; color[2, 1] = 255; color[2, 2] = 7;
            color[3, 0] = 206; color[3, 1] = 254; color[3, 2] = 254;
            color[1, 0] = 251; color[1, 1] = 156; color[1, 2] = 200;
            color[5, 0] = 238; color[5, 1] = 189; color[5, 2] = 27;
            color[6, 0] = 136; color[6, 1] = 0; color[6, 2] = 204;
            color[7, 0] = 255; color[7, 1] = 102; color[7, 2] = 0;
            color[8, 0] = 0; color[8, 1] = 204; color[8, 2] = 0;
            color[9, 0] = 217; color[9, 1] = 0; color[9, 2] = 126;
            int[,] cr = new int[1, 3];
            for (int i = 0; i <= intCount; i++)
            {
                // For i below 10, i equals i % 10, so both branches pick the same palette row.
                if (i < 10)
                {
                    cr[0, 0] = color[i, 0];
                    cr[0, 1] = color[i, 1];
                    cr[0, 2] = color[i, 2];
                }
                else
                {
                    cr[0, 0] = color[(i % 10), 0];
                    cr[0, 1] = color[(i % 10), 1];
                    cr[0, 2] = color[(i % 10), 2];
                }

            }
            return cr;
        }
	}
}

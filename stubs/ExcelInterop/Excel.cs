// Stand-in for Microsoft.Office.Interop.Excel, the spreadsheet program's COM interop (a desktop
// program, not to be had on a server): only the members the plan-exam score export calls. The cells
// set through Application.Cells go to the workbook last added; Workbook.SaveCopyAs writes them to the
// file as an XML spreadsheet (SpreadsheetML 2003, which spreadsheet programs open as .xls), first
// row and column 1. A path written with backslashes, as on the spreadsheet program's system, is read
// with this system's separator.
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public string DefaultFilePath { get; set; }

        public bool DisplayAlerts { get; set; }

        public int SheetsInNewWorkbook { get; set; }

        public Workbooks Workbooks { get; private set; }

        internal Workbook ActiveWorkbook { get; set; }

        /// <summary>The cells of the active workbook's sheet.</summary>
        public Range Cells
        {
            get { return ActiveWorkbook.Cells; }
        }
    }

    public class Workbooks
    {
        private readonly Application application;

        internal Workbooks(Application application)
        {
            this.application = application;
        }

        /// <summary>A new empty workbook, which becomes the active one.</summary>
        public Workbook Add(object template)
        {
            application.ActiveWorkbook = new Workbook();
            return application.ActiveWorkbook;
        }
    }

    public class Range
    {
        internal readonly SortedDictionary<int, SortedDictionary<int, object>> Rows = new SortedDictionary<int, SortedDictionary<int, object>>();

        public object this[int row, int column]
        {
            get
            {
                SortedDictionary<int, object> r;
                object value;
                return Rows.TryGetValue(row, out r) && r.TryGetValue(column, out value) ? value : null;
            }
            set
            {
                if (!Rows.ContainsKey(row))
                {
                    Rows[row] = new SortedDictionary<int, object>();
                }
                Rows[row][column] = value;
            }
        }
    }

    public class Workbook
    {
        internal readonly Range Cells = new Range();

        /// <summary>Writes the sheet's cells to the file, as text cells in their rows and columns.</summary>
        public void SaveCopyAs(object filename)
        {
            StringBuilder xml = new StringBuilder();
            xml.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<?mso-application progid=\"Excel.Sheet\"?>\r\n");
            xml.Append("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">\r\n");
            xml.Append("<Worksheet ss:Name=\"Sheet1\"><Table>\r\n");
            foreach (KeyValuePair<int, SortedDictionary<int, object>> row in Cells.Rows)
            {
                xml.Append("<Row ss:Index=\"" + row.Key + "\">");
                foreach (KeyValuePair<int, object> cell in row.Value)
                {
                    xml.Append("<Cell ss:Index=\"" + cell.Key + "\"><Data ss:Type=\"String\">" + SecurityElement.Escape(cell.Value == null ? "" : cell.Value.ToString()) + "</Data></Cell>");
                }
                xml.Append("</Row>\r\n");
            }
            xml.Append("</Table></Worksheet>\r\n</Workbook>\r\n");
            File.WriteAllText(filename.ToString().Replace('\\', Path.DirectorySeparatorChar), xml.ToString(), new UTF8Encoding(false));
        }
    }
}

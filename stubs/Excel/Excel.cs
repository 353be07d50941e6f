// Stand-in for Microsoft.Office.Interop.Excel (Excel's automation library, a host program that
// NuGet does not serve). Only the members that MainPage1's customer download calls, handing on to
// ClosedXML, so that SaveAs writes a real .xlsx file with the cells and column widths that were set.
using System;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        private readonly XLWorkbook workbook = new XLWorkbook();

        public Workbooks Workbooks { get { return new Workbooks(this); } }

        public object ActiveSheet { get; internal set; }

        internal void AddWorkbook()
        {
            ActiveSheet = new _Worksheet(workbook, workbook.Worksheets.Add("Sheet1"));
        }

        public void Quit()
        {
            workbook.Dispose();
        }
    }

    public class Workbooks
    {
        private readonly Application application;

        internal Workbooks(Application application)
        {
            this.application = application;
        }

        public void Add()
        {
            application.AddWorkbook();
        }
    }

    public class _Worksheet
    {
        private readonly XLWorkbook workbook;

        internal _Worksheet(XLWorkbook workbook, IXLWorksheet sheet)
        {
            this.workbook = workbook;
            Cells = new Cells(sheet);
            Columns = new Columns(sheet);
        }

        public Cells Cells { get; }

        public Columns Columns { get; }

        public void SaveAs(string path)
        {
            workbook.SaveAs(path);
        }
    }

    public class Cells
    {
        private readonly IXLWorksheet sheet;

        internal Cells(IXLWorksheet sheet)
        {
            this.sheet = sheet;
        }

        /// <summary>A cell by row and column, the column as a number (1) or as letters ("A").</summary>
        public object this[int row, object column]
        {
            set
            {
                // Values that carry a plain type (numbers, text, also JSON values) are stored as that type.
                if (value is IConvertible convertible && convertible.GetTypeCode() != TypeCode.Empty)
                {
                    value = Convert.ChangeType(value, convertible.GetTypeCode());
                }
                CellAt(row, column).Value = XLCellValue.FromObject(value);
            }
        }

        private IXLCell CellAt(int row, object column)
        {
            return column is string letters ? sheet.Cell(row, letters) : sheet.Cell(row, Convert.ToInt32(column));
        }
    }

    public class Columns
    {
        private readonly IXLWorksheet sheet;

        internal Columns(IXLWorksheet sheet)
        {
            this.sheet = sheet;
        }

        public Column this[int column] { get { return new Column(sheet.Column(column)); } }
    }

    public class Column
    {
        private readonly IXLColumn column;

        internal Column(IXLColumn column)
        {
            this.column = column;
        }

        public double ColumnWidth
        {
            set { column.Width = value; }
        }
    }
}

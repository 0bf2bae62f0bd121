// STAND-IN for Telerik's spreadsheet library (Telerik.Windows.Documents.Spreadsheet), which no
// registry here serves: just the members that Common's SurveyImporter calls. Reading the xlsx file
// is handed on to ExcelDataReader; every sheet is kept as rows of cell texts.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ExcelDataReader;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx
{
    public class XlsxFormatProvider
    {
        /// <summary>
        /// Reads every sheet of an xlsx stream.
        /// </summary>
        public Workbook Import(Stream input)
        {
            var workbook = new Workbook();
            using (IExcelDataReader reader = ExcelReaderFactory.CreateOpenXmlReader(input, new ExcelReaderConfiguration { LeaveOpen = true }))
            {
                do
                {
                    var rows = new List<string[]>();
                    while (reader.Read())
                    {
                        var row = new string[reader.FieldCount];
                        for (int i = 0; i < row.Length; i++)
                            row[i] = CellText(reader.GetValue(i));
                        rows.Add(row);
                    }
                    workbook.Worksheets.Add(new Worksheet(rows));
                }
                while (reader.NextResult());
            }
            return workbook;
        }

        /// <summary>
        /// The cell's text: "" for an empty cell, numbers in the current culture as Convert.ToDouble reads them.
        /// </summary>
        private static string CellText(object value)
        {
            if (value == null)
                return "";
            if (value is double)
                return ((double)value).ToString("R", CultureInfo.CurrentCulture);
            return System.Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.Model
{
    public class Workbook
    {
        public Workbook()
        {
            Worksheets = new List<Worksheet>();
        }

        public List<Worksheet> Worksheets { get; private set; }
    }

    public class Worksheet
    {
        private readonly List<string[]> _rows;

        public Worksheet(List<string[]> rows)
        {
            _rows = rows;
            // counted from A1 to the last row and column that hold a value
            int rowCount = 0, columnCount = 0;
            for (int r = 0; r < rows.Count; r++)
                for (int c = 0; c < rows[r].Length; c++)
                    if (rows[r][c].Length > 0)
                    {
                        rowCount = r + 1;
                        columnCount = System.Math.Max(columnCount, c + 1);
                    }
            UsedCellRange = new CellRange(rowCount, columnCount);
            Cells = new Cells(this);
        }

        public CellRange UsedCellRange { get; private set; }

        public Cells Cells { get; private set; }

        internal string GetText(int row, int column)
        {
            if (row < _rows.Count && column < _rows[row].Length)
                return _rows[row][column];
            return "";
        }
    }

    public class CellRange
    {
        public CellRange(int rowCount, int columnCount)
        {
            RowCount = rowCount;
            ColumnCount = columnCount;
        }

        public int RowCount { get; private set; }
        public int ColumnCount { get; private set; }
    }

    public class Cells
    {
        private readonly Worksheet _sheet;

        internal Cells(Worksheet sheet)
        {
            _sheet = sheet;
        }

        /// <summary>
        /// The cells from (fromRow, fromColumn) to (toRow, toColumn), zero-based.
        /// </summary>
        public CellSelection this[int fromRow, int fromColumn, int toRow, int toColumn]
        {
            get { return new CellSelection(_sheet, fromRow, fromColumn); }
        }
    }

    public class CellSelection
    {
        private readonly Worksheet _sheet;
        private readonly int _row;
        private readonly int _column;

        internal CellSelection(Worksheet sheet, int row, int column)
        {
            _sheet = sheet;
            _row = row;
            _column = column;
        }

        /// <summary>
        /// The value of the selection's first cell.
        /// </summary>
        public RangePropertyValue<ICellValue> GetValue()
        {
            return new RangePropertyValue<ICellValue>(new CellValue(_sheet.GetText(_row, _column)));
        }
    }

    public class RangePropertyValue<T>
    {
        public RangePropertyValue(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }

    public interface ICellValue
    {
        string RawValue { get; }
    }

    internal class CellValue : ICellValue
    {
        public CellValue(string rawValue)
        {
            RawValue = rawValue;
        }

        public string RawValue { get; private set; }
    }
}

// Stand-in for Microsoft.Office.Interop.Excel (the COM interop that drives Excel itself): the
// members ScProject.excelLoadFile calls, reading an .xlsx workbook with DocumentFormat.OpenXml.
// Values are read when the workbook opens; Value2 gives doubles for numbers and strings for text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using X = DocumentFormat.OpenXml.Spreadsheet;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlPlatform
    {
        xlMacintosh = 1,
        xlWindows = 2,
        xlMSDOS = 3,
    }

    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();

        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null,
            object Password = null, object WriteResPassword = null, object IgnoreReadOnlyRecommended = null,
            object Origin = null, object Delimiter = null, object Editable = null, object Notify = null,
            object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null)
        {
            return new Workbook(Filename);
        }
    }

    public class Workbook
    {
        public Sheets Worksheets { get; }

        internal Workbook(string fileName)
        {
            List<Worksheet> sheets = new List<Worksheet>();
            using (SpreadsheetDocument doc = SpreadsheetDocument.Open(fileName, false))
            {
                WorkbookPart wbPart = doc.WorkbookPart;
                X.SharedStringTable strings = wbPart.SharedStringTablePart?.SharedStringTable;
                foreach (X.Sheet sheet in wbPart.Workbook.Sheets.Elements<X.Sheet>())
                {
                    WorksheetPart wsPart = (WorksheetPart)wbPart.GetPartById(sheet.Id);
                    Dictionary<(int, int), object> cells = new Dictionary<(int, int), object>();
                    int row = 0;
                    foreach (X.Row xRow in wsPart.Worksheet.Descendants<X.Row>())
                    {
                        // Row and cell references may be left out: then they follow the previous one.
                        row = xRow.RowIndex != null ? (int)xRow.RowIndex.Value : row + 1;
                        int col = 0;
                        foreach (X.Cell cell in xRow.Elements<X.Cell>())
                        {
                            (row, col) = cell.CellReference != null ? parseReference(cell.CellReference.Value) : (row, col + 1);
                            object value = readValue(cell, strings);
                            if (value != null)
                                cells[(row, col)] = value;
                        }
                    }
                    sheets.Add(new Worksheet(sheet.Name, cells));
                }
            }
            Worksheets = new Sheets(sheets);
        }

        private static object readValue(X.Cell cell, X.SharedStringTable strings)
        {
            if (cell.DataType != null && cell.DataType.Value == X.CellValues.InlineString)
                return cell.InlineString?.InnerText;
            string text = cell.CellValue?.Text;
            if (text == null)
                return null;
            if (cell.DataType == null || cell.DataType.Value == X.CellValues.Number)
                return double.Parse(text, CultureInfo.InvariantCulture);
            if (cell.DataType.Value == X.CellValues.SharedString)
                return strings.Elements<X.SharedStringItem>().ElementAt(int.Parse(text, CultureInfo.InvariantCulture)).InnerText;
            if (cell.DataType.Value == X.CellValues.Boolean)
                return text == "1";
            return text;
        }

        // "BC12" -> (row 12, column 55)
        private static (int, int) parseReference(string reference)
        {
            int col = 0, i = 0;
            for (; i < reference.Length && char.IsLetter(reference[i]); i++)
                col = col * 26 + (char.ToUpperInvariant(reference[i]) - 'A' + 1);
            return (int.Parse(reference.Substring(i), CultureInfo.InvariantCulture), col);
        }

        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
        }
    }

    public class Sheets : IEnumerable
    {
        private readonly List<Worksheet> mSheets;

        internal Sheets(List<Worksheet> sheets)
        {
            mSheets = sheets;
        }

        public int Count => mSheets.Count;

        public IEnumerator GetEnumerator() => mSheets.GetEnumerator();
    }

    public class Worksheet
    {
        public string Name { get; }

        /// <summary>The rectangle from the first to the last filled cell; A1 alone on an empty sheet.</summary>
        public Range UsedRange { get; }

        internal Worksheet(string name, Dictionary<(int, int), object> cells)
        {
            Name = name;
            if (cells.Count == 0)
            {
                UsedRange = new Range(new object[1, 1], 1, 1);
                return;
            }
            int top = cells.Keys.Min(k => k.Item1), bottom = cells.Keys.Max(k => k.Item1);
            int left = cells.Keys.Min(k => k.Item2), right = cells.Keys.Max(k => k.Item2);
            int rows = bottom - top + 1, cols = right - left + 1;
            // Excel hands a multi-cell Value2 as a 1-based [row, column] array.
            Array values = Array.CreateInstance(typeof(object), new[] { rows, cols }, new[] { 1, 1 });
            foreach (KeyValuePair<(int, int), object> cell in cells)
                values.SetValue(cell.Value, cell.Key.Item1 - top + 1, cell.Key.Item2 - left + 1);
            UsedRange = new Range(values, rows, cols);
        }
    }

    public class Range
    {
        private readonly Array mValues;

        public int Count { get; }
        public Range Rows { get; }
        public Range Columns { get; }

        internal Range(Array values, int rows, int cols)
        {
            mValues = values;
            Count = rows * cols;
            Rows = new Range(rows);
            Columns = new Range(cols);
        }

        private Range(int count)
        {
            Count = count;
        }

        /// <summary>A single cell gives its value, several cells a 1-based object[,].</summary>
        public object Value2
        {
            get { return Count == 1 && mValues != null ? mValues.GetValue(mValues.GetLowerBound(0), mValues.GetLowerBound(1)) : mValues; }
        }
    }
}

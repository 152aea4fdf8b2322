// Stand-in for Microsoft Excel, which this machine lacks: a worksheet that keeps its cells and the
// number formats of its columns, and gives them back as lines of comma-separated values.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.Office.Interop.Excel
{
    internal class ExcelWorksheet : _Worksheet
    {
        /// <summary>
        /// Row and column limits of an Excel sheet; Cells and EntireColumn use them as range sizes.
        /// </summary>
        public const int MaxRows = 1048576, MaxColumns = 16384;
        /// <summary>
        /// Cells keyed by (row, column), both 1-based. Only cells that were written have an entry.
        /// </summary>
        public readonly Dictionary<(int, int), object> Values = new Dictionary<(int, int), object>();
        /// <summary>
        /// Number format per 1-based column number, set through a range's NumberFormat.
        /// </summary>
        public readonly Dictionary<int, object> ColumnFormats = new Dictionary<int, object>();

        public ExcelWorksheet(string sName)
        {
            Name = sName;
        }

        public string Name { get; set; }

        public Range Cells
        {
            get { return new ExcelRange(this, 1, 1, MaxRows, MaxColumns); }
        }

        // An A1 address such as "C2" or "AB2", one cell; the program gives no Cell2.
        public Range this[object Cell1, object Cell2]
        {
            get
            {
                int row, col;
                // Cell2 is not read. The cast throws InvalidCastException if Cell1 is not a
                // string.
                Adresse((string)Cell1, out row, out col);
                return new ExcelRange(this, row, col, 1, 1);
            }
        }

        public bool HasCells
        {
            get { return Values.Count > 0; }
        }

        /// <summary>
        /// Letters build a base-26 column with A = 1, upper-cased first so case does not matter.
        /// For example, "AB2" gives col 1*26 + 2 = 28 and row 2. int.Parse throws FormatException
        /// when the rest is not a number.
        /// </summary>
        private static void Adresse(string sAddress, out int row, out int col)
        {
            int i = 0;
            col = 0;
            while (i < sAddress.Length && char.IsLetter(sAddress[i]))
            {
                col = col * 26 + char.ToUpperInvariant(sAddress[i]) - 'A' + 1;
                i++;
            }
            row = int.Parse(sAddress.Substring(i), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The grid runs from A1 to the largest row and column used. Every line gets maxCol fields,
        /// with empty fields for unwritten cells. With no cells the list is empty.
        /// </summary>
        public List<string> CsvLines()
        {
            int maxRow = 0, maxCol = 0;
            foreach ((int, int) key in Values.Keys)
            {
                maxRow = Math.Max(maxRow, key.Item1);
                maxCol = Math.Max(maxCol, key.Item2);
            }
            List<string> lines = new List<string>();
            for (int r = 1; r <= maxRow; r++)
            {
                string[] fields = new string[maxCol];
                for (int c = 1; c <= maxCol; c++)
                {
                    object value;
                    Values.TryGetValue((r, c), out value);
                    fields[c - 1] = Text(value, c);
                }
                lines.Add(string.Join(",", fields));
            }
            return lines;
        }

        private string Text(object value, int col)
        {
            if (value == null) return "";
            object format;
            // Numbers use their column's format in the invariant culture; for example, 101.0 under
            // "0.00" becomes "101.00". Without a format the default text is used.
            if (!(value is string) && value is IFormattable)
            {
                ColumnFormats.TryGetValue(col, out format);
                return ((IFormattable)value).ToString(format as string, CultureInfo.InvariantCulture);
            }
            string s = Convert.ToString(value, CultureInfo.InvariantCulture);
            // Other text is quoted only when it holds a comma, a quote or a newline, with quotes
            // doubled: a"b becomes "a""b".
            if (s.IndexOfAny(new[] { ',', '"', '\n' }) < 0) return s;
            return "\"" + s.Replace("\"", "\"\"") + "\"";
        }
    }
}

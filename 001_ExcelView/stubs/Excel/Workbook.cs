// Stand-in for Microsoft Excel, which this machine lacks: a workbook and its worksheet collection.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public interface Workbook : _Workbook
    {
    }

    internal class ExcelWorkbook : Workbook
    {
        /// <summary>
        /// Holds the sheets in the order Add created them.
        /// </summary>
        private readonly ExcelSheets sheets = new ExcelSheets();

        public Sheets Worksheets
        {
            get { return sheets; }
        }
    }

    internal class ExcelSheets : Sheets
    {
        private readonly List<ExcelWorksheet> list = new List<ExcelWorksheet>();

        public object Add(object Before, object After, object Count, object Type)
        {
            // Names run Sheet1, Sheet2, and so on by count. The new sheet is appended at the end,
            // and Before, After, Count and Type are ignored.
            ExcelWorksheet sheet = new ExcelWorksheet("Sheet" + Convert.ToString(list.Count + 1));
            list.Add(sheet);
            return sheet;
        }

        // A 1-based sheet number or a sheet name.
        public object this[object Index]
        {
            get
            {
                // A name gives the first sheet with exactly that name, or null when none has it.
                if (Index is string) return list.Find(s => s.Name == (string)Index);
                // A number is 1-based; 0 or a number past the last sheet throws
                // ArgumentOutOfRangeException.
                return list[Convert.ToInt32(Index) - 1];
            }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }
}

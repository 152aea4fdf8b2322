// Stand-in for Microsoft Excel, which this machine lacks: a block of cells on a worksheet, given by
// its top-left cell and its size.
using System;
using System.Collections;

namespace Microsoft.Office.Interop.Excel
{
    internal class ExcelRange : Range
    {
        private readonly ExcelWorksheet sheet;
        private readonly int row, col, rows, cols;

        public ExcelRange(ExcelWorksheet objSheet, int iRow, int iCol, int iRows, int iCols)
        {
            sheet = objSheet;
            row = iRow;
            col = iCol;
            rows = iRows;
            cols = iCols;
        }

        // Row and column count from the range's top-left cell, 1-based.
        public object this[object RowIndex, object ColumnIndex]
        {
            get
            {
                return new ExcelRange(sheet, row + Convert.ToInt32(RowIndex) - 1, col + Convert.ToInt32(ColumnIndex) - 1, 1, 1);
            }
            set
            {
                sheet.Values[(row + Convert.ToInt32(RowIndex) - 1, col + Convert.ToInt32(ColumnIndex) - 1)] = value;
            }
        }

        public Range EntireColumn
        {
            get { return new ExcelRange(sheet, 1, col, ExcelWorksheet.MaxRows, cols); }
        }

        // Kept per column, for each column the range covers.
        public object NumberFormat
        {
            get
            {
                object format;
                sheet.ColumnFormats.TryGetValue(col, out format);
                return format;
            }
            set
            {
                for (int c = col; c < col + cols; c++) sheet.ColumnFormats[c] = value;
            }
        }

        public Range get_Resize(object RowSize, object ColumnSize)
        {
            return new ExcelRange(sheet, row, col, Convert.ToInt32(RowSize), Convert.ToInt32(ColumnSize));
        }

        public object get_Value(object RangeValueDataType)
        {
            object value;
            if (rows == 1 && cols == 1)
            {
                sheet.Values.TryGetValue((row, col), out value);
                return value;
            }
            object[,] values = new object[rows, cols];
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < cols; c++)
                {
                    sheet.Values.TryGetValue((row + r, col + c), out value);
                    values[r, c] = value;
                }
            }
            return values;
        }

        // A 2-D array fills the range from its top-left cell, clipped to the range's size; any
        // other value goes into every cell of the range.
        public void set_Value(object RangeValueDataType, object p1)
        {
            Array values = p1 as Array;
            bool isArray = values != null && values.Rank == 2;
            int iRows = isArray ? Math.Min(rows, values.GetLength(0)) : rows;
            int iCols = isArray ? Math.Min(cols, values.GetLength(1)) : cols;
            for (int r = 0; r < iRows; r++)
            {
                for (int c = 0; c < iCols; c++)
                {
                    sheet.Values[(row + r, col + c)] = isArray ? values.GetValue(r, c) : p1;
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < cols; c++)
                {
                    yield return new ExcelRange(sheet, row + r, col + c, 1, 1);
                }
            }
        }
    }
}

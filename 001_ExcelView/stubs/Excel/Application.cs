// Stand-in for Microsoft Excel, which this machine lacks: the application object of a small working
// replacement that keeps the cells the program writes. Making it visible writes each worksheet that
// holds cells as "<sheet name>.csv" into the current folder.
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        private bool isVisible;
        private readonly ExcelWorkbooks workbooks = new ExcelWorkbooks();

        public bool UserControl { get; set; }

        public Workbooks Workbooks
        {
            get { return workbooks; }
        }

        public bool Visible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                if (!value) return;
                foreach (ExcelWorkbook book in workbooks.Books)
                {
                    foreach (ExcelWorksheet sheet in book.Worksheets)
                    {
                        if (sheet.HasCells) File.WriteAllLines(sheet.Name + ".csv", sheet.CsvLines());
                    }
                }
            }
        }
    }

    internal class ExcelWorkbooks : Workbooks
    {
        public readonly List<ExcelWorkbook> Books = new List<ExcelWorkbook>();

        public Workbook Add(object Template)
        {
            ExcelWorkbook book = new ExcelWorkbook();
            Books.Add(book);
            return book;
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return Books.GetEnumerator();
        }
    }
}

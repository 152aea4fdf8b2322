/*
 * Each result class writes its worksheet blocks through the shared helper Tabelle.Eintragen,
 * handing it the sheet, a top-left address, a buffer array, the point count iEntries and one
 * selector lambda per column. Every coordinate method starts at A2 and writes fx and fy; the value
 * methods start at the address held in svar (or svar1 and svar2) and write fields f1 to f4 of
 * entry. Each call overwrites the class's range field with the block just written. The address
 * field therefore has to name the block's top-left cell before each call, and the buffer must be
 * big enough for that block.
 */
using System;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelView
{
    /// <summary>
    /// Writes one value per point for points 1 to iEntries, one column per selector: the values go
    /// into the caller's array from row 0 on and then into the sheet as one block whose top-left
    /// cell is svar, so point i lands on row i + 1 under the headers of row 1.
    /// </summary>
    static class Tabelle
    {
        /// <summary>
        /// dArray needs at least iEntries rows and fWerte.Length columns, or the fill throws
        /// IndexOutOfRangeException. Selectors are called with i from 1 to iEntries, so fx, fy and
        /// entry are read from index 1 on. With iEntries 0 the loops do nothing and the block has
        /// no rows.
        /// </summary>
        public static Excel.Range Eintragen(Excel._Worksheet objSheet, string svar, double[,] dArray, long iEntries, params Func<int, float>[] fWerte)
        {
            for (int i = 1; i <= iEntries; i++)
            {
                for (int j = 0; j < fWerte.Length; j++)
                {
                    // Each float from a selector is widened to double. For example, iEntries 3
                    // with two selectors fills dArray[0..2, 0..1].
                    dArray[i - 1, j] = fWerte[j](i);
                }
            }
            // Takes the single cell at svar and resizes it to iEntries rows by one column per
            // selector. For example, "C2" with 3 points and 3 selectors gives C2:E4.
            Excel.Range range = objSheet[svar, Type.Missing].get_Resize(iEntries, fWerte.Length);
            // All values go in with one call. Buffer rows or columns beyond the block are not
            // written, so a buffer larger than this block can be reused.
            range.set_Value(Type.Missing, dArray);
            // The two-decimal format covers the whole of every column in the block, header row
            // included, not only the cells just written.
            range.EntireColumn.NumberFormat = "0.00";
            return range;
        }
    }

    partial class Bewehrung
    {
        private void SpannungspunkteAusgeben(Excel._Worksheet objSheet, double[,] VL)
        {
            // Point coordinates go to columns A and B from row 2, under the headers in row 1.
            range = Tabelle.Eintragen(objSheet, "A2", VL, iEntries, i => fx[i], i => fy[i]);
        }

        private void BewehrungEintragen(Excel._Worksheet objSheet, double[,] VL)
        {
            // Two values per point, f1 and f2, side by side from svar.
            range = Tabelle.Eintragen(objSheet, svar, VL, iEntries, i => entry[i].f1, i => entry[i].f2);
        }
    }

    partial class Durchbiegungen
    {
        private void SpannungspunkteAusgeben(Excel._Worksheet objSheet, double[,] dArray)
        {
            range = Tabelle.Eintragen(objSheet, "A2", dArray, iEntries, i => fx[i], i => fy[i]);
        }

        private void DurchbiegungenEintragen(Excel._Worksheet objSheet, double[,] dArray)
        {
            // One column per call from f2, so each block at svar is a single column.
            range = Tabelle.Eintragen(objSheet, svar, dArray, iEntries, i => entry[i].f2);
        }

        private void MinDurchbiegungenEintragen(Excel._Worksheet objSheet, double[,] dArray)
        {
            // Same selector as the other deflection methods; only the address in svar tells the
            // blocks apart.
            range = Tabelle.Eintragen(objSheet, svar, dArray, iEntries, i => entry[i].f2);
        }

        private void MaxDurchbiegungenEintragen(Excel._Worksheet objSheet, double[,] dArray)
        {
            range = Tabelle.Eintragen(objSheet, svar, dArray, iEntries, i => entry[i].f2);
        }
    }

    partial class Momente
    {
        private void SpannungspunkteEintragen(Excel._Worksheet objSheet, double[,] dArray)
        {
            range = Tabelle.Eintragen(objSheet, "A2", dArray, iEntries, i => fx[i], i => fy[i]);
        }

        private void MomenteEintragen(Excel._Worksheet objSheet, double[,] dArray)
        {
            // Three columns per block from f1, f2 and f3.
            range = Tabelle.Eintragen(objSheet, svar, dArray, iEntries, i => entry[i].f1, i => entry[i].f2, i => entry[i].f3);
        }

        private void MomenteMinEintragen(Excel._Worksheet objSheet, double[,] dArray)
        {
            range = Tabelle.Eintragen(objSheet, svar, dArray, iEntries, i => entry[i].f1, i => entry[i].f2, i => entry[i].f3);
        }

        private void MomenteMaxEintragen(Excel._Worksheet objSheet, double[,] dArray)
        {
            range = Tabelle.Eintragen(objSheet, svar, dArray, iEntries, i => entry[i].f1, i => entry[i].f2, i => entry[i].f3);
        }
    }

    partial class Querkraefte
    {
        private void SpannungspunkteAusgeben(Excel._Worksheet objSheet, double[,] tabelle)
        {
            this.range = Tabelle.Eintragen(objSheet, "A2", tabelle, this.iEntries, i => this.fx[i], i => this.fy[i]);
        }

        private void WerteEintragen(Excel._Worksheet objSheet, double[,] tabelle)
        {
            // Two columns per block from f1 and f2.
            this.range = Tabelle.Eintragen(objSheet, this.svar, tabelle, this.iEntries, i => this.entry[i].f1, i => this.entry[i].f2);
        }

        private void AusgabeMinQ(Excel._Worksheet objSheet, double[,] tabelle)
        {
            this.range = Tabelle.Eintragen(objSheet, this.svar, tabelle, this.iEntries, i => this.entry[i].f1, i => this.entry[i].f2);
        }

        private void AusgabeMaxQ(Excel._Worksheet objSheet, double[,] tabelle)
        {
            this.range = Tabelle.Eintragen(objSheet, this.svar, tabelle, this.iEntries, i => this.entry[i].f1, i => this.entry[i].f2);
        }
    }

    partial class Spannungen
    {
        private void SpannungspunkteEintragen(Excel._Worksheet objSheet, double[,] VL)
        {
            range = Tabelle.Eintragen(objSheet, "A2", VL, iEntries, i => fx[i], i => fy[i]);
        }

        private void SpannungenEintragen(Excel._Worksheet objSheet, double[,] VL)
        {
            range = Tabelle.Eintragen(objSheet, svar, VL, iEntries, i => entry[i].f1, i => entry[i].f2, i => entry[i].f3);
        }

        private void SpannungenMinEintragen(Excel._Worksheet objSheet, double[,] VL)
        {
            range = Tabelle.Eintragen(objSheet, svar, VL, iEntries, i => entry[i].f1, i => entry[i].f2, i => entry[i].f3);
        }

        private void SpannungenMaxEintragen(Excel._Worksheet objSheet, double[,] VL)
        {
            range = Tabelle.Eintragen(objSheet, svar, VL, iEntries, i => entry[i].f1, i => entry[i].f2, i => entry[i].f3);
        }
    }

    partial class Verformungen
    {
        private void SpannungspunkteAusgeben(Excel._Worksheet objSheet, double[,] VL)
        {
            range = Tabelle.Eintragen(objSheet, "A2", VL, iEntries, i => fx[i], i => fy[i]);
        }

        private void VerformungenEintragen(Excel._Worksheet objSheet, double[,] VL)
        {
            // Two single-column blocks at two addresses, each refilling column 0 of the same
            // buffer. The second call overwrites both VL and range, so range ends up as the svar2
            // block.
            range = Tabelle.Eintragen(objSheet, svar1, VL, iEntries, i => entry[i].f1);
            range = Tabelle.Eintragen(objSheet, svar2, VL, iEntries, i => entry[i].f2);
        }

        private void MinVerformungenEintragen(Excel._Worksheet objSheet, double[,] VL)
        {
            range = Tabelle.Eintragen(objSheet, svar1, VL, iEntries, i => entry[i].f1);
            range = Tabelle.Eintragen(objSheet, svar2, VL, iEntries, i => entry[i].f2);
        }

        private void MaxVerformungenEintragen(Excel._Worksheet objSheet, double[,] VL)
        {
            // The max blocks take f3 and f4, where the other two methods take f1 and f2.
            range = Tabelle.Eintragen(objSheet, svar1, VL, iEntries, i => entry[i].f3);
            range = Tabelle.Eintragen(objSheet, svar2, VL, iEntries, i => entry[i].f4);
        }
    }
}

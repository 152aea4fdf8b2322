/*
 * Fills an Excel worksheet with shear forces for one set, read from binary result files whose
 * names are built from a path, the set number and a position suffix. OutputQ drives the work: it
 * reads the number of load cases from a DIARY file, writes the column headers and reads the X/Y
 * points. It then reads and writes each load case's Q file, and after the last load case reads and
 * writes the minimum and maximum files. The reading methods and column helpers pass data through
 * shared fields: s1 names the file to open, ii the current load case, iEntries the record count of
 * the last file read and svar the target cell address. A missing file ends the output silently and
 * leaves the sheet partly filled.
 */
using System;
using System.IO;
using Microsoft.Office.Interop.Excel;
using Range = Microsoft.Office.Interop.Excel.Range;
namespace ExcelView
{
    internal partial class Querkraefte
    {
        private Range range;
        /// <summary>
        /// Load-case count read from the DIARY file. It sizes the column-start table and bounds the
        /// loop in OutputQ.
        /// </summary>
        private int iloadcases;
        private int iSets;
        private string svar;
        /// <summary>
        /// Index 0 holds a filler, so index n yields the nth letter: A for 1 through Z for 26.
        /// </summary>
        private string sLetters;
        /// <summary>
        /// Current load case, shared between the loop in OutputQ and SpalteBestimmen.
        /// </summary>
        private int ii;
        /// <summary>
        /// fx, fy and entry belong to the caller and are filled in place from index 1, so each
        /// needs one more slot than the record count.
        /// </summary>
        private float[] fx;
        private float[] fy;
        private string s1;
        private string sPath;
        private string sPos;
        private Eintrag[] entry;
        /// <summary>
        /// Set by each read. The point count from SpannungspunkteEinlesen sizes the table, and each
        /// later shear-force read overwrites it.
        /// </summary>
        private long iEntries;
        public Querkraefte(int zMax, string Path, string Pos, float[] ffx, float[] ffy, Eintrag[] entryY)
        {
            this.fx = ffx;
            this.fy = ffy;
            this.entry = entryY;
            this.sPath = Path;
            this.sPos = Pos;
        }
        public void OutputQ(Application objApp, _Workbook objBook, Workbooks objBooks, Sheets objSheets, _Worksheet objSheet, int iSatz)
        {
            // For path "Run\" and position "P1" this is "Run\DIARY.P1".
            string s0 = this.sPath + "DIARY." + this.sPos;
            if (!File.Exists(s0))
            {
                return;
            }
            this.ZahlDerLFEinlesen(s0);
            int[] iColumnStartLC = new int[this.iloadcases + 1];
            // The headers are written before any point or force file is checked, so they stay on
            // the sheet even if a later file is missing.
            this.TabellenKoepfe(objSheet, iSatz, iColumnStartLC, out int iColumnStartMin, out int iColumnStartMax);
            this.sLetters = "0ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            this.s1 = this.sPath + "SP" + Convert.ToString(iSatz) + "." + this.sPos;
            if (!File.Exists(this.s1))
            {
                return;
            }
            this.SpannungspunkteEinlesen();
            // Rows run from 0 to iEntries and columns from 0 to iloadcases + 2, sized from the
            // point count just read.
            double[,] tabelle = new double[this.iEntries + 1L, this.iloadcases + 3];
            this.SpannungspunkteAusgeben(objSheet, tabelle);
            for (this.ii = 1; this.ii <= this.iloadcases; this.ii++)
            {
                // For set 2, load case 3 and position "P1" this opens "Q203.P1". Load case 12
                // gives "Q2012.P1" because the number is not padded.
                this.s1 = this.sPath + "Q" + Convert.ToString(iSatz) + "0" + Convert.ToString(this.ii) + "." + this.sPos;
                if (!File.Exists(this.s1))
                {
                    return;
                }
                this.QuerkraefteEinlesen();
                this.SpalteBestimmen(iColumnStartLC);
                this.WerteEintragen(objSheet, tabelle);
                // The min and max envelope files are read only once, inside the last iteration.
                if (this.ii == this.iloadcases)
                {
                    this.s1 = this.sPath + "Q_S" + Convert.ToString(iSatz) + "_0_1_." + this.sPos;
                    if (!File.Exists(this.s1))
                    {
                        return;
                    }
                    this.QuerkraefteEinlesen();
                    this.SpalteMinQ(iColumnStartMin);
                    this.AusgabeMinQ(objSheet, tabelle);
                    this.s1 = this.sPath + "Q_S" + Convert.ToString(iSatz) + "_0_2_." + this.sPos;
                    if (!File.Exists(this.s1))
                    {
                        return;
                    }
                    this.QuerkraefteEinlesen();
                    this.SpalteMaxQ(iColumnStartMax);
                    this.AusgabeMaxQ(objSheet, tabelle);
                }
                // Showing Excel and handing control to the user happen inside the loop, so they
                // are reached only by iterations that did not return early.
                objApp.Visible = true;
                objApp.UserControl = true;
            }
        }
        /// <summary>
        /// Turns a 1-based column number into an A1-style address in row 2, the first data row
        /// under the header. For example, column 3 gives "C2".
        /// </summary>
        private void SpalteMaxQ(int iColumnStartMax)
        {
            if (iColumnStartMax < this.sLetters.Length)
            {
                this.svar = Convert.ToString(this.sLetters[iColumnStartMax]) + "2";
                return;
            }
            // Past "Z", a two-letter column is built from the overflow: column 27 gives "AA",
            // column 28 gives "AB" and column 53 gives "BA".
            int num = (iColumnStartMax - 1) % 26 + 1;
            if (num == 0)
            {
                num = 1;
            }
            // For column 52, num = 51 % 26 + 1 = 26 ('Z') and the first letter's index is 51 / 26
            // = 1 ('A'), giving "AZ2".
            this.svar = Convert.ToString(this.sLetters[(iColumnStartMax - 1) / 26]) + Convert.ToString(this.sLetters[num]) + "2";
        }
        private void SpalteMinQ(int iColumnStartMin)
        {
            if (iColumnStartMin < this.sLetters.Length)
            {
                this.svar = Convert.ToString(this.sLetters[iColumnStartMin]) + "2";
                return;
            }
            int num = (iColumnStartMin - 1) % 26 + 1;
            if (num == 0)
            {
                num = 1;
            }
            this.svar = Convert.ToString(this.sLetters[(iColumnStartMin - 1) / 26]) + Convert.ToString(this.sLetters[num]) + "2";
        }
        /// <summary>
        /// Reads the current load case's start column through the shared field ii.
        /// </summary>
        private void SpalteBestimmen(int[] iColumnStartLC)
        {
            if (iColumnStartLC[this.ii] < this.sLetters.Length)
            {
                this.svar = Convert.ToString(this.sLetters[iColumnStartLC[this.ii]]) + "2";
                return;
            }
            // As in SpalteMinQ and SpalteMaxQ, column 27 yields "AA", column 28 yields "AB" and
            // column 53 yields "BA".
            int num = (iColumnStartLC[this.ii] - 1) % 26 + 1;
            if (num == 0)
            {
                num = 1;
            }
            this.svar = Convert.ToString(this.sLetters[(iColumnStartLC[this.ii] - 1) / 26]) + Convert.ToString(this.sLetters[num]) + "2";
        }
        /// <summary>
        /// Each record holds four floats in 16 bytes, and the length is divided by 4 twice, so a
        /// 160-byte file gives 10 records. Only the second and third floats of each record are
        /// kept, in entry[n].f1 and entry[n].f2.
        /// </summary>
        private void QuerkraefteEinlesen()
        {
            FileStream input = new FileStream(this.s1, FileMode.Open);
            long length = input.Length;
            this.iEntries = length / 4L;
            this.iEntries /= 4L;
            BinaryReader binaryReader = new BinaryReader(input);
            int num = 1;
            while (num <= this.iEntries)
            {
                binaryReader.ReadSingle();
                this.entry[num].f1 = binaryReader.ReadSingle();
                this.entry[num].f2 = binaryReader.ReadSingle();
                binaryReader.ReadSingle();
                num += 1;
            }
            input.Close();
        }
        private void SpannungspunkteEinlesen()
        {
            FileStream input = new FileStream(this.s1, FileMode.Open);
            long length = input.Length;
            // Point records are 48 bytes wide, and only the first two floats (X, Y) of each are
            // read. A trailing partial record is dropped by the integer division.
            this.iEntries = length / 48L;
            BinaryReader binaryReader = new BinaryReader(input);
            int num = 1;
            while (num <= this.iEntries)
            {
                // This seeks to the start of each 48-byte record, so the rest of the record is
                // skipped without being read.
                binaryReader.BaseStream.Seek((num - 1) * 48, SeekOrigin.Begin);
                this.fx[num] = binaryReader.ReadSingle();
                this.fy[num] = binaryReader.ReadSingle();
                num += 1;
            }
            input.Close();
        }
        /// <summary>
        /// Reads two 16-bit integers from the start of the file, little-endian as BinaryReader
        /// reads them: first the load-case count, then a set count.
        /// </summary>
        private void ZahlDerLFEinlesen(string s0)
        {
            FileStream input = new FileStream(s0, FileMode.Open);
            BinaryReader reader = new BinaryReader(input);
            this.iloadcases = reader.ReadInt16();
            this.iSets = reader.ReadInt16();
            input.Close();
        }
        /// <summary>
        /// Load case n starts in column 3n, with qx there and qy beside it, and the third column of
        /// each group is left empty. With 2 load cases, LC 1 sits in columns 3 and 4, LC 2 in
        /// columns 6 and 7, min in column 10 and max in column 13.
        /// </summary>
        private void TabellenKoepfe(_Worksheet objSheet, int iSatz, int[] iColumnStartLC, out int iColumnStartMin, out int iColumnStartMax)
        {
            iColumnStartLC[1] = 3;
            for (int index = 2; index <= this.iloadcases; ++index)
                iColumnStartLC[index] = iColumnStartLC[index - 1] + 3;
            iColumnStartMin = iColumnStartLC[this.iloadcases] + 4;
            iColumnStartMax = iColumnStartLC[this.iloadcases] + 7;
            objSheet.Cells[1, 1] = "X [m]";
            objSheet.Cells[1, 2] = "Y [m]";
            objSheet.Name = "Shear forces Set " + Convert.ToString(iSatz);
            for (int index1 = 1; index1 <= this.iloadcases; ++index1)
            {
                // The inner loop writes the qx header at offset 0 of the group and the qy header
                // at offset 1.
                for (int index2 = 1; index2 <= 2; ++index2)
                {
                    if (index2 == 1)
                        objSheet.Cells[1, iColumnStartLC[index1] + (index2 - 1)] =
                            "LC " + Convert.ToString(index1) + " qx";
                    else if (index2 == 2)
                        objSheet.Cells[1, iColumnStartLC[index1] + (index2 - 1)] =
                            "LC " + Convert.ToString(index1) + " qy";
                }
            }
            // All headers go in row 1, which is why the column helpers address data from row 2.
            objSheet.Cells[1, iColumnStartMin] = "min [kN/m]";
            objSheet.Cells[1, iColumnStartMax] = "max [kN/m]";
       }
   }
}

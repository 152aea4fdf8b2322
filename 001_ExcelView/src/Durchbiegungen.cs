/*
 * Fills one Excel worksheet with plate deflections for one set. It writes the row-1 headings,
 * reads point coordinates from the SP file, then for each load case reads a W file, turns the case
 * number into an A1 cell name in svar and hands dArray to the writer for that column. After the
 * last case it does the same for the min and max envelope files. State passes through fields: s1
 * names the file each reader opens, iEntries holds the record count of the last file read, ii is
 * the current load case, and entry, fx and fy receive the values. The first missing file ends the
 * output.
 */
using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.IO;


namespace ExcelView
{
    partial class Durchbiegungen
    {   //W_Seite35_01.a1b  Durchbiegung = wy (float32)
        Excel.Range range;
        int iloadcases;
        string svar;
        string sLetters;
        /// <summary>
        /// fx, fy and entry are the caller's arrays, filled from index 1, so each needs one slot
        /// more than the largest point count.
        /// </summary>
        int ii; float[] fx; float[] fy; string s1; string sPath;
        string sPos;
        Eintrag[] entry;
        /// <summary>
        /// Record count of whichever file was read last; each reader overwrites it.
        /// </summary>
        long iEntries;
        
        public Durchbiegungen(int zMax, string Path, string Pos, float[] ffx, float[] ffy, Eintrag[] entryY)
        {
            // Keeps references to the caller's arrays, so values read later are visible to the
            // caller as well.
            fx = ffx; fy = ffy; entry = entryY;
            sPath = Path; sPos = Pos;
            
        }

        public void OutputW(Excel.Application objApp, Excel._Workbook objBook, Excel.Workbooks objBooks, Excel.Sheets objSheets, Excel._Worksheet objSheet
            , int iloadcasesI, int iSatz)
        {
            // Must be set before TabellenTexte, which lays out one heading column per load case
            // from it.
            iloadcases = iloadcasesI;
            // Index 0 is a filler so that index 1 is A; a column number n below 27 maps straight
            // to sLetters[n].
            sLetters = "0ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            TabellenTexte(objSheet, iSatz);
           
            s1 = sPath + "SP" + System.Convert.ToString(iSatz) + "." + sPos;
            if (File.Exists(s1) == false) { return; }
            SpannungspunkteEinlesen();
            // Sized from the SP point count, with rows 0 to iEntries and iloadcases+3 columns;
            // later reads reset iEntries to each W file's own count.
            double[,] dArray = new double[iEntries+1, iloadcases+3];
            SpannungspunkteAusgeben(objSheet, dArray);
           
            for (ii = 1; ii <= iloadcases; ii++)
            {
                // The file name is W, the set number, a literal 0, then the case number: set 2,
                // case 3 gives W203 plus the extension.
                s1 = sPath + "W" + System.Convert.ToString(iSatz) + "0" + System.Convert.ToString(ii) + "." + sPos;
                if (File.Exists(s1) == false) { return; }
                DurchbiegungenEinlesen();
                SpalteBestimmen();
                DurchbiegungenEintragen(objSheet, dArray);
                if (ii == iloadcases)
                {
                    s1 = sPath + "W_S" + System.Convert.ToString(iSatz) + "_0_1_." + sPos;
                    if (File.Exists(s1) == false) { return; }
                    DurchbiegungenEinlesen();
                    SpalteFuerMinBestimmen();
                    MinDurchbiegungenEintragen(objSheet, dArray);
                    s1 = sPath + "W_S" + System.Convert.ToString(iSatz) + "_0_2_." + sPos;
                    if (File.Exists(s1) == false) { return; }
                    DurchbiegungenEinlesen();
                    SpalteFuerMaxBestimmen();
                    MaxDurchbiegungenEintragen(objSheet, dArray);
                }
                // Visibility and user control are handed to Excel after each written load case;
                // with zero load cases the loop never runs and neither is set.
                objApp.Visible = true;
                objApp.UserControl = true;
            }


        }

        private void ZahlLFLesen(string s0)
        {
            FileStream fs = new FileStream(s0, FileMode.Open);
            BinaryReader br = new BinaryReader(fs);
            // BinaryReader takes the first two bytes as a little-endian 16-bit count, replacing
            // iloadcases.
            iloadcases = br.ReadInt16();
            fs.Close();
        }
       
        private void SpalteFuerMaxBestimmen()
        {
            // The max column is iloadcases+5, matching the max heading; with 3 load cases that is
            // column 8, giving H2.
            if (iloadcases + 5 < sLetters.Length)
            {
                svar = sLetters[iloadcases + 5] + "2";
            }
            else
            {
                int i = (iloadcases + 5 - 1) % 26 + 1;
                if (i == 0) { i = 1; }
                svar = System.Convert.ToString(sLetters[(iloadcases + 5 - 1) / 26]) + System.Convert.ToString(sLetters[i]) + "2";
            }
        }

        private void SpalteFuerMinBestimmen()
        {
            // The min column is iloadcases+4, one left of max; with 3 load cases that is column 7,
            // giving G2.
            if (iloadcases + 4 < sLetters.Length)
            {
                svar = sLetters[iloadcases + 4] + "2";
            }
            else
            {
                int i = (iloadcases + 4 - 1) % 26 + 1;
                if (i == 0) { i = 1; }
                svar = System.Convert.ToString(sLetters[(iloadcases + 4 - 1) / 26]) + System.Convert.ToString(sLetters[i]) + "2";
            }
        }
        private void SpalteBestimmen()
        {
            // Load case ii goes to column ii+2, after X and Y, so case 1 gives C2.
            if (ii + 2 < sLetters.Length)
            {
                svar = sLetters[ii + 2] + "2";
            }
            else
            {
                // Past "Z" the column gets two letters: load case 25 gives "AA2".
                int i = (ii + 2 - 1) % 26 + 1;
                if (i == 0) { i = 1; }
                // Two-letter names hold up to column 702 (ZZ): column 53 gives sLetters[52/26] = B
                // and sLetters[52%26+1] = A, so BA2.
                svar = System.Convert.ToString(sLetters[(ii + 2 - 1) / 26]) + System.Convert.ToString(sLetters[i]) + "2";
            }
        }
        private void DurchbiegungenEinlesen()
        {
            FileStream fs = new FileStream(s1, FileMode.Open);
            long lLength = fs.Length;
            // Each record is four float32 values, 16 bytes, so a 160-byte file gives 10 points; a
            // trailing partial record is ignored.
            iEntries = lLength / 4;
            iEntries = iEntries / 4;
            BinaryReader br = new BinaryReader(fs);
            for (int i = 1; i <= iEntries; i++)
            {
                br.ReadSingle();
                // Only the second value of each record is kept, scaled by 1000 to match the [mm]
                // headings.
                entry[i].f2 = br.ReadSingle()*1000;
                br.ReadSingle();
                br.ReadSingle();
            }
            fs.Close();
        }
        private void TabellenTexte(Excel._Worksheet objSheet,int iSet)
        {    
            objSheet.Cells[1, 1] = "X [m]";
            objSheet.Cells[1, 2] = "Y [m]";
            for (int ij = 1; ij <= iloadcases;ij++)
                {
                objSheet.Cells[1,ij+2] = "LC " + System.Convert.ToString(ij);
            }
            // Column iloadcases+3 gets no heading and separates the load cases from the envelopes.
            objSheet.Cells[1,iloadcases + 4] = "min [mm]";
            objSheet.Cells[1,iloadcases + 5] = "max [mm]";
            objSheet.Name = "Deflections Set " + System.Convert.ToString(iSet);
        }
        
        private void SpannungspunkteEinlesen()
        {//Spannungspunkte einlesen
            FileStream fs = new FileStream(s1, FileMode.Open);
            long lLength = fs.Length;
            // Each point record is 48 bytes (12 + 16 + 16 + 4), as the other readers of SP take it.
            // Only the first two float32 values, X and Y, are used, and the seek skips the rest.
            iEntries = lLength / 48;
            BinaryReader br = new BinaryReader(fs);
            for (int i = 1; i <= iEntries; i++)
            {
                {
                    
                    // Seeking to (i-1)*48 positions each record directly, so point 3 starts at
                    // byte 96.
                    br.BaseStream.Seek((i - 1) * 48, SeekOrigin.Begin);
                    fx[i] = br.ReadSingle();
                    fy[i] = br.ReadSingle();
                }
            }
            fs.Close();
        }

    }
}

/*
 * Fills one Excel worksheet with plate bending moments for one set. The load-case count is read
 * from the DIARY file first, because TabellenKoepfe derives every column position from it. Point
 * coordinates then come from the SP file, and each load case's M file is read into entry and
 * handed to the writer at its precomputed column. After the last case the min and max envelope
 * files follow. State passes through fields: s1 names the file to open, ii the current load case,
 * iEntries the last record count and svar the target cell. The first missing file ends the output.
 */
using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.IO;

namespace ExcelView
{
    partial class Momente
    {   //M_Seite35_05.a1b  mxx,myy,mxy
        Excel.Range range;
        int iloadcases;
        string svar;
        string sLetters;
        int ii; float[] fx; float[] fy; string s1; string sPath;
        string sPos;
        Eintrag[] entry;
        long iEntries;
        
        public Momente(int zMax, string Path, string Pos, float[] ffx, float[] ffy, Eintrag[] entryY)
        {
            // Stores references to the caller's arrays; the readers fill them from index 1, so
            // each needs a slot past the largest point count.
            fx = ffx; fy = ffy; entry = entryY;
            sPath = Path; sPos = Pos;

        }

        public void OutputM(Excel.Application objApp, Excel._Workbook objBook, Excel.Workbooks objBooks, Excel.Sheets objSheets, Excel._Worksheet objSheet
            , int iSatz)
        {
           

            //Anzahl Lastfälle
            s1 = sPath + "DIARY." + sPos;
            if (File.Exists(s1) == false) { return; }
            // Overwrites iloadcases; everything after this depends on it, including array sizes
            // and the column layout.
            ZahlLFLesen(s1);

            int iColumnStartMax;
            int iColumnStartMin;
            int[] iColumnStartLC;
            // The column starts come back through out parameters and are later passed to the
            // Spalte methods.
            TabellenKoepfe(objSheet, iSatz, out iColumnStartMin, out iColumnStartMax, out iColumnStartLC);

            // Index 0 is a filler, so index n gives the n-th column letter for n up to 26.
            sLetters = "0ABCDEFGHIJKLMNOPQRSTUVWXYZ";

           
            s1 = sPath + "SP" + System.Convert.ToString(iSatz) + "." + sPos;
            if (File.Exists(s1) == false) { return; }
            SpannungspunkteEinlesen();
            // Rows 0 to iEntries of the SP file and iloadcases+3 columns; each later reader resets
            // iEntries to its own file's count.
            double[,] dArray = new double[iEntries+1, iloadcases+ 3];
            SpannungspunkteEintragen(objSheet, dArray);

         
            for (ii = 1; ii <= iloadcases; ii++)
            {
                // The file name is M, the set number, 0 and the case number: set 1, case 12 gives
                // M1012 plus the extension.
                s1 = sPath + "M" + System.Convert.ToString(iSatz) + "0" + System.Convert.ToString(ii) + "." + sPos;
                if (File.Exists(s1) == false) { return; }
                MomenteEinlesen();
                // Uses ii as its index into the start table, so it must run inside this loop after
                // ii is set.
                SpalteBestimmen(iColumnStartLC);
                MomenteEintragen(objSheet, dArray);
                if (ii == iloadcases)
                {
                    // The envelopes (_0_1_ for min, _0_2_ for max) come after the last load case.
                    // They reuse the same 28-byte record layout.
                    s1 = sPath + "M_S" + System.Convert.ToString(iSatz) + "_0_1_." + sPos;
                    if (File.Exists(s1) == false) { return; }
                    MomenteEinlesen();
                    SpalteMinBestimmen(iColumnStartMin);
                    MomenteMinEintragen(objSheet, dArray);
                    s1 = sPath + "M_S" + System.Convert.ToString(iSatz) + "_0_2_." + sPos;
                    if (File.Exists(s1) == false) { return; }
                    MomenteEinlesen();
                    SpalteMaxBestimmen(iColumnStartMax);
                    MomenteMaxEintragen(objSheet, dArray);
                }
                objApp.Visible = true;
                objApp.UserControl = true;
            }



        }
       
        private void SpalteMaxBestimmen(int iColumnStartMax)
        {
            // A single letter is used while the column is below 27; with 2 load cases max is at
            // column 16, giving P2.
            if (iColumnStartMax < sLetters.Length)
            {
                svar = sLetters[iColumnStartMax] + "2";
            }
            else
            {
                int i = (iColumnStartMax - 1) % 26 + 1;
                if (i == 0) { i = 1; }
                svar = System.Convert.ToString(sLetters[(iColumnStartMax - 1) / 26]) + System.Convert.ToString(sLetters[i]) + "2";
            }
        }

        private void SpalteMinBestimmen(int iColumnStartMin)
        {
            // With 2 load cases min is at column 12, giving L2.
            if (iColumnStartMin < sLetters.Length)
            {
                svar = sLetters[iColumnStartMin] + "2";
            }
            else
            {
                int i = (iColumnStartMin - 1) % 26 + 1;
                if (i == 0) { i = 1; }
                svar = System.Convert.ToString(sLetters[(iColumnStartMin - 1) / 26]) + System.Convert.ToString(sLetters[i]) + "2";
            }
        }
        private void SpalteBestimmen(int[] iColumnStartLC)
        {
            // Reads the current load case from field ii; case 2 starts at column 7, giving G2.
            if (iColumnStartLC[ii] < sLetters.Length)
            {
                svar = sLetters[iColumnStartLC[ii]] + "2";
            }
            else
            {
                int i = (iColumnStartLC[ii] - 1) % 26 + 1;
                if (i == 0) { i = 1; }
                // For columns 27 to 702: column 30 gives sLetters[29/26] = A, then
                // sLetters[29%26+1] = D, so AD2.
                svar = System.Convert.ToString(sLetters[(iColumnStartLC[ii] - 1) / 26]) + System.Convert.ToString(sLetters[i]) + "2";
            }
        }
        private void MomenteEinlesen()
        {
            FileStream fs = new FileStream(s1, FileMode.Open);
            long lLength = fs.Length;
            iEntries = lLength / 4;
            // Each record is 28 bytes, that is seven float32 values, as 3DNet reads them too. Floats
            // 2 to 4 are kept as the three moment components and the others are skipped. A 280-byte
            // file holds 10 points.
            iEntries = iEntries / 7;
            BinaryReader br = new BinaryReader(fs);
            for (int i = 1; i <= iEntries; i++)
            {
                br.ReadSingle();
                // Floats 2, 3 and 4 go unscaled into f1, f2 and f3, starting at entry index 1.
                entry[i].f1 = br.ReadSingle();
                entry[i].f2 = br.ReadSingle();
                entry[i].f3 = br.ReadSingle();
                br.ReadSingle();
                br.ReadSingle();
                br.ReadSingle();
            }
            fs.Close();
        }
       
        private void SpannungspunkteEinlesen()
        {//Spannungspunkte einlesen
            FileStream fs = new FileStream(s1, FileMode.Open);
            long lLength = fs.Length;
            // Integer division drops any trailing bytes short of a full 48-byte record.
            iEntries = lLength / 48;
            BinaryReader br = new BinaryReader(fs);
            for (int i = 1; i <= iEntries; i++)
            { 
                    // Each point is read by seeking to (i-1)*48 and taking two float32 values, X
                    // then Y.
                    br.BaseStream.Seek((i - 1) * 48, SeekOrigin.Begin);
                    fx[i] = br.ReadSingle();
                    fy[i] = br.ReadSingle();
            }
            fs.Close();
        }
        private void TabellenKoepfe(Excel._Worksheet objSheet, int iSatz, out int iColumnStartMin, out int iColumnStartMax, out int[] iColumnStartLC)
        {
            // Index 0 is unused; at least one load case is needed because index 1 is always set.
            iColumnStartLC = new int[iloadcases + 1];
            iColumnStartLC[1] = 3;
            for (int ij = 2; ij <= iloadcases; ij++)
            { //3,7,11,...
                // Each load case gets three value columns plus one empty column, so the starts go
                // 3, 7, 11.
                iColumnStartLC[ij] = iColumnStartLC[ij - 1] + 4;
            }
            // Min sits five columns past the last start and max four beyond that; with 2 load
            // cases the last start is 7, so min is 12 and max is 16.
            iColumnStartMin = iColumnStartLC[iloadcases] + 5;
            iColumnStartMax = iColumnStartLC[iloadcases] + 9;
            objSheet.Cells[1, 1] = "X [m]";
            objSheet.Cells[1, 2] = "Y [m]";
            objSheet.Name = "Moments Set " + System.Convert.ToString(iSatz);
            // Kopf schreiben
            for (int ij = 1; ij <= iloadcases; ij++)
            {
                for (int ik = 1; ik <= 3; ik++)
                {
                    // Within a load case the headings run mxy, mxx, myy at offsets 0, 1 and 2 from
                    // its start column.
                    if (ik == 1)
                    {
                        objSheet.Cells[1, iColumnStartLC[ij] + (ik - 1)] = "LC " + System.Convert.ToString(ij) + " mxy";
                    }
                    else if (ik == 2)
                    {
                        objSheet.Cells[1, iColumnStartLC[ij] + (ik - 1)] = "LC " + System.Convert.ToString(ij) + " mxx";
                    }
                    else if (ik == 3)
                    {
                        objSheet.Cells[1, iColumnStartLC[ij] + (ik - 1)] = "LC " + System.Convert.ToString(ij) + " myy";
                    }
                }
            }
            objSheet.Cells[1,iColumnStartMin] = "min [kNm/m]";
            objSheet.Cells[1,iColumnStartMax] = "max [kNm/m]";
        }
        private void ZahlLFLesen(string s0)
        {
            FileStream fs = new FileStream(s0, FileMode.Open);
            BinaryReader br = new BinaryReader(fs);
            // Reads the first two bytes of the DIARY file as a little-endian 16-bit load-case
            // count.
            iloadcases = br.ReadInt16();
            fs.Close();
        }
    }
}

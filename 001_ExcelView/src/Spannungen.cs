/*
 * Fills one stress sheet for a set. It reads the load case count from the DIARY file, lays out the
 * header columns and reads point coordinates from the SP file. For each load case it then reads
 * that case's S1 file and passes the values to SpannungenEintragen. After the last case it reads
 * the set's min and max files the same way and passes them to the min and max writers. The helpers
 * communicate through fields: s1 holds the current file, ii the current load case, svar the start
 * cell, and entry the values just read.
 */
using System;
using Excel = Microsoft.Office.Interop.Excel;
using System.IO;
using Microsoft.Office.Interop;

namespace ExcelView
{
    partial class Spannungen
    {
        Excel.Range range;
        int iloadcases;
         string svar;
        string sLetters;
        int ii;
        float[] fx;
        float[] fy;

        
        string s1;
        string sPath;
        string sPos;
        
        Eintrag[] entry;
        long iEntries;

        /// <summary>
        /// Keeps references to arrays shared with the other sheet writers; values read here replace
        /// theirs.
        /// </summary>
        public Spannungen(int zMax, string Path, string Pos, float[] ffx,float[] ffy,Eintrag[] entryY)
        {
            fx = ffx;
            fy = ffy;
            entry = entryY;
            sPath = Path;
            sPos = Pos;


        }
        public void OutputS(Excel.Application objApp, Excel._Workbook objBook,
              Excel.Workbooks objBooks, Excel.Sheets objSheets,
              Excel._Worksheet objSheet,int iSatz)
        {

            // The count is read here rather than passed in, so iloadcases is set before
            // TabellenKoepfe sizes its arrays.
            string s0 = sPath + "DIARY." + sPos;

            if (!File.Exists(s0)) return;
            ZahlLFLesen(s0);

            int iColumnStartMin, iColumnStartMax;
            int[] iColumnStartLC;
            TabellenKoepfe(objSheet, iSatz, out iColumnStartMin, out  iColumnStartMax, out iColumnStartLC);

            // Index 0 is a placeholder so that index n is the nth letter; the length of 27 is the
            // limit for single-letter columns.
            sLetters = "0ABCDEFGHIJKLMNOPQRSTUVWXYZ";


            s1 = sPath + "SP" + System.Convert.ToString(iSatz) + "." + sPos;
            if (!File.Exists(s1)) return;

            SpannungspunkteEinlesen();

            // One row per point plus row 0, and iloadcases + 3 columns.
            double[,] VL = new double[iEntries + 1, iloadcases + 3];
            SpannungspunkteEintragen(objSheet, VL);


            ii = 1; 
            while(ii <= iloadcases)
            {
                // For set 1, load case 3 and position "12" this is sPath + "S1103.12".
                s1 = sPath + "S1" + System.Convert.ToString(iSatz)+ "0" + System.Convert.ToString(ii) + "." + sPos;
                
                // A missing file stops the whole sheet, so later load cases and the min and max
                // columns are not written.
                if (!File.Exists(s1)) return;

                
                //Read file
                SpannungenEinlesen();

                //which column?
                SpalteBestimmen(iColumnStartLC);

                //write col
                SpannungenEintragen(objSheet, VL);

                if(ii == iloadcases)
                {
                    //auch Max u. Min-Werte ausgeben

                    //fmin
                    s1 = sPath + "S1_S" + System.Convert.ToString(iSatz) + "_0_1_." + sPos;
                    if (!File.Exists(s1)) return;
                    
                    // The min file has the same nine-double layout, so it refills f1 to f3 for
                    // every point.
                    SpannungenEinlesen();

                    //Max, Min-Spalten ermitteln f. Max- u. Min-Werte
                    //Min
                    SpalteMinBestimmen(iColumnStartMin);
                    SpannungenMinEintragen(objSheet, VL);
                    

                    //fmax
                    s1 = sPath + "S1_S" + System.Convert.ToString(iSatz) + "_0_2_." + sPos;
                    if (!File.Exists(s1)) return;
                    SpannungenEinlesen();



                    SpalteMaxBestimmen(iColumnStartMax);
                    SpannungenMaxEintragen(objSheet, VL);

                }




                objApp.Visible = true;
                objApp.UserControl = true;
                ++ii;

            }
        }

        /// <summary>
        /// Uses the field ii as the load case. For column 52 the prefix index is 51 / 26 = 1 and
        /// the letter index is 51 % 26 + 1 = 26, giving "AZ2"; above column 702 the prefix index
        /// passes the end of sLetters.
        /// </summary>
        private void SpalteBestimmen(int[] iColumnStartLC)
        {
            //Spalte von der LF bestimmen
            if (iColumnStartLC[ii] < sLetters.Length) //1 mal
            {
                svar = sLetters[iColumnStartLC[ii]] + "2";
            }
            else //2, 3 mal
            {
                // Two letters, as in SpalteMinBestimmen and SpalteMaxBestimmen: column 28 gives
                // "AB" and column 53 gives "BA".
                int i = (iColumnStartLC[ii] - 1) % 26 + 1;
                if (i == 0) i = 1;
                svar = Convert.ToString(sLetters[(iColumnStartLC[ii] - 1) / 26]) +
                    Convert.ToString(sLetters[i]) + "2";
            }
        }

        /// <summary>
        /// Same letter arithmetic as SpalteBestimmen, applied to the min column.
        /// </summary>
        private void SpalteMinBestimmen(int iColumnStartMin)
        {
            //Min
            if (iColumnStartMin < sLetters.Length)
            {
                svar = sLetters[iColumnStartMin] + "2";
            }
            else //2 mal
            {
                int i = (iColumnStartMin - 1) % 26 + 1;
                if (i == 0) i = 1;
                svar = Convert.ToString(sLetters[(iColumnStartMin - 1) / 26]) +
                    Convert.ToString(sLetters[i]) + "2";
            }

        }

        /// <summary>
        /// Same letter arithmetic as SpalteBestimmen, applied to the max column.
        /// </summary>
        private void SpalteMaxBestimmen(int iColumnStartMax)
        {
            //Max
            if (iColumnStartMax < sLetters.Length)
            {
                svar = sLetters[iColumnStartMax] + "2";
            }
            else //2 mal
            {
                int i = (iColumnStartMax - 1) % 26 + 1;
                if (i == 0) i = 1;
                svar = Convert.ToString(sLetters[(iColumnStartMax - 1) / 26]) +
                    Convert.ToString(sLetters[i]) + "2";
            }
            
        }

        /// <summary>
        /// Each point record is nine doubles, 72 bytes: the first three and last three are skipped,
        /// and the fourth to sixth become f1 to f3. The loop count is the SP point count, not this
        /// file's length.
        /// </summary>
        private void SpannungenEinlesen()
        {
            FileStream fileStreamNew;
            fileStreamNew = new FileStream(s1, FileMode.Open);
            
            BinaryReader binaryReaderNew = new BinaryReader(fileStreamNew);

            for (int i = 1; i <= iEntries; ++i)
            {
                binaryReaderNew.ReadDouble();
                binaryReaderNew.ReadDouble();
                binaryReaderNew.ReadDouble();

                entry[i].f1 = Convert.ToSingle(binaryReaderNew.ReadDouble());
                entry[i].f2 = Convert.ToSingle(binaryReaderNew.ReadDouble());
                entry[i].f3 = Convert.ToSingle(binaryReaderNew.ReadDouble());
                binaryReaderNew.ReadDouble();
                binaryReaderNew.ReadDouble();
                binaryReaderNew.ReadDouble();
            }
            fileStreamNew.Close();


        }

  

        private void SpannungspunkteEinlesen()
        {

            FileStream fileStreamNew;
            fileStreamNew = new FileStream(s1, FileMode.Open);
            long length = fileStreamNew.Length;
            // 48-byte records with the count rounded down, so 4800 bytes give 100 points; only the
            // first two floats of each record are read.
            iEntries = length / (12 + 16 + 16 + 4);
            BinaryReader binaryReaderNew = new BinaryReader(fileStreamNew);

            for (int i = 1; i <= iEntries; ++i)
            {
                binaryReaderNew.BaseStream.Seek((i - 1) * (12 + 16 + 16 + 4), SeekOrigin.Begin);
                fx[i] = binaryReaderNew.ReadSingle();
                fy[i] = binaryReaderNew.ReadSingle();

            }
            fileStreamNew.Close();
        }

        /// <summary>
        /// Each load case takes a four-column block starting at column 3, with its three stress
        /// headers in the first three columns. With 2 load cases the blocks start at 3 and 7, min
        /// is at 12 and max at 16. At least one load case is needed, because element 1 of
        /// iColumnStartLC is always set.
        /// </summary>
        private void TabellenKoepfe(Excel._Worksheet objSheet,int iSatz,out int iColumnStartMin,
            out int iColumnStartMax,out int[] iColumnStartLC)
        {
            iColumnStartLC = new int[iloadcases + 1];
            iColumnStartLC[1] = 3;
            for (int i = 2; i <= iloadcases; ++i)
            {
                iColumnStartLC[i] = iColumnStartLC[i - 1] + 4;
            }

            iColumnStartMin = iColumnStartLC[iloadcases] + 5;
            iColumnStartMax = iColumnStartLC[iloadcases] + 9;

            objSheet.Cells[1, 1] = "X [m]";
            objSheet.Cells[1, 2] = "Y [m]";
            objSheet.Name = "Stresses Set " +Convert.ToString(iSatz);

            for (int i = 1; i <= iloadcases; i++)
            {
                // This ii is local to the loop and hides the field that SpalteBestimmen uses.
                for (int ii = 1; ii <= 3; ++ii)
                {
                    if (ii == 1)
                    {
                        objSheet.Cells[1, iColumnStartLC[i] + (ii - 1)] =
                            "LC " + System.Convert.ToString(i) + " sig xx";
                    }
                    else if (ii == 2)
                    {
                        objSheet.Cells[1, iColumnStartLC[i] + (ii - 1)] =
                            "LC " + System.Convert.ToString(i) + " sig yy";
                    }
                    else if (ii == 3)
                    {
                        objSheet.Cells[1, iColumnStartLC[i] + (ii - 1)] =
                            "LC " + System.Convert.ToString(i) + " sig xy";
                    }
                }
            }


            objSheet.Cells[1, iColumnStartMin] = "min [kN/m2]";
            objSheet.Cells[1, iColumnStartMax] = "max [kN/m2]";

        }


        private void ZahlLFLesen(string s0)
        {
            FileStream fileStreamNew;
            fileStreamNew = new FileStream(s0, FileMode.Open);
            BinaryReader binaryReaderNew = new BinaryReader(fileStreamNew);

            // The first Int16 of the DIARY file.
            iloadcases = binaryReaderNew.ReadInt16();
            
            fileStreamNew.Close();
        }

    }
}

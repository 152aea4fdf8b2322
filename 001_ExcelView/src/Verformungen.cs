/*
 * Fills one displacement sheet for a set. The load case count comes from the caller and fixes the
 * layout: two columns per case from column 3, then two min and two max columns. Point coordinates
 * come from the SP file, and each case's S1 file supplies two values per point, scaled by 1000 to
 * match the [mm] headers. After the last case, the min file fills f1 and f2 and the max file fills
 * f3 and f4, so both are in memory before either is written. svar1 and svar2 carry the row-2 cells
 * computed for the current column pair.
 */
using System;
using Excel = Microsoft.Office.Interop.Excel;
using System.IO;
using Microsoft.Office.Interop;

namespace ExcelView
{
    partial class Verformungen
    {
        Excel.Range range;
        int iloadcases;
        string svar1;
        string svar2;
        string sLetters;
        int ii;
        float[] fx;
        float[] fy;
        float fvalue;
        string s1;
        string sPath;
        string sPos;
        Eintrag[] entry;
        long iEntries;

        /// <summary>
        /// Keeps references to the shared arrays passed in by the caller.
        /// </summary>
        public Verformungen(int zMax, string Path, string Pos, float[] ffx,float[] ffy,Eintrag[] entryY)
        {
            fx = ffx;
            fy = ffy;
            entry = entryY;
            sPath = Path;
            sPos = Pos;


        }
        public void OutputU(Excel.Application objApp, Excel._Workbook objBook,
              Excel.Workbooks objBooks, Excel.Sheets objSheets,
              Excel._Worksheet objSheet,int iloadcasesI,int iSatz)
        {

            // Must be set before TabellenTexte, which uses it to place the headers.
            iloadcases = iloadcasesI;

            sLetters = "0ABCDEFGHIJKLMNOPQRSTUVWXYZ";

            TabellenTexte(objSheet,iSatz);

            s1 = sPath + "SP" + System.Convert.ToString(iSatz) + "." + sPos;
            if (!File.Exists(s1)) return;
            SpannungspunkteEinlesen();

                        // Two columns per load case plus five; with 2 load cases VL has 9 columns.
                        int iLength = 2 * iloadcases + 3 + 2;
            double[,] VL = new double[iEntries + 1, iLength];
            SpannungspunkteAusgeben(objSheet, VL);


            ii = 1; 
            while(ii <= iloadcases)
            {
                // For set 2, load case 1 and position "12" this is sPath + "S1201.12".
                s1 = sPath + "S1" + System.Convert.ToString(iSatz)+ "0" + System.Convert.ToString(ii) + "." + sPos;
                // A missing case file ends the sheet before the min and max columns are written.
                if (!File.Exists(s1)) return;

                VerformungenEinlesen();
                
                SpalteBestimmen();
                VerformungenEintragen(objSheet, VL);

                if(ii == iloadcases)
                {
                    
                    //auch Max u. Min-Werte ausgeben

                    //fmin
                    s1 = sPath + "S1_S" + System.Convert.ToString(iSatz) + "_0_1_." + sPos;
                    if (!File.Exists(s1)) return;

                    // Min values go to f1 and f2 and max values to f3 and f4, so reading both
                    // before writing either keeps both sets intact; this read comes after the last
                    // case's write because it reuses f1 and f2.
                    VerformungenMinEinlesen();

                    //fmax
                    s1 = sPath + "S1_S" + System.Convert.ToString(iSatz) + "_0_2_." + sPos;
                    if (!File.Exists(s1)) return;
                    VerformungenMaxEinlesen();

                    //Max, Min-Spalten ermitteln f. Max- u. Min-Werte
                    //Min

                    SpalteFuerMinBestimmen();
                    
                    MinVerformungenEintragen(objSheet, VL);
                    

                    //Max
                    

                    SpalteFuerMaxBestimmen();

                    MaxVerformungenEintragen(objSheet, VL);
                }
                
                objApp.Visible = true;
                objApp.UserControl = true;
                ++ii;

            }
        }
        

        /// <summary>
        /// Reads the first Int16 of file s0 into iloadcases.
        /// </summary>
        private void ZahlLFLesen(string s0)
        {
            FileStream fileStreamNew;
            fileStreamNew = new FileStream(s0, FileMode.Open);
            BinaryReader binaryReaderNew = new BinaryReader(fileStreamNew);

            iloadcases = binaryReaderNew.ReadInt16();

            fileStreamNew.Close();
        }

        /// <summary>
        /// With n load cases the max pair sits at columns 2n + 5 and 2n + 6; for n = 2 that is "I2"
        /// and "J2", the cells under the max headers from TabellenTexte.
        /// </summary>
        private void SpalteFuerMaxBestimmen()
        {
           
            //max v
            if(iloadcases * 2 + 5 < sLetters.Length)
            {
                svar1 = sLetters[iloadcases * 2 + 5] + "2";
            }
            else
            {
                int i = (iloadcases * 2 + 5 - 1) % 26 + 1;
                if (i == 0) i = 1;
                svar1 = Convert.ToString(sLetters[(iloadcases * 2 + 5 - 1) / 26]) +
                    Convert.ToString(sLetters[i]) + "2";
            }


            //max u
            if(iloadcases * 2 + 6 < sLetters.Length)
            {
                svar2 =  sLetters[iloadcases * 2 + 6] + "2";
            }
            else
            {
                int i = (iloadcases * 2 + 6 - 1) % 26 + 1;
                if (i == 0) i = 1;
                svar2=  Convert.ToString(sLetters[(iloadcases * 2 + 6 - 1) / 26]) +
                    Convert.ToString(sLetters[i]) + "2";
            }
            
        }

        /// <summary>
        /// The min pair sits at columns 2n + 3 and 2n + 4; for n = 12 these are 27 and 28, which go
        /// through the two-letter branch to "AA2" and "AB2".
        /// </summary>
        private void SpalteFuerMinBestimmen()
        {
           
            //min v
            if(iloadcases * 2 + 3 < sLetters.Length)
            {
                svar1 =  sLetters[iloadcases * 2 + 3] + "2";
            }
            else
            {
                int i = (iloadcases * 2 + 3 - 1) % 26 + 1;
                if (i == 0) i = 1;
                svar1 = Convert.ToString(sLetters[(iloadcases * 2 + 3 - 1) / 26]) +
                    Convert.ToString(sLetters[i]) + "2";
            }

            //min u
            if(iloadcases * 2 + 4 < sLetters.Length)
            {
                svar2 = sLetters[iloadcases * 2 + 4] + "2";
            }
            else
            {
                int i = (iloadcases * 2 + 4 - 1) % 26 + 1;
                if (i == 0) i = 1;
                svar2 = Convert.ToString(sLetters[(iloadcases * 2 + 4 - 1) / 26]) +
                    Convert.ToString(sLetters[i]) + "2";
            }

            
        }

        

        /// <summary>
        /// For load case ii the pair is columns 2ii + 1 and 2ii + 2, the cells TabellenTexte labels
        /// for that case; ii = 1 gives "C2" and "D2", and ii = 13 gives "AA2" and "AB2".
        /// </summary>
        private void SpalteBestimmen()
        {
            //Spalte von der LF bestimmen
            int iShift = 2;
            
            //v
            if (2 * (ii - 1) + 1 + iShift < sLetters.Length)
            {
                svar1 = sLetters[2 * (ii - 1) + 1 + iShift] + "2";
            }
            else //2 mal
            {
                int i = (2 * (ii - 1) + 1 + iShift - 1) % 26 + 1;
                if (i == 0) i = 1;
                svar1 = Convert.ToString(sLetters[(2 * (ii - 1) + 1 + iShift - 1) / 26]) +
                    Convert.ToString(sLetters[i]) + "2";
            }

            //u
            if (2 * ii + iShift < sLetters.Length)
            {
                svar2 = sLetters[2 * ii + iShift] + "2"; //a special shift
            }
            else //2 mal
            {
                int i = (2 * ii + iShift - 1) % 26 + 1;
                if (i == 0) i = 1;
                svar2 = Convert.ToString(sLetters[(2 * ii + iShift - 1) / 26]) +
                    Convert.ToString(sLetters[i]) + "2";
            }
             
          
        }

        /// <summary>
        /// Each point record is nine doubles: the first is skipped, the second and third are
        /// multiplied by 1000 into f1 and f2 (0.0123 becomes 12.3), and the other six are skipped.
        /// The loop count is the SP point count.
        /// </summary>
        private void VerformungenEinlesen()
        {
            FileStream fileStreamNew;
            fileStreamNew = new FileStream(s1, FileMode.Open);
            long Length = fileStreamNew.Length;
            
            BinaryReader binaryReaderNew = new BinaryReader(fileStreamNew);

            for (int i = 1; i <= iEntries; ++i)
            {
                binaryReaderNew.ReadDouble();

                entry[i].f1 = Convert.ToSingle(binaryReaderNew.ReadDouble() * 1000);
                entry[i].f2 = Convert.ToSingle(binaryReaderNew.ReadDouble() * 1000);


                binaryReaderNew.ReadDouble();
                binaryReaderNew.ReadDouble();
                binaryReaderNew.ReadDouble();
                binaryReaderNew.ReadDouble();
                binaryReaderNew.ReadDouble();
                binaryReaderNew.ReadDouble();
            }
            fileStreamNew.Close();


        }

        /// <summary>
        /// Same layout as VerformungenEinlesen, read from the min file into f1 and f2.
        /// </summary>
        private void VerformungenMinEinlesen()
        {
            FileStream fileStreamNew;
            fileStreamNew = new FileStream(s1, FileMode.Open);
            
            BinaryReader binaryReaderNew = new BinaryReader(fileStreamNew);

            for (int i = 1; i <= iEntries; ++i)
            {
                binaryReaderNew.ReadDouble();

                entry[i].f1 = Convert.ToSingle(binaryReaderNew.ReadDouble() * 1000);
                entry[i].f2 = Convert.ToSingle(binaryReaderNew.ReadDouble() * 1000);

                binaryReaderNew.ReadDouble();
                binaryReaderNew.ReadDouble();
                binaryReaderNew.ReadDouble();
                binaryReaderNew.ReadDouble();
                binaryReaderNew.ReadDouble();
                binaryReaderNew.ReadDouble();
            }
            fileStreamNew.Close();


        }

        /// <summary>
        /// Same layout, but stored in f3 and f4 so the min values in f1 and f2 survive.
        /// </summary>
        private void VerformungenMaxEinlesen()
        {
            FileStream fileStreamNew;
            fileStreamNew = new FileStream(s1, FileMode.Open);

            BinaryReader binaryReaderNew = new BinaryReader(fileStreamNew);

            for (int i = 1; i <= iEntries; ++i)
            {
                binaryReaderNew.ReadDouble();

                entry[i].f3 = Convert.ToSingle(binaryReaderNew.ReadDouble() * 1000);
                entry[i].f4 = Convert.ToSingle(binaryReaderNew.ReadDouble() * 1000);

                binaryReaderNew.ReadDouble();
                binaryReaderNew.ReadDouble();
                binaryReaderNew.ReadDouble();
                binaryReaderNew.ReadDouble();
                binaryReaderNew.ReadDouble();
                binaryReaderNew.ReadDouble();
            }
            fileStreamNew.Close();


        }

        /// <summary>
        /// Labels columns 3 and 4 for case 1, 5 and 6 for case 2 and so on, then the min pair and
        /// the max pair after the last case; with 2 cases the min headers are at 7 and 8 and the
        /// max headers at 9 and 10.
        /// </summary>
        private void TabellenTexte(Excel._Worksheet objSheet,int iSet)
        {
            objSheet.Cells[1, 1] = "X [m]";
            objSheet.Cells[1, 2] = "Y [m]";

            
            int ii =3;
            
            for (int i = 1; i <= iloadcases; i++)
            {
                int iv = ii++;
                int iu = ii++;
                objSheet.Cells[1, iv] = "LC " + Convert.ToString(i) + " u";
                objSheet.Cells[1, iu] = "LC " + Convert.ToString(i) + " v";
            }

            
            objSheet.Cells[1, iloadcases * 2 + 3] = "min [mm]";
            objSheet.Cells[1, iloadcases * 2 + 4] = "min [mm]";
            objSheet.Cells[1, iloadcases * 2 + 5] = "max [mm]";
            objSheet.Cells[1, iloadcases * 2 + 6] = "max [mm]";
            
            objSheet.Name = "Displacements Set " + Convert.ToString(iSet);


        }

        private void SpannungspunkteEinlesen()
        {
            
                FileStream fileStreamNew;
                fileStreamNew = new FileStream(s1, FileMode.Open);
                long length = fileStreamNew.Length;
                // 48-byte records with the count rounded down; only the first two floats of each
                // record are read.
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


        

    }
}

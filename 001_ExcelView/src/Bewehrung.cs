/*
 * Fills one reinforcement sheet for a set. It writes the headers, reads point coordinates from the
 * set's SP file into the shared fx and fy arrays, then reads two floats per point from the SP_ASN
 * file into entry and calls BewehrungEintragen with svar set to "C2". The point count found in the
 * SP file, kept in iEntries, bounds every later read, so SpannungspunkteEinlesen has to run before
 * BewehrungEinlesen. A missing SP or SP_ASN file ends the sheet early, leaving what was already
 * written.
 */
using System;
using Excel = Microsoft.Office.Interop.Excel;
using System.IO;
using Microsoft.Office.Interop;

namespace ExcelView
{
    partial class Bewehrung
    {
        Excel.Range range;
        int iloadcases;
        string svar;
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
        /// Keeps references to the arrays shared by all sheet writers, so values read here replace
        /// whatever the previous writer left in them.
        /// </summary>
        public Bewehrung(int zMax, string Path, string Pos, float[] ffx,float[] ffy,Eintrag[] entryY)
        {
            fx = ffx;
            fy = ffy;
            entry = entryY;
            sPath = Path;
            sPos = Pos;


        }
        public void OutputAs(Excel.Application objApp, Excel._Workbook objBook,
              Excel.Workbooks objBooks, Excel.Sheets objSheets,
              Excel._Worksheet objSheet,int iSatz)
        {

            sLetters = "0ABCDEFGHIJKLMNOPQRSTUVWXYZ";

            TabellenTexte(objSheet, iSatz);

            // For set 2 and position "12" this is sPath + "SP2.12".
            s1 = sPath + "SP" + System.Convert.ToString(iSatz) + "." + sPos;
            if (!File.Exists(s1)) return;

            SpannungspunkteEinlesen();

            // One row more than there are points, matching the 1-based indexes the readers fill.
            double[,] VL = new double[iEntries + 1, 3];
            SpannungspunkteAusgeben(objSheet, VL);

            s1 = sPath + "SP_ASN" + System.Convert.ToString(iSatz) + "." + sPos;
            if (!File.Exists(s1)) return;
            BewehrungEinlesen();

            // Column C holds the as_x header written by TabellenTexte, and row 2 is the first row
            // below the headers.
            svar = "C2";

            BewehrungEintragen(objSheet, VL);

            
            objApp.Visible = true;
            objApp.UserControl = true;

            
        }

        private void BewehrungEinlesen()
        {
            FileStream fileStreamNew;
            fileStreamNew = new FileStream(s1, FileMode.Open);
            BinaryReader binaryReaderNew = new BinaryReader(fileStreamNew);

            // Reads eight bytes per point with no seek, in the same 1-based order as the SP
            // points; a shorter file makes ReadSingle throw EndOfStreamException.
            for (int i = 1; i <= iEntries; ++i)
            {

                entry[i].f1 = binaryReaderNew.ReadSingle();
                entry[i].f2 = binaryReaderNew.ReadSingle();
            }
            fileStreamNew.Close();


        }


        private void TabellenTexte(Excel._Worksheet objSheet, int iSet)
        {
            objSheet.Cells[1, 1] = "X [m]";
            objSheet.Cells[1, 2] = "Y [m]";

            objSheet.Cells[1, 3] = "as_x";
            objSheet.Cells[1, 4] = "as_y";

            objSheet.Name = "Reinforcement Set " + Convert.ToString(iSet);


        }

        private void SpannungspunkteEinlesen()
        {
            
                FileStream fileStreamNew;
                fileStreamNew = new FileStream(s1, FileMode.Open);
                long length = fileStreamNew.Length;
                // Each point record is 48 bytes and the count is rounded down, so 4800 bytes give
                // 100 points and a trailing partial record is ignored.
                iEntries = length / (12 + 16 + 16 + 4);
                BinaryReader binaryReaderNew = new BinaryReader(fileStreamNew);

                for (int i = 1; i <= iEntries; ++i)
                {
                    // Seeking to each record start reads only its first two floats and skips the
                    // other 40 bytes.
                    binaryReaderNew.BaseStream.Seek((i - 1) * (12 + 16 + 16 + 4), SeekOrigin.Begin);
                    fx[i] = binaryReaderNew.ReadSingle();
                    fy[i] = binaryReaderNew.ReadSingle();

                }
                fileStreamNew.Close();
           
        }


        

    }
}

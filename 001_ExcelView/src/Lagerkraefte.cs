/*
 * Reads support reaction data for the "Support reactions" sheet from binary files and lays out
 * that sheet's header row. Every reader opens the path in the field s1, which has to point to the
 * right file before each call. The counts come from a file of three Int16 values, and the min, max
 * and edge readers take those counts as loop bounds. The min and max readers take force values as
 * doubles, negate them and store them as floats, minima in f1 and maxima in f2, filling entry from
 * index 1. Column letters come from sLetters and the field ii.
 */
using System;
using Excel = Microsoft.Office.Interop.Excel;
using System.IO;
using Microsoft.Office.Interop;

namespace ExcelView
{
    class Lagerkraefte
    {
        Excel.Range range;
        int iloadcases;
        string svar;
        string sLetters;
        int ii;
        float[] fx;
        float[] fy;
        float[] fmin;
        float[] fmax;
        float fvalue;
        string s1;
        string sPath;
        string sPos;
        Eintrag[] entry;

        /// <summary>
        /// Stores references to the shared arrays; nothing is read until one of the readers runs.
        /// </summary>
        public Lagerkraefte(int zMax, string Path, string Pos, float[] ffx,float[] ffy,Eintrag[] entryY)
        {
            fx = ffx;
            fy = ffy;
            entry = entryY;
            sPath = Path;
            sPos = Pos;


        }


        /// <summary>
        /// Reads iEntriesMacros doubles and then iEntriesWalls more from the same stream, 8 bytes
        /// each with no header; each value is negated and narrowed to float in f2.
        /// </summary>
        private void WaendeMaxKraefteEinlesen(int iEntriesMacros, int iEntriesWalls)
        {
            FileStream fileStreamNew;
            fileStreamNew = new FileStream(s1, FileMode.Open);
            BinaryReader binaryReaderNew = new BinaryReader(fileStreamNew);

            for (int i = 1; i <= iEntriesMacros; ++i)
            {
                double dvar1 = binaryReaderNew.ReadDouble();

                entry[i].f2 = Convert.ToSingle(-dvar1);
            }

            for (int i = 1; i <= iEntriesWalls; ++i)
            {
                double dvar1 = binaryReaderNew.ReadDouble();

                entry[i].f2 = Convert.ToSingle(-dvar1);
            }

            fileStreamNew.Close();
        }

        /// <summary>
        /// Same layout as WaendeMaxKraefteEinlesen, but the negated values go to f1.
        /// </summary>
        private void WaendeMinKraefteEinlesen(int iEntriesMacros, int iEntriesWalls)
        {
            FileStream fileStreamNew;
            fileStreamNew = new FileStream(s1, FileMode.Open);
            BinaryReader binaryReaderNew = new BinaryReader(fileStreamNew);

            for (int i = 1; i <= iEntriesMacros; ++i)
            {
                double dvar1 = binaryReaderNew.ReadDouble();

                entry[i].f1 = Convert.ToSingle(-dvar1);
            }

            for (int i = 1; i <= iEntriesWalls; ++i)
            {
                double dvar1 = binaryReaderNew.ReadDouble();

                entry[i].f1 = Convert.ToSingle(-dvar1);
            }

            fileStreamNew.Close();
        }

        /// <summary>
        /// Reads only the macro block, iEntriesMacros doubles negated into f2; a file shorter than
        /// 8 bytes times that count makes ReadDouble throw EndOfStreamException.
        /// </summary>
        private void LagerkraefteRandMaxEinlesen(int iEntriesMacros)
        {
            FileStream fileStreamNew;
            fileStreamNew = new FileStream(s1, FileMode.Open);
            BinaryReader binaryReaderNew = new BinaryReader(fileStreamNew);

            for (int i = 1; i <= iEntriesMacros; ++i)
            {
                double dvar1 = binaryReaderNew.ReadDouble();

                entry[i].f2 = Convert.ToSingle(-dvar1);
            }

            fileStreamNew.Close();
        }

        private void LagerkraefteRandMinEinlesen(int iEntriesMacros)
        {
            FileStream fileStreamNew;
            fileStreamNew = new FileStream(s1, FileMode.Open);
            BinaryReader binaryReaderNew = new BinaryReader(fileStreamNew);

            for (int i = 1; i <= iEntriesMacros; ++i)
            {
                double dvar1 = binaryReaderNew.ReadDouble();

                // Negating after the float conversion gives the same value as negating the double
                // first, as the other readers do.
                entry[i].f1 = -Convert.ToSingle(dvar1);
            }

            fileStreamNew.Close();
        }
  
        private void WandLagerkraefteEinlesen(ref int iRow,ref int iEntriesW,double[,] saRet)
        {
            
            FileStream fileStreamNew;
            fileStreamNew = new FileStream(s1, FileMode.Open);
            BinaryReader binaryReaderNew = new BinaryReader(fileStreamNew);
            
            
            //iEntriesW
            iEntriesW = binaryReaderNew.ReadInt16();
            
            // The file starts with an Int16 count; a count of 3 fills saRet[0, 0] to saRet[2, 0]
            // and leaves iRow at 3, so saRet needs at least that many rows.
            iRow = 0;
            for (int i = 1; i <= iEntriesW; ++i)
            {
                saRet[iRow, 0] = binaryReaderNew.ReadSingle();

                iRow++;

                
            }

            fileStreamNew.Close();
        }
        /// <summary>
        /// Turns the start column of load case ii into a row-2 reference: below 27 it is one
        /// letter, so column 3 gives "C2"; otherwise the first letter is always A and the second
        /// comes from the column minus 27, with 0 raised to 1, so column 27 gives "AA2".
        /// </summary>
        private void SpalteBestimmenRandkraefte(int[] iColumnStartLC)
        {
            //Spalte von der LF bestimmen
            if (iColumnStartLC[ii] < sLetters.Length) //1 mal
            {
                svar = Convert.ToString(sLetters[iColumnStartLC[ii]]) + "2";
            }
            else //2 mal
            {
                int i = iColumnStartLC[ii] - sLetters.Length;
                if (i == 0) i = 1;
                svar = Convert.ToString(sLetters[1]) +
                    Convert.ToString(sLetters[i]) + "2";
            }
    
        }
        /// <summary>
        /// Each record is 12 bytes: two Int16 values that are skipped, a float kept in f1 and a
        /// second float skipped.
        /// </summary>
        private void LagerkraefteRandEinlesen(int iEntriesMacros)
        {
            FileStream fileStreamNew;
            fileStreamNew = new FileStream(s1, FileMode.Open);
            BinaryReader binaryReaderNew = new BinaryReader(fileStreamNew);

            for (int i = 1; i <= iEntriesMacros; ++i)
            {
                Int16 i16var1 = binaryReaderNew.ReadInt16();
                Int16 i16var2 = binaryReaderNew.ReadInt16();
                entry[i].f1 = binaryReaderNew.ReadSingle();
                float fdummy = binaryReaderNew.ReadSingle();
            }

            fileStreamNew.Close();
        }

        /// <summary>
        /// Reads the same 12-byte records as LagerkraefteRandEinlesen but keeps the two Int16
        /// values as columns 0 and 1 of iRet, from row 0 on; the returned row count equals
        /// iEntriesMacros when that is positive and 0 otherwise.
        /// </summary>
        private int EdgeNumbersAndMacroNumbersEinlesen(int iEntriesMacros, int[,] iRet)
        {
            // Local counter that hides the field ii used for load case columns.
            int ii;

            FileStream fileStreamNew;
            fileStreamNew = new FileStream(s1, FileMode.Open);
            BinaryReader binaryReaderNew = new BinaryReader(fileStreamNew);

            ii = 0;
            for (int i = 1; i <= iEntriesMacros; ++i)
            {
                iRet[ii, 0] = binaryReaderNew.ReadInt16();
                iRet[ii, 1] = binaryReaderNew.ReadInt16();
                float fdummy = binaryReaderNew.ReadSingle();
                fdummy = binaryReaderNew.ReadSingle();
                ++ii;
            }

            fileStreamNew.Close();

            return ii;
        }

        private void ZahlMacrosWaendeStuetzenEinlesen(out int iEntriesMacros,out int iEntriesPiers,out int iEntriesWalls)
        {
            
            FileStream fileStreamNew;
            fileStreamNew = new FileStream(s1, FileMode.Open);
            BinaryReader binaryReaderNew = new BinaryReader(fileStreamNew);

            // The three Int16 values are stored as macros, walls, piers, which is not the order of
            // the out parameters.
            iEntriesMacros = binaryReaderNew.ReadInt16();
            iEntriesWalls = binaryReaderNew.ReadInt16();
            iEntriesPiers = binaryReaderNew.ReadInt16();

            fileStreamNew.Close();
        }


        private void TabellenKoepfe(Excel._Worksheet objSheet, int[] iColumnStartLC,out int iColumnStartMin,
            out int iColumnStartMax)
        {
            // Load case columns run consecutively from column 3: with 4 load cases they are 3 to
            // 6, iColumnStartMin is 7 and iColumnStartMax is 9. iColumnStartLC needs iloadcases +
            // 1 elements, so ZahlDerLFEinlesen must run first.
            iColumnStartLC[1] = 3;
            
            for (int i = 2; i <= iloadcases; ++i)
            {
                iColumnStartLC[i] = iColumnStartLC[i-1] + 1;
            }

            iColumnStartMin = iColumnStartLC[iloadcases] + 1;
            iColumnStartMax = iColumnStartLC[iloadcases] + 3;            
            // Only Edge, Side and the load case columns get headers here; the min and max columns
            // stay blank.
            objSheet.Cells[1, 1] = "Edge";
            objSheet.Cells[1, 2] = "Side";
            objSheet.Name = "Support reactions";

            for (int i = 1; i <= iloadcases; i++)
            {
                objSheet.Cells[1, iColumnStartLC[i]] = "LC " + Convert.ToString(i);
            }
            
        }


        /// <summary>
        /// The load case count is the first Int16 of file s0.
        /// </summary>
        private void ZahlDerLFEinlesen(string s0)
        {
            FileStream fileStreamNew;
            fileStreamNew = new FileStream(s0, FileMode.Open);
            BinaryReader binaryReaderNew = new BinaryReader(fileStreamNew);

            iloadcases = binaryReaderNew.ReadInt16();

            fileStreamNew.Close();
        }
        
        

    }
}

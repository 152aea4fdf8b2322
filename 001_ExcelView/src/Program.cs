/*
 * Turns one position's result files into an Excel workbook. It checks the two arguments, builds
 * the SDIR folder path, reads the load case and set counts from the DIARY file, allocates the
 * point arrays and starts Excel. Then, for each set, it runs six sheet writers in a fixed order,
 * each on a newly added worksheet. All six receive the same fx, fy and entry arrays.
 */
using Excel = Microsoft.Office.Interop.Excel;
using System.IO;
using Microsoft.Office.Interop;

namespace ExcelView
{
    class Program
    {
        /// <summary>
        /// ExcelView &lt;position&gt; &lt;data path&gt;: writes the results of every set of the
        /// position in the folder &lt;data path&gt;/SDIR&lt;position&gt;/ into one workbook, six sheets
        /// per set.
        /// </summary>
        internal static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                System.Console.WriteLine("Usage: ExcelView <position> <data path>");
                return 1;
            }
            // With position "12" and data path "data" this gives "data\SDIR12\" on Windows; the
            // trailing separator lets file names be appended directly, as in
            // "data\SDIR12\DIARY.12".
            string sPath = Path.Combine(args[1], "SDIR" + args[0]) + Path.DirectorySeparatorChar;
            string s0 = sPath + "DIARY." + args[0];
            if (!File.Exists(s0))
            {
                System.Console.WriteLine("File " + s0 + " not found!");
                return 1;
            }
            int iloadcases, iSets;
            // Both counts come back from ZahlDerLFundSaetzeLesen through out parameters.
            ZahlDerLFundSaetzeLesen(s0, out iloadcases, out iSets);

            // The readers fill indexes 1 to n and leave 0 unused, so 14001 slots allow at most
            // 14000 points per set.
            float[] fx = new float[14001];
            float[] fy = new float[14001];
            Eintrag[] entry = new Eintrag[14001];
            // The readers only set properties on existing entries, so every slot is created here.
            for (int i = 0; i < entry.Length; i++) entry[i] = new Eintrag();

            Excel.Application objApp = new Excel.Application();
            Excel.Workbooks objBooks = objApp.Workbooks;
            Excel._Workbook objBook = objBooks.Add(System.Type.Missing);
            Excel.Sheets objSheets = objBook.Worksheets;
            // Sets are numbered from 1; with iSets 0 no writer runs.
            for (int iSatz = 1; iSatz <= iSets; iSatz++)
            {
                // NeuesBlatt runs before OutputAs, so each writer gets its own new sheet.
                new Bewehrung(fx.Length, sPath, args[0], fx, fy, entry).OutputAs(objApp, objBook, objBooks, objSheets, NeuesBlatt(objSheets), iSatz);
                new Durchbiegungen(fx.Length, sPath, args[0], fx, fy, entry).OutputW(objApp, objBook, objBooks, objSheets, NeuesBlatt(objSheets), iloadcases, iSatz);
                new Momente(fx.Length, sPath, args[0], fx, fy, entry).OutputM(objApp, objBook, objBooks, objSheets, NeuesBlatt(objSheets), iSatz);
                new Querkraefte(fx.Length, sPath, args[0], fx, fy, entry).OutputQ(objApp, objBook, objBooks, objSheets, NeuesBlatt(objSheets), iSatz);
                new Spannungen(fx.Length, sPath, args[0], fx, fy, entry).OutputS(objApp, objBook, objBooks, objSheets, NeuesBlatt(objSheets), iSatz);
                new Verformungen(fx.Length, sPath, args[0], fx, fy, entry).OutputU(objApp, objBook, objBooks, objSheets, NeuesBlatt(objSheets), iloadcases, iSatz);
            }
            return 0;
        }

        private static Excel._Worksheet NeuesBlatt(Excel.Sheets objSheets)
        {
            return (Excel._Worksheet)objSheets.Add(System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing);
        }


        private static void ZahlDerLFundSaetzeLesen(string s0, out int iloadcases,out int iSets)
        {
            FileStream fileStreamNew;
            fileStreamNew = new FileStream(s0, FileMode.Open);
            BinaryReader binaryReaderNew = new BinaryReader(fileStreamNew);

            // BinaryReader reads these little-endian: load case count first, then set count.
            iloadcases = binaryReaderNew.ReadInt16();
            iSets = binaryReaderNew.ReadInt16();

            fileStreamNew.Close();
        }
    }
}

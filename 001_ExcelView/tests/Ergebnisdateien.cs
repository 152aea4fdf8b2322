using System;
using System.Globalization;
using System.IO;
using Xunit;

// The program writes its sheets into the current folder, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ExcelView.Tests
{
    /// <summary>
    /// Writes a position's binary result files in the record layouts the readers expect, runs
    /// ExcelView on them in a folder of its own and reads the sheets it leaves there.
    /// </summary>
    public abstract class Ergebnisdateien : IDisposable
    {
        protected const string Pos = "P1";
        protected const int Punkte = 3;
        protected readonly string sOrdner;
        protected readonly string sErgebnisse;
        private readonly string sVorher;

        protected Ergebnisdateien()
        {
            sOrdner = Path.Combine(Path.GetTempPath(), "ExcelView" + Guid.NewGuid().ToString("N"));
            sErgebnisse = Path.Combine(sOrdner, "SDIR" + Pos);
            Directory.CreateDirectory(sErgebnisse);
            sVorher = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(sOrdner);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(sVorher);
            Directory.Delete(sOrdner, true);
        }

        /// <summary>
        /// Component c of point i in file k of set s; k is the load case, iloadcases + 1 the min
        /// envelope and iloadcases + 2 the max envelope.
        /// </summary>
        protected static double Wert(int s, int k, int c, int i)
        {
            return s * 1000 + k * 100 + c * 10 + i;
        }

        protected void Schreiben(int iSets, int iloadcases)
        {
            Datei("DIARY", w => { w.Write((short)iloadcases); w.Write((short)iSets); });
            for (int s = 1; s <= iSets; s++)
            {
                Datei("SP" + s, w => Punkt(w, i => { w.Write((float)(i + 0.5)); w.Write((float)(10 * s + i)); w.Write(new byte[40]); }));
                Datei("SP_ASN" + s, w => Punkt(w, i => { w.Write((float)(100 * s + i)); w.Write((float)(200 * s + i)); }));
                for (int k = 1; k <= iloadcases + 2; k++)
                {
                    int kk = k;
                    string sName = k <= iloadcases ? s + "0" + k : "_S" + s + "_0_" + (k - iloadcases) + "_";
                    Datei("W" + sName, w => Punkt(w, i => Floats(w, 4, c => c == 2 ? Wert(s, kk, c, i) / 1000 : Wert(s, kk, c, i))));
                    Datei("M" + sName, w => Punkt(w, i => Floats(w, 7, c => Wert(s, kk, c, i))));
                    Datei("Q" + sName, w => Punkt(w, i => Floats(w, 4, c => Wert(s, kk, c, i))));
                    Datei("S1" + sName, w => Punkt(w, i =>
                    {
                        for (int c = 1; c <= 9; c++) w.Write(c == 2 || c == 3 ? Wert(s, kk, c, i) / 1000 : Wert(s, kk, c, i));
                    }));
                }
            }
        }

        protected int Starten()
        {
            return Program.Main(new[] { Pos, sOrdner });
        }

        /// <summary>
        /// The cell text of a written sheet, row and column 1-based as in Excel.
        /// </summary>
        protected string Zelle(string sBlatt, int iZeile, int iSpalte)
        {
            string[] felder = File.ReadAllLines(sBlatt + ".csv")[iZeile - 1].Split(',');
            return iSpalte <= felder.Length ? felder[iSpalte - 1] : "";
        }

        protected static string Zahl(double d)
        {
            return d.ToString("0.00", CultureInfo.InvariantCulture);
        }

        private void Datei(string sName, Action<BinaryWriter> schreiben)
        {
            using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(sErgebnisse, sName + "." + Pos))))
            {
                schreiben(w);
            }
        }

        private static void Punkt(BinaryWriter w, Action<int> schreiben)
        {
            for (int i = 1; i <= Punkte; i++) schreiben(i);
        }

        private static void Floats(BinaryWriter w, int iAnzahl, Func<int, double> wert)
        {
            for (int c = 1; c <= iAnzahl; c++) w.Write((float)wert(c));
        }
    }
}

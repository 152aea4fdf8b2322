/*
 * Tests run ExcelView from start to end on the binary files Ergebnisdateien writes, mostly two
 * sets with a chosen number of load cases. They read back the CSV files, named "<sheet> Set <s>",
 * that the run leaves behind. Pruefen checks headers and values by column number. Because every
 * expected value comes from Wert, a matching cell proves that component c of file k for point i
 * landed on row i + 1. The column numbers in the tests fix each sheet's layout for any number of
 * load cases.
 */
using System.IO;
using Xunit;

namespace ExcelView.Tests
{
    public class ProgramTests : Ergebnisdateien
    {
        /// <summary>
        /// For both sets, checks X and Y in columns A and B and, for every column given, its header
        /// and the component c of file k on every point's row.
        /// </summary>
        private void Pruefen(string sBlatt, params (int iSpalte, string sKopf, int k, int c)[] spalten)
        {
            // Every checked sheet exists once per set, and the tests write two sets.
            for (int s = 1; s <= 2; s++)
            {
                string sName = sBlatt + " Set " + s;
                Assert.Equal("X [m]", Zelle(sName, 1, 1));
                Assert.Equal("Y [m]", Zelle(sName, 1, 2));
                foreach (var spalte in spalten) Assert.Equal(spalte.sKopf, Zelle(sName, 1, spalte.iSpalte));
                for (int i = 1; i <= Punkte; i++)
                {
                    // X is written as i + 0.5 and shown with two decimals, so point 1 reads
                    // "1.50". Y is 10s + i, so set 2, point 3 reads "23.00".
                    Assert.Equal(Zahl(i + 0.5), Zelle(sName, i + 1, 1));
                    Assert.Equal(Zahl(10 * s + i), Zelle(sName, i + 1, 2));
                    // For example, set 2, file 3, component 2, point 1 gives Wert 2321, expected
                    // as "2321.00".
                    foreach (var spalte in spalten) Assert.Equal(Zahl(Wert(s, spalte.k, spalte.c, i)), Zelle(sName, i + 1, spalte.iSpalte));
                }
            }
        }

        /// <summary>
        /// Writes two sets with the given number of load cases and requires exit code 0 before any
        /// sheet is read.
        /// </summary>
        private void Starten(int iloadcases)
        {
            Schreiben(2, iloadcases);
            Assert.Equal(0, Starten());
        }

        [Fact]
        public void ReinforcementSheetHoldsBothValuesPerPoint()
        {
            Starten(2);
            // With no columns given, only the coordinate columns and their headers are checked.
            Pruefen("Reinforcement");
            for (int s = 1; s <= 2; s++)
            {
                // Comparing the whole first line also fixes that there are exactly four columns.
                Assert.Equal("X [m],Y [m],as_x,as_y", File.ReadAllLines("Reinforcement Set " + s + ".csv")[0]);
                for (int i = 1; i <= Punkte; i++)
                {
                    // as_x and as_y are the two floats of SP_ASN: 100s + i and 200s + i.
                    Assert.Equal(Zahl(100 * s + i), Zelle("Reinforcement Set " + s, i + 1, 3));
                    Assert.Equal(Zahl(200 * s + i), Zelle("Reinforcement Set " + s, i + 1, 4));
                }
            }
        }

        [Fact]
        public void DeflectionsSheetHoldsLoadCasesMinAndMaxInMillimetres()
        {
            Starten(2);
            // Load case k sits in column 2 + k, with min at n + 4 and max at n + 5 for n load
            // cases. The W files hold component 2 divided by 1000, so these cells match only when
            // the program scales back to millimetres.
            Pruefen("Deflections", (3, "LC 1", 1, 2), (4, "LC 2", 2, 2), (6, "min [mm]", 3, 2), (7, "max [mm]", 4, 2));
        }

        [Fact]
        public void MomentsSheetHoldsThreeComponentsPerBlock()
        {
            Starten(2);
            // Load case k takes columns 4k − 1 to 4k + 1, with min starting at 4n + 4 and max at
            // 4n + 8. Only the first column of each envelope has a header.
            Pruefen("Moments", (3, "LC 1 mxy", 1, 2), (4, "LC 1 mxx", 1, 3), (5, "LC 1 myy", 1, 4),
                (7, "LC 2 mxy", 2, 2), (8, "LC 2 mxx", 2, 3), (9, "LC 2 myy", 2, 4),
                (12, "min [kNm/m]", 3, 2), (13, "", 3, 3), (14, "", 3, 4),
                (16, "max [kNm/m]", 4, 2), (17, "", 4, 3), (18, "", 4, 4));
        }

        [Fact]
        public void ShearForcesSheetHoldsQxAndQy()
        {
            Starten(2);
            // Load case k takes columns 3k and 3k + 1, with min at 3n + 4 and max at 3n + 7.
            Pruefen("Shear forces", (3, "LC 1 qx", 1, 2), (4, "LC 1 qy", 1, 3), (6, "LC 2 qx", 2, 2), (7, "LC 2 qy", 2, 3),
                (10, "min [kN/m]", 3, 2), (11, "", 3, 3), (13, "max [kN/m]", 4, 2), (14, "", 4, 3));
        }

        [Fact]
        public void StressesSheetHoldsThreeStressesPerBlock()
        {
            Starten(2);
            Pruefen("Stresses", (3, "LC 1 sig xx", 1, 4), (4, "LC 1 sig yy", 1, 5), (5, "LC 1 sig xy", 1, 6),
                (7, "LC 2 sig xx", 2, 4), (8, "LC 2 sig yy", 2, 5), (9, "LC 2 sig xy", 2, 6),
                (12, "min [kN/m2]", 3, 4), (13, "", 3, 5), (14, "", 3, 6),
                (16, "max [kN/m2]", 4, 4), (17, "", 4, 5), (18, "", 4, 6));
        }

        [Fact]
        public void DisplacementsSheetHoldsTwoComponentsPerLoadCaseInMillimetres()
        {
            Starten(2);
            // Load case k takes columns 2k + 1 and 2k + 2. Both min columns and both max columns
            // carry the same header.
            Pruefen("Displacements", (3, "LC 1 u", 1, 2), (4, "LC 1 v", 1, 3), (5, "LC 2 u", 2, 2), (6, "LC 2 v", 2, 3),
                (7, "min [mm]", 3, 2), (8, "min [mm]", 3, 3), (9, "max [mm]", 4, 2), (10, "max [mm]", 4, 3));
        }

        [Fact]
        public void ColumnsPastZGetTwoLetters()
        {
            Starten(7);
            // With 7 load cases, column 27 is AA and column 38 is AL, so addresses past Z need two
            // letters.
            Pruefen("Moments", (27, "LC 7 mxy", 7, 2), (29, "LC 7 myy", 7, 4),
                (32, "min [kNm/m]", 8, 2), (34, "", 8, 4), (36, "max [kNm/m]", 9, 2), (38, "", 9, 4));
        }

        [Fact]
        public void ManyLoadCasesKeepEveryColumnUnderItsHeader()
        {
            // With 25 load cases the Moments and Stresses sheets reach column 108.
            Starten(25);
            Pruefen("Deflections", (27, "LC 25", 25, 2), (29, "min [mm]", 26, 2), (30, "max [mm]", 27, 2));
            Pruefen("Moments", (99, "LC 25 mxy", 25, 2), (101, "LC 25 myy", 25, 4), (104, "min [kNm/m]", 26, 2), (108, "max [kNm/m]", 27, 2));
            Pruefen("Shear forces", (75, "LC 25 qx", 25, 2), (76, "LC 25 qy", 25, 3), (79, "min [kN/m]", 26, 2), (82, "max [kN/m]", 27, 2));
            Pruefen("Stresses", (99, "LC 25 sig xx", 25, 4), (101, "LC 25 sig xy", 25, 6), (104, "min [kN/m2]", 26, 4), (108, "max [kN/m2]", 27, 4));
            Pruefen("Displacements", (27, "LC 13 u", 13, 2), (52, "LC 25 v", 25, 3), (53, "min [mm]", 26, 2), (56, "max [mm]", 27, 3));
        }

        [Fact]
        public void MissingFilesEndTheSheetWhereItStands()
        {
            Schreiben(2, 2);
            // Deleting SP1 leaves every sheet of set 1 without points, so only its header line
            // remains.
            File.Delete(Path.Combine(sErgebnisse, "SP1." + Pos));
            // W202 is set 2, load case 2. Set 2's deflections keep load case 1 in column 3, while
            // column 4 and the min column 6 stay empty.
            File.Delete(Path.Combine(sErgebnisse, "W202." + Pos));
            Assert.Equal(0, Starten());

            foreach (string sBlatt in new[] { "Reinforcement", "Deflections", "Moments", "Shear forces", "Stresses", "Displacements" })
            {
                Assert.Single(File.ReadAllLines(sBlatt + " Set 1.csv"));
            }
            Assert.Equal(Zahl(Wert(2, 1, 2, 1)), Zelle("Deflections Set 2", 2, 3));
            Assert.Equal("", Zelle("Deflections Set 2", 2, 4));
            Assert.Equal("", Zelle("Deflections Set 2", 2, 6));
        }

        [Fact]
        public void StartWithoutArgumentsOrDiaryFails()
        {
            // A single argument ends with exit code 1. A run without any DIARY file also returns
            // 1, and no CSV file is written.
            Assert.Equal(1, Program.Main(new[] { Pos }));
            Assert.Equal(1, Starten());
            Assert.Empty(Directory.GetFiles(sOrdner, "*.csv"));
        }
    }
}

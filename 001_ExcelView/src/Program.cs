using Excel = Microsoft.Office.Interop.Excel;
using System.IO;
using Microsoft.Office.Interop;

namespace ExcelView
{
    class Program
    {

 


        /// <summary>
        /// The header holds the load case count and then the set count, each as an Int16 read in
        /// that order.
        /// </summary>
        private static void ZahlDerLFundSaetzeLesen(string s0, out int iloadcases,out int iSets)
        {
            FileStream fileStreamNew;
            fileStreamNew = new FileStream(s0, FileMode.Open);
            BinaryReader binaryReaderNew = new BinaryReader(fileStreamNew);

            iloadcases = binaryReaderNew.ReadInt16();
            iSets = binaryReaderNew.ReadInt16();

            fileStreamNew.Close();
        }
    }
}

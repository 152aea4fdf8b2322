using System.IO;
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;

namespace _3DNet
{
    public partial class Window1
    {
        /// <summary>
        /// Positions are kept 1-based in indexes 1..10, and index 0 is unused. iPositions always
        /// holds the last filled index.
        /// </summary>
        public String[] sPos = new String[11];
        private String myRoot;
        private String firstPos;
        private String myDirName;
        private const char CrLF = '\n';
        public int iButton;
        public int iPositions;
        public int iEntries;

        public Window1()
        {
            InitializeComponent();
            KeyDown += FH_KeyDown2;
            TextBox1.KeyDown += TextOnKeyDown;
        }

        public void GetDatenpfad(String sPfad)
        {
            myRoot = sPfad;
        }

        public void GetCurrentPosition(String sPos)
        {
            firstPos = sPos;
        }

        private void GetAlteListe(String sDirPos)
        {
            iEntries = 0;
            // myRoot is joined without a separator, so it must end with a backslash.
            var sFileName = myRoot + @sDirPos + @"\STAPELPOS";
            if (File.Exists(sFileName))
            {
                var content = File.ReadAllLines(sFileName);
                // The first line holds the entry count, followed by one position per line.
                // Deleting entries saves a shorter list.
                iEntries = int.Parse(content[0]);
                for (var i = 1; i <= iEntries; i++)
                    sPos[i] = content[i];
           }
        }

        public String GetPos()
        {
            return myDirName;
        }

        public void ShowDir()
        {
            TextBox1.Text = myRoot;
            var oDir = new DirectoryInfo(@myRoot);
            var oDirs = oDir.GetDirectories();
            ListBox1.Items.Clear();
            for (var j = 0; j < oDirs.Length; j++)
            {
                ListBox1.Items.Add(oDirs[j].Name);
            }
            ListBox1.SelectedItem = 0;
            var sPos1 = "SDIR" + firstPos;
            ListBox2.Items.Clear();
            GetAlteListe(sPos1);
            // With no saved list, the list starts with the current position alone.
            if (iEntries == 0)
            {
                ListBox2.Items.Add(sPos1);
                iPositions = 1;
                sPos[iPositions] = sPos1;
            }
            else
            {
                for (var i = 1; i <= iEntries; i++)
                    ListBox2.Items.Add(sPos[i]);
                iPositions = iEntries;
            }
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            myDirName = ListBox1.SelectedItem == null ? null : ListBox1.SelectedItem.ToString();
        }

        private void ButtonSoloClicked(object sender, EventArgs e)
        {
            // The caller reads iButton: 1 means Solo and 2 means OK.
            iButton = 1;
            Close();
        }

        private void ButtonAddClicked(object sender, EventArgs e)
        {
            if (myDirName != null)
            {
                ListBox2.Items.Add(myDirName);
                iPositions++;
                sPos[iPositions] = myDirName;
            }
        }

        private void ButtonHelpClicked(object sender, System.Windows.RoutedEventArgs e)
        {
            var cd = AppDomain.CurrentDomain.BaseDirectory;
            cd += "HTMLTEXT.EXE";
            if (!new FileInfo(cd).Exists)
            {
                System.Windows.MessageBox.Show("Program " + cd + " not found!");
                return;
            }
            var process = new System.Diagnostics.Process
            {
                StartInfo =
                {
                    FileName = cd,
                    Arguments = @"3DPOSINT.HTM"
                }
            };
            process.Start();
        }

        private void ButtonOKClicked(object sender, System.Windows.RoutedEventArgs e)
        {
            iButton = 2;
            // The file goes into the first position's folder, the same place GetAlteListe reads
            // from for "SDIR" + firstPos.
            var sFile = new StreamWriter(myRoot + sPos[1] + @"\STAPELPOS");
            sFile.WriteLine(iPositions.ToString());
            for (var i = 1; i <= iPositions; i++)
                sFile.WriteLine(sPos[i]);
            sFile.Close();
            Close();
        }

        private void FH_KeyDown2(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var sPos1 = new String[11];
            if ((e.Key == Key.Delete) && (ListBox2.SelectedItems.Count > 0))
            {
                var iPos = ListBox2.SelectedIndex;
                iPos++;
                // CopyTo puts the selected item at sPos1[iPos], so the only non-null slot marks
                // the index to drop. The loop below keeps every index whose slot is null.
                ListBox2.SelectedItems.CopyTo(sPos1, iPos);
                // Index 1 is the current position and names the folder the list is saved into, so
                // it is never deleted.
                if (iPos != 1)
                {
                    ListBox2.Items.Clear();
                    var nPos = 0;
                    for (var i = 1; i <= iPositions; i++)
                        if (sPos1[i] == null)
                        {
                            ListBox2.Items.Add(sPos[i]);
                            nPos++;
                            // This compacts in place. nPos never exceeds i, so no entry is
                            // overwritten before it is read.
                            sPos[nPos] = sPos[i];
                        }
                    iEntries = iPositions = nPos;
                }
            }
        }

        private void TextOnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter takes the typed path as the new root and reloads both lists.
                myRoot = TextBox1.Text;
                ListBox2.Items.Clear();
                ShowDir();
            }
        }
    }
}

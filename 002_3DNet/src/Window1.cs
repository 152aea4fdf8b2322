/*
 * Lets the user pick result folders under a data root and build a stack of them, saved as a count
 * followed by one folder name per line. The caller sets the root with GetDatenpfad and the current
 * position with GetCurrentPosition before calling ShowDir. ShowDir lists the root's subfolders and
 * loads any stored list for that position into the second list box. Add appends the highlighted
 * folder, Delete removes stacked entries and OK writes the list back. The caller then reads
 * iButton (1 for Solo, 2 for OK) and GetPos.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Diagnostics;
using System.Windows.Controls;

namespace _3DNet
{
    /// <summary>
    /// Dialog for selecting an arbitrary number of results to stack
    /// </summary>
    public partial class Window1 : Window
    {
        /// <summary>
        /// Set to 1 by Solo and 2 by OK so the caller can tell how the dialog closed; it stays 0 if
        /// neither button was used.
        /// </summary>
        public int iButton;
        /// <summary>
        /// Number of stacked entries in sPos; OK writes this value as the count.
        /// </summary>
        public int iPositions;
        /// <summary>
        /// Entry count read from the stored list; the Delete handler sets it to the new stack size.
        /// </summary>
        public int iEntries;
        /// <summary>
        /// Stacked folder names in slots 1 to 10, with slot 0 unused; slot 1 names the folder whose
        /// list file OK writes.
        /// </summary>
        public string[] sPos = new string[11];
        private string myRoot;
        private string firstPos;
        private string myDirName;

        private const char CrLF = '\n';

        /// <summary>
        /// Initialize the instance with default values.
        /// </summary>
        public Window1()
        {
            InitializeComponent();

            this.KeyDown += new System.Windows.Input.KeyEventHandler(FH_KeyDown2);
        }

        /// <summary>
        /// Set the data path
        /// </summary>
        /// <param name="sPfad">directory path</param>
        public void GetDatenpfad(string sPfad)
		{
			myRoot = sPfad;
		}

        /// <summary>
        /// Set the current position
        /// </summary>
        /// <param name="sPos"></param>
        public void GetCurrentPosition(string sPos)
        {
            firstPos = sPos;
        }

        /// <summary>
        /// Check for previously stored results to be stacked.
        /// </summary>
        /// <param name="sDirPos"></param>
        private void GetAlteListe(string sDirPos)
        {
            iEntries = 0;
            // The root is joined to the folder name with nothing in between, so it must end with a
            // backslash; a root ending in one plus SDIR5 gives that root followed by
            // SDIR5\STAPELPOS.
            string strPath = myRoot + sDirPos + "\\STAPELPOS";

	        if (File.Exists(strPath))
	        {
                string[] TextLine = System.IO.File.ReadAllLines(strPath);
                iEntries = int.Parse(TextLine[0]);
		        for (int i = 1; i <= iEntries; i++)
		        {
			        sPos[i] = TextLine[i];
		        }
	        }
        }

        /// <summary>
        /// Get the selected directory
        /// </summary>
        /// <returns></returns>
        public string GetPos()
		{
			return myDirName;
		}

        /// <summary>
        /// Show the directory and previously selected results in listboxes
        /// </summary>
        public void ShowDir()
        {
            TextBox1.Text = myRoot;
            DirectoryInfo myDir = new DirectoryInfo(myRoot);
            DirectoryInfo[] mySubDir = myDir.GetDirectories();

            int i = 0;

            ListBox1.Items.Clear();

            for (i = 0; i < mySubDir.Length; i++)
            {
                ListBox1.Items.Add(mySubDir[i].Name);
            }

            ListBox1.SelectedIndex = 0;

            // The position's own folder name, with the SDIR prefix, seeds the stack when no stored
            // list exists.
            string sDirPos = "SDIR" + firstPos;

            ListBox2.Items.Clear();

            GetAlteListe(sDirPos);

            // Without a stored list, the stack starts with only the current position in slot 1.
            if (iEntries == 0)
            {
                ListBox2.Items.Add(sDirPos);
                iPositions = 1;
                sPos[iPositions] = sDirPos;
            }
            else
            {
                for (i = 1; i <= iEntries; i++)
                {
                    ListBox2.Items.Add(sPos[i]);
                }

                iPositions = iEntries;
            }
        }

        /// <summary>
        /// On selecting a result
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ListBox1.SelectedItem != null)
            {
                // Remembers the highlighted folder for Add and for GetPos.
                myDirName = ListBox1.SelectedItem.ToString();
            }
        }

        /// <summary>
        /// Show single result
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonSoloClicked(object sender, EventArgs e)
        {
            iButton = 1;
            Close();
        }

        /// <summary>
        /// Add current result to the stack
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonAddClicked(object sender, EventArgs e)
        {
            // Nothing is added until a folder has been highlighted in the first list, nor once
            // the ten slots of sPos are full.
            if (myDirName != null && iPositions < sPos.Length - 1)
            {
                ListBox2.Items.Add(myDirName);
                ++iPositions;
                sPos[iPositions] = myDirName;
            }
        }

        /// <summary>
        /// Open help program
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonHelpClicked(object sender, RoutedEventArgs e)
        {
            string sPos;

            //PROGRAMMFUNKTION===================================
            sPos = AppDomain.CurrentDomain.BaseDirectory;
            // The help program is looked for next to the executable; if it is absent, this is
            // reported and nothing is launched.
            sPos = sPos + "HTMLTEXT.EXE";
            System.IO.FileInfo fexist = new System.IO.FileInfo(sPos);

            if (fexist.Exists == false)
            {
                MessageBox.Show("Program " + sPos + " not found!");
                return;
            }
            ProcessStartInfo myStartInfo;
            Process myBackProcess = new Process();
            myStartInfo = new ProcessStartInfo();
            myStartInfo.FileName = sPos;
            myStartInfo.Arguments = "3DPOSINT.HTM";
            myBackProcess.StartInfo = myStartInfo;
            myBackProcess.Start();
        }

        /// <summary>
        /// Close the dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonOKClicked(object sender, RoutedEventArgs e)
        {
            iButton = 2;

            // The list goes into the folder named by the first stack entry, with the count on the
            // first line and one name per line, the same layout GetAlteListe reads.
            StreamWriter mySWriter = new StreamWriter(myRoot + sPos[1] + "\\STAPELPOS");
            mySWriter.WriteLine(iPositions.ToString());

            for (int i = 1; i <= iPositions; i++)
            {
                mySWriter.WriteLine(sPos[i]);
            }

            mySWriter.Close();

            Close();
        }

        /// <summary>
        /// Delete a previously selected result from the stack
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FH_KeyDown2(object sender, System.Windows.Input.KeyEventArgs e)
        {
            string[] myStrings = new string[11];

            int i;
            int k = 0;

            if (e.Key == System.Windows.Input.Key.Delete)
            {
                if (ListBox2.SelectedItems.Count > 0)
                {
                    // The selected index is shifted to the 1-based numbering of sPos. The selected
                    // items are copied into myStrings starting there, so the slot of an entry
                    // chosen for removal becomes non-null.
                    var index = ListBox2.SelectedIndex;

                    ++index;

                    ListBox2.SelectedItems.CopyTo(myStrings, index);

                    // When the first entry is selected, index is 1 and nothing is removed, so the
                    // current position stays in the stack.
                    if (index != 1)
                    {
                        ListBox2.Items.Clear();

                        for (i = 1; i <= iPositions; i++)
                        {
                            // Only entries whose slot in myStrings stayed null are put back, and k
                            // counts them as the new stack size. sPos is compacted in place; k
                            // never exceeds i, so no entry is overwritten before it is read.
                            if (myStrings[i] == null)
                            {
                                ListBox2.Items.Add(sPos[i]);
                                ++k;
                                sPos[k] = sPos[i];
                            }
                        }

                        iEntries = iPositions = k;
                    }
                }
            }
        }
        /// <summary>
        /// Input field for entering a new data path
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextOnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // Enter takes the typed text as the new root and lists everything again from it; a
                // folder that does not exist is reported and the old root stays.
                if (!Directory.Exists(TextBox1.Text))
                {
                    MessageBox.Show("Directory " + TextBox1.Text + " not found!");
                    return;
                }
                myRoot = TextBox1.Text;
                ListBox2.Items.Clear();
                ShowDir();
            }
        }
    }
}

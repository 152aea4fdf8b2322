/*
 * Reads the mesh and one result component of a plate analysis from the binary and text files in
 * each stacked SDIR folder and hands them back through ref parameters. NetzEinlesen first checks
 * that the first position's files exist. For a result, it then reads the node numbering grid and
 * the scaled value per node. Triangles are built either from that grid or, for floors, from the
 * triangulation files of every stacked position. It then reads the plate extents, derives a centre
 * point and loads every position's boundary nodes. A missing required file shows a message and
 * returns early, leaving outputs partly set.
 */
using System;
using System.Windows;
using System.IO;
using System.Globalization;

namespace _3DNet
{
	/// <summary>
	/// Discretization Class
	/// </summary>
	public class Netz
	{
        /// <summary>
        /// Init
        /// </summary>
		public Netz()
		{
		}

        /// <summary>
        /// Sized from the grid dimensions during a result read; the grid itself is filled through
        /// the Ninfo argument.
        /// </summary>
        public short[,] NetzInfoArray;
        public Nodes[] Node, NodeU;
        public Triangle[] Tri;
        /// <summary>
        /// Per-position counts, indexed 1 to 10 like the stacked folder list.
        /// </summary>
        public short[] iTrianglesPos = new short[11], iNodesUPos = new short[11];
        public short iTriangles, iNodesU;
        public int iLine;
        public float[] wval;
        public bool isAddedNodesU;

        /// <summary>
        /// Generate nodes and connectivity matrix
        /// </summary>
        /// <param name="isatz"></param>
        /// <param name="lines"></param>
        /// <param name="pointsx"></param>
        /// <param name="Ninfo"></param>
        /// <param name="Tri"></param>
        /// <param name="iTriangles"></param>
        /// <param name="iTrianglesPos"></param>
        /// <param name="wval"></param>
        /// <param name="Node"></param>
        /// <param name="NodeU"></param>
        /// <param name="iNodesU"></param>
        /// <param name="fLaenge"></param>
        /// <param name="fBreite"></param>
        /// <param name="fCenterx"></param>
        /// <param name="fCentery"></param>
        /// <param name="sDatenpfad"></param>
        /// <param name="sPos"></param>
        /// <param name="sValue"></param>
        /// <param name="sSatz"></param>
        /// <param name="sLF"></param>
        /// <param name="sScale"></param>
        /// <param name="sTitel"></param>
        /// <param name="isFloor"></param>
        /// <param name="isBodenplatte"></param>
        /// <param name="zPos"></param>
        /// <param name="fhPos"></param>
        /// <param name="fzUntenPos"></param>
        /// <param name="fzObenPos"></param>
        public void NetzEinlesen(ref short isatz, ref short lines, ref short pointsx, ref short[,] Ninfo, ref Triangle[] Tri, ref short iTriangles,
                                  ref short[] iTrianglesPos, ref float[] wval, ref Nodes[] Node, ref Nodes[] NodeU, ref short iNodesU,
                                  ref float fLaenge, ref float fBreite, ref float fCenterx, ref float fCentery, string sDatenpfad, string[] sPos,
                                  string sValue, string sSatz, string sLF, string sScale, ref string sTitel, bool isFloor, ref bool isBodenplatte,
                                  int zPos, ref float[] fhPos, ref float[] fzUntenPos, ref float[] fzObenPos)
		{
            // The ref parameters Tri, iTriangles, iTrianglesPos, wval, Node, NodeU and iNodesU
            // hide the fields of the same names, so everything below writes the caller's
            // variables. Of the fields, only NetzInfoArray and iNodesUPos are written. sPos and
            // the per-position arrays are 1-based and hold zPos entries.
            float fvalue, fdummy;
            // Fixed factor applied to every result value on top of the user scale.
            float fbak = 0.03f;
            float fScale = 1;
            string[] sZDir = new string[11];
            string[] strPath1 = new string[11], strPath2 = new string[11], strPath3 = new string[11], strPath4 = new string[11],
                     strPath = new string[11], strPath5 = new string[11], strPath6 = new string[11], strPath7 = new string[11];
            FileInfo fexist;

            //Pfade
            for (int i = 1; i <= zPos; i++)
            {
                // Builds paths for each stacked position. Only the first position's files are
                // checked for existence here; the loops over all positions open theirs directly.
                sZDir[i] = sDatenpfad + "SDIR" + sPos[i] + "\\PVI." + sSatz;
                strPath1[i] = sDatenpfad + "SDIR" + sPos[i] + "\\SP3D" + sSatz + "." + sPos[i];
                strPath2[i] = sDatenpfad + "SDIR" + sPos[i] + "\\EXTENSIO." + sPos[i];
                strPath3[i] = sDatenpfad + "SDIR" + sPos[i] + "\\TRIANG.POLY";
                strPath5[i] = sDatenpfad + "SDIR" + sPos[i] + "\\TRIANG.ELE";
                strPath[i] = sDatenpfad + "SDIR" + sPos[i] + "\\PGRAND." + sPos[i];
                strPath6[i] = sDatenpfad + "SDIR" + sPos[i] + "\\BODENTOG." + sPos[i];
                strPath7[i] = sDatenpfad + "SDIR" + sPos[i] + "\\WANDH." + sPos[i];
            }

            float fvalue2, fvalue3;

            // Gives titles such as "Position 5 LC 3", with the result name appended below.
            sTitel = "Position " + sPos[1] + " LC " + sLF;

            FileStream fs, fs1, fs2;
            BinaryReader br, br1, br2;

            Node = new Nodes[14001];
            NodeU = new Nodes[301];
            // The user scale is parsed with the current culture, so a malformed string throws
            // before any file is read.
            fScale = System.Convert.ToSingle(sScale);

            strPath4[1] = string.Empty;

            // X loads geometry only, so no result file, grid or title suffix is needed.
            if (sValue == "X")
			{
                fexist = new FileInfo(strPath3[1]);

                if (fexist.Exists == false)
                {
                    MessageBox.Show("File " + strPath3[1] + " not found! Discretize plate!");
                    return;
                }

                fexist = new FileInfo(strPath[1]);

                if (fexist.Exists == false)
                {
                    MessageBox.Show("File " + strPath[1] + " not found! Discretize plate!");
                    return;
                }

                // A floor-slab file present here sets the flag; its absence is not treated as an
                // error.
                fexist = new FileInfo(strPath6[1]);

                if (fexist.Exists == false)
                {
                    isBodenplatte = false;
                }
                else
                {
                    isBodenplatte = true;
                }

                fexist = new FileInfo(strPath7[1]);

                if (fexist.Exists == false)
                {
                    MessageBox.Show("File " + strPath7[1] + " not found! Discretize plate!");
                    return;
                }
            }
            else
            {
                if (sValue == "W")
                {
                    // The result file name joins the set, a zero and the load case; set 1, case 3
                    // and position 5 give W103.5.
                    strPath4[1] = sDatenpfad + "SDIR" + sPos[1] + "\\W" + sSatz + "0" + sLF + "." + sPos[1];
                    sTitel = sTitel + " Deflection";
                }
                else if (sValue == "MXX" || sValue == "MYY" || sValue == "MXY")
                {
                    strPath4[1] = sDatenpfad + "SDIR" + sPos[1] + "\\M" + sSatz + "0" + sLF + "." + sPos[1];

                    if (sValue == "MXX")
                    {
                        sTitel = sTitel + " Moments mxx";
                    }
                    else if (sValue == "MYY")
                    {
                        sTitel = sTitel + " Moments myy";
                    }
                    else if (sValue == "MXY")
                    {
                        sTitel = sTitel + " Moments mxy";
                    }
                }
                else if (sValue == "QX" || sValue == "QY" || sValue == "QN")
                {
                    strPath4[1] = sDatenpfad + "SDIR" + sPos[1] + "\\Q" + sSatz + "0" + sLF + "." + sPos[1];

                    if (sValue == "QX")
                    {
                        sTitel = sTitel + " Shear forces qx";
                    }
                    else if (sValue == "QY")
                    {
                        sTitel = sTitel + " Shear forces qy";
                    }
                    else if (sValue == "QN")
                    {
                        sTitel = sTitel + " Shear forces qn";
                    }
                }

                fexist = new FileInfo(sZDir[1]);

                if (fexist.Exists == false)
                {
                    MessageBox.Show("File " + sZDir[1] + " not found! (Set 1 no mesh)");
                    return;
                }

                fexist = new FileInfo(strPath4[1]);

                if (fexist.Exists == false)
                {
                    MessageBox.Show("File " + strPath4[1] + " not found!");
                    return;
                }

                fexist = new FileInfo(strPath1[1]);

                if (fexist.Exists == false)
                {
                    MessageBox.Show("File " + strPath1[1] + " not found! Generate grid of stress points!");
                    return;
                }

                fexist = new FileInfo(strPath3[1]);

                if (fexist.Exists == false)
                {
                    MessageBox.Show("File " + strPath3[1] + " not found! Discretize plate!");
                    return;
                }

                fexist = new FileInfo(strPath[1]);

                if (fexist.Exists == false)
                {
                    MessageBox.Show("File " + strPath[1] + " not found! Discretize plate!");
                    return;
                }

                fexist = new FileInfo(strPath6[1]);

                if (fexist.Exists == false)
                {
                    isBodenplatte = false;
                }
                else
                {
                    isBodenplatte = true;
                }

                fexist = new FileInfo(strPath7[1]);

                if (fexist.Exists == false)
                {
                    MessageBox.Show("File " + strPath7[1] + " not found! Discretize plate!");
                    return;
                }

                // The grid header is three 16-bit values for set, row count and column count. It
                // is followed by rows times columns node numbers, read row by row, where 0 marks a
                // grid point without a node. Ninfo must already be at least (lines+1) by
                // (pointsx+1).
                fs = new FileStream(sZDir[1], FileMode.Open);
                br = new BinaryReader(fs);

                isatz = br.ReadInt16();
                lines = br.ReadInt16();
                pointsx = br.ReadInt16();

                NetzInfoArray = new short[lines + 1, pointsx + 1];

                for (int i = 1; i <= lines; i++)
                {
                    for (int j = 1; j <= pointsx; j++)
                    {
                        Ninfo[i, j] = br.ReadInt16();                                          //Knotennumerierung
                    }
                }

                fs.Close();
            }

            //Triangles
            iTriangles = 0;

            // Floors stack the triangulations of all positions into one node list and one triangle
            // list, offsetting each position's indices by the nodes read before it.
            if (isFloor)
            {
                int iNode = 0;
                short iTri = 0;
     
                Tri = new Triangle[1000];

                float z1 = 0f;

                for (int k = 1; k <= zPos; k++)
                {
                    iTrianglesPos[k] = 0;
                    iTri = 0;

                    FileStream fs4 = new FileStream(strPath7[k], FileMode.Open);
                    BinaryReader br4 = new BinaryReader(fs4);

                    // Each position's height is the first float of its WANDH file, and it stands
                    // on the top of the one below. Heights 3 and 2.5 give bottoms 0 and 3 and
                    // tops 3 and 5.5.
                    fhPos[k] = br4.ReadSingle();

                    fs4.Close();

                    fzUntenPos[k] = z1;
                    fzObenPos[k] = z1 + fhPos[k];
                    z1 += fhPos[k];

                    //TRIANG.POLY
                    var mytext = System.IO.File.ReadAllLines(strPath3[k]);

                    // Coordinates are parsed with a dot decimal separator whatever the system
                    // culture. Fields must be separated by single spaces, because Split(' ') turns
                    // repeated spaces into empty fields.
                    var culture = new CultureInfo("en-US");

                    int iLine = 0;
                    string[] words = mytext[iLine].Split(' ');
                    // The first line gives the node count; each following line carries an index, x
                    // and y.
                    int iAnzahl = int.Parse(words[0]);

                    //Nodes
                    for (int i = 1; i <= iAnzahl; i++)
                    {
                        words = mytext[i].Split(' ');
                        Node[iNode + i].x = float.Parse(words[1], culture);
                        Node[iNode + i].y = float.Parse(words[2], culture);
                    }

                    //Koppeln
                    Node[iNode + iAnzahl + 1].x = Node[iNode + 1].x;
                    // An extra node copies the first one to close the outline. The next position's
                    // first node lands at iNode + iAnzahl + 1 and overwrites it.
                    Node[iNode + iAnzahl + 1].y = Node[iNode + 1].y;

                    //TRIANG.ELE
                    var mytext1 = System.IO.File.ReadAllLines(strPath5[k]);

                    iLine = 0;
                    words = mytext1[iLine].Split(' ');
                    int iAnzahl1 = int.Parse(words[0]);
                    // Room for this position's elements after those of the positions before.
                    Array.Resize(ref Tri, iTriangles + iAnzahl1 + 1);

                    //Triangles
                    for (int i = 1; i <= iAnzahl1; i++)
                    {
                        words = mytext1[i].Split(' ');
                        ++iTriangles;
                        ++iTri;
                        // Element corners are 0-based in the file, so +1 makes them 1-based like
                        // Node, and iNode shifts them past the nodes of earlier positions.
                        Tri[iTriangles].nodeA = int.Parse(words[1]) + 1 + iNode;
                        Tri[iTriangles].nodeB = int.Parse(words[2]) + 1 + iNode;
                        Tri[iTriangles].nodeC = int.Parse(words[3]) + 1 + iNode;

                        //Check
                        if (Tri[iTriangles].nodeA == Tri[iTriangles].nodeB)
                        {
                            --iTriangles;
                            --iTri;
                        }
                        else if (Tri[iTriangles].nodeA == Tri[iTriangles].nodeC)
                        {
                            --iTriangles;
                            --iTri;
                        }
                        else if (Tri[iTriangles].nodeB == Tri[iTriangles].nodeC)
                        {
                            --iTriangles;
                            --iTri;
                        }
                    }

                    iTrianglesPos[k] = iTri;

                    iNode += iAnzahl;
                }
            }
            else
            {
                // Leaves room for two triangles per grid cell; slot 0 stays unused because
                // counting starts at 1.
                Tri = new Triangle[(lines + 1) * (pointsx + 1) * 2];

                //Create Triangles, Triangle corners are counting clockwise
                //Triangle #
                //      3  2
                //      ******
                //            *
                //             *
                //              *
                //               *
                //   ************4
                //   1
                for (int i = 1; i <= lines; i++)
                {
                    for (int j = 1; j <= pointsx - 1; j++)
                    {
                        // The lower-right triangle of the cell, (i,j), (i,j+1), (i+1,j+1), is made
                        // only when all three grid points carry nodes.
                        if (i < lines)
                        {
                            if (Ninfo[i, j] > 0 && Ninfo[i, j + 1] > 0 && Ninfo[i + 1, j + 1] > 0)
                            {
                                ++iTriangles;

                                Tri[iTriangles].nodeA = Ninfo[i, j];
                                Tri[iTriangles].nodeB = Ninfo[i, j + 1];
                                Tri[iTriangles].nodeC = Ninfo[i + 1, j + 1];
                            }
                        }

                        // The triangle towards the row above shares edge (i,j)-(i,j+1). Its third
                        // corner is (i-1,j) if present, otherwise (i-1,j+1), so at most one such
                        // triangle is made per cell.
                        if (i > 1)
                        {
                            if (Ninfo[i, j] > 0 && Ninfo[i, j + 1] > 0)
                            {
                                if (Ninfo[i - 1, j] > 0)
                                {
                                    ++iTriangles;

                                    Tri[iTriangles].nodeA = Ninfo[i - 1, j];
                                    Tri[iTriangles].nodeB = Ninfo[i, j + 1];
                                    Tri[iTriangles].nodeC = Ninfo[i, j];
                                }
                                else if (Ninfo[i - 1, j + 1] > 0)
                                {
                                    ++iTriangles;

                                    Tri[iTriangles].nodeA = Ninfo[i - 1, j + 1];
                                    Tri[iTriangles].nodeB = Ninfo[i, j + 1];
                                    Tri[iTriangles].nodeC = Ninfo[i, j];
                                }
                            }
                        }
                    }
                }

                fexist = new FileInfo(strPath4[1]);

                if (fexist.Exists == false)
                {
                    MessageBox.Show("File " + strPath4[1] + " not found!");
                    return;
                }

                // Result records have a fixed size per node and are addressed by node number, so
                // each value is reached with a seek rather than read in sequence.
                fs1 = new FileStream(strPath4[1], FileMode.Open);
                br1 = new BinaryReader(fs1);

                // Indexed by node number, so node numbers must stay below 14001; grid points
                // without a node are skipped and leave 0.
                wval = new float[14001];

                //Stress Points
                for (int i = 1; i <= lines; i++)
                {
                    for (int j = 1; j <= pointsx; j++)
                    {
                        if (Ninfo[i, j] != 0)
                        {
                            if (sValue == "W")
                            {
                                // Deflection records are four floats (16 bytes), and the second
                                // float is the deflection. A deflection of 0.002 at scale 1
                                // becomes -0.002 × 1000 × 0.03 = -0.06.
                                br1.BaseStream.Seek(((Ninfo[i, j] - 1) * 4 * 4), SeekOrigin.Begin);
                                fdummy = br1.ReadSingle();
                                fvalue = br1.ReadSingle();
                                wval[Ninfo[i, j]] = (-1) * fvalue * 1000f * fbak * fScale;
                                fdummy = br1.ReadSingle();   // fLoad
                                fdummy = br1.ReadSingle();   // Foundation Load
                            }
                            else if (sValue == "MXX")
                            {
                                // Moment records are seven floats (28 bytes); mxx is the third.
                                br1.BaseStream.Seek(((Ninfo[i, j] - 1) * 7 * 4), SeekOrigin.Begin);
                                fdummy = br1.ReadSingle();
                                fdummy = br1.ReadSingle();
                                fdummy = br1.ReadSingle();

                                wval[Ninfo[i, j]] = (-1) * fdummy * fbak * fScale;
                            }
                            else if (sValue == "MYY")
                            {
                                // myy is the fourth float of the moment record.
                                br1.BaseStream.Seek(((Ninfo[i, j] - 1) * 7 * 4), SeekOrigin.Begin);
                                fdummy = br1.ReadSingle();
                                fdummy = br1.ReadSingle();
                                fdummy = br1.ReadSingle();
                                fdummy = br1.ReadSingle();

                                wval[Ninfo[i, j]] = (-1) * fdummy * fbak * fScale;
                            }
                            else if (sValue == "MXY")
                            {
                                // mxy is the second float of the moment record.
                                br1.BaseStream.Seek(((Ninfo[i, j] - 1) * 7 * 4), SeekOrigin.Begin);
                                fdummy = br1.ReadSingle();
                                fdummy = br1.ReadSingle();

                                wval[Ninfo[i, j]] = (-1) * fdummy * fbak * fScale;
                            }
                            else if (sValue == "QX")
                            {
                                // Shear records are four floats; qx is the second.
                                br1.BaseStream.Seek(((Ninfo[i, j] - 1) * 4 * 4), SeekOrigin.Begin);
                                fdummy = br1.ReadSingle();
                                fdummy = br1.ReadSingle();

                                wval[Ninfo[i, j]] = (-1) * fdummy * fbak * fScale;
                            }
                            else if (sValue == "QY")
                            {
                                // qy is the third float of the shear record.
                                br1.BaseStream.Seek(((Ninfo[i, j] - 1) * 4 * 4), SeekOrigin.Begin);
                                fdummy = br1.ReadSingle();
                                fdummy = br1.ReadSingle();
                                fdummy = br1.ReadSingle();
     
                                wval[Ninfo[i, j]] = (-1) * fdummy * fbak * fScale;
                            }
                            else if (sValue == "QN")
                            {
                                br1.BaseStream.Seek(((Ninfo[i, j] - 1) * 4 * 4), SeekOrigin.Begin);
                                fdummy = br1.ReadSingle();
                                fvalue2 = br1.ReadSingle();
                                fvalue3 = br1.ReadSingle();

                                // qn is the length of (qx, qy); 3 and 4 give 5, stored as -5 ×
                                // 0.03 × scale, which is -0.15 at scale 1.
                                fvalue = (float)(Math.Sqrt(Math.Pow(fvalue2, 2) + Math.Pow(fvalue3, 2)));

                                wval[Ninfo[i, j]] = (-1) * fvalue * fbak * fScale;
                            }
                        }
                    }
                }

                fs1.Close();
            }

            //Ausdehnung
            fexist = new FileInfo(strPath2[1]);

            if (fexist.Exists == false)
            {
                MessageBox.Show("File " + strPath2[1] + " not found!");
                return;
            }

            // The file holds eight doubles; only the last four, the plate's minimum and maximum x
            // and y, are used.
            fs2 = new FileStream(strPath2[1], FileMode.Open);
            br2 = new BinaryReader(fs2);

            br2.ReadDouble();        // WINX
            br2.ReadDouble();        // WINY
            br2.ReadDouble();        // WlEN
            br2.ReadDouble();        // WNDW
            double XMIN = br2.ReadDouble();        //PXMIN
            double YMIN = br2.ReadDouble();        //PYMIN
            double XMAX = br2.ReadDouble();        //PXMAX
            double YMAX = br2.ReadDouble();        //PYMAX

            fs2.Close();

            fLaenge = (float)(XMAX - XMIN);
            fBreite = (float)(YMAX - YMIN);

            // Absolute values keep the extents positive even if the stored bounds are swapped;
            // XMIN 12 and XMAX 2 still give a length of 10.
            if (fLaenge < 0)
            {
                fLaenge *= (-1);
            }

            if (fBreite < 0)
            {
                fBreite *= (-1);
            }

            if (isFloor == false)
            {
                //Berechnung des Mittelpunkts
                fs1 = new FileStream(strPath1[1], FileMode.Open);
                br1 = new BinaryReader(fs1);

                int iCount = 0;

                float xbak = 0;
                float ybak = 0;

                for (int i = 1; i <= lines; i++)
                {
                    for (int j = 1; j <= pointsx; j++)
                    {
                        if (Ninfo[i, j] != 0)
                        {
                            // The stress point file holds an x, y float pair per node, 8 bytes per
                            // record, at the slot given by the node number.
                            br1.BaseStream.Seek(2 * ((Ninfo[i, j] - 1) * 4), SeekOrigin.Begin);

                            Node[Ninfo[i, j]].x = br1.ReadSingle();
                            Node[Ninfo[i, j]].y = br1.ReadSingle();

                            xbak += Node[Ninfo[i, j]].x;
                            ybak += Node[Ninfo[i, j]].y;

                            ++iCount;
                        }
                    }
                }

                fs1.Close();

                // The centre is the mean of all grid node coordinates. With no nodes, iCount is 0
                // and the float division yields NaN.
                fCenterx = xbak / iCount;
                fCentery = ybak / iCount;
            }
            else
            {
                // A provisional floor centre, replaced below by the mean of the first position's
                // boundary nodes if it has any.
                fCenterx = 0.5f * fLaenge;
                fCentery = 0.5f * fBreite;
            }

            // Boundary Nodes
            //PGRAND.sss
            iNodesUPos[0] = 0;

            float xbak1 = 0f;
            float ybak1 = 0f;

            // Each PGRAND file holds a 16-bit count followed by x, y float pairs. A missing file
            // for any position ends the method silently, after earlier positions were loaded and
            // before the floor centre is set.
            for (int k = 1; k <= zPos; k++)
            {
                fexist = new FileInfo(strPath[k]);

                if (fexist.Exists == false)
                {
                    return;
                }

                FileStream fs5 = new FileStream(strPath[k], FileMode.Open);
                BinaryReader br5 = new BinaryReader(fs5);

                iNodesU = br5.ReadInt16();
                // The counts add up, so iNodesUPos[k - 1] is where position k's nodes start and
                // iNodesUPos[k] where the next position's start.
                iNodesUPos[k] = (short)(iNodesUPos[k - 1] + iNodesU);
                // Room for the boundary nodes of this position after those of the positions before.
                Array.Resize(ref NodeU, iNodesUPos[k] + 1);

                //Read Coordinates and numbering of every boundary node
                for (int i = 1; i <= iNodesU; i++)
                {
                    NodeU[iNodesUPos[k - 1] + i].x = br5.ReadSingle();
                    NodeU[iNodesUPos[k - 1] + i].y = br5.ReadSingle();

                    // Only the first position's boundary feeds the centre sums.
                    if (k == 1)
                    {
                        xbak1 += NodeU[i].x;
                        ybak1 += NodeU[i].y;
                    }
                }

                fs5.Close();
            }

            if (isFloor)
            {
                // Guards the division; if the first position has no boundary nodes, the centre is
                // put at the origin.
                if (iNodesUPos[1] > 0)
                {
                    fCenterx = xbak1 / iNodesUPos[1];
                    fCentery = ybak1 / iNodesUPos[1];
                }
                else
                {
                    fCenterx = fCentery = 0;
                }
            }
        }
	}
}

/*
 * Builds the 3D scene of MainWindow: on the first call it asks Window1 for the positions to stack
 * (geometry view) or takes the position given (result view) and reads everything once with
 * Netz.NetzEinlesen. Every call then clears the viewport and draws the faces into one mesh and the
 * triangle edges, boundary outlines and wall edges as lines, all normalized into one cube around
 * the centre that Netz gives and scaled by scaleX, scaleY and scaleZ.
 */
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using _3DTools;

namespace _3DNet
{
    /// <summary>
    /// Mesh or result surface of one or more stacked positions
    /// </summary>
    public class SimpleSurface
    {
        public string[] sArg = new string[Environment.GetCommandLineArgs().Length];
        public int iArgs;
        public string sPos, sDatenpfad, sValue, sSatz, sLF, sScale, sTitel;
        public bool isMesh, isFloor, isMeshIsDefault, IsHiddenLine;
        public Viewport3D viewport3d;
        public float scaleX = 1.0f, scaleY = 1.0f, scaleZ = 1.0f;
        public ModelVisual3D geomod;
        public ScreenSpaceLines3D spaceLines1, spaceLines2, spaceLines3;
        public AxisAngleRotation3D RrotX, RrotY, RrotZ;
        public RotateTransform3D Rxxx, Ryyy, Rzzz;
        public PerspectiveCamera cam = new PerspectiveCamera(new Point3D(0, -5.5, 4.5), new Vector3D(0, 5.5, -4.5), new Vector3D(0, 0, 1), 45);

        private bool isRead, isBodenplatte;
        private int zPos = 1;
        private short isatz, lines, pointsx, iTriangles, iNodesU;
        private short[,] Ninfo;
        private Triangle[] Tri;
        private short[] iTrianglesPos = new short[11];
        private float[] wval, fhPos = new float[11], fzUntenPos = new float[11], fzObenPos = new float[11];
        private Nodes[] Node, NodeU;
        private float fLaenge, fBreite, fCenterx, fCentery;
        private Netz netz = new Netz();

        public Viewport3D Viewport3d
        {
            set { viewport3d = value; }
        }

        //==============================================================
        public void CreateSurface()
        //==============================================================
        {
            if (!isRead)
            {
                isRead = true;
                Einlesen();
            }

            viewport3d.Children.Clear();
            viewport3d.Camera = cam;

            Model3DGroup lights = new Model3DGroup();
            lights.Children.Add(new AmbientLight(Color.FromRgb(0x80, 0x80, 0x80)));
            lights.Children.Add(new DirectionalLight(Colors.White, new Vector3D(-0.5, 0.5, -1.4)));
            viewport3d.Children.Add(new ModelVisual3D { Content = lights });

            MeshGeometry3D mesh = new MeshGeometry3D();
            Point3DCollection lines1 = new Point3DCollection(), lines2 = new Point3DCollection(), lines3 = new Point3DCollection();

            // Netz leaves Tri unset or the extents at 0 when it reported a missing file.
            if (Tri != null && (fLaenge > 0 || fBreite > 0))
            {
                if (isFloor) Geschosse(mesh, lines1, lines2, lines3);
                else Ergebnis(mesh, lines1, lines2);
                Normieren(mesh.Positions, lines1, lines2, lines3);
            }

            GeometryModel3D model = new GeometryModel3D(mesh, new DiffuseMaterial(Brushes.LightSkyBlue));
            model.BackMaterial = new DiffuseMaterial(Brushes.LightBlue);
            geomod = new ModelVisual3D();
            if (IsHiddenLine) geomod.Content = model;

            spaceLines1 = new ScreenSpaceLines3D { Color = Colors.Black, Thickness = 1, Points = lines1 };
            spaceLines2 = new ScreenSpaceLines3D { Color = Colors.Red, Thickness = 2, Points = lines2 };
            spaceLines3 = new ScreenSpaceLines3D { Color = Colors.Black, Thickness = 1, Points = lines3 };

            ScaleTransform3D scale1 = new ScaleTransform3D(scaleX, scaleY, scaleZ);
            geomod.Transform = spaceLines1.Transform = spaceLines2.Transform = spaceLines3.Transform = scale1;

            viewport3d.Children.Add(geomod);
            viewport3d.Children.Add(spaceLines1);
            viewport3d.Children.Add(spaceLines2);
            viewport3d.Children.Add(spaceLines3);
        }

        /// <summary>
        /// Positions to show and one read of all their files
        /// </summary>
        private void Einlesen()
        {
            string[] sPosStack = new string[11];
            sPosStack[1] = sPos;

            if (sValue == "X")
            {
                Window1 dialog = new Window1();
                dialog.GetDatenpfad(sDatenpfad);
                dialog.GetCurrentPosition(sPos);
                dialog.ShowDir();
                dialog.ShowDialog();

                // Netz puts the SDIR prefix back in front of every position.
                if (dialog.iButton == 2)
                {
                    zPos = dialog.iPositions;
                    for (int k = 1; k <= zPos; k++) sPosStack[k] = OhneSDIR(dialog.sPos[k]);
                }
                else if (dialog.iButton == 1 && dialog.GetPos() != null)
                {
                    sPosStack[1] = OhneSDIR(dialog.GetPos());
                }
            }
            else
            {
                isFloor = false;
            }

            // The grid size from the header of PVI, so Ninfo holds (lines + 1) by (pointsx + 1).
            string sPVI = sDatenpfad + "SDIR" + sPosStack[1] + "\\PVI." + sSatz;
            if (!isFloor && File.Exists(sPVI))
            {
                using (BinaryReader br = new BinaryReader(new FileStream(sPVI, FileMode.Open)))
                {
                    isatz = br.ReadInt16();
                    lines = br.ReadInt16();
                    pointsx = br.ReadInt16();
                }
            }
            Ninfo = new short[lines + 1, pointsx + 1];

            netz.NetzEinlesen(ref isatz, ref lines, ref pointsx, ref Ninfo, ref Tri, ref iTriangles, ref iTrianglesPos, ref wval,
                              ref Node, ref NodeU, ref iNodesU, ref fLaenge, ref fBreite, ref fCenterx, ref fCentery, sDatenpfad,
                              sPosStack, sValue, sSatz, sLF, sScale, ref sTitel, isFloor, ref isBodenplatte, zPos,
                              ref fhPos, ref fzUntenPos, ref fzObenPos);
        }

        private static string OhneSDIR(string sDir)
        {
            return sDir.StartsWith("SDIR") ? sDir.Substring(4) : sDir;
        }

        /// <summary>
        /// Every position's plate at its top, its walls along its boundary and, with a floor slab,
        /// the lowest plate at its bottom too
        /// </summary>
        private void Geschosse(MeshGeometry3D mesh, Point3DCollection lines1, Point3DCollection lines2, Point3DCollection lines3)
        {
            int icount = 0;
            int iTri = 0;

            for (int k = 1; k <= zPos; k++)
            {
                for (int i = iTri + 1; i <= iTri + iTrianglesPos[k]; i++)
                {
                    Dreieck(Punkt(Tri[i].nodeA, fzObenPos[k]), Punkt(Tri[i].nodeB, fzObenPos[k]), Punkt(Tri[i].nodeC, fzObenPos[k]),
                            mesh, lines1, ref icount);
                    if (isBodenplatte && k == 1)
                    {
                        Dreieck(Punkt(Tri[i].nodeA, fzUntenPos[k]), Punkt(Tri[i].nodeB, fzUntenPos[k]), Punkt(Tri[i].nodeC, fzUntenPos[k]),
                                mesh, lines1, ref icount);
                    }
                }
                iTri += iTrianglesPos[k];

                int iErster = netz.iNodesUPos[k - 1] + 1, iLetzter = netz.iNodesUPos[k];
                for (int i = iErster; i <= iLetzter; i++)
                {
                    Nodes a = NodeU[i], b = NodeU[i < iLetzter ? i + 1 : iErster];
                    Point3D a0 = new Point3D(a.x, a.y, fzUntenPos[k]), a1 = new Point3D(a.x, a.y, fzObenPos[k]);
                    Point3D b0 = new Point3D(b.x, b.y, fzUntenPos[k]), b1 = new Point3D(b.x, b.y, fzObenPos[k]);

                    if (IsHiddenLine) Utility.CreateRectangleFace(a0, b0, b1, a1, mesh, ref icount);
                    Linie(lines2, a0, b0);
                    Linie(lines2, a1, b1);
                    Linie(lines3, a0, a1);
                }
            }
        }

        /// <summary>
        /// The grid triangles with each node at its result value, and the boundary at 0
        /// </summary>
        private void Ergebnis(MeshGeometry3D mesh, Point3DCollection lines1, Point3DCollection lines2)
        {
            int icount = 0;

            for (int i = 1; i <= iTriangles; i++)
            {
                Triangle t = Tri[i];
                Dreieck(Punkt(t.nodeA, wval[t.nodeA]), Punkt(t.nodeB, wval[t.nodeB]), Punkt(t.nodeC, wval[t.nodeC]), mesh, lines1, ref icount);
            }

            for (int i = 1; i <= netz.iNodesUPos[1]; i++)
            {
                Nodes a = NodeU[i], b = NodeU[i < netz.iNodesUPos[1] ? i + 1 : 1];
                Linie(lines2, new Point3D(a.x, a.y, 0), new Point3D(b.x, b.y, 0));
            }
        }

        private Point3D Punkt(int iNode, float z)
        {
            return new Point3D(Node[iNode].x, Node[iNode].y, z);
        }

        /// <summary>
        /// A face in the mesh while hidden lines are drawn, its edges while the mesh shows
        /// </summary>
        private void Dreieck(Point3D a, Point3D b, Point3D c, MeshGeometry3D mesh, Point3DCollection lines1, ref int icount)
        {
            if (IsHiddenLine)
            {
                mesh.Positions.Add(a);
                mesh.Positions.Add(b);
                mesh.Positions.Add(c);
                mesh.TriangleIndices.Add(icount++);
                mesh.TriangleIndices.Add(icount++);
                mesh.TriangleIndices.Add(icount++);
            }
            if (isMesh)
            {
                Linie(lines1, a, b);
                Linie(lines1, b, c);
                Linie(lines1, c, a);
            }
        }

        private static void Linie(Point3DCollection lines, Point3D a, Point3D b)
        {
            lines.Add(a);
            lines.Add(b);
        }

        /// <summary>
        /// One cube around the centre holds every point, so the proportions stay
        /// </summary>
        private void Normieren(params Point3DCollection[] alle)
        {
            double zmin = 0, zmax = 0, h = 0;
            foreach (Point3DCollection pts in alle)
            {
                foreach (Point3D pt in pts)
                {
                    zmin = Math.Min(zmin, pt.Z);
                    zmax = Math.Max(zmax, pt.Z);
                    h = Math.Max(h, Math.Max(Math.Abs(pt.X - fCenterx), Math.Abs(pt.Y - fCentery)));
                }
            }
            double zc = 0.5 * (zmin + zmax);
            h = Math.Max(h, zmax - zc);
            if (h == 0) h = 1;

            foreach (Point3DCollection pts in alle)
            {
                for (int i = 0; i < pts.Count; i++)
                {
                    pts[i] = Utility.GetNormalize(pts[i], fCenterx - h, fCenterx + h, fCentery - h, fCentery + h, zc - h, zc + h);
                }
            }
        }
    }
}

/*
 * Displays a 3D surface built by SimpleSurface in a WPF window and lets the user zoom, rotate and
 * print it. The constructor copies the command-line arguments into ss1, builds the surface, and
 * gives the geometry and three line models one shared uniform ScaleTransform3D. The key and wheel
 * handlers change scaleAll and assign a new transform of that kind. Holding X, Y or Z picks the
 * axis a mouse drag rotates about. The scroll-bar handlers and the drag handler each replace the
 * camera transform rather than adding to it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;

namespace _3DNet
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public bool isDownButton = false;
        SimpleSurface ss1 = new SimpleSurface();
        System.Random rand = new System.Random();
        /// <summary>
        /// Parsed from sArg[5], which is the same text stored in sLF.
        /// </summary>
        private int iCurrentLC;
        public int xStart;
        public int yStart;
        public float scale = 1.0f;
        private System.Windows.Point ptMouseStart;
        /// <summary>
        /// w1, w2 and w3 are the x, y and z parts of the axis that MouseMoveEv passes to
        /// AxisAngleRotation3D. Each becomes 1 the first time a drag selects that axis.
        /// </summary>
        private double w1 = 0;
        private double w2 = 0;
        private double w3 = 0;
        /// <summary>
        /// While X, Y or Z is held, FH_KeyDown sets at most one of these flags, and any key release
        /// clears all three. They choose the axis for a drag.
        /// </summary>
        private bool isXKey = false;
        private bool isYKey = false;
        private bool isZKey = false;
        /// <summary>
        /// When true, the wheel scales all three axes equally. When false, only x and y scale, and
        /// only while ss1.isFloor is false.
        /// </summary>
        public bool bGlobal = true;
        /// <summary>
        /// Current uniform scale. It is 1.5 once the constructor finishes, and each zoom step
        /// multiplies it by 1.05 or 0.95.
        /// </summary>
        public float scaleAll = 1.0f;
        public float scaleAllAtStart = 1.0f;
        /// <summary>
        /// Rotation angle in degrees for the drag rotation. Each qualifying mouse-move step changes
        /// it by 2.
        /// </summary>
        private double value = 5.0;

        //==============================================================
        public MainWindow()
        //==============================================================
        {
            // Counts entries as they are copied, so iArgs ends up including the program path at
            // index 0.
            int i=0;

            InitializeComponent();
            // GetCommandLineArgs puts the executable path first, so the six values read below sit
            // at sArg[1] through sArg[6].
            foreach (string s in System.Environment.GetCommandLineArgs())
            {
                ss1.sArg[i] = s;
                i++;
            }
            ss1.iArgs = i;
            ss1.sPos = ss1.sArg[1];
            ss1.sPos.Remove( ss1.sPos.Length-1);
            ss1.sPos = ss1.sPos.Trim();
            // The backslash is added after trimming, so file names can be appended directly to
            // sDatenpfad.
            ss1.sDatenpfad = ss1.sArg[2];
            ss1.sDatenpfad = ss1.sDatenpfad.Trim();
            ss1.sDatenpfad = ss1.sDatenpfad + "\\";
            ss1.sValue = ss1.sArg[3];
            ss1.sSatz = ss1.sArg[4];
            ss1.sLF = ss1.sArg[5];
            ss1.sScale = ss1.sArg[6];
            ss1.isMesh = true;
            ss1.isFloor = true;
            ss1.isMeshIsDefault = ss1.isMesh;

            // Convert.ToInt32 throws FormatException when sArg[5] is not an integer string, so
            // this argument must be numeric.
            iCurrentLC = Convert.ToInt32(ss1.sArg[5]);

            this.MouseWheel += new System.Windows.Input.MouseWheelEventHandler(Dock1_MouseWheel);
            this.MouseDown += new System.Windows.Input.MouseButtonEventHandler(MouseDownEv);
            this.MouseUp += new MouseButtonEventHandler(MouseUpEv);
            this.MouseMove += new System.Windows.Input.MouseEventHandler(MouseMoveEv);
            this.KeyDown += new System.Windows.Input.KeyEventHandler(FH_KeyDown);
            this.KeyUp += new System.Windows.Input.KeyEventHandler(FH_KeyUp);


            // IsHiddenLine and Viewport3d are set before CreateSurface, so they are in place when
            // it runs.
            ss1.IsHiddenLine = true;
            ss1.Viewport3d = viewport1;
            ss1.CreateSurface();

            // sTitel is read only after CreateSurface has run.
            Title = ss1.sTitel;
            // Starting zoom is 1.0 * 1.5 = 1.5. It is kept in scaleAllAtStart and copied to all
            // three axis scales.
            scaleAll = scaleAll * 1.5f;
            scaleAllAtStart = scaleAll;
            ss1.scaleX = scaleAll;
            ss1.scaleY = scaleAll;
            ss1.scaleZ = scaleAll;


            // One ScaleTransform3D instance is shared by the geometry and the three line models,
            // so they scale together.
            ScaleTransform3D scale1 = new ScaleTransform3D(scaleAll, scaleAll, scaleAll);


            ss1.geomod.Transform = scale1;
            ss1.spaceLines1.Transform = scale1;
            ss1.spaceLines2.Transform = scale1;
            ss1.spaceLines3.Transform = scale1;
        }

        private void FH_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        //==================================================
        {
            // Escape or Space closes the window. The checks that follow match neither key.
            if ((e.Key == System.Windows.Input.Key.Escape) || (e.Key == System.Windows.Input.Key.Space)) this.Close();


            // Each axis key clears the other two flags and returns, so only the last pressed of X,
            // Y and Z is active.
            if (e.Key == System.Windows.Input.Key.X)
            {
                isXKey = true;
                isYKey = false;
                isZKey = false;
                return;
            }
            if (e.Key == System.Windows.Input.Key.Y)
            {
                isYKey = true;
                isXKey = false;
                isZKey = false;
                return;
            }

            if (e.Key == System.Windows.Input.Key.Z)
            {
                isZKey = true;
                isXKey = false;
                isYKey = false;
                return;
            }
 
            // global scaling of all views simultaneously
            if ((e.Key == System.Windows.Input.Key.OemPlus) || (e.Key == System.Windows.Input.Key.Add))
            {
                    // Example: from 1.5, one plus press gives 1.575, and a later minus press gives
                    // 1.575 * 0.95 = 1.49625. Plus and minus therefore don't cancel exactly.
                    scaleAll = scaleAll * 1.05f;
                    ss1.scaleY = ss1.scaleX = ss1.scaleZ = scaleAll;

                    ScaleTransform3D scale1 = new ScaleTransform3D(ss1.scaleX,
                                                                   ss1.scaleY,
                                                                   ss1.scaleZ);
                    ss1.geomod.Transform = scale1;
                    ss1.spaceLines1.Transform = scale1;
                    ss1.spaceLines2.Transform = scale1;
                    ss1.spaceLines3.Transform = scale1;

                return;
            }
  
            // global scaling of all views simultaneously
            if ((e.Key == System.Windows.Input.Key.OemMinus) || (e.Key == System.Windows.Input.Key.Subtract))
            {
                scaleAll = scaleAll * 0.95f;
                ss1.scaleY = ss1.scaleX = ss1.scaleZ = scaleAll;

                ScaleTransform3D scale1 = new ScaleTransform3D(ss1.scaleX,
                                                               ss1.scaleY,
                                                               ss1.scaleZ);

                ss1.geomod.Transform = scale1;
                ss1.spaceLines1.Transform = scale1;
                ss1.spaceLines2.Transform = scale1;
                ss1.spaceLines3.Transform = scale1;

                return;
            }

        }

        private void FH_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        //==================================================
        {
            // Any key release clears all three flags, not only the released key's flag, so a drag
            // falls back to free rotation.
            isZKey = false;
            isXKey = false;
            isYKey = false;
        }



        private void Dock1_MouseWheel(object sender, MouseWheelEventArgs e)
        { 
            ScaleTransform3D scale1;

            // In global mode a positive Delta multiplies scaleAll by 1.05 and returns. Any other
            // Delta, zero included, multiplies it by 0.95.
            if (bGlobal)
            {
                if (e.Delta > 0) 
                {
                    scaleAll = scaleAll * 1.05f;
                }
                else
                {
                    scaleAll = scaleAll * 0.95f;
                }
                ss1.scaleY = ss1.scaleX = ss1.scaleZ = scaleAll;

                scale1 = new ScaleTransform3D(ss1.scaleX,
                                                               ss1.scaleY,
                                                               ss1.scaleZ);
                ss1.geomod.Transform = scale1;
                ss1.spaceLines1.Transform = scale1;
                ss1.spaceLines2.Transform = scale1;
                ss1.spaceLines3.Transform = scale1;
                return;
            }

            // Outside global mode the wheel does nothing while ss1.isFloor is true, and the
            // constructor sets it to true.
            if (ss1.isFloor) return;

            // Only the x and y scales change here. scaleZ keeps its value and scaleAll is not
            // updated.
            if (e.Delta > 0)
            {
                ss1.scaleX = ss1.scaleX * 1.05f;
                ss1.scaleY = ss1.scaleY * 1.05f;
            }
            else
            {
                ss1.scaleX = ss1.scaleX * 0.95f;
                ss1.scaleY = ss1.scaleY * 0.95f;
            }


            scale1 = new ScaleTransform3D(ss1.scaleX,
                                                           ss1.scaleY,
                                                           ss1.scaleZ);
                ss1.geomod.Transform = scale1;
                ss1.spaceLines1.Transform = scale1;
                ss1.spaceLines3.Transform = scale1;
        }
    
    
    
    
    
    
   
        private void PrintOnClick(object sender, RoutedEventArgs args)
        {
            PrintDialog printDialog = new PrintDialog();

            // ShowDialog returns a nullable bool, so the == true test skips printing on cancel.
            if (printDialog.ShowDialog() == true)
            {
                // 5 mm Rand
                Size pageSize = new Size(printDialog.PrintableAreaWidth - 10, printDialog.PrintableAreaHeight - 20);

                // skalieren auf dem Drucker
                ss1.isMesh = false;
                // The surface is rebuilt with isMesh off before layout, so the printed visual
                // reflects that setting.
                ss1.CreateSurface();

                // und Surface auf Drucker-Layout-Bereich verschieben
                viewport1.Measure(pageSize);
                // Measure then Arrange lays the viewport out at the page size, offset 5 from the
                // top-left corner, before PrintVisual renders it.
                viewport1.Arrange(new Rect(5, 5, pageSize.Width, pageSize.Height));

                // Drucken
                printDialog.PrintVisual(viewport1, ss1.sTitel);

                // The mesh is switched back on when it was on at the start, as isMeshIsDefault
                // records.
                if (ss1.isMeshIsDefault) ss1.isMesh = true;
                // Rebuilding again after printing makes the screen show the restored mesh setting.
                ss1.CreateSurface();
            }
        }

        public void ScrollBarOnValueChangedRotX(object sender, RoutedPropertyChangedEventArgs<double> args)
        {
            // The scroll value is the angle in degrees about the x axis. Assigning cam.Transform
            // discards any rotation set earlier by the other scroll bars or by a drag.
            ss1.RrotX = new AxisAngleRotation3D(new Vector3D(1, 0, 0), args.NewValue);
            ss1.Rxxx = new RotateTransform3D(ss1.RrotX);
            ss1.cam.Transform = ss1.Rxxx;
        }
        public void ScrollBarOnValueChangedRotY(object sender, RoutedPropertyChangedEventArgs<double> args)
        {
            // Works like the x handler, but about the y axis.
            ss1.RrotY = new AxisAngleRotation3D(new Vector3D(0, 1, 0), args.NewValue);
            ss1.Ryyy = new RotateTransform3D(ss1.RrotY);
            ss1.cam.Transform = ss1.Ryyy;
        }
        public void ScrollBarOnValueChangedRotZ(object sender, RoutedPropertyChangedEventArgs<double> args)
        {
            // Works like the x handler, but about the z axis.
            ss1.RrotZ = new AxisAngleRotation3D(new Vector3D(0, 0, 1), args.NewValue);
            ss1.Rzzz = new RotateTransform3D(ss1.RrotZ);
            ss1.cam.Transform = ss1.Rzzz;
        }



        public void MouseDownEv(object sender, System.Windows.Input.MouseEventArgs e)
        {
            isDownButton = true;
            // The press point is the reference for the first move, and MouseMoveEv moves it after
            // each step.
            ptMouseStart = e.GetPosition(ss1.viewport3d);
            // The window closes on any press while the first extra mouse button is down, or on any
            // press when sValue is "X".
            if (e.XButton1 == MouseButtonState.Pressed) this.Close();

            if (ss1.sValue == "X") this.Close();
        }
       
        public void MouseUpEv(object sender, System.Windows.Input.MouseEventArgs e)
        {
            isDownButton = false;

        }
      


        /* ==============================================
         * 
         *                MOUSE MOVE 
         * 
         * ============================================== */
        public void MouseMoveEv(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Rotation happens only between MouseDownEv and MouseUpEv.
            if (isDownButton)
            {
                // Each qualifying move changes the angle by 0.02 * 100 = 2 degrees, however far
                // the pointer went.
                double scale = 100;
                System.Windows.Point ptNow = e.GetPosition(ss1.viewport3d);
                // dX and dY are start minus current, so positive values mean the pointer moved
                // left or up.
                double dX = ptMouseStart.X - ptNow.X;
                double dY = ptMouseStart.Y - ptNow.Y;


                // With X held, the axis becomes (1, 0, 0). Moving left or up lowers the angle, and
                // any other move raises it.
                if (isXKey)
                {
                    if ((ptMouseStart.X > ptNow.X) || (ptMouseStart.Y > ptNow.Y))
                    {
                        value = value - 0.02 * scale;
                    }
                    else
                    {
                        value = value + 0.02 * scale;
                    }

                    if (w1 == 0)
                    {
                        w1 = 1.0;
                    }
                    w2 = 0;
                    w3 = 0;
                }

                else
             
                   if (isYKey)
                   {
                       // With Y or Z held, only horizontal direction counts: moving left lowers
                       // the angle, and moving right or not at all horizontally raises it.
                       if ((ptMouseStart.X > ptNow.X))
                        {
                            value = value - 0.02 * scale;
                        }
                        else
                        {
                            value = value + 0.02 * scale;
                        }
                       if (w2 == 0)
                        {
                            w2 = 1.0;
                       }
                       w1 = 0;
                       w3 = 0;
                    }

                else  if (isZKey)
                    {
                        if ((ptMouseStart.X > ptNow.X))
                        {
                            value = value - 0.02 * scale;
                        }
                        else
                        {
                            value = value + 0.02 * scale;
                        }


                        if (w3 == 0)
                        {
                            w3 = 1.0;
                        }
                        w1 = 0;
                        w2 = 0;
                    }


                else
                {
                    // With no axis key, a move with under 1 unit of vertical change and more
                    // horizontal change turns on w3. Components turned on here stay at 1 until an
                    // axis-key drag clears them, so a horizontal drag then a vertical drag gives
                    // the axis (1, 0, 1).
                    if ((Math.Abs(dX) > Math.Abs(dY)) && (Math.Abs(dY) < 1))
                    {
                        if ((ptMouseStart.X > ptNow.X))
                        {
                            value = value - 0.02 * scale;
                        }
                        else
                        {
                            value = value + 0.02 * scale;
                        }
                        if (w3 == 0)
                        {
                            w3 = 1.0;
                        }
                    }

                    // Example: dX = 3 and dY = -8 means the pointer went down. The move passes
                    // this test, adds 2 to the angle and sets w1.
                    if ((Math.Abs(dY) > Math.Abs(dX)) && (Math.Abs(dX) < 50))
                    {
                        if ((ptMouseStart.Y > ptNow.Y))
                        {
                            value = value - 0.02 * scale;
                        }
                        else
                        {
                            value = value + 0.02 * scale;
                        }
                        if (w1 == 0)
                        {
                            w1 = 1.0;
                        }
                    }

                    // Equal magnitudes are required here. A zero move (dX = dY = 0) qualifies,
                    // adds 2 and sets w2.
                    if ((Math.Abs(dY) == Math.Abs(dX)) && (Math.Abs(dX) < 50))
                    {
                        if ((ptMouseStart.Y > ptNow.Y))
                        {
                            value = value - 0.02 * scale;
                        }
                        else
                        {
                            value = value + 0.02 * scale;
                        }
                        if (w2 == 0)
                        {
                            w2 = 1.0;
                        }
                    }
                }

                // Moving the reference point to the current position means each event compares
                // only against the previous one.
                ptMouseStart = e.GetPosition(ss1.viewport3d);

                // The rotation is rebuilt from the current axis and total angle and replaces the
                // camera transform. RrotZ and Rzzz are reused whichever axis is set.
                ss1.RrotZ = new AxisAngleRotation3D(new Vector3D(w1, w2, w3), value);
                ss1.Rzzz = new RotateTransform3D(ss1.RrotZ);
                ss1.cam.Transform = ss1.Rzzz;
            }
        }


    }
}

/*
 * Adds simple geometry to a WPF Viewport3D: lit quads, quads appended to a shared mesh, rectangle
 * outlines drawn as 3DTools screen-space lines, and a mapping of points into a -1 to 1 cube. Each
 * rectangle is given by four corners in order. Mesh quads are split into the triangles p0-p1-p2
 * and p2-p3-p0, so the corners must run round the rectangle, not across it.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Controls;
using _3DTools;

namespace _3DNet
{
	/// <summary>
    /// Utility class containing geometry construction helpers.
	/// </summary>
	public class Utility
	{
		/// <summary>
        /// Create a lit rectangular surface
        /// </summary>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="p3"></param>
        /// <param name="surfaceColor"></param>
        /// <param name="viewport"></param>
        /// <param name="xv"></param>
        /// <param name="yv"></param>
        /// <param name="zv"></param>
		public static void CreateRectangleFace(Point3D p0, Point3D p1, Point3D p2, Point3D p3, Color surfaceColor,
                                                Viewport3D viewport, double xv, double yv, double zv)
		{
			//Geometry and mesh
			MeshGeometry3D myMeshGeometry3D = new MeshGeometry3D();

			// Define Positions
			myMeshGeometry3D.Positions.Add(p0);
			myMeshGeometry3D.Positions.Add(p1);
			myMeshGeometry3D.Positions.Add(p2);
			myMeshGeometry3D.Positions.Add(p3);

			// Triangle indices
			myMeshGeometry3D.TriangleIndices.Add(0);
			// Both triangles wind in the corner order, so the side from which the corners run
			// anticlockwise shows the front material and the other side shows the back material.
			myMeshGeometry3D.TriangleIndices.Add(1);
			myMeshGeometry3D.TriangleIndices.Add(2);
			myMeshGeometry3D.TriangleIndices.Add(2);
			myMeshGeometry3D.TriangleIndices.Add(3);
			myMeshGeometry3D.TriangleIndices.Add(0);

			// brush
			SolidColorBrush myBrush = new SolidColorBrush();

            myBrush.Color = surfaceColor;

			// Material
			Material myMaterial = new DiffuseMaterial(myBrush);

			// Geometry model
			GeometryModel3D myGeometry3D = new GeometryModel3D(myMeshGeometry3D, myMaterial);
			// A separate back material keeps the quad visible from behind.
			myGeometry3D.BackMaterial = new DiffuseMaterial(Brushes.LightBlue);

			ModelVisual3D modelVisual3D1 = new ModelVisual3D();
			modelVisual3D1.Content = new AmbientLight(Colors.White);

			// light at top/left
			Vector3D direction_tl = new Vector3D(-xv * 0.5, -yv * 0.5, -zv * 1.4);
			// The light visual ends up holding this directional light; xv, yv and zv of 1 give the
			// direction (-0.5, -0.5, -1.4). Each call adds its own light visual to the viewport,
			// so drawing many quads adds many lights.
			modelVisual3D1.Content = new DirectionalLight(Colors.White, direction_tl);

			// Model
			viewport.Children.Add(modelVisual3D1);

			ModelVisual3D myModelVisual3D = new ModelVisual3D();
			myModelVisual3D.Content = myGeometry3D;

            // Viewport3D
			viewport.Children.Add(myModelVisual3D);
		}

        /// <summary>
        /// New rectangular surface
        /// </summary>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="p3"></param>
        /// <param name="mesh"></param>
        /// <param name="icount"></param>
        public static void CreateRectangleFace(Point3D p0, Point3D p1, Point3D p2, Point3D p3, MeshGeometry3D mesh, ref int icount)
        {
            // icount must equal the mesh's current position count, because the indices are built
            // from it. An icount of 8 appends the indices 8, 9, 10, 10, 11, 8 and leaves icount at
            // 12 for the next quad.
            int iA = icount;

            mesh.Positions.Add(p0);
            mesh.Positions.Add(p1);
            mesh.Positions.Add(p2);
            mesh.Positions.Add(p3);

            mesh.TriangleIndices.Add(icount++);//iA
            mesh.TriangleIndices.Add(icount++);//iA+1
            mesh.TriangleIndices.Add(icount);//iA+2
            mesh.TriangleIndices.Add(icount++);//iA+2
            mesh.TriangleIndices.Add(icount++);//iA+3
            mesh.TriangleIndices.Add(iA);//iA
        }

        /// <summary>
        /// Create the outline of a rectangle
        /// </summary>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="p3"></param>
        /// <param name="lineColor"></param>
        /// <param name="viewport"></param>
        public static void CreateWireframe(Point3D p0, Point3D p1, Point3D p2, Point3D p3, Color lineColor, Viewport3D viewport)
        {
            ScreenSpaceLines3D myScreenSpaceLines = new ScreenSpaceLines3D();

            // The lines object draws one segment per pair of points, so each corner appears twice
            // to give the four edges.
            myScreenSpaceLines.Points.Add(p0);
            myScreenSpaceLines.Points.Add(p1);

            myScreenSpaceLines.Points.Add(p1);
            myScreenSpaceLines.Points.Add(p2);

            myScreenSpaceLines.Points.Add(p2);
            myScreenSpaceLines.Points.Add(p3);

            myScreenSpaceLines.Points.Add(p3);
            myScreenSpaceLines.Points.Add(p0);

            myScreenSpaceLines.Color = lineColor;
            // Thickness is in screen pixels, so the outline keeps its width at any zoom.
            myScreenSpaceLines.Thickness = 2;

            // Viewport3D
            viewport.Children.Add(myScreenSpaceLines);
        }

        /// <summary>
        /// Normalize Points
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="xmin"></param>
        /// <param name="xmax"></param>
        /// <param name="ymin"></param>
        /// <param name="ymax"></param>
        /// <param name="zmin"></param>
        /// <param name="zmax"></param>
        /// <returns></returns>
        public static Point3D GetNormalize(Point3D pt, double xmin, double xmax, double ymin, double ymax, double zmin, double zmax)
        {
            // Maximum be 2.0
            pt.X = -1.0d + 2.0d * (pt.X - xmin) / (xmax - xmin);
            // Each axis maps its minimum to -1 and its maximum to 1; an x range of 0 to 10 turns
            // 2.5 into -0.5. An equal minimum and maximum divide by zero and give NaN or infinity.
            pt.Y = -1.0d + 2.0d * (pt.Y - ymin) / (ymax - ymin);
            pt.Z = -1.0d + 2.0d * (pt.Z - zmin) / (zmax - zmin);

            // pt is a copy of the caller's struct, so only the returned value carries the mapping.
            return pt;
        }
	}
}

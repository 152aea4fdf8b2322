/*
 * Stand-in for the 3DTools library, which no registry serves: a plain line visual with the members
 * that Utility and SimpleSurface use. Each pair of Points is one segment, drawn as two crossed narrow
 * quads of Color, Thickness thousandths of a unit wide, rebuilt whenever the points change.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace _3DTools
{
    public class ScreenSpaceLines3D : ModelVisual3D
    {
        private Point3DCollection points;
        private Color color = Colors.Black;
        private double thickness = 1;

        public ScreenSpaceLines3D()
        {
            Points = new Point3DCollection();
        }

        public Point3DCollection Points
        {
            get { return points; }
            set
            {
                if (points != null) points.Changed -= PointsChanged;
                points = value;
                points.Changed += PointsChanged;
                Neuzeichnen();
            }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; Neuzeichnen(); }
        }

        public double Thickness
        {
            get { return thickness; }
            set { thickness = value; Neuzeichnen(); }
        }

        private void PointsChanged(object sender, EventArgs e)
        {
            Neuzeichnen();
        }

        private void Neuzeichnen()
        {
            MeshGeometry3D mesh = new MeshGeometry3D();
            double w = 0.0005 * thickness;

            for (int i = 0; i + 1 < points.Count; i += 2)
            {
                Vector3D d = points[i + 1] - points[i];
                if (d.Length == 0) continue;

                // Two directions across the segment, so it shows from any side.
                Vector3D achse = Math.Abs(d.X) <= Math.Abs(d.Y) && Math.Abs(d.X) <= Math.Abs(d.Z) ? new Vector3D(1, 0, 0)
                               : Math.Abs(d.Y) <= Math.Abs(d.Z) ? new Vector3D(0, 1, 0) : new Vector3D(0, 0, 1);
                Vector3D u = Vector3D.CrossProduct(d, achse);
                u.Normalize();
                Vector3D v = Vector3D.CrossProduct(d, u);
                v.Normalize();

                foreach (Vector3D quer in new[] { u * w, v * w })
                {
                    int iA = mesh.Positions.Count;
                    mesh.Positions.Add(points[i] - quer);
                    mesh.Positions.Add(points[i + 1] - quer);
                    mesh.Positions.Add(points[i + 1] + quer);
                    mesh.Positions.Add(points[i] + quer);
                    foreach (int j in new[] { 0, 1, 2, 2, 3, 0 }) mesh.TriangleIndices.Add(iA + j);
                }
            }

            Material material = new EmissiveMaterial(new SolidColorBrush(color));
            GeometryModel3D model = new GeometryModel3D(mesh, material);
            model.BackMaterial = material;
            Content = model;
        }
    }
}

using System;
using System.Windows.Media.Media3D;

namespace MengerSpongeClipping
{
    /// <summary>
    /// Adds closed cylinders to a mesh.
    /// </summary>
    public static class Cylinder
    {
        /// <summary>
        /// Adds a cylinder of the given radius around the segment from end_point to
        /// end_point + axis, with num_sides sides and both ends closed. The sides share their
        /// points, so the rod shades smoothly; each end has points of its own, so it stays flat.
        /// </summary>
        public static void AddSmoothCylinder(MeshGeometry3D mesh, Point3D end_point, Vector3D axis, double radius, int num_sides)
        {
            // Two vectors at right angles to the axis and to each other, each as long as the radius.
            Vector3D v1 = Vector3D.CrossProduct(axis, new Vector3D(0, 0, 1));
            if (v1.LengthSquared < 1e-12)
                v1 = Vector3D.CrossProduct(axis, new Vector3D(0, 1, 0));
            Vector3D v2 = Vector3D.CrossProduct(axis, v1);
            v1.Normalize();
            v2.Normalize();
            v1 *= radius;
            v2 *= radius;

            Point3D[] bottom = new Point3D[num_sides];
            Point3D[] top = new Point3D[num_sides];
            for (int i = 0; i < num_sides; i++)
            {
                double angle = 2 * Math.PI * i / num_sides;
                bottom[i] = end_point + Math.Cos(angle) * v1 + Math.Sin(angle) * v2;
                top[i] = bottom[i] + axis;
            }

            // Sides: bottom point i at first + 2i, top point i at first + 2i + 1.
            int first = mesh.Positions.Count;
            for (int i = 0; i < num_sides; i++)
            {
                mesh.Positions.Add(bottom[i]);
                mesh.Positions.Add(top[i]);
            }
            for (int i = 0; i < num_sides; i++)
            {
                int b0 = first + 2 * i;
                int b1 = first + 2 * ((i + 1) % num_sides);
                mesh.TriangleIndices.Add(b0);
                mesh.TriangleIndices.Add(b1);
                mesh.TriangleIndices.Add(b1 + 1);
                mesh.TriangleIndices.Add(b0);
                mesh.TriangleIndices.Add(b1 + 1);
                mesh.TriangleIndices.Add(b0 + 1);
            }

            // Ends, wound to face away from the rod.
            Point3D bottomCentre = end_point;
            Point3D topCentre = end_point + axis;
            for (int i = 0; i < num_sides; i++)
            {
                int j = (i + 1) % num_sides;
                Utility.AddTriangle(mesh, bottomCentre, bottom[j], bottom[i]);
                Utility.AddTriangle(mesh, topCentre, top[i], top[j]);
            }
        }
    }
}

using System;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace MengerSpongeClipping
{
    /// <summary>
    /// One cube of a piece, given by its eight corners: 0-3 one face, (x0,y0), (x0,y1), (x1,y0),
    /// (x1,y1), and 4-7 the opposite face, (x1,y0), (x1,y1), (x0,y0), (x0,y1). It draws itself
    /// into the model group it was given and tells whether it overlaps another cube.
    /// </summary>
    public class Cube3D
    {
        /// <summary>
        /// The six faces as quads in the pieces' own form: corners 1 and 2 opposite, wound
        /// outward, drawn as triangles (0,2,1) and (3,1,2).
        /// </summary>
        private static readonly int[][] Faces = new int[][]
        {
            new int[] { 0, 1, 2, 3 },
            new int[] { 4, 5, 6, 7 },
            new int[] { 2, 3, 4, 5 },
            new int[] { 6, 7, 0, 1 },
            new int[] { 5, 3, 7, 1 },
            new int[] { 2, 4, 0, 6 }
        };

        public Cube3D(Point3D[] points, Model3DGroup model, Color color, string id)
        {
            Points = points;
            Model = model;
            Color = color;
            Id = id;
        }

        public Point3D[] Points { get; set; }
        public string Id { get; set; }
        private Model3DGroup Model { get; set; }
        private Color Color { get; set; }

        /// <summary>
        /// Adds the cube, 12 triangles over its 8 corners, in its colour with the given transform.
        /// </summary>
        public void DrawCube(MatrixTransform3D matrixTransform3D)
        {
            MeshGeometry3D mesh = new MeshGeometry3D();
            foreach (int[] face in Faces)
            {
                Utility.AddTriangle(mesh, Points[face[0]], Points[face[2]], Points[face[1]]);
                Utility.AddTriangle(mesh, Points[face[3]], Points[face[1]], Points[face[2]]);
            }

            GeometryModel3D cubeModel = new GeometryModel3D(mesh, new DiffuseMaterial(new SolidColorBrush(Color)));
            cubeModel.Transform = matrixTransform3D;
            Model.Children.Add(cubeModel);
        }

        /// <summary>
        /// True when a corner of a lies inside b or on its surface. A point is in b when it falls
        /// within each of the three faces of b that meet at corner 0, seen straight onto that
        /// face, so b may be turned and moved in any way. The points of both cubes are rounded
        /// with Utility.ToApproxPoint first, so the tiny errors a turn leaves don't put a corner
        /// that lies on a face of b just outside it.
        /// </summary>
        public static bool CubesIntersect(Cube3D a, Cube3D b)
        {
            Point3D[] p = Array.ConvertAll(b.Points, Utility.ToApproxPoint);
            Rectangle3D[] faces = new Rectangle3D[]
            {
                new Rectangle3D(p[0], p[1], p[3], p[2]),
                new Rectangle3D(p[0], p[1], p[7], p[6]),
                new Rectangle3D(p[0], p[2], p[4], p[6])
            };

            foreach (Point3D corner in Array.ConvertAll(a.Points, Utility.ToApproxPoint))
            {
                if (Utility.IsPointOnPlane(corner, faces[0]) && Utility.IsPointOnPlane(corner, faces[1]) &&
                    Utility.IsPointOnPlane(corner, faces[2]))
                {
                    return true;
                }
            }
            return false;
        }
    }
}

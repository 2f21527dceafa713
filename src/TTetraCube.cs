/*
 * Builds the T-shaped four-cube piece: a row of cells x[-3,-1], x[-1,1] and x[1,3] at y[-2,0],
 * with one cell x[-1,1], y[0,2] above the middle, all spanning z -1 to 1. The constructor turns
 * the 18 face quads in MyPoints into mesh triangles and creates four shrunk Cube3D blocks.
 * DrawFaceLabels places one dark blue label per quad using mapping, the direction arrays and
 * Center. TransformCubes moves copies of the cubes by the accumulated transform.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace MengerSpongeClipping
{
    public class TTetraCube : SomaPiece
    {
        /// <summary>
        /// Offset that Center adds away from zero on every axis; the face centre (0, 1, 1) of the
        /// upper cell becomes (0.05, 1.05, 1.05).
        /// </summary>
        private const double Tiny = 0.05;

        /// <summary>
        /// Eighteen quads of four points, where points 0-1 and 2-3 are opposite edges. Order is 4
        /// at z = 1, 2 facing +x (at x = 3 and x = 1), 4 at z = -1, 2 facing -x, 3 facing +y and 3
        /// facing -y, matching mapping in DrawFaceLabels.
        /// </summary>
        private static Point3D[] MyPoints =
        {
            // First Square
            new Point3D(-3, -2, 1),
            new Point3D(-3, 0, 1),
            new Point3D(-1, -2, 1),
            new Point3D(-1, 0, 1),

            // Second Square
            new Point3D(-1, -2, 1),
            new Point3D(-1, 0, 1),
            new Point3D(1, -2, 1),
            new Point3D(1, 0, 1),

            // Third Square
            new Point3D(1, -2, 1),
            new Point3D(1, 0, 1),
            new Point3D(3, -2, 1),
            new Point3D(3, 0, 1),

            // Fourth Square
            new Point3D(-1, 0, 1),
            new Point3D(-1, 2, 1),
            new Point3D(1, 0, 1),
            new Point3D(1, 2, 1),

            // Fifth Square
            new Point3D(3, -2, 1),
            new Point3D(3, 0, 1),
            new Point3D(3, -2, -1),
            new Point3D(3, 0, -1),

            // Sixth Square
            new Point3D(1, 0, 1),
            new Point3D(1, 2, 1),
            new Point3D(1, 0, -1),
            new Point3D(1, 2, -1),

            // Seventh Square
            new Point3D(3, -2, -1),
            new Point3D(3, 0, -1),
            new Point3D(1, -2, -1),
            new Point3D(1, 0, -1),

            // Eighth Square
            new Point3D(1, -2, -1),
            new Point3D(1, 0, -1),
            new Point3D(-1, -2, -1),
            new Point3D(-1, 0, -1),

            // Ninth Square 
            new Point3D(-1, -2, -1),
            new Point3D(-1, 0, -1),
            new Point3D(-3, -2, -1),
            new Point3D(-3, 0, -1),

            // Tenth
            new Point3D(1, 0, -1),
            new Point3D(1, 2, -1),
            new Point3D(-1, 0, -1),
            new Point3D(-1, 2, -1),

            // Eleventh
            new Point3D(-3, -2, -1),
            new Point3D(-3, 0, -1),
            new Point3D(-3, -2, 1),
            new Point3D(-3, 0, 1),

            // Twelfth
            new Point3D(-1, 0, -1),
            new Point3D(-1, 2, -1),
            new Point3D(-1, 0, 1),
            new Point3D(-1, 2, 1),

            // Thirteenth
            new Point3D(-3, 0, 1),
            new Point3D(-3, 0, -1),
            new Point3D(-1, 0, 1),
            new Point3D(-1, 0, -1),

            // Fourteenth
            new Point3D(-1, 2, 1),
            new Point3D(-1, 2, -1),
            new Point3D(1, 2, 1),
            new Point3D(1, 2, -1),

            // Fifteenth
            new Point3D(1, 0, 1),
            new Point3D(1, 0, -1),
            new Point3D(3, 0, 1),
            new Point3D(3, 0, -1),

            // Sixteenth
            new Point3D(-3, -2, -1),
            new Point3D(-3, -2, 1),
            new Point3D(-1, -2, -1),
            new Point3D(-1, -2, 1),

            // Seventeenth
            new Point3D(-1, -2, -1),
            new Point3D(-1, -2, 1),
            new Point3D(1, -2, -1),
            new Point3D(1, -2, 1),

            // Eighteenth
            new Point3D(1, -2, -1),
            new Point3D(1, -2, 1),
            new Point3D(3, -2, -1),
            new Point3D(3, -2, 1)
        };

        /// <summary>
        /// Text direction per label group, picked through mapping in DrawFaceLabels.
        /// </summary>
        private static Vector3D[] labelVectors = 
        {
            new Vector3D(1, 0, 0),
            new Vector3D(0, 0, -1),
            new Vector3D(-1, 0, 0),
            new Vector3D(0, 0, 1),
            new Vector3D(0, 0, -1),
            new Vector3D(0, 0, -1)
        };

        /// <summary>
        /// Up direction per label group, read with the same mapping index as labelVectors, so both
        /// arrays need six entries. Groups 4 and 5, the +y and -y faces, share text direction
        /// (0,0,-1) and differ only here.
        /// </summary>
        private static Vector3D[] upVectors =
        {
            new Vector3D(0, 1, 0),
            new Vector3D(0, 1, 0),
            new Vector3D(0, 1, 0),
            new Vector3D(0, 1, 0),
            new Vector3D(-1, 0, 0),
            new Vector3D(1, 0, 0)
        };

        /// <summary>
        /// Cell x[-3,-1], y[-2,0] shrunk by 0.05 per side. Every cube array lists its corners as
        /// four at z = 0.95, then four at z = -0.95, in the same corner order.
        /// </summary>
        private static Point3D[] CubeVerticesA =
        {
            new Point3D(-2.95, -1.95, 0.95),
            new Point3D(-2.95, -0.05, 0.95),
            new Point3D(-1.05, -1.95, 0.95),
            new Point3D(-1.05, -0.05, 0.95),
            new Point3D(-1.05, -1.95, -0.95),
            new Point3D(-1.05, -0.05, -0.95),
            new Point3D(-2.95, -1.95, -0.95),
            new Point3D(-2.95, -0.05, -0.95)
        };

        private static readonly Point3D[] CubeVerticesB =
        {
            new Point3D(-0.95, -1.95, 0.95),
            new Point3D(-0.95, -0.05, 0.95),
            new Point3D(0.95, -1.95, 0.95),
            new Point3D(0.95, -0.05, 0.95),
            new Point3D(0.95, -1.95, -0.95),
            new Point3D(0.95, -0.05, -0.95),
            new Point3D(-0.95, -1.95, -0.95),
            new Point3D(-0.95, -0.05, -0.95)
        };

        /// <summary>
        /// Right end of the bottom row, cell x[1,3], y[-2,0].
        /// </summary>
        private static readonly Point3D[] CubeVerticesC =
        {
            new Point3D(1.05, -1.95, 0.95),
            new Point3D(1.05, -0.05, 0.95),
            new Point3D(2.95, -1.95, 0.95),
            new Point3D(2.95, -0.05, 0.95),
            new Point3D(2.95, -1.95, -0.95),
            new Point3D(2.95, -0.05, -0.95),
            new Point3D(1.05, -1.95, -0.95),
            new Point3D(1.05, -0.05, -0.95)
        };

        /// <summary>
        /// The single upper cell, x[-1,1], y[0,2], directly above B.
        /// </summary>
        private static readonly Point3D[] CubeVerticesD =
        {
            new Point3D(-0.95, 0.05, 0.95),
            new Point3D(-0.95, 1.95, 0.95),
            new Point3D(0.95, 0.05, 0.95),
            new Point3D(0.95, 1.95, 0.95),
            new Point3D(0.95, 0.05, -0.95),
            new Point3D(0.95, 1.95, -0.95),
            new Point3D(-0.95, 0.05, -0.95),
            new Point3D(-0.95, 1.95, -0.95)
        };


        /// <summary>
        /// MainViewport and ModelGroup are stored before Axes is created from them and PieceModel.
        /// </summary>
        public TTetraCube(Viewport3D MainViewport, Model3DGroup modelGroup, Color color)
            : base(MyPoints)
        {
            Name = "T Tetra Cube";
            Letter = 'T';
            Id = 3;
            Color = color;
            this.MainViewport = MainViewport;
            ModelGroup = modelGroup;
            Axes = new Axes(modelGroup, PieceModel, this.MainViewport, 0.07, 4.0, 0.4, 0.8);
            Mesh = new MeshGeometry3D();
            // Two triangles per quad, (0,2,1) and (3,1,2), share the 1-2 diagonal; their winding
            // decides the outward side, and the loop needs MyPoints.Length to be a multiple of 4.
            for (int i = 0; i < MyPoints.Length; i += 4)
            {
                Utility.AddTriangle(Mesh, MyPoints[i], MyPoints[i + 2], MyPoints[i + 1]);
                Utility.AddTriangle(Mesh, MyPoints[i + 3], MyPoints[i + 1], MyPoints[i + 2]);
            }

            ///////////////////////////////////////////////////////
            ///// 
            /////   Cubes
            /////
            ///////////////////////////////////////////////////////

            Cubes = new Cube3D[4];
            // Cube names reuse Id 3 with letters a-d, matching the face label prefix.
            Cubes[0] = new Cube3D(CubeVerticesA, modelGroup, Colors.Pink, "3a");
            Cubes[1] = new Cube3D(CubeVerticesB, modelGroup, Colors.PaleVioletRed, "3b");
            Cubes[2] = new Cube3D(CubeVerticesC, modelGroup, Colors.Khaki, "3c");
            Cubes[3] = new Cube3D(CubeVerticesD, modelGroup, Colors.Green, "3d");
            ///////////////////////////////////////////////////////
            ///// 
            /////   End of Cubes
            /////
            ///////////////////////////////////////////////////////
        }

        // Draws labels onto the faces.
        public override void DrawFaceLabels()
        {
            // Labels are given PieceModel.Transform, so without a model none are drawn.
            if (PieceModel == null) return;

            var doubleSided = false;
            var size = 0.4;

            // One group per quad, 18 entries; mapping[i / 4] indexes both labelVectors and
            // upVectors.
            int[] mapping = { 0, 0, 0, 0, 1, 1, 2, 2, 2, 2, 3, 3, 4, 4, 4, 5, 5, 5 };

            for (var i = 0; i < MyPoints.Length; i += 4)
            {
                var labelPoints = MyPoints.Skip(i).Take(4);
                // Quad 11 becomes "3L" (11 + 'A'); the rest are lower case, "3a" for quad 0
                // through "3r" for quad 17.
                var labelText = string.Format("{0}{1}", Id, (char)((i / 4) == 11 ? i / 4 + 'A' : i / 4 + 'a'));
                var model = TextLabel3D.CreateTextLabelModel3D(labelText, Brushes.DarkBlue, doubleSided, size,
                    Center(labelPoints.ToArray()), labelVectors[mapping[i / 4]], upVectors[mapping[i/4]]);

                // Copying the piece transform keeps labels on the piece in its current pose; every
                // call appends another 18 models.
                model.Transform = PieceModel.Transform;
                ModelGroup.Children.Add(model);
            }
        }

        /// <summary>
        /// Averages the four corners and pushes each coordinate 0.05 from zero, with exactly 0
        /// pushed positive. Every y = 0 face of this piece faces +y, so that rule puts each label
        /// outside: quad 12, centred at (-2, 0, 0), goes to (-2.05, 0.05, 0.05).
        /// </summary>
        private Point3D Center(Point3D[] points)
        {
            var x = (points[0].X + points[1].X + points[2].X + points[3].X) / 4;
            var y = (points[0].Y + points[1].Y + points[2].Y + points[3].Y) / 4;
            var z = (points[0].Z + points[1].Z + points[2].Z + points[3].Z) / 4;
            var middlePoint = new Point3D((x >= 0 ? (x + Tiny) : (x - Tiny)), (y >= 0 ? (y + Tiny) : (y - Tiny)),
                (z >= 0 ? (z + Tiny) : (z - Tiny)));
            return middlePoint;
        }

        /// <summary>
        /// Rebuilds CubesCopy through Utility.DeepCopyCubes(this) and applies
        /// cumulativeRotationAndTranslation to each non-null copy's Points.
        /// </summary>
        public override void TransformCubes()
        {
            CubesCopy = Utility.DeepCopyCubes(this);
            foreach (var cube in CubesCopy)
            {
                if (cube == null) continue;
                cumulativeRotationAndTranslation.Transform(cube.Points);
            }
        }
    }
}

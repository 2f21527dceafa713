/*
 * Builds the S-shaped four-cube piece from cells x[-3,-1]y[-2,0], x[-1,1]y[-2,0], x[-1,1]y[0,2]
 * and x[1,3]y[0,2], all spanning z -1 to 1. The constructor turns the 18 outer face quads in
 * MyPoints into mesh triangles. DrawFaceLabels uses the same quads for the labels: mapping picks a
 * text and up direction for each quad, and Center places it. Four shrunk Cube3D blocks describe
 * the same cells, and TransformCubes moves copies of them by the piece's accumulated transform.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace MengerSpongeClipping
{
    public class STetraCube : SomaPiece
    {
        /// <summary>
        /// Distance Center pushes each label coordinate away from zero; a face centre of (-2, -1,
        /// 1) becomes (-2.05, -1.05, 1.05), just off the z = 1 face.
        /// </summary>
        private const double Tiny = 0.05;

        /// <summary>
        /// 72 points, four per quad; points 0-1 and 2-3 are opposite edges, so 1-2 is a diagonal.
        /// Quads run 4 at z = 1, 2 facing +x, 4 at z = -1, 2 facing -x, 3 facing +y and 3 facing
        /// -y, the grouping that mapping in DrawFaceLabels follows.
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
            new Point3D(-1, 0, 1),
            new Point3D(-1, 2, 1),
            new Point3D(1, 0, 1),
            new Point3D(1, 2, 1),

            // Fourth Square
            new Point3D(1, 0, 1),
            new Point3D(1, 2, 1),
            new Point3D(3, 0, 1),
            new Point3D(3, 2, 1),

            // Fifth Square
            new Point3D(1, -2, 1),   //a
            new Point3D(1, 0, 1),    //b
            new Point3D(1, -2, -1),
            new Point3D(1, 0, -1),

            // Sixth Square
            new Point3D(3, 0, 1),
            new Point3D(3, 2, 1),
            new Point3D(3, 0, -1),
            new Point3D(3, 2, -1),

            // Seventh Square
            new Point3D(1, -2, -1),
            new Point3D(1, 0, -1),  //c
            new Point3D(-1, -2, -1),
            new Point3D(-1, 0, -1), //d

            // Eighth Square
            new Point3D(-1, -2, -1),
            new Point3D(-1, 0, -1),
            new Point3D(-3, -2, -1),
            new Point3D(-3, 0, -1),

            // Ninth Square
            new Point3D(3, 0, -1),
            new Point3D(3, 2, -1),
            new Point3D(1, 0, -1),
            new Point3D(1, 2, -1),

            // Tenth Square
            new Point3D(1, 0, -1),
            new Point3D(1, 2, -1),
            new Point3D(-1, 0, -1),
            new Point3D(-1, 2, -1),

            // Eleventh Square
            new Point3D(-3, -2, -1),
            new Point3D(-3, 0, -1),
            new Point3D(-3, -2, 1),
            new Point3D(-3, 0, 1),

            // Twelfth Square
            new Point3D(-1, 0, -1),
            new Point3D(-1, 2, -1),
            new Point3D(-1, 0, 1),
            new Point3D(-1, 2, 1),

            // Thirteenth Square
            new Point3D(-3, 0, 1),
            new Point3D(-3, 0, -1),
            new Point3D(-1, 0, 1),
            new Point3D(-1, 0, -1),

            // Fourteenth Square
            new Point3D(-1, 2, 1),
            new Point3D(-1, 2, -1),
            new Point3D(1, 2, 1),
            new Point3D(1, 2, -1),

            // Fifteenth Square
            new Point3D(1, 2, 1),
            new Point3D(1, 2, -1),
            new Point3D(3, 2, 1),
            new Point3D(3, 2, -1),

            // Sixteenth Square
            new Point3D(-3, -2, -1), //h
            new Point3D(-3, -2, 1),  //g
            new Point3D(-1, -2, -1),
            new Point3D(-1, -2, 1),

            // Seventeenth Square
            new Point3D(-1, -2, -1),
            new Point3D(-1, -2, 1),
            new Point3D(1, -2, -1),
            new Point3D(1, -2, 1),

            // Eighteenth Square
            new Point3D(1, 0, -1),
            new Point3D(1, 0, 1),
            new Point3D(3, 0, -1),
            new Point3D(3, 0, 1)
        };

        /// <summary>
        /// Text direction per label group. Entries are picked through mapping in DrawFaceLabels,
        /// not by quad index.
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
        /// Up direction per label group, indexed by mapping in parallel with labelVectors, so both
        /// arrays need the same length.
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
        /// Cell x[-3,-1], y[-2,0] shrunk by 0.05 on every side, leaving a 0.1 gap to its neighbour.
        /// All four cube arrays list corners in one order: four at z = 0.95, then four at z =
        /// -0.95.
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

        private static readonly Point3D[] CubeVerticesC =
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
        /// Cell x[1,3], y[0,2]; with C it forms the upper row, shifted one cell right of the lower
        /// row A-B.
        /// </summary>
        private static readonly Point3D[] CubeVerticesD =
        {
            new Point3D(1.05, 0.05, 0.95),
            new Point3D(1.05, 1.95, 0.95),
            new Point3D(2.95, 0.05, 0.95),
            new Point3D(2.95, 1.95, 0.95),
            new Point3D(2.95, 0.05, -0.95),
            new Point3D(2.95, 1.95, -0.95),
            new Point3D(1.05, 0.05, -0.95),
            new Point3D(1.05, 1.95, -0.95)
        };


        /// <summary>
        /// The base receives the shared static quads; MainViewport and ModelGroup are set before
        /// Axes is built from them and PieceModel.
        /// </summary>
        public STetraCube(Viewport3D MainViewport, Model3DGroup modelGroup, Color color)
            : base(MyPoints)
        {
            Name = "S Tetra Cube";
            Letter = 'Z';
            Id = 4;
            Color = color;
            this.MainViewport = MainViewport;
            ModelGroup = modelGroup;
            Axes = new Axes(modelGroup, PieceModel, this.MainViewport, 0.07, 4.0, 0.4, 0.8);
            Mesh = new MeshGeometry3D();
            // Splits each quad along its 1-2 diagonal into triangles (0,2,1) and (3,1,2); their
            // winding fixes which side faces out, so reordering a quad's points can turn a face
            // inward. The loop needs MyPoints.Length to be a multiple of 4.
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

            // Cube names reuse the piece Id 4 with letters a-d, and each cube also receives
            // modelGroup.
            Cubes[0] = new Cube3D(CubeVerticesA, modelGroup, Colors.Orange, "4a");
            Cubes[1] = new Cube3D(CubeVerticesB, modelGroup, Colors.Indigo, "4b");
            Cubes[2] = new Cube3D(CubeVerticesC, modelGroup, Colors.Violet, "4c");
            Cubes[3] = new Cube3D(CubeVerticesD, modelGroup, Colors.Fuchsia, "4d");

            ///////////////////////////////////////////////////////
            ///// 
            /////   End of Cubes
            /////
            ///////////////////////////////////////////////////////
        }

        // Draws labels onto the faces.
        public override void DrawFaceLabels()
        {
            // Every label copies PieceModel.Transform, so nothing is drawn without it.
            if (PieceModel == null) return;

            var doubleSided = false;
            var size = 0.4;

            // Maps each of the 18 quads to an index into labelVectors and upVectors. Its length
            // must match the quad count, or mapping[i / 4] runs out of range.
            int[] mapping = { 0, 0, 0, 0, 1, 1, 2, 2, 2, 2, 3, 3, 4, 4, 4, 5, 5, 5 };

            // i / 4 is the quad index 0-17, used for the label letter and the mapping lookup.
            for (var i = 0; i < MyPoints.Length; i += 4)
            {
                var labelPoints = MyPoints.Skip(i).Take(4);
                // Quad index 11 gets upper case, 11 + 'A' = 'L', giving "4L"; the others are lower
                // case, from "4a" at index 0 to "4r" at index 17.
                var labelText = string.Format("{0}{1}", Id, (char)((i / 4) == 11 ? i / 4 + 'A' : i / 4 + 'a'));
                var model = TextLabel3D.CreateTextLabelModel3D(labelText, Brushes.White, doubleSided, size,
                    Center(labelPoints.ToArray(), labelText), labelVectors[mapping[i / 4]], upVectors[mapping[i / 4]]);

                // Labels follow the piece's current pose through its transform; each call appends
                // 18 more models to ModelGroup.
                model.Transform = PieceModel.Transform;
                ModelGroup.Children.Add(model);
            }
        }

        /// <summary>
        /// Averages the four corners, then moves each coordinate 0.05 further from zero, treating
        /// exactly 0 as positive.
        /// </summary>
        private Point3D Center(Point3D[] points, string text)
        {
            var x = (points[0].X + points[1].X + points[2].X + points[3].X) / 4;
            var y = (points[0].Y + points[1].Y + points[2].Y + points[3].Y) / 4;
            var z = (points[0].Z + points[1].Z + points[2].Z + points[3].Z) / 4;
            var middlePoint = new Point3D((x >= 0 ? (x + Tiny) : (x - Tiny)), (y >= 0 ? (y + Tiny) : (y - Tiny)),
                (z >= 0 ? (z + Tiny) : (z - Tiny)));

            // Quad 17, "4r", is the y = 0 face under cell x[1,3], y[0,2], which faces -y. Its
            // centre (2, 0, 0) becomes (2.05, 0.05, 0.05), inside that cell, so Y is negated to
            // -0.05 to put the label below the face.
            if (text.Equals("4r"))
            {
                middlePoint.Y = -middlePoint.Y;
            }

            return middlePoint;
        }


        /// <summary>
        /// Replaces CubesCopy with Utility.DeepCopyCubes(this), then applies
        /// cumulativeRotationAndTranslation to each non-null copy's Points, so the copies carry the
        /// piece's accumulated rotation and translation.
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

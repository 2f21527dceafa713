/*
 * Builds an L-shaped piece of three cubes: two cells along X plus one cell above the left one. It
 * uses the same pipeline as LTetraCube. The shared side list feeds the base constructor, the mesh
 * and the labels, the constructor adds inset Cube3D parts, DrawFaceLabels needs PieceModel, and
 * TransformCubes moves a copy of the cubes.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace MengerSpongeClipping
{
    public class LTriCube : SomaPiece
    {
        /// <summary>
        /// Same two uses as in LTetraCube: the cube-corner inset and the outward push for labels.
        /// </summary>
        private const double Tiny = 0.05;

        /// <summary>
        /// Fourteen square sides of four corners each, covering cells x -2..0 and 0..2 at y -2..0
        /// plus x -2..0 at y 0..2. Corners 0/3 and 1/2 are diagonals. The length must stay a
        /// multiple of four, and the side order drives both the label letters and mapping.
        /// </summary>
        private static Point3D[] MyPoints = new Point3D[]
        {
            new Point3D(-2, -2,  1),
            new Point3D(-2,  0,  1),
            new Point3D(0, -2,  1),
            new Point3D(0,  0,  1),

            new Point3D(0, -2,  1),
            new Point3D(0,  0,  1),
            new Point3D(2, -2,  1),
            new Point3D(2,  0,  1),

            new Point3D(-2, 0,  1),
            new Point3D(-2,  2,  1),
            new Point3D(0,   0,  1),
            new Point3D(0,  2,  1),

            new Point3D(2, -2,  1),
            new Point3D(2,   0,  1),
            new Point3D(2, -2,  -1),
            new Point3D(2,  0,  -1),

            new Point3D(0,    0, 1),
            new Point3D(0,   2, 1),
            new Point3D(0,    0, -1),
            new Point3D(0,   2, -1),

            new Point3D(2, -2, -1),
            new Point3D(2, 0, -1),
            new Point3D(0, -2,  -1),
            new Point3D(0,  0,  -1),

            new Point3D(0, -2, -1),
            new Point3D(0,  0, -1),
            new Point3D(-2, -2, -1),
            new Point3D(-2,  0, -1),

            new Point3D(0, 0, -1),
            new Point3D(0, 2, -1),
            new Point3D(-2, 0, -1),
            new Point3D(-2, 2, -1),

            new Point3D(-2, -2, 1),
            new Point3D(-2, -2, -1),
            new Point3D(-2, 0, 1),
            new Point3D(-2, 0, -1),

            new Point3D(-2, 0, 1),
            new Point3D(-2, 0, -1),
            new Point3D(-2, 2, 1),
            new Point3D(-2, 2, -1),


            new Point3D(0, 2, -1),
            new Point3D(0, 2, 1),
            new Point3D(-2, 2, -1),
            new Point3D(-2, 2, 1),

            new Point3D(2, 0, -1),
            new Point3D(2, 0, 1),
            new Point3D(0, 0, -1),
            new Point3D(0, 0, 1),

            new Point3D(2, -2, 1),
            new Point3D(2, -2, -1),
            new Point3D(0, -2, 1),
            new Point3D(0, -2, -1),

            new Point3D(0, -2, 1),
            new Point3D(0, -2, -1),
            new Point3D(-2, -2, 1),
            new Point3D(-2, -2, -1),
        };

        /// <summary>
        /// Face orientations in order front, +X-facing, back, -X-facing, top, bottom, each lying in
        /// its faces' plane.
        /// </summary>
        private static Vector3D[] labelVectors = new Vector3D[]
        {
            new Vector3D( 1, 0, 0), new Vector3D( 0, 0, -1), new Vector3D(-1, 0, 0),  new Vector3D( 0, 0, 1), new Vector3D( 0, 0, -1), new Vector3D( 0, 0, -1)
        };

        /// <summary>
        /// Label up direction per orientation. Top and bottom use -X and +X since their plane has
        /// no Y.
        /// </summary>
        private static Vector3D[] upVectors = new Vector3D[]
        {
            new Vector3D(0, 1, 0), new Vector3D(0, 1, 0), new Vector3D(0, 1, 0), new Vector3D(0, 1, 0), new Vector3D(-1, 0, 0), new Vector3D(1, 0, 0)
        };

        /// <summary>
        /// Cell x -2..0, y -2..0, inset by Tiny, with the four z = 1 corners first. B is the cell
        /// to its right and C the one above it.
        /// </summary>
        private static readonly Point3D[] CubeVerticesA = new Point3D[]
        {
            // Front face
            new Point3D(-2 + Tiny, -2 + Tiny, 1 - Tiny),
            new Point3D(-2 + Tiny, 0 - Tiny, 1 - Tiny),
            new Point3D(0 - Tiny, -2 + Tiny, 1 - Tiny),
            new Point3D(0 - Tiny, 0 - Tiny, 1 - Tiny),

            // Back face
            new Point3D(0 - Tiny, -2 + Tiny, -1 + Tiny),
            new Point3D(0 - Tiny, 0 - Tiny, -1 + Tiny),
            new Point3D(-2 + Tiny, -2 + Tiny, -1 + Tiny),
            new Point3D(-2 + Tiny, 0 - Tiny, -1 + Tiny),
        };

        private static readonly Point3D[] CubeVerticesB = new Point3D[]
        {
            // Front face
            new Point3D(0 + Tiny, -2 + Tiny,  1 - Tiny),
            new Point3D(0 + Tiny, 0 - Tiny, 1 - Tiny),
            new Point3D(2 - Tiny, -2 + Tiny, 1 - Tiny),
            new Point3D(2 - Tiny, 0 - Tiny,  1 - Tiny),

            // Back face
            new Point3D(2 - Tiny, -2 + Tiny, -1 + Tiny),
            new Point3D(2 - Tiny, 0 - Tiny,  -1 + Tiny),
            new Point3D(0 + Tiny, -2 + Tiny, -1 + Tiny),
            new Point3D(0 + Tiny,  0 - Tiny,  -1 + Tiny),
        };

        private static readonly Point3D[] CubeVerticesC = new Point3D[]
        {
            // Front face
            new Point3D(-2 + Tiny, 0 + Tiny, 1 - Tiny),
            new Point3D(-2 + Tiny, 2 - Tiny, 1 - Tiny),
            new Point3D(0 - Tiny,  0 + Tiny, 1 - Tiny),
            new Point3D(0 - Tiny, 2 - Tiny, 1 - Tiny),

            // Back face
            new Point3D(0 - Tiny,  0 + Tiny, -1 + Tiny),
            new Point3D(0 - Tiny, 2 - Tiny, -1 + Tiny),
            new Point3D(-2 + Tiny,  0 + Tiny, -1 + Tiny),
            new Point3D(-2 + Tiny, 2 - Tiny, -1 + Tiny),
        };

        public LTriCube(Viewport3D MainViewport, Model3DGroup modelGroup, Color color) : base(MyPoints)
        {
            Name = "L Tri Cube";
            // Letter is 'V' while Id is 1, so cube names run "1a" to "1c" and every label starts
            // with "1".
            Letter = 'V';
            Id = 1;
            Color = color;
            this.MainViewport = MainViewport;
            ModelGroup = modelGroup;
            // Uses this.MainViewport, assigned on the line above.
            this.Axes = new Axes(modelGroup, PieceModel, this.MainViewport, 0.07, 4, 0.4, 0.8);

            // Create a mesh
            Mesh = new MeshGeometry3D();

            // Two triangles per side, split along the 1–2 diagonal. 56 points give 14 sides and 28
            // triangles, and corner order within a group sets the facing.
            for (int i = 0; i < MyPoints.Length; i += 4) // Create the sides
            {
                Utility.AddTriangle(Mesh, MyPoints[i], MyPoints[i + 2], MyPoints[i + 1]);
                Utility.AddTriangle(Mesh, MyPoints[i + 3], MyPoints[i + 1], MyPoints[i + 2]);
            }

            Cubes = new Cube3D[3];
            Cubes[0] = new Cube3D(CubeVerticesA, modelGroup, Colors.Orange, $"{Id}a");
            Cubes[1] = new Cube3D(CubeVerticesB, modelGroup, Colors.Brown, $"{Id}b");
            Cubes[2] = new Cube3D(CubeVerticesC, modelGroup, Colors.Violet, $"{Id}c");
        }

        public override void DrawFaceLabels()
        {
            if (PieceModel == null) return;
            bool doubleSided = false;
            double textHeight = 0.4;
            // Side index j (0..13) to orientation: 3 front, 2 +X-facing (x = 2 and x = 0), 3 back,
            // 2 at x = -2, 2 top (y = 2 and y = 0) and 2 bottom. Its length must match 56 / 4 =
            // 14.
            int[] mapping = new int[] { 0, 0, 0, 1, 1, 2, 2, 2, 3, 3, 4, 4, 5, 5 };

            for (int i = 0, j = 0; i < MyPoints.Length; i += 4, j++)
            {
                var pointsOnSide = MyPoints.Skip(i).Take(4);

                // The letter is 'a' + j except at j = 11, which gives 'L'. Here side 11 is the y =
                // 0 top face over x 0..2, labelled "1L".
                string labelText = $"{Id}" + (char)(j == 11 ? (i / 4 + 65) : (i / 4 + 97));

                var textModel = TextLabel3D.CreateTextLabelModel3D(
                    labelText, Brushes.White, doubleSided, textHeight,
                    Center(pointsOnSide.ToArray()), labelVectors[mapping[j]], upVectors[mapping[j]]);
                textModel.Transform = PieceModel.Transform;
                ModelGroup.Children.Add(textModel);
            }
        }

        /// <summary>
        /// Needs no per-label correction: the +X-facing side at x = 0 has cx = 0, takes the &gt;= 0
        /// branch and lands at 0.05, outside the cell x -2..0.
        /// </summary>
        private Point3D Center(Point3D[] points)
        {
            double cx = (points[0].X + points[1].X + points[2].X + points[3].X) / 4;
            double cy = (points[0].Y + points[1].Y + points[2].Y + points[3].Y) / 4;
            double cz = (points[0].Z + points[1].Z + points[2].Z + points[3].Z) / 4;
            Point3D center = new Point3D(cx >= 0 ? cx + Tiny : cx - Tiny, cy >= 0 ? cy + Tiny : cy - Tiny, cz >= 0 ? cz + Tiny : cz - Tiny);
            return center; // Center, pushed slightly outward
        }

        /// <summary>
        /// Rebuilds CubesCopy on each call and applies cumulativeRotationAndTranslation to each
        /// non-null copy's Points, leaving Cubes itself untouched by this loop.
        /// </summary>
        public override void TransformCubes()
        {
            // Make a deepcopy
            CubesCopy = Utility.DeepCopyCubes(this);

            // Apply rotation to the copies
            foreach (var cube in CubesCopy)
            {
                if (cube != null)
                {
                    cumulativeRotationAndTranslation.Transform(cube.Points);
                }
            }
        }
    }
}

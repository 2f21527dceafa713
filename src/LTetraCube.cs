/*
 * Builds an L-shaped piece of four cubes: a row of three cells along X plus one cell above the
 * left end. MyPoints is the shared list of square sides and feeds three steps: the base
 * constructor, the triangle mesh built in the constructor, and label placement in DrawFaceLabels.
 * The constructor also builds four slightly shrunken Cube3D parts. DrawFaceLabels puts one text
 * label just off each side and only works once PieceModel exists. TransformCubes moves a copy of
 * the cubes by the piece's cumulative rotation and translation.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;


namespace MengerSpongeClipping
{
    public class LTetraCube : SomaPiece
    {
        /// <summary>
        /// Used two ways: Cube3D corners sit 0.05 inside each 2-unit cell, leaving a 0.1 gap
        /// between neighbouring cubes, and Center pushes label anchors 0.05 off their face.
        /// </summary>
        private const double Tiny = 0.05;

        /// <summary>
        /// Every four consecutive points form one square side 2 units across. Corners 0 and 3 are
        /// diagonal, and so are 1 and 2. The 18 sides cover the outer surface of cells x -3..-1,
        /// -1..1 and 1..3 at y -2..0, plus x -3..-1 at y 0..2. The length must stay a multiple of
        /// four, and the side order fixes both the label letters and the mapping array in
        /// DrawFaceLabels.
        /// </summary>
        private static Point3D[] MyPoints = new Point3D[]
        {
            new Point3D(-3, -2,  1),
            new Point3D(-3,  0,  1),
            new Point3D(-1, -2,  1),
            new Point3D(-1,  0,  1),

            new Point3D(-1, -2,  1),
            new Point3D(-1,  0,  1),
            new Point3D(1, -2,  1),
            new Point3D(1,  0,  1),

            new Point3D(1, -2,  1),
            new Point3D(1,  0,  1),
            new Point3D( 3, -2,  1),
            new Point3D( 3,  0,  1),

            new Point3D(-3,   0,  1),
            new Point3D(-3,  2,  1),
            new Point3D(-1,   0,  1),
            new Point3D(-1,  2,  1),

            new Point3D(3, -2, 1),
            new Point3D(3, 0, 1),
            new Point3D(3, -2, -1),
            new Point3D(3,  0, -1),

            new Point3D(-1,    0, 1),
            new Point3D(-1,   2, 1),
            new Point3D(-1,    0, -1),
            new Point3D(-1,   2, -1),

            new Point3D(3, -2, -1),
            new Point3D(3, 0, -1), 
            new Point3D(1, -2, -1),
            new Point3D(1,  0, -1),

            new Point3D(1, -2, -1),
            new Point3D(1,  0, -1),
            new Point3D(-1, -2, -1),
            new Point3D(-1,  0, -1),

            new Point3D(-1, -2, -1),
            new Point3D(-1,  0, -1),
            new Point3D(-3, -2, -1),
            new Point3D(-3, 0, -1),

            new Point3D(-1, 0, -1),
            new Point3D(-1, 2, -1),
            new Point3D(-3, 0, -1),
            new Point3D(-3, 2, -1),

            new Point3D(-3, -2, -1),
            new Point3D(-3, 0, -1),
            new Point3D(-3, -2,  1),
            new Point3D(-3, 0,  1),

            new Point3D(-3, 0, -1),
            new Point3D(-3, 2, -1),
            new Point3D(-3, 0,  1),
            new Point3D(-3, 2,  1),


            new Point3D(-3, 2,  1),
            new Point3D(-3, 2, -1),
            new Point3D(-1, 2,  1),
            new Point3D(-1, 2, -1),

            new Point3D(-1, 0,  1),
            new Point3D(-1, 0, -1),
            new Point3D(1,  0, 1),
            new Point3D(1,  0, -1),

            new Point3D(1,  0, 1),
            new Point3D(1,  0, -1),
            new Point3D(3,  0, 1),
            new Point3D(3,  0, -1),

            new Point3D(-3, -2,  -1),
            new Point3D(-3, -2,  1),
            new Point3D(-1, -2,  -1),
            new Point3D(-1, -2,  1),

            new Point3D(-1, -2,  -1),
            new Point3D(-1, -2,  1),
            new Point3D(1, -2,  -1),
            new Point3D(1, -2,  1),

            new Point3D(1, -2,  -1),
            new Point3D(1, -2,  1),
            new Point3D( 3, -2,  -1),
            new Point3D( 3, -2,  1),
        };

        /// <summary>
        /// Six text directions, chosen through mapping in DrawFaceLabels, one per face orientation
        /// in this order: front (z = 1), +X-facing, back (z = -1), -X-facing, top, bottom. Each
        /// vector lies in the plane of the faces that use it.
        /// </summary>
        private static Vector3D[] labelVectors = new Vector3D[]
{
            new Vector3D( 1, 0, 0), new Vector3D( 0, 0, -1), new Vector3D(-1, 0, 0),  new Vector3D( 0, 0, 1), new Vector3D( 0, 0, -1), new Vector3D( 0, 0, -1)
};
        /// <summary>
        /// Up direction for label text, indexed like labelVectors. The top and bottom faces use -X
        /// and +X because their plane contains no Y direction.
        /// </summary>
        private static Vector3D[] upVectors = new Vector3D[]
        {
            new Vector3D(0, 1, 0), new Vector3D(0, 1, 0), new Vector3D(0, 1, 0), new Vector3D(0, 1, 0), new Vector3D(-1, 0, 0), new Vector3D(1, 0, 0)
        };

        /// <summary>
        /// Corners of the cell x -3..-1, y -2..0, z -1..1, each moved Tiny toward the cell centre
        /// so the cube is 1.9 wide. The first four lie near z = 1 and the last four near z = -1,
        /// and the other cube arrays keep this order.
        /// </summary>
        private static readonly Point3D[] CubeVerticesA = new Point3D[]
        {
            
            new Point3D(-3 + Tiny, -2 + Tiny, 1 - Tiny),
            new Point3D(-3 + Tiny, 0 - Tiny, 1 - Tiny),
            new Point3D(-1 - Tiny, -2 + Tiny, 1 - Tiny),
            new Point3D(-1 - Tiny, 0 - Tiny, 1 - Tiny),

            // Back face
            new Point3D(-1 - Tiny, -2 + Tiny, -1 + Tiny),
            new Point3D(-1 - Tiny, 0 - Tiny, -1 + Tiny),
            new Point3D(-3 + Tiny, -2 + Tiny, -1 + Tiny),
            new Point3D(-3 + Tiny, 0 - Tiny, -1 + Tiny),
        };

        /// <summary>
        /// Cell x -1..1, y -2..0, the middle of the row.
        /// </summary>
        private static readonly Point3D[] CubeVerticesB = new Point3D[]
        {
            
            new Point3D(-1 + Tiny, -2 + Tiny,  1 - Tiny),
            new Point3D(-1 + Tiny, 0 - Tiny, 1 - Tiny),
            new Point3D(1 - Tiny, -2 + Tiny, 1 - Tiny),
            new Point3D(1 - Tiny, 0 - Tiny,  1 - Tiny),

            // Back face
            new Point3D(1 - Tiny, -2 + Tiny, -1 + Tiny),
            new Point3D(1 - Tiny, 0 - Tiny,  -1 + Tiny),
            new Point3D(-1 + Tiny, -2 + Tiny, -1 + Tiny),
            new Point3D(-1 + Tiny,  0 - Tiny,  -1 + Tiny),
        };

        /// <summary>
        /// Cell x 1..3, y -2..0, the right end of the row.
        /// </summary>
        private static readonly Point3D[] CubeVerticesC = new Point3D[]
        {
          
            new Point3D(1 + Tiny, -2 + Tiny, 1 - Tiny),
            new Point3D(1 + Tiny, 0 - Tiny, 1 - Tiny),
            new Point3D(3 - Tiny, -2 + Tiny, 1 - Tiny),
            new Point3D(3 - Tiny,  0 - Tiny, 1 - Tiny),

            // Back face
            new Point3D(3 - Tiny, -2 + Tiny, -1 + Tiny),
            new Point3D(3 - Tiny,  0 - Tiny, -1 + Tiny),
            new Point3D(1 + Tiny, -2 + Tiny, -1 + Tiny),
            new Point3D(1 + Tiny,  0 - Tiny, -1 + Tiny),
        };

        /// <summary>
        /// Cell x -3..-1, y 0..2, stacked on the cell of CubeVerticesA to form the L.
        /// </summary>
        private static readonly Point3D[] CubeVerticesD = new Point3D[]
        {
            // Front face
            new Point3D(-3 + Tiny, 0 + Tiny, 1 - Tiny),
            new Point3D(-3 + Tiny, 2 - Tiny, 1 - Tiny),
            new Point3D(-1 - Tiny,  0 + Tiny, 1 - Tiny),
            new Point3D(-1 - Tiny, 2 - Tiny, 1 - Tiny),

            // Back face
            new Point3D(-1 - Tiny,  0 + Tiny, -1 + Tiny),
            new Point3D(-1 - Tiny, 2 - Tiny, -1 + Tiny),
            new Point3D(-3 + Tiny,  0 + Tiny, -1 + Tiny),
            new Point3D(-3 + Tiny, 2 - Tiny, -1 + Tiny),
        };

        public LTetraCube(Viewport3D MainViewport, Model3DGroup modelGroup, Color color) : base(MyPoints)
        {
            Name = "L Tetra Cube";
            Letter = 'L';
            Id = 2;
            Color = color;

            this.MainViewport = MainViewport;
            ModelGroup = modelGroup;
            // Uses this.MainViewport, which is assigned just before, so this call must stay after
            // that assignment.
            this.Axes = new Axes(modelGroup, PieceModel, this.MainViewport, 0.07, 4, 0.4, 0.8);

            // Create a mesh
            Mesh = new MeshGeometry3D();

            // Each side becomes two triangles, (0,2,1) and (3,1,2), split along the 1–2 diagonal
            // with the same winding. Swapping corners within a group flips which way that side
            // faces.
            for (int i = 0; i < MyPoints.Length; i += 4) // Create the sides
            {
                Utility.AddTriangle(Mesh, MyPoints[i], MyPoints[i + 2], MyPoints[i + 1]);
                Utility.AddTriangle(Mesh, MyPoints[i + 3], MyPoints[i + 1], MyPoints[i + 2]);
            }

            // Cube colours are fixed and do not depend on the piece colour. Names are Id plus a
            // letter, here "2a" to "2d".
            Cubes = new Cube3D[4];
            Cubes[0] = new Cube3D(CubeVerticesA, modelGroup, Colors.Orange, $"{Id}a");
            Cubes[1] = new Cube3D(CubeVerticesB, modelGroup, Colors.Brown, $"{Id}b");
            Cubes[2] = new Cube3D(CubeVerticesC, modelGroup, Colors.Violet, $"{Id}c");
            Cubes[3] = new Cube3D(CubeVerticesD, modelGroup, Colors.NavajoWhite, $"{Id}d");
        }

        public override void DrawFaceLabels()
        {
            // Returns early without PieceModel, because every label copies its Transform.
            if (PieceModel == null) return;
            bool doubleSided = false;
            double textHeight = 0.4;
            // Maps side index j (0..17) to an orientation: 4 front, 2 +X-facing (x = 3 and x =
            // -1), 4 back, 2 at x = -3, 3 top and 3 bottom. Its length must equal 72 / 4 = 18
            // sides.
            int[] mapping = new int[] { 0, 0, 0, 0, 1, 1, 2, 2, 2, 2, 3, 3, 4, 4, 4, 5, 5, 5 };

            for (int i = 0, j = 0; i < MyPoints.Length; i += 4, j++)
            {
                var pointsOnSide = MyPoints.Skip(i).Take(4);

                // i / 4 always equals j, so the letter is 97 + j ('a' + j) for every side except j
                // = 11, which uses 65 + 11 = 76, uppercase 'L'. For example j = 0 gives "2a", j =
                // 5 gives "2f" and j = 11 gives "2L".
                string labelText = $"{Id}" + (char)(j == 11 ? (i / 4 + 65) : (i / 4 + 97));

                var textModel = TextLabel3D.CreateTextLabelModel3D(
                    labelText, Brushes.White, doubleSided, textHeight,
                    Center(pointsOnSide.ToArray(), labelText), labelVectors[mapping[j]], upVectors[mapping[j]]);
                // Labels are built in the piece's local coordinates, so they take PieceModel's
                // transform to appear on the placed piece.
                textModel.Transform = PieceModel.Transform;
                ModelGroup.Children.Add(textModel);
            }
        }

        /// <summary>
        /// Averages the four corners, then moves each coordinate Tiny further from zero, with zero
        /// treated as positive.
        /// </summary>
        private Point3D Center(Point3D[] points, string text)
        {
            double cx = (points[0].X + points[1].X + points[2].X + points[3].X) / 4;
            double cy = (points[0].Y + points[1].Y + points[2].Y + points[3].Y) / 4;
            double cz = (points[0].Z + points[1].Z + points[2].Z + points[3].Z) / 4;
            // For side j = 0 (x -3/-1, y -2/0, z = 1) the average (-2, -1, 1) becomes (-2.05,
            // -1.05, 1.05), just in front of the z = 1 face.
            Point3D center = new Point3D(cx >= 0 ? cx + Tiny : cx - Tiny, cy >= 0 ? cy + Tiny : cy - Tiny, cz >= 0 ? cz + Tiny : cz - Tiny);
            // Side "2f" is the face at x = -1 over y 0..2. It bounds cell x -3..-1, so it faces
            // +X. The general rule would give -1.05, inside the piece, so X becomes -1 + 0.05 =
            // -0.95 instead.
            if (text.Equals($"{Id}f"))   
            {
                center.X = cx + Tiny; 
            }
            return center; // Center, pushed slightly outward
        }

        /// <summary>
        /// Rebuilds CubesCopy from Utility.DeepCopyCubes on each call, then applies
        /// cumulativeRotationAndTranslation to the Points of each non-null entry, so the placed
        /// positions end up in CubesCopy rather than Cubes.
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

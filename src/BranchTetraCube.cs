/*
 * Defines one puzzle piece made of four 2-unit cells. A fixed table of quad faces builds its
 * triangle mesh, and four slightly shrunken cubes stand in for its cells during collision tests.
 * The constructor passes the face table to the SomaPiece base, builds the mesh two triangles per
 * quad and creates the four Cube3D cells. DrawFaceLabels puts a short text label on each of the 18
 * faces, following the piece model's current Transform. TransformCubes fills CubesCopy with
 * transformed copies of the cells, which CollisionDetection reads, while Cubes itself is left
 * untransformed.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Linq;
using System.Collections.Generic;

namespace MengerSpongeClipping
{
    public class BranchTetraCube : SomaPiece
    {
        #region data

        /// <summary>
        /// Tiny is used only in Center to push face labels off their faces; it matches the 0.05
        /// inset of the cube corner tables below.
        /// </summary>
        private const double Tiny = 0.05; // small fudge factor to avoid ambiguity in determining the correct cube for each face button 

        // BranchTetraCube 7
        static Point3D[] MyPoints = new Point3D[] {

                //Tetra
                new Point3D(-1, -2, 3),
                new Point3D(-1, 0, 3),
                new Point3D(1, -2, 3),
                new Point3D(1, 0, 3),

                new Point3D(1, -2, 1),
                new Point3D(1, 0, 1),
                new Point3D(3, -2, 1),
                new Point3D(3, 0, 1),

                new Point3D(-1, 0, 1),
                new Point3D(-1, 2, 1),
                new Point3D(1, 0, 1),
                new Point3D(1, 2, 1),

                //CubeD
                new Point3D(1, -2, 3),
                new Point3D(1, 0, 3),
                new Point3D(1, -2, 1),
                new Point3D(1, 0, 1),

                new Point3D(3, -2, 1),
                new Point3D(3, 0, 1),
                new Point3D(3, -2, -1),
                new Point3D(3, 0, -1),

                new Point3D(1, 0, 1),
                new Point3D(1, 2, 1),
                new Point3D(1, 0, -1),
                new Point3D(1, 2, -1),

                //Tetra
                new Point3D(3, -2, -1),
                new Point3D(3, 0, -1),
                new Point3D(1, -2, -1),
                new Point3D(1, 0, -1),

                new Point3D(1, -2, -1),
                new Point3D(1, 0, -1),
                new Point3D(-1, -2, -1),
                new Point3D(-1, 0, -1),

                new Point3D(1, 0, -1),
                new Point3D(1, 2, -1),
                new Point3D(-1, 0, -1),
                new Point3D(-1, 2, -1),

                //CubeC
                new Point3D(-1, -2, -1),
                new Point3D(-1, 0, -1),
                new Point3D(-1, -2, 1),
                new Point3D(-1, 0, 1),

                new Point3D(-1, -2, 1),
                new Point3D(-1, 0, 1),
                new Point3D(-1, -2, 3),
                new Point3D(-1, 0, 3),

                new Point3D(-1, 0, -1),
                new Point3D(-1, 2, -1),
                new Point3D(-1, 0, 1),
                new Point3D(-1, 2, 1),

                //CubeB
                new Point3D(-1, 0, 3),
                new Point3D(-1, 0, 1),
                new Point3D(1, 0, 3),
                new Point3D(1, 0, 1),

                new Point3D(-1, 2, 1),
                new Point3D(-1, 2, -1),
                new Point3D(1, 2, 1),
                new Point3D(1, 2, -1),

                new Point3D(1, 0, 1),
                new Point3D(1, 0, -1),
                new Point3D(3, 0, 1),
                new Point3D(3, 0, -1),

                //CubeA
                new Point3D(-1, -2, -1),
                new Point3D(-1, -2, 1),
                new Point3D(1, -2, -1),
                new Point3D(1, -2, 1),

                new Point3D(1, -2, -1),
                new Point3D(1, -2, 1),
                new Point3D(3, -2, -1),
                new Point3D(3, -2, 1),

                new Point3D(-1, -2, 1),
                new Point3D(-1, -2, 3),
                new Point3D(1, -2, 1),
                new Point3D(1, -2, 3)
        };

        /// <summary>
        /// labelVectors and upVectors are read together through the corres table in DrawFaceLabels,
        /// one entry per group of three consecutive faces. For example, entry 0, used by faces a to
        /// c, pairs (1,0,0) with up (0,1,0).
        /// </summary>
        static Vector3D[] labelVectors = new Vector3D[] {

            new Vector3D(1, 0, 0),
            new Vector3D(0, 0, -1),
            new Vector3D(-1, 0, 0),
            new Vector3D(0, 0, 1),
            new Vector3D(0, 0, -1),
            new Vector3D(0, 0, -1),
        };

        static Vector3D[] upVectors = new Vector3D[] {

            new Vector3D(0, 1, 0),
            new Vector3D(0, 1, 0),
            new Vector3D(0, 1, 0),
            new Vector3D(0, 1, 0),
            new Vector3D(-1, 0, 0),
            new Vector3D(1, 0, 0),
        };

        // face cubes
        private static readonly Point3D[] CubeVerticesA = new Point3D[]
        {
            // corners A
            new Point3D(-0.95, -1.95, 2.95), new Point3D(-0.95, -0.05, 2.95), new Point3D(0.95, -1.95, 2.95), new Point3D( 0.95, -0.05, 2.95),
            new Point3D( 0.95, -1.95, 1.05), new Point3D(0.95, -0.05, 1.05),  new Point3D(-0.95, -1.95, 1.05), new Point3D(-0.95, -0.05, 1.05)
        };

        /// <summary>
        /// Each corner table is one grid cell shrunk by 0.05 on every side. B spans x 1.05..2.95, y
        /// -1.95..-0.05 and z -0.95..0.95, which leaves a 0.1 gap to a cell it only touches, such
        /// as C at x ≤ 0.95.
        /// </summary>
        private static readonly Point3D[] CubeVerticesB = new Point3D[]
        {
            // corners B
            new Point3D(1.05, -1.95, 0.95), new Point3D(1.05, -0.05, 0.95),   new Point3D(2.95, -1.95, 0.95),  new Point3D(2.95, -0.05, 0.95),
            new Point3D(2.95, -1.95, -0.95), new Point3D(2.95, -0.05, -0.95), new Point3D(1.05, -1.95, -0.95), new Point3D(1.05, -0.05, -0.95)
        };

        private static readonly Point3D[] CubeVerticesC = new Point3D[]
        {
            // corners C
            new Point3D(-0.95, -1.95, 0.95), new Point3D(-0.95, -0.05, 0.95), new Point3D(0.95, -1.95, 0.95), new Point3D(0.95, -0.05, 0.95),
            new Point3D(0.95, -1.95, -0.95), new Point3D(0.95, -0.05, -0.95), new Point3D(-0.95, -1.95, -0.95), new Point3D(-0.95, -0.05, -0.95)
        };

        /// <summary>
        /// D is the only cell above y = 0; A, B and C share the band y -1.95..-0.05.
        /// </summary>
        private static readonly Point3D[] CubeVerticesD = new Point3D[]
        {
            // corners D
            new Point3D(-0.95, 0.05, 0.95), new Point3D(-0.95, 1.95, 0.95), new Point3D(0.95, 0.05, 0.95), new Point3D(0.95, 1.95, 0.95),
            new Point3D(0.95, 0.05, -0.95), new Point3D(0.95, 1.95, -0.95), new Point3D(-0.95, 0.05, -0.95), new Point3D(-0.95, 1.95, -0.95)
        };
        #endregion

        /// <summary>
        /// Axes receives PieceModel as it stands at this point in construction, after the base
        /// constructor has run.
        /// </summary>
        public BranchTetraCube(Viewport3D MainViewport, Model3DGroup modelGroup, Color color) : base(MyPoints)
        {
            Name = "Branch Tetra Cube";
            Letter = 'P';
            Id = 7;
            Color = color;
            this.MainViewport = MainViewport;
            ModelGroup = modelGroup;
            Axes = new Axes(modelGroup, PieceModel, this.MainViewport, 0.07, 4, 0.4, .8);

            Mesh = new MeshGeometry3D();
            // MyPoints holds 18 quads of four corners each (72 points), with corners 0 and 3
            // diagonally opposite. Triangles (0,2,1) and (3,1,2) therefore cover each quad across
            // the shared 1–2 diagonal, giving 36 triangles. Reordering corners would change which
            // side a triangle faces.
            for (int index = 0; index < MyPoints.Length; index += 4)
            {
                Utility.AddTriangle(Mesh, MyPoints[index], MyPoints[index + 2], MyPoints[index + 1]);// clockwise when viewed from outside the shape
                Utility.AddTriangle(Mesh, MyPoints[index + 3], MyPoints[index + 1], MyPoints[index + 2]);
            }

            // cubes
            Cubes = new Cube3D[4];
            // The Id strings 7a to 7d appear in the messages CollisionDetection builds for
            // intersecting cells.
            Cubes[0] = new Cube3D(CubeVerticesA, modelGroup, Colors.Pink, "7a");
            Cubes[1] = new Cube3D(CubeVerticesB, modelGroup, Colors.RosyBrown, "7b");
            Cubes[2] = new Cube3D(CubeVerticesC, modelGroup, Colors.SeaShell, "7c");
            Cubes[3] = new Cube3D(CubeVerticesD, modelGroup, Colors.LavenderBlush, "7d");
        }

        public override void DrawFaceLabels()
        {
            // Labels copy PieceModel's Transform, so nothing is drawn until the piece model
            // exists.
            if (PieceModel == null) return;

            bool doubleSided = false;
            double TextHeight = 0.4;
            // corres maps each of the 18 faces to one of six orientation entries, three faces per
            // entry. For example, face 7 maps to entry 2, which is (-1,0,0) with up (0,1,0).
            int[] corres = { 0, 0, 0, 1, 1, 1, 2, 2, 2, 3, 3, 3, 4, 4, 4, 5, 5, 5 };

            int iFace = 0;

            // index steps through MyPoints four at a time while iFace counts faces, so iFace
            // always equals index / 4.
            for (int index = 0; index < MyPoints.Length; index += 4, iFace++)
            {
                IEnumerable<Point3D> subset = MyPoints.Skip(index).Take(4);
                
                // The suffix turns the face number into a letter: index 0 gives 97, 'a', so the
                // first label is "7a". Face 11 alone uses 65 as its base and gives 'L' instead of
                // 'l', so the labels run 7a to 7k, 7L, then 7m to 7r.
                string label = string.Format("{0}{1}", Id, (char)(iFace == 11 ? index / 4 + 65 : index / 4 + 97));

                Model3D textModel = TextLabel3D.CreateTextLabelModel3D(
                    label,
                    Brushes.Black,
                    doubleSided,
                    TextHeight,
                    Center(subset.ToArray()),
                    labelVectors[corres[iFace]],
                    upVectors[corres[iFace]]);

                // Each label takes the piece model's current Transform. Labels from earlier calls
                // keep their own Transform, and nothing here removes them.
                textModel.Transform = PieceModel.Transform;
                ModelGroup.Children.Add(textModel);
            }
        }

        /// <summary>
        /// get face center
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        private Point3D Center(Point3D[] points)
        {
            // Averages the four corners, then moves each coordinate Tiny away from zero, treating
            // zero as positive. The first face averages to (0,-1,3) and is returned as
            // (0.05,-1.05,3.05).
            double x = (points[0].X + points[1].X + points[2].X + points[3].X) / 4;
            double y = (points[0].Y + points[1].Y + points[2].Y + points[3].Y) / 4;
            double z = (points[0].Z + points[1].Z + points[2].Z + points[3].Z) / 4;

            // fudge the labels a little
            Point3D center = new Point3D( x >=0 ? x+Tiny : x-Tiny, y >=0 ? y+Tiny : y-Tiny, z >=0 ? z+Tiny : z-Tiny);
            return center;
        }

        public override void TransformCubes()
        {
            // CubesCopy is replaced with a fresh deep copy before transforming, so the cumulative
            // transform lands on the copies' Points and does not stack on an earlier call's
            // result.
            CubesCopy = Utility.DeepCopyCubes(this);

            foreach (Cube3D cube in CubesCopy)
            {
                // Null entries are skipped here. CollisionDetection also skips null cells of the
                // selected piece, but it throws on a null cell of any other piece.
                if (cube != null)
                {
                    cumulativeRotationAndTranslation.Transform(cube.Points);
                }
            }
        }
    }
}

/*
 * Builds a four-cube puzzle piece from a static list of quads. The base constructor receives the
 * quads, the constructor turns each quad into two mesh triangles, and it creates four inset Cube3D
 * objects. When the base Draw has set PieceModel's transform, it calls DrawFaceLabels, which
 * places one label per quad, and then TransformCubes. TransformCubes applies the piece's
 * cumulative rotation and translation matrix to the cube copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Controls;

namespace MengerSpongeClipping
{
    /// <summary>
    /// Each group of four consecutive points in MyPoints is one square face. The face's position in
    /// that list also picks its label letter and its label orientation.
    /// </summary>
    public class RightScrewTetraCube : SomaPiece
    {
        /// <summary>
        /// Distance by which a label's center is pushed off its face, away from zero on each axis,
        /// so the text sits just outside the surface.
        /// </summary>
        private const double Tiny = 0.05;

        /// <summary>
        /// Holds 72 points, which make 18 quads. The length must stay a multiple of 4, or the i + 3
        /// read in the constructor overruns. It must also match the 18 entries of mapping in
        /// DrawFaceLabels.
        /// </summary>
        private static Point3D[] MyPoints = new Point3D[]
        {
            new Point3D(-1, -2,  1), new Point3D(-1,  0,  1), new Point3D(1, -2,  1), new Point3D(1,  0,  1),
            new Point3D( 1, -2,  1), new Point3D( 1,  0,  1), new Point3D(3, -2,  1), new Point3D(3,  0,  1),

            new Point3D(-1,  0,  3), new Point3D(-1,  2,  3), new Point3D(1,  0,  3), new Point3D(1,  2,  3),
            new Point3D( 3, -2,  1), new Point3D( 3,  0,  1), new Point3D(3, -2, -1), new Point3D(3,  0, -1),
            new Point3D( 1,  0,  3), new Point3D( 1,  2,  3), new Point3D(1,  0,  1), new Point3D(1,  2,  1),
            new Point3D( 1,  0,  1), new Point3D( 1,  2,  1), new Point3D(1,  0, -1), new Point3D(1,  2, -1),

            new Point3D(3, -2,  -1), new Point3D(3,  0, -1), new Point3D(1, -2, -1), new Point3D(1,  0, -1),
            new Point3D(1, -2,  -1), new Point3D(1,  0, -1), new Point3D(-1, -2, -1), new Point3D(-1,  0, -1),
            new Point3D(1,  0,  -1), new Point3D(1,  2, -1), new Point3D(-1,  0, -1), new Point3D(-1,  2, -1),

            new Point3D(-1, -2, -1), new Point3D(-1,  0, -1), new Point3D(-1, -2,  1), new Point3D(-1,  0,  1),
            new Point3D(-1,  0, -1), new Point3D(-1,  2, -1), new Point3D(-1,  0,  1), new Point3D(-1,  2,  1),
            new Point3D(-1,  0,  1), new Point3D(-1,  2,  1), new Point3D(-1,  0,  3), new Point3D(-1,  2,  3),

            new Point3D(-1,  2,  3), new Point3D(-1,  2,  1), new Point3D(1,  2,  3), new Point3D(1,  2,  1),
            new Point3D(-1,  2,  1), new Point3D(-1,  2, -1), new Point3D(1,  2,  1), new Point3D(1,  2, -1),

            // Internals
            new Point3D( 1,  0,  1), new Point3D( 1,  0, -1), new Point3D(3,  0,  1), new Point3D(3,  0, -1),
            new Point3D(-1, -2, -1), new Point3D(-1, -2,  1), new Point3D(1, -2, -1), new Point3D(1, -2,  1),
            new Point3D( 1, -2, -1), new Point3D( 1, -2,  1), new Point3D(3, -2, -1), new Point3D(3, -2,  1),
            new Point3D(-1,  0,  1), new Point3D(-1,  0,  3), new Point3D(1,  0,  1), new Point3D(1,  0,  3)
        };

        // Facial text labels
        private static Vector3D[] labelVectors = new Vector3D[]
        { 
            new Vector3D( 1, 0,  0), new Vector3D( 0, 0, -1), new Vector3D(-1, 0, 0), new Vector3D( 0, 0,  1), // Bottom ABCD
            new Vector3D( 1, 0,  0), new Vector3D( 1, 0,  0)  // Top of wings and Top Center
        };

        /// <summary>
        /// Read in pairs with labelVectors through mapping. Values 0 to 3 serve the first twelve
        /// faces, and 4 and 5 serve the last six.
        /// </summary>
        private static Vector3D[] upVectors = new Vector3D[]
        { 
            new Vector3D( 0, 1,  0), new Vector3D( 0, 1,  0), new Vector3D( 0, 1,  0), new Vector3D( 0, 1,  0), // ABCD
            new Vector3D(0, 0, -1), new Vector3D(0, 0, 1)  // Wings go on their opposite side so that side A always orients correctly. F for wing front and B for wing back.
        };

        // Individual Cube vertices

        private static readonly Point3D[] CubeVerticesA = new Point3D[]
        {
             new Point3D(-0.95, -1.95,  0.95),
             new Point3D(-0.95, -0.05,  0.95),
             new Point3D( 0.95, -1.95,  0.95),
             new Point3D( 0.95, -0.05,  0.95),
             new Point3D( 0.95, -1.95, -0.95),
             new Point3D( 0.95, -0.05, -0.95),
             new Point3D(-0.95, -1.95, -0.95),
             new Point3D(-0.95, -0.05, -0.95)
        };

        /// <summary>
        /// Each cube's corners lie 0.05 inside a 2-unit cell. For example, B spans x from 1.05 to
        /// 2.95 within the cell x = 1..3, which leaves visible gaps between neighbouring cubes. All
        /// four sets list their corners in the same order.
        /// </summary>
        private static readonly Point3D[] CubeVerticesB = new Point3D[]
        {
             new Point3D(1.05, -1.95,  0.95),
             new Point3D(1.05, -0.05,  0.95),
             new Point3D(2.95, -1.95,  0.95),
             new Point3D(2.95, -0.05,  0.95),
             new Point3D(2.95, -1.95, -0.95),
             new Point3D(2.95, -0.05, -0.95),
             new Point3D(1.05, -1.95, -0.95),
             new Point3D(1.05, -0.05, -0.95)
        };

        private static readonly Point3D[] CubeVerticesC = new Point3D[]
        {
             new Point3D(-0.95, 0.05,  0.95),
             new Point3D(-0.95, 1.95,  0.95),
             new Point3D( 0.95, 0.05,  0.95),
             new Point3D( 0.95, 1.95,  0.95),
             new Point3D( 0.95, 0.05, -0.95),
             new Point3D( 0.95, 1.95, -0.95),
             new Point3D(-0.95, 0.05, -0.95),
             new Point3D(-0.95, 1.95, -0.95)
        };

        private static readonly Point3D[] CubeVerticesD = new Point3D[]
        {
             new Point3D(-0.95, 0.05, 2.95),
             new Point3D(-0.95, 1.95, 2.95),
             new Point3D( 0.95, 0.05, 2.95),
             new Point3D( 0.95, 1.95, 2.95),
             new Point3D( 0.95, 0.05, 1.05),
             new Point3D( 0.95, 1.95, 1.05),
             new Point3D(-0.95, 0.05, 1.05),
             new Point3D(-0.95, 1.95, 1.05)
        };

        public RightScrewTetraCube(Viewport3D MainViewport, Model3DGroup modelGroup, Color color)
            : base(MyPoints)
        {
            Name = "Right Screw Tetra Cube";
            Letter = 'B';
            // Id becomes the first character of every label, such as "6a". The "6o" test in Center
            // relies on it being 6.
            Id = 6;
            Color = color;
            this.MainViewport = MainViewport;

            ModelGroup = modelGroup;
            Axes = new Axes(modelGroup, PieceModel, this.MainViewport, 0.07, 4.0, 0.4, 0.8);

            Mesh = new MeshGeometry3D();

            // Each quad p0..p3 becomes the triangles (p0, p2, p1) and (p3, p1, p2), which share
            // the p1-p2 diagonal. For example, the first quad spans x from -1 to 1 and y from -2
            // to 0 at z = 1.
            for (int i = 0; i < MyPoints.Length; i += 4)
            {
                Utility.AddTriangle(Mesh, MyPoints[i], MyPoints[i + 2], MyPoints[i + 1]);
                Utility.AddTriangle(Mesh, MyPoints[i + 3], MyPoints[i + 1], MyPoints[i + 2]);
            }

            Cubes = new Cube3D[4]; 
            Cubes[0] = new Cube3D(CubeVerticesA, modelGroup, Colors.Yellow, "6a");
            Cubes[1] = new Cube3D(CubeVerticesB, modelGroup, Colors.Brown, "6b");
            Cubes[2] = new Cube3D(CubeVerticesC, modelGroup, Colors.Violet, "6c");
            Cubes[3] = new Cube3D(CubeVerticesD, modelGroup, Colors.NavajoWhite, "6d");
        }

        public override void DrawFaceLabels()
        {
            // Returns early because the label transform below is copied from PieceModel, which is
            // only assigned in the base Draw.
            if (PieceModel == null)
                return;

            bool doubleSided = false;
            double textHeight = 0.4;
            
            // Add label text for every face of array to each axis
            int[] mapping = new int[] {0, 0, 0, // ABC, A is Bottom
                                       1, 1, 1, 
                                       2, 2, 2, 
                                       3, 3, 3,
                                       4, 4, 4, // EFJ, E is bottom
                                       5, 5, 5};
            // index counts quads and always equals j / 4. Labels therefore run "6a" to "6r",
            // except quad 11, which gets 'L' (11 + 65 = 76), giving "6L".
            int index = 0;
            for (int j = 0; j < MyPoints.Length; j += 4, index++)
            {
                // for every 4 points there is a cube face to add text to
                IEnumerable<Point3D> points = MyPoints.Skip(j).Take(4);

                // ABCD (See CubeOrigami.cs)
                string text = String.Format("{0}{1}", 
                    Id, 
                    (char)(index == 11 ? j / 4 + 65 : j / 4 + 97)); // Face label 11 is uppercase, the others are lowercase.
                // Label position comes from Center. The reading direction and up vector come from
                // the face group that mapping assigns to this quad.
                Model3D textModel = TextLabel3D.CreateTextLabelModel3D(
                    text,
                    Brushes.White, 
                    doubleSided, 
                    textHeight, 
                    Center(points.ToArray(), text),
                    labelVectors[mapping[index]],
                    upVectors[mapping[index]]);
                // Shares the piece's current transform so the label moves and rotates with the
                // piece.
                textModel.Transform = PieceModel.Transform;
                ModelGroup.Children.Add(textModel);
            }
        }

        /// <summary>
        /// Averages the four corners, then moves each coordinate Tiny away from zero. For quad 0,
        /// the center (0, -1, 1) becomes (0.05, -1.05, 1.05). A zero x or z goes positive, but y
        /// uses a strict test, so a zero y goes to -0.05.
        /// </summary>
        private Point3D Center(Point3D[] points, string text)
        {
            double x = (points[0].X + points[1].X + points[2].X + points[3].X) / 4.0;
            double y = (points[0].Y + points[1].Y + points[2].Y + points[3].Y) / 4.0;
            double z = (points[0].Z + points[1].Z + points[2].Z + points[3].Z) / 4.0;

            // This prevents the text from overlapping and protruding thought the other side of the face it's written on.
            Point3D center = new Point3D(
                x >= 0 ? x + Tiny : x - Tiny, 
                y >  0 ? y + Tiny : y - Tiny, 
                z >= 0 ? z + Tiny : z - Tiny);
            // Quad 14 ("6o") has corners (1,0,1), (1,0,-1), (3,0,1) and (3,0,-1). Its center (2,
            // 0, 0) first becomes (2.05, -0.05, 0.05). Abs flips y to +0.05, onto the side where
            // this label is shown.
            if (text.Equals("6o"))
            {
                center.Y = Math.Abs(center.Y);
            }
            return center;
        }

        // Note: Test Cube against the original points of C not Cube's C.
        public override void TransformCubes()
        {
            // Make a copy and then apply transform
            CubesCopy = Utility.DeepCopyCubes(this);
            foreach (Cube3D cube in CubesCopy)
            {
                if (cube != null)
                {
                    // Matrix3D.Transform rewrites the points array in place, so CubesCopy ends up
                    // holding world-space points. The base Draw, by contrast, renders Cubes by
                    // passing this same matrix to DrawCube as a transform.
                    cumulativeRotationAndTranslation.Transform(cube.Points);
                }
            }
        }
    }
}

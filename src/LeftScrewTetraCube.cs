/*
 * Builds one four-cube puzzle piece for a WPF 3D scene out of 18 square faces, stored as 72 corner
 * points. The constructor passes those points to SomaPiece, splits each group of four into two
 * mesh triangles, and creates four Cube3D objects from slightly shrunken cell corners.
 * DrawFaceLabels adds one text label per face to the shared model group, placed by Center and
 * given the piece model's current transform, so it does nothing until PieceModel exists.
 * TransformCubes applies the accumulated rotation and translation to a fresh copy of the cubes
 * held in CubesCopy.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace MengerSpongeClipping
{
    /// <summary>
    /// Represents the left screw tetra cube piece in the puzzle.
    /// </summary>
    class LeftScrewTetraCube : SomaPiece
    {
        /// <summary>
        /// Used twice: it shrinks each cube inward, leaving a 0.1 gap between neighbours, and it
        /// pushes label positions off their faces.
        /// </summary>
        private const double Tiny = 0.05; // tiny separation distance

        // the vertices for the piece's faces, 4 points per face.
        static private Point3D[] MyPoints =
        {
            new Point3D(-3, -2,  1), new Point3D(-3,  0,  1), new Point3D(-1, -2,  1), new Point3D(-1,  0,  1),
            new Point3D(-1, -2,  1), new Point3D(-1,  0,  1), new Point3D( 1, -2,  1), new Point3D( 1,  0,  1),
            new Point3D(-1,  0,  3), new Point3D(-1,  2,  3), new Point3D( 1,  0,  3), new Point3D( 1,  2,  3),
            new Point3D( 1, -2,  1), new Point3D( 1,  0,  1), new Point3D( 1, -2, -1), new Point3D( 1,  0, -1),
            new Point3D( 1,  0,  3), new Point3D( 1,  2,  3), new Point3D( 1,  0,  1), new Point3D( 1,  2,  1),
            new Point3D( 1,  0,  1), new Point3D( 1,  2,  1), new Point3D( 1,  0, -1), new Point3D( 1,  2, -1),
            new Point3D( 1, -2, -1), new Point3D( 1,  0, -1), new Point3D(-1, -2, -1), new Point3D(-1,  0, -1),
            new Point3D(-1, -2, -1), new Point3D(-1,  0, -1), new Point3D(-3, -2, -1), new Point3D(-3,  0, -1),
            new Point3D( 1,  0, -1), new Point3D( 1,  2, -1), new Point3D(-1,  0, -1), new Point3D(-1,  2, -1),
            new Point3D(-3, -2, -1), new Point3D(-3,  0, -1), new Point3D(-3, -2,  1), new Point3D(-3,  0,  1),
            new Point3D(-1,  0, -1), new Point3D(-1,  2, -1), new Point3D(-1,  0,  1), new Point3D(-1,  2,  1),
            new Point3D(-1,  0,  1), new Point3D(-1,  2,  1), new Point3D(-1,  0,  3), new Point3D(-1,  2,  3),
            new Point3D(-1,  2,  3), new Point3D(-1,  2,  1), new Point3D( 1,  2,  3), new Point3D( 1,  2,  1),
            new Point3D(-3,  0,  1), new Point3D(-3,  0, -1), new Point3D(-1,  0,  1), new Point3D(-1,  0, -1),
            new Point3D(-1,  2,  1), new Point3D(-1,  2, -1), new Point3D( 1,  2,  1), new Point3D( 1,  2, -1),
            new Point3D(-3, -2, -1), new Point3D(-3, -2,  1), new Point3D(-1, -2, -1), new Point3D(-1, -2,  1),
            new Point3D(-1, -2, -1), new Point3D(-1, -2,  1), new Point3D( 1, -2, -1), new Point3D( 1, -2,  1),
            new Point3D(-1,  0,  1), new Point3D(-1,  0,  3), new Point3D( 1,  0,  1), new Point3D( 1,  0,  3)

        };

        // the direction vectors for the face labels
        static private Vector3D[] labelVectors =
        {
            new Vector3D(1, 0, 0), new Vector3D(0, 0,-1), new Vector3D(-1,0, 0),
            new Vector3D(0, 0, 1), new Vector3D(0, 0,-1), new Vector3D(0, 0,-1)
        };

        // up vectors for the face labels:
        static private Vector3D[] upVectors =
        {
            new Vector3D(0, 1, 0), new Vector3D( 0,1,0), new Vector3D(0, 1,0),
            new Vector3D(0, 1, 0), new Vector3D(-1,0, 0), new Vector3D(1, 0,0)
        };

        // cube vertices
        static readonly private Point3D[] CubeVerticesA =
        {
            new Point3D(-3.0 + Tiny, -2.0 + Tiny, 1.0 - Tiny), new Point3D(-3.0 + Tiny, 0.0 - Tiny, 1.0 - Tiny),
            new Point3D(-1.0 - Tiny, -2.0 + Tiny, 1.0 - Tiny), new Point3D(-1.0 - Tiny, 0.0 - Tiny, 1.0 - Tiny),
            new Point3D(-1.0 - Tiny, -2.0 + Tiny, -1.0 + Tiny), new Point3D(-1.0 - Tiny, 0.0 - Tiny, -1.0 + Tiny),
            new Point3D(-3.0 + Tiny, -2.0 + Tiny, -1.0 + Tiny), new Point3D(-3.0 + Tiny, 0.0 - Tiny, -1.0 + Tiny)
        };

        /// <summary>
        /// Each of the four cube arrays is a 2-unit cell with every coordinate moved Tiny toward
        /// the cell's inside. For example, C's bottom sits at z = 1.05 and D's top at z = 0.95.
        /// </summary>
        static readonly private Point3D[] CubeVerticesB =
        {
            new Point3D(-1.0 + Tiny, -2.0 + Tiny, 1.0 - Tiny), new Point3D(-1.0 + Tiny, 0.0 - Tiny, 1.0 - Tiny),
            new Point3D( 1.0 - Tiny, -2.0 + Tiny, 1.0 - Tiny), new Point3D( 1.0 - Tiny, 0.0 - Tiny, 1.0 - Tiny),
            new Point3D( 1.0 - Tiny, -2.0 + Tiny, -1.0 + Tiny), new Point3D( 1.0 - Tiny, 0.0 - Tiny, -1.0 + Tiny),
            new Point3D(-1.0 + Tiny, -2.0 + Tiny, -1.0 + Tiny), new Point3D(-1.0 + Tiny, 0.0 - Tiny, -1.0 + Tiny)
        };

        static readonly private Point3D[] CubeVerticesC =
        {
            new Point3D(-1.0 + Tiny, 0.0 + Tiny, 3.0 - Tiny), new Point3D(-1.0 + Tiny, 2.0 - Tiny, 3.0 - Tiny),
            new Point3D( 1.0 - Tiny, 0.0 + Tiny, 3.0 - Tiny), new Point3D( 1.0 - Tiny, 2.0 - Tiny, 3.0 - Tiny),
            new Point3D( 1.0 - Tiny, 0.0 + Tiny, 1.0 + Tiny), new Point3D( 1.0 - Tiny, 2.0 - Tiny, 1.0 + Tiny),
            new Point3D(-1.0 + Tiny, 0.0 + Tiny, 1.0 + Tiny), new Point3D(-1.0 + Tiny, 2.0 - Tiny, 1.0 + Tiny)
        };
        
        static readonly private Point3D[] CubeVerticesD =
        {
            new Point3D(-1.0 + Tiny, 0.0 + Tiny, 1.0 - Tiny), new Point3D(-1.0 + Tiny, 2.0 - Tiny, 1.0 - Tiny),
            new Point3D( 1.0 - Tiny, 0.0 + Tiny, 1.0 - Tiny), new Point3D( 1.0 - Tiny, 2.0 - Tiny, 1.0 - Tiny),
            new Point3D( 1.0 - Tiny, 0.0 + Tiny, -1.0 + Tiny), new Point3D( 1.0 - Tiny, 2.0 - Tiny, -1.0 + Tiny),
            new Point3D(-1.0 + Tiny, 0.0 + Tiny, -1.0 + Tiny), new Point3D(-1.0 + Tiny, 2.0 - Tiny, -1.0 + Tiny)
        };

		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="MainViewport"></param>
		/// <param name="modelGroup"></param>
		/// <param name="color"></param>
		public LeftScrewTetraCube(Viewport3D MainViewport, Model3DGroup modelGroup, Color color) : base(MyPoints)
		{
			// Name, Letter and Id are inherited members; Id also becomes the prefix of every face
			// label and cube name.
			Name = "Left Screw Tetra Cube";
			Letter = 'A';
			// Labels are built as Id followed by a letter, so changing Id changes every label,
			// including the "5r" case tested in Center.
			Id = 5;   // always 5 for this piece
			Color = color;

			// set the viewport, modelGroup, and axes
			this.MainViewport = MainViewport;
			// Stored because DrawFaceLabels adds its label models to this group.
			ModelGroup = modelGroup;
			// The Axes object is attached to the same group and to the piece model.
			Axes = new Axes(modelGroup, PieceModel, this.MainViewport, 0.07, 4, 0.4, 0.8);

            // create the mesh
			Mesh = new MeshGeometry3D();
            // Steps through one face of four points at a time, so MyPoints.Length must stay a
            // multiple of 4.
            for (int i = 0; i < MyPoints.Length; i += 4)
            {
                // Both triangles share the p1–p2 diagonal. The order is chosen so that, for
                // example, face 0 on z = 1 winds counter-clockwise seen from +z; reordering a
                // quad's points flips which side counts as the front.
                Utility.AddTriangle(Mesh, MyPoints[i],     MyPoints[i + 2], MyPoints[i + 1]);
                Utility.AddTriangle(Mesh, MyPoints[i + 3], MyPoints[i + 1], MyPoints[i + 2]);

            }

			// create the 4 Cube3D objects for this piece
	        Cubes = new Cube3D[4];
	        // Cube names reuse the Id prefix, giving "5a" to "5d".
	        Cubes[0] = new Cube3D(CubeVerticesA, modelGroup, Colors.Orange, "5a");
	        Cubes[1] = new Cube3D(CubeVerticesB, modelGroup, Colors.Bisque, "5b");
	        Cubes[2] = new Cube3D(CubeVerticesC, modelGroup, Colors.Gainsboro, "5c");
	        Cubes[3] = new Cube3D(CubeVerticesD, modelGroup, Colors.Firebrick, "5d");
		}

        /// <summary>
        /// Override the virtual DrawFaceLabels method to place a label
        /// near the center of each face of this piece.
        /// </summary>
        public override void DrawFaceLabels()
        {
            // if not 3D don't do anything
            if (PieceModel == null) return;

            // label direction index for each face
            int[] mapping = {0, 0, 0, 1, 1, 1, 2, 2, 2, 3, 3, 3, 4, 4, 4, 5, 5, 5};

            // Passed through to TextLabel3D so each label is built single-sided.
            const bool doubleSided = false;
            const double textScale = 0.4;

            // draw a label for each face of this piece
            for (int i = 0, faceIndex = 0; i < MyPoints.Length; i += 4, faceIndex++) // 4 points per face
            {
                // Takes the four corners of the current face, matching the stride used when
                // building the mesh.
                var cubePoints = MyPoints.Skip(i).Take(4);
                // faceIndex equals i/4, so adding 97 gives lowercase ASCII: face 0 is "5a" and
                // face 17 is "5r". Face 11 alone adds 65 instead and becomes "5L".
                var label = String.Format("{0}{1}",  Id, (char)(faceIndex==11 ? i/4 + 65 : i/4 + 97));
                // The direction and up vectors come through mapping, which gives each run of three
                // consecutive faces the same orientation.
                var model = TextLabel3D.CreateTextLabelModel3D(label,   // e.g., "5a", "5b" etc
                        Brushes.Black, doubleSided, textScale, Center(cubePoints.ToArray(), label), 
                                        labelVectors[mapping[faceIndex]], upVectors[mapping[faceIndex]]);
                // Copies the piece's current transform so the label moves with the piece. Each
                // call adds 18 new label models to the group.
                model.Transform = PieceModel.Transform;
                ModelGroup.Children.Add(model);
            }

        }
        /// <summary>
        /// This helper method used to find the location for face labels
        /// takes the array of points for a face and returns the "center"
        /// </summary>
        private Point3D Center(Point3D[] points, string text)
        {
            // Averages the four corners. For face 0 this gives (-2, -1, 1).
            double x = (points[0].X + points[1].X + points[2].X + points[3].X) / 4;
            double y = (points[0].Y + points[1].Y + points[2].Y + points[3].Y) / 4;
            double z = (points[0].Z + points[1].Z + points[2].Z + points[3].Z) / 4;
            // Moves each coordinate Tiny away from zero, with zero treated as positive. Face 0
            // becomes (-2.05, -1.05, 1.05), which lifts the label off the z = 1 surface.
            Point3D center = new Point3D(x >= 0 ? x + Tiny : x - Tiny, 
                                         y >= 0 ? y + Tiny : y - Tiny, 
                                         z >= 0 ? z + Tiny : z - Tiny);
            // Only the label text picks out this face. Face 17 averages to (0, 0, 2) and becomes
            // (0.05, 0.05, 2.05) after the shift, and this branch turns its Y into -0.05.
            if (text.Equals("5r"))
            {
                center.Y = -center.Y;
            }
            return center;
        }
          
        /// <summary>
        /// Transform a deep copy of these cubes.
        /// </summary>
        public override void TransformCubes()
        {
            // Replaces CubesCopy with a new copy on every call, so the transform is applied to the
            // copy rather than to the Cubes entries.
            CubesCopy = Utility.DeepCopyCubes(this);
            foreach (Cube3D cube in CubesCopy)
            {
                // Null entries are skipped. Transform is called on each cube's Points array and
                // its return value is not used.
                if (cube != null)
                    cumulativeRotationAndTranslation.Transform(cube.Points);
            }
        }
    }
}

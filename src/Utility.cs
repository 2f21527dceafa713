/*
 * Collects static helpers for a WPF 3D scene: it builds a textured, labelled background room into
 * a caller's Model3DGroup, formats camera-direction and position text, classifies keys, measures
 * distance to a plane, tests whether a point lies in a four-point rectangle, and rounds and copies
 * cube points. DrawBackground reads the image folder from application settings and builds each
 * face through AddTriangle, which depends on AddPoint returning the index of the point it just
 * appended. The four static vectors are shared scratch state that only IsPointOnPlane writes, and
 * they keep the values from its last pass. The other methods are pure functions of their
 * arguments.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using System.Windows.Shapes;

namespace MengerSpongeClipping
{
    public static class Utility
    {
        public const double RadianToDegree = (180 / Math.PI);
        public const double DegreeToRadian = (Math.PI / 180);
        /// <summary>
        /// Half the edge of the background room; every corner coordinate in DrawBackground is plus
        /// or minus this value.
        /// </summary>
        public const double BoxSize = 20.0;

        /// <summary>
        /// Scratch vectors for IsPointOnPlane: edge U, edge V, normal N and the offset W from the
        /// first corner to the tested point. They are overwritten on each triangle pass.
        /// </summary>
        static Vector3D vectorU { get; set; }
        static Vector3D vectorV { get; set; }
        static Vector3D vectorN { get; set; }
        static Vector3D vectorW { get; set; }

        /// <summary>
        /// Draws Background
        /// </summary>
        /// <param name="MainViewport"></param>
        /// <param name="model_group"></param>
        /// <param name="backgroundOn"></param>
        public static void DrawBackground(Viewport3D MainViewport, Model3DGroup model_group, bool backgroundOn)
        {
            // When the background is off, the method returns before touching model_group, so the
            // group is left unchanged.
            if (!backgroundOn)
                return;
            // Label height in world units. CreateTextLabelModel3D makes a label text.Length times
            // this long, so "Ceiling" becomes 7 * 2 = 14 units wide.
            double heightLabel = 2.0;
            // Six faces of a 40-unit room centred on the origin, two triangles per face, so face i
            // uses points i*6 to i*6+5. The order of faces here must match image_file_names,
            // direction_labels, text_points, text_over and text_up.
            Point3D[] background_points = new Point3D[]
            {
                new Point3D(-BoxSize, BoxSize, BoxSize),    new Point3D(-BoxSize, -BoxSize, BoxSize),   new Point3D(-BoxSize, -BoxSize, -BoxSize),  //North
                new Point3D(-BoxSize, BoxSize, BoxSize),    new Point3D(-BoxSize, -BoxSize, -BoxSize),  new Point3D(-BoxSize, BoxSize, -BoxSize),
                new Point3D(-BoxSize, -BoxSize, BoxSize),   new Point3D(BoxSize, -BoxSize, BoxSize),    new Point3D(BoxSize, -BoxSize, -BoxSize),   //Floor
                new Point3D(-BoxSize, -BoxSize, BoxSize),   new Point3D(BoxSize, -BoxSize, -BoxSize),   new Point3D(-BoxSize, -BoxSize, -BoxSize),
                new Point3D(-BoxSize, BoxSize, -BoxSize),   new Point3D(-BoxSize, -BoxSize, -BoxSize),  new Point3D(BoxSize, -BoxSize, -BoxSize),   //West
                new Point3D(-BoxSize, BoxSize, -BoxSize),   new Point3D(BoxSize, -BoxSize, -BoxSize),   new Point3D(BoxSize, BoxSize, -BoxSize),
                new Point3D(BoxSize, BoxSize, BoxSize),     new Point3D(BoxSize, -BoxSize, BoxSize),    new Point3D(-BoxSize, -BoxSize, BoxSize),   //East
                new Point3D(BoxSize, BoxSize, BoxSize),     new Point3D(-BoxSize, -BoxSize, BoxSize),   new Point3D(-BoxSize, BoxSize, BoxSize),
                new Point3D(BoxSize, BoxSize, BoxSize),     new Point3D(BoxSize, -BoxSize, -BoxSize),   new Point3D(BoxSize, -BoxSize, BoxSize),    //South
                new Point3D(BoxSize, BoxSize, BoxSize),     new Point3D(BoxSize, BoxSize, -BoxSize),    new Point3D(BoxSize, -BoxSize, -BoxSize),
                new Point3D(-BoxSize, BoxSize, BoxSize),    new Point3D(BoxSize, BoxSize, -BoxSize),    new Point3D(BoxSize, BoxSize, BoxSize),     //Ceiling
                new Point3D(-BoxSize, BoxSize, BoxSize),    new Point3D(-BoxSize, BoxSize, -BoxSize),   new Point3D(BoxSize, BoxSize, -BoxSize)
            };

            // The four arrays below hold one slot per face and are indexed by the same face number
            // i as the tables that follow.
            GeometryModel3D[] background_models = new GeometryModel3D[6];
            MeshGeometry3D[] background_meshes = new MeshGeometry3D[6];
            DiffuseMaterial[] background_diffuse_materials = new DiffuseMaterial[6];
            ImageBrush[] background_image_brush = new ImageBrush[6];
            string[] image_file_names = new string[]
            {
                "wallPanelWoodGrain1.jpg", //North  
                "floorTile.jpg",           //Floor
                "wallPanelWoodGrain1.jpg", //East
                "wallPanelWoodGrain1.jpg", //West
                "wallPanelWoodGrain1.jpg", //South
                "clouds.jpg"               //Ceiling
            };
            string[] direction_labels = new string[]
            {
                "North",
                "Floor",
                "East",
                "West",
                "South",
                "Ceiling"
            };
            // Each label centre sits 0.1 inside its wall, for example x = -19.9 against the wall
            // at -20. This keeps the text slightly in front of the face instead of coplanar with
            // its texture.
            Point3D[] text_points = new Point3D[]
            {
                new Point3D(-19.9, 19.5,  5.5),
                new Point3D(-19.0, -19.9, 4.5),
                new Point3D(-6.0,  19.5, -19.9),
                new Point3D(6.0,   19.5,  19.9),
                new Point3D(19.9,  19.5,  5.5),
                new Point3D(-19.0,  19.9, 4.5),
            };
            // The direction along which each label's text runs. It is paired with text_up to
            // orient the flat label on its face.
            Vector3D[] text_over = new Vector3D[]
            {
                new Vector3D(0.0, 0.0, 1.0),
                new Vector3D(0.0, 0.0, 1.0),
                new Vector3D(1.0, 0.0, 0.0),
                new Vector3D(1.0, 0.0, 0.0),
                new Vector3D(0.0, 0.0, 1.0),
                new Vector3D(0.0, 0.0, 1.0),
            };
            // Floor and ceiling labels use -X as their up direction, so their text lies flat in
            // the horizontal plane.
            Vector3D[] text_up = new Vector3D[]
            {
                new Vector3D(0.0, 1.0, 0.0),
                new Vector3D(-1.0, 0.0, 0.0),
                new Vector3D(0.0, 1.0, 0.0),
                new Vector3D(0.0, 1.0, 0.0),
                new Vector3D(0.0, 1.0, 0.0),
                new Vector3D(-1.0, 0.0, 0.0),
            };
            // Adds a trailing separator when one is missing, so the plain concatenation with a
            // file name forms a path. On Windows, "images" becomes "images\".
            string image_folder = Properties.Settings.Default.ImageFileLocation; 
            if (!image_folder.EndsWith($"{System.IO.Path.DirectorySeparatorChar}"))
            {
                image_folder = image_folder + $"{System.IO.Path.DirectorySeparatorChar}";
            }
            for (int i = 0; i < background_models.Length; i++)
            {
                // k is the first of this face's six points. For example, face 2 uses points 12 to
                // 17.
                int k = i * 6;
                background_meshes[i] = new MeshGeometry3D();
                AddTriangle(background_meshes[i], background_points[k + 0], background_points[k + 1], background_points[k + 2]);
                // Three texture coordinates follow each AddTriangle so they pair index for index
                // with the three positions just appended. The first four faces use one UV layout
                // and the last two use another.
                if (i < 4)
                {
                    background_meshes[i].TextureCoordinates.Add(new Point(0, 0));
                    background_meshes[i].TextureCoordinates.Add(new Point(0, 1));
                    background_meshes[i].TextureCoordinates.Add(new Point(1, 1));
                } else
                {
                    background_meshes[i].TextureCoordinates.Add(new Point(1, 0));
                    background_meshes[i].TextureCoordinates.Add(new Point(0, 1));
                    background_meshes[i].TextureCoordinates.Add(new Point(1, 1));
                }

                AddTriangle(background_meshes[i], background_points[k + 3], background_points[k + 4], background_points[k + 5]);
                if (i < 4)
                {
                    background_meshes[i].TextureCoordinates.Add(new Point(0, 0));
                    background_meshes[i].TextureCoordinates.Add(new Point(1, 1));
                    background_meshes[i].TextureCoordinates.Add(new Point(1, 0));
                } else
                {
                    background_meshes[i].TextureCoordinates.Add(new Point(1, 0));
                    background_meshes[i].TextureCoordinates.Add(new Point(0, 0));
                    background_meshes[i].TextureCoordinates.Add(new Point(0, 1));
                }

                background_image_brush[i] = new ImageBrush();
                string image_file_name = image_folder + image_file_names[i];
                // A missing image file does not stop the build; that face is drawn in solid cyan
                // instead.
                if (!File.Exists(image_file_name))
                {
                    background_diffuse_materials[i] = new DiffuseMaterial(new SolidColorBrush(Colors.Cyan));
                    background_models[i] = new GeometryModel3D(background_meshes[i], background_diffuse_materials[i]);
                }
                else
                {
                    // The file that was checked loads through an absolute file Uri of its full path.
                    background_image_brush[i].ImageSource = new BitmapImage(new Uri(System.IO.Path.GetFullPath(image_file_name), UriKind.Absolute));
                    background_diffuse_materials[i] = new DiffuseMaterial(background_image_brush[i]);

                    background_models[i] = new GeometryModel3D(background_meshes[i], background_diffuse_materials[i]);
                }

                // The label is double-sided, so it can be read from either side of the face.
                Model3D text_label = TextLabel3D.CreateTextLabelModel3D(
                    text: direction_labels[i], textColor: Brushes.Black, bDoubleSided: true,
                    height: heightLabel, center: text_points[i], over: text_over[i], up: text_up[i]);

                // Each face adds its model and then its label, giving the group 12 new children
                // per call. Calling the method again adds another set.
                model_group.Children.Add(background_models[i]);
                model_group.Children.Add(text_label);
            }
        }

        /// <summary>
        /// Add Point of type Point3D[] to collection 
        /// </summary>
        /// <param name="points"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static int AddPoint(Point3DCollection points, Point3D point)
        {
            // Returns the index of the point just appended. Because every call appends, triangles
            // never share vertices, and each triangle's corners can carry their own texture
            // coordinates.
            points.Add(point);
            return points.Count - 1;
        }

        /// <summary>
        /// Add Triangle to a pointmesh
        /// </summary>
        /// <param name="mesh"></param>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <param name="point3"></param>
        public static void AddTriangle(MeshGeometry3D mesh, Point3D point1, Point3D point2, Point3D point3)
        {
            // Add the points to the mesh and get their indices.
            int index1 = AddPoint(mesh.Positions, point1);
            int index2 = AddPoint(mesh.Positions, point2);
            int index3 = AddPoint(mesh.Positions, point3);

            // Create the triangle.
            mesh.TriangleIndices.Add(index1);
            mesh.TriangleIndices.Add(index2);
            mesh.TriangleIndices.Add(index3);
        }

        /// <summary>
        /// Return text for direction camera is pointing
        /// </summary>
        /// <param name="CameraThetaDeg"></param>
        /// <param name="CameraPhiDeg"></param>
        /// <returns></returns>
        public static string Direction(double CameraThetaDeg, double CameraPhiDeg)
        {
            // Only the magnitude of theta is used, so -45 and 45 both read as North East. Values
            // of 350 or more, including 370, fall into the North branch.
            float cameraViewFromNorth = Math.Abs((float)CameraThetaDeg);
            string cameraView = string.Empty;
            // The ranges cover every ordinary number, so the final else is reached only by NaN,
            // for which all these comparisons are false. Example: theta -95 becomes 95 and gives
            // "East".
            if (cameraViewFromNorth >= 20.0f && cameraViewFromNorth < 80.0f)
            {
                cameraView = String.Format("North East (\u03F4={0:f1}°)", cameraViewFromNorth);
            } else if (cameraViewFromNorth >= 80.0f && cameraViewFromNorth < 100.0f)
            {
                cameraView = String.Format("East (\u03F4={0:f1}°)", cameraViewFromNorth);
            }
            else if (cameraViewFromNorth >= 100.0f && cameraViewFromNorth < 170.0f)
            {
                cameraView = String.Format("South East (\u03F4={0:f1}°)", cameraViewFromNorth);
            }
            else if (cameraViewFromNorth >= 170.0f && cameraViewFromNorth < 190.0f)
            {
                cameraView = String.Format("South (\u03F4={0:f1}°)", cameraViewFromNorth);
            }
            else if (cameraViewFromNorth >= 190.0f && cameraViewFromNorth < 260.0f)
            {
                cameraView = String.Format("South West (\u03F4={0:f1}°)", cameraViewFromNorth);
            }
            else if (cameraViewFromNorth >= 260.0f && cameraViewFromNorth < 280.0f)
            {
                cameraView = String.Format("West (\u03F4={0:f1}°)", cameraViewFromNorth);
            }
            else if (cameraViewFromNorth >= 280.0f && cameraViewFromNorth < 350.0f)
            {
                cameraView = String.Format("North West (\u03F4={0:f1}°)", cameraViewFromNorth);
            }
            else if (cameraViewFromNorth >= 350.0f || cameraViewFromNorth < 20.0f)
            {
                cameraView = String.Format("North (\u03F4={0:f1}°)", cameraViewFromNorth);
            }
            else
                cameraView = $"error {cameraViewFromNorth}";

            // A steep pitch overrides the compass text: phi of 80 or more reads Down and phi of
            // -80 or less reads Up. The theta value is still shown in the text.
            if (CameraPhiDeg >= 80.0)
            {
                cameraView = String.Format("Down (\u03F4={0:f1}°)", cameraViewFromNorth);
            }
            else if (CameraPhiDeg <= -80.0)
            {
                cameraView = String.Format("Up (\u03F4={0:f1}°)", cameraViewFromNorth);
            }


            // For example, theta 95 and phi 0 give "Looking East" followed by the theta symbol and
            // 95.0°.
            return $"Looking {cameraView}";
        }


        /// <summary>
        /// Resturn true is a camera arrow key has been pressed
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool IsCameraKey(System.Windows.Input.Key key)
        {
            // Accepts the four arrow keys and both the numeric-pad and main-keyboard plus and
            // minus keys.
            return (
                System.Windows.Input.Key.Up == key ||
                System.Windows.Input.Key.Down == key ||
                System.Windows.Input.Key.Left == key ||
                System.Windows.Input.Key.Right == key ||
                System.Windows.Input.Key.Add == key ||
                System.Windows.Input.Key.OemPlus == key ||
                System.Windows.Input.Key.Subtract == key ||
                System.Windows.Input.Key.OemMinus == key);
        }

        /// <summary>
        /// Return a string for text cube positions
        /// </summary>
        /// <param name="rotateX"></param>
        /// <param name="rotateY"></param>
        /// <param name="rotateZ"></param>
        /// <param name="rotationCount"></param>
        /// <param name="translateX"></param>
        /// <param name="translateY"></param>
        /// <param name="translateZ"></param>
        /// <returns></returns>
        public static string DisplayPositions(double rotateX, double rotateY, double rotateZ, int rotationCount, double translateX, double translateY, double translateZ)
        {
            // Rotations print in degrees and translations in world units, each with one decimal
            // place.
            string rotationString = String.Format("Rotations: X: {0:f1}\u00b0 Y: {1:f1}\u00b0 Z: {2:f1}\u00b0 Count: {3}  Translations: X: {4:f1} {5:f1} {6:f1}",
                rotateX, rotateY, rotateZ, rotationCount, translateX, translateY, translateZ);
            return rotationString;
        }

        /// <summary>
        /// Distance of a Point from a Plane
        /// </summary>
        /// <param name="point"></param>
        /// <param name="planeCoefficients"></param>
        /// <param name="dPlane"></param>
        /// <returns></returns>
        public static double DistanceFromPlaneToPoint(Point3D point, Vector3D planeCoefficients, double dPlane)
        {
            // Returns the signed distance (ax + by + cz + d) / |(a, b, c)|, positive on the side
            // the coefficient vector points to. Example: coefficients (0, 0, 2), dPlane 0 and
            // point (1, 1, 3) give 6 / 2 = 3.
            double distanceFromPlaneToPoint = (planeCoefficients.X * point.X + planeCoefficients.Y * point.Y + planeCoefficients.Z * point.Z + dPlane) / Math.Sqrt(Math.Pow(planeCoefficients.X, 2) + Math.Pow(planeCoefficients.Y, 2) + Math.Pow(planeCoefficients.Z, 2));
            return distanceFromPlaneToPoint;
        }

        /// <summary>
        /// Test if point ape on plane, point has been rounded with ToApproxPoint with 3 decimal placed
        /// </summary>
        /// <param name="point"> point being tested</param>
        /// <param name="rectPlane"> Rectangle3D defined by four points</param>
        /// <returns></returns>
        public static bool IsPointOnPlane(Point3D point, Rectangle3D rectPlane)
        {
            // The rectangle is split into triangles (P0, P1, P2) and (P0, P2, P3), with one result
            // per triangle.
            bool[] ret = new bool[2]; //triangle1 triangle 2

            for (int i = 0; i < 2; i++)  //Check for plane abc and  a c d
            {
                if (i == 0)
                {
                    // First pass: the edges run from P0 to P1 and from P0 to P2, and the normal is
                    // their cross product.
                    vectorU = rectPlane.Points[1] - rectPlane.Points[0];
                    vectorV = rectPlane.Points[2] - rectPlane.Points[0];
                    vectorN = Vector3D.CrossProduct(vectorU, vectorV);
                    vectorW = point - rectPlane.Points[0];
                }
                else
                {
                    vectorU = rectPlane.Points[2] - rectPlane.Points[0];
                    vectorV = rectPlane.Points[3] - rectPlane.Points[0];
                    vectorN = Vector3D.CrossProduct(vectorU, vectorV);
                    vectorW = point - rectPlane.Points[0];
                }

                Vector3D uw = Vector3D.CrossProduct(vectorU, vectorW);
                Vector3D wv = Vector3D.CrossProduct(vectorW, vectorV);
                // The squared normal length normalises the two cross-product projections into
                // barycentric weights.
                double denom = vectorN.LengthSquared;

                //Using the algirithm from the page found at geomalgorithms.com - 3d triangles
                double a1 = Vector3D.DotProduct(uw, vectorN) / denom;   //Transparency of A - 1
                // Example: for the square (0,0,0), (1,0,0), (1,1,0), (0,1,0) and the point (0.5,
                // 0.25, 0), the first pass gives n = (0,0,1), a1 = 0.25, a2 = 0.25 and a3 = 0.5.
                // All three are in range, so the result is true.
                double a2 = Vector3D.DotProduct(wv, vectorN) / denom;   //Transparency of B - 2
                double a3 = 1 - a1 - a2;   //Transparency of C- 3

                // intersection is inside triangle, if Ri+Rj+Rk= 1 & 0<Ri,Rj,Rk<1
                ret[i] = 0 <= a3 && a3 <= 1 && 0 <= a2 && a2 <= 1 && 0 <= a1 && a1 <= 1;    //Test if the star intersects the mesh
            }

            // The bounds are inclusive, so points on an edge or on the shared diagonal count as on
            // the rectangle.
            return ret[0] || ret[1]; 
        }

        /// <summary>
        /// Normalize Point to three decimal points.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public static Point3D ToApproxPoint(Point3D point)
        {
            // Rounds each coordinate to three decimals, for example 1.23456 to 1.235. Points that
            // differ only by floating-point noise then compare equal.
            return new Point3D(Math.Round(point.X, 3), Math.Round(point.Y, 3), Math.Round(point.Z, 3));
        }

        /// <summary>
        /// Make a deep copy of previous object.
        /// </summary>
        /// <param name="somaPiece"></param>
        /// <returns></returns>
        public static Cube3D[] DeepCopyCubes(SomaPiece somaPiece)
        {
            // The copy has the same length as the source. Null cube slots are skipped and stay
            // null at the same index.
            Cube3D[] deepCopyCubes = new Cube3D[somaPiece.Cubes.Length];

            for (int c = 0; c < somaPiece.Cubes.Length; c++)
            {
                if (somaPiece.Cubes[c] == null)
                    continue;
                Point3D[] deepPoints = new Point3D[somaPiece.Cubes[c].Points.Length];
                for (int i = 0; i < somaPiece.Cubes[c].Points.Length; i++)
                {
                    deepPoints[i] = ToApproxPoint(somaPiece.Cubes[c].Points[i]);
                }
                // Only the rounded points and the Id carry over; the copy gets no model and a
                // fixed AliceBlue colour. Point3D is a struct, so deepPoints holds independent
                // values.
                deepCopyCubes[c] = new Cube3D(points: deepPoints, model: null, color: Colors.AliceBlue, id: somaPiece.Cubes[c].Id);

            }
            return deepCopyCubes;
        }

        /// <summary>
        /// Accepts Space or any key from NumPad1 through NumPad7 inclusive, using the Key enum's
        /// consecutive numeric-pad values.
        /// </summary>
        public static bool IsSelectionKey(System.Windows.Input.Key key) { return key == System.Windows.Input.Key.Space || (key >= System.Windows.Input.Key.NumPad1 && key <= System.Windows.Input.Key.NumPad7); }
    }
}

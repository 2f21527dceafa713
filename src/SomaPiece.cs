using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Controls;
using System.Collections.Generic;
using System;
using System.Windows.Media.Animation;
using MengerSpongeClipping.Properties;

namespace MengerSpongeClipping
{
    /// <summary>
    /// Base for all pieces: it keeps the rotation matrix apart from the translation matrix so each
    /// can change alone, and keeps an undo list of past rotations.
    /// </summary>
    public class SomaPiece
    {
        // Rotation stuff

        public readonly Point3D[] Points;

        /// <summary>
        /// Reset by clearing rotations and restored on undo from the history's rotation fields.
        /// </summary>
        public double rotateX, rotateY, rotateZ; // Axis along which rotation is performed 
        public Matrix3D saveCumulativeRotationMatrix;  // For the rotation.
        public Matrix3D cumulativeRotationAndTranslation;

        //Used for translation - Here because calls to DrawCube created a new one every time and it reset to the new points instead of keepping the existing and adding to it.
        public const float CubeSize = 2; // Each cube is 2 x 2 x 2
        public Cube3D[] Cubes { get; set; }
        public Cube3D[] CubesCopy { get; set; }

        public enum Pieces { LTriCube_V, LTetraCube_L, TTetraCube_T, STetraCube_Z, LeftScrewTetraCube_A, RightScrewTetraCube_B, BranchTetraCube_P}
        public double rotateIncrement { get; set; } 
        public double translateX, translateY, translateZ; // Translation values. Zero is the center of the solid puzzle.
        private AxisAngleRotation3D axisAngleRotation3d { get; set; }
        public Vector3D newX { get; set; }
        public Vector3D newY { get; set; }
        public Vector3D newZ { get; set; }
        public Matrix3D TranslationMatrix;
        public List<RotationHistory> previousRotationList { get; set; }
        private double AnimationSpeed { get; set; }

        // Constructor
        public SomaPiece(Point3D[] points)
        {
            Points = points;
            rotateIncrement = Settings.Default.SomaPieceRotateIncrement;
            axisAngleRotation3d = new AxisAngleRotation3D();
            previousRotationList = new List<RotationHistory>();
            AnimationSpeed = Settings.Default.AnimationSpeed;
        }
     
        // Properties
        protected Viewport3D MainViewport { get; set; }
        protected Model3DGroup ModelGroup { get; set; }
        protected MeshGeometry3D Mesh { get; set; }
        protected Axes Axes { get; set; }
        public GeometryModel3D PieceModel { get; set; }
        public string Name { get; set; }    
        public int Id { get; set; }
        protected char Letter { get; set; }
        protected System.Windows.Media.Color Color { get; set; }

        /// <summary>
        /// Draw the piece object (Called after a piece has been selected)
        /// </summary>
        /// <param name="currentKey"></param>
        /// <param name="currentCtrl"></param>
        /// <param name="currentShift"></param>
        /// <param name="selectedPiece"></param>
        /// <param name="faceLabelsOn"></param>
        public virtual void Draw(Key currentKey, bool currentCtrl, bool currentShift, bool selectedPiece, bool faceLabelsOn)
        {
            // The new brush and model are made on every Draw, so any transform must be set again
            // below.
            Brush brushColor = selectedPiece == false ? new SolidColorBrush(Colors.Gray) : new SolidColorBrush(Color);
            brushColor.Opacity = 0.9;

            DiffuseMaterial material = new DiffuseMaterial(brushColor);
            PieceModel = new GeometryModel3D(Mesh, material);

            if (RotationKeys.IsRotationKey(currentKey) || TranslationKeys.IsTranslationKey(currentKey))
            {
                RotateTransform3D rotate3d = new RotateTransform3D();

                Point3D[] points = new Point3D[] {
                    new Point3D(1, 0, 0), 
                    new Point3D(0, 1, 0),
                    new Point3D(0, 0, 1) };
                // Passing the unit axes through the saved rotation gives the piece's current local
                // axes, so a key turns the piece about its own axis and not the world axis.
                saveCumulativeRotationMatrix.Transform(points);

                // This section is really easy to forget when changing it.
                newX = new Vector3D(points[0].X, points[0].Y, points[0].Z);
                newY = new Vector3D(points[1].X, points[1].Y, points[1].Z);
                newZ = new Vector3D(points[2].X, points[2].Y, points[2].Z);
                // Ctrl+X and Ctrl+Y set no transform below, so the piece keeps where it stands.
                PieceModel.Transform = new MatrixTransform3D(cumulativeRotationAndTranslation);
           

                if (currentKey == RotationKeys.XrotateKey)
                {
                    axisAngleRotation3d.Axis = newX;
                    axisAngleRotation3d.Angle = currentShift ? -rotateIncrement : rotateIncrement;
                    rotate3d.Rotation = axisAngleRotation3d;
                }
                else if (currentKey == RotationKeys.YrotateKey)
                {
                    axisAngleRotation3d.Axis = newY;
                    axisAngleRotation3d.Angle = currentShift ? -rotateIncrement : rotateIncrement;
                    rotate3d.Rotation = axisAngleRotation3d;
                }
                else if (currentKey == RotationKeys.ZrotateKey)
                {
                    if (!currentCtrl)
                    {
                        axisAngleRotation3d.Axis = newZ;
                        axisAngleRotation3d.Angle = currentShift ? -rotateIncrement : rotateIncrement;
                        rotate3d.Rotation = axisAngleRotation3d;
                    }
                    else // Undo last rotation
                    {
                        if (previousRotationList.Count > 0)
                        {
                            // With one entry left, undo returns to identity, because the identity
                            // is never stored.
                            if (previousRotationList.Count == 1)
                            {
                                ClearRotations();
                            }
                            else
                            {
                                // The last entry is the current state, so the entry before it is
                                // restored and then the last one is dropped.
                                int i = (previousRotationList.Count - 2);
                                saveCumulativeRotationMatrix = previousRotationList[i].Matrix;
                                rotateX = previousRotationList[i].Xrotation;
                                rotateY = previousRotationList[i].Yrotation;
                                rotateZ = previousRotationList[i].Zrotation;
                                previousRotationList.RemoveAt(previousRotationList.Count - 1);
                            }
                        }
                        // Save the combination of rotations and translations.
                        // Order does matter in a Transform3DGroup. When dealing with matrixTransform instead of a Transform3DGroup, order is reversed because you use Matrix3D.Multiply() instead.
                        cumulativeRotationAndTranslation = Matrix3D.Multiply(saveCumulativeRotationMatrix, TranslationMatrix);
                        MatrixTransform3D mtf3d = new MatrixTransform3D();
                        mtf3d.Matrix = cumulativeRotationAndTranslation;
                        PieceModel.Transform = mtf3d;
                    }
                }
                else if (TranslationKeys.IsTranslationKey(currentKey))
                {
                        Transform3DGroup translate = new Transform3DGroup();
                        TranslateTransform3D translateTransform3d = new TranslateTransform3D();
                        translateTransform3d.OffsetX = translateX;
                        translateTransform3d.OffsetY = translateY;
                        translateTransform3d.OffsetZ = translateZ;
                        translate.Children.Add(translateTransform3d);
                        // Only the translation is rebuilt; the saved rotation stays and is
                        // combined again on the next line.
                        TranslationMatrix = translate.Value;
                        cumulativeRotationAndTranslation = Matrix3D.Multiply(saveCumulativeRotationMatrix, TranslationMatrix);
                        MatrixTransform3D mtf3d = new MatrixTransform3D();
                        mtf3d.Matrix = cumulativeRotationAndTranslation;
                        PieceModel.Transform = mtf3d;
                }
 
                // Rotation
                if (RotationKeys.IsRotationKey(currentKey) && !currentCtrl) 
                {
                    // The transforms are applied in list order: old rotation, the animated step,
                    // then translation.
                    Transform3DGroup t = new Transform3DGroup();
                    t.Children.Clear();
                    Vector3D axis = axisAngleRotation3d.Axis;
                    Rotation3DAnimation animation = new Rotation3DAnimation
                    {
                        By = new AxisAngleRotation3D(axis, currentShift ? -rotateIncrement : rotateIncrement),
                        Duration = TimeSpan.FromSeconds(AnimationSpeed),
                        IsCumulative = false
                    };

                    // First use the old cumulative matrix so when it animates the piece first symbolically de-rotates and then re-rotates to the new position.
                    MatrixTransform3D matrixTransform3d = new MatrixTransform3D();
                    matrixTransform3d.Matrix = saveCumulativeRotationMatrix;
                    t.Children.Add(matrixTransform3d);

                    // Rotation works here in this order: first de-rotation, then the new rotation, followed by saved translation matrix.
                    RotateTransform3D rotation = new RotateTransform3D();
                    // The animation animates only this step; the saved matrix below jumps straight
                    // to the end result.
                    rotation.BeginAnimation(RotateTransform3D.RotationProperty, animation);
                    t.Children.Add(rotation);

                    MatrixTransform3D mtf3d = new MatrixTransform3D();
                    mtf3d.Matrix = TranslationMatrix;
                   // Translation should not add any animation of its own so add it normally.
                    t.Children.Add(mtf3d);

                    PieceModel.Transform = t;

                    // update the cumulative matrix after animation completes so it's the new current cumulative matrix.
                    // This way it will de-rotate from the current cumulative rotation positions instead of from the previous one
                    Matrix3D m0 = rotate3d.Value;
                    // Updated before the animation finishes so the next key starts from the new
                    // orientation.
                    saveCumulativeRotationMatrix = Matrix3D.Multiply(saveCumulativeRotationMatrix, m0);
                    cumulativeRotationAndTranslation = Matrix3D.Multiply(saveCumulativeRotationMatrix, TranslationMatrix);
                }

                // Save the previous rotation so we can undo a rotation using ctrl-Z for more than one rotation back
                if (RotationKeys.IsRotationKey(currentKey) && !currentCtrl) 
                {
                    // Stored after the update, so each entry holds the state after its rotation.
                    if (!saveCumulativeRotationMatrix.IsIdentity)
                    {  // Save it only if it's not just the identity matrix (not rotated yet)
                        RotationHistory rotationHistory = new
                            RotationHistory(saveCumulativeRotationMatrix, rotateX, rotateY, rotateZ);
                        previousRotationList.Add(rotationHistory);
                    }
                }
            }
            else if (currentKey == Key.None || Utility.IsSelectionKey(currentKey) || currentKey == Key.A || currentKey == Key.B ||
                                               currentKey == Key.Escape ||
                                               currentKey == Key.F       || currentKey == Key.I  || currentKey == Key.N ||
                                               currentKey == Key.P       || currentKey == Key.G  || currentKey == Key.L ||
                                               currentKey == Key.R       || currentKey == Key.W ||
                                               currentKey == Key.Up      || currentKey == Key.Down ||
                                               currentKey == Key.Left    || currentKey == Key.Right ||
                                               currentKey == Key.Add     || currentKey == Key.OemPlus || currentKey == Key.Subtract || currentKey == Key.OemMinus ||
                                               currentKey == Key.LeftCtrl || currentKey == Key.RightCtrl)
            {
                MatrixTransform3D mtf3d = new MatrixTransform3D();
                mtf3d.Matrix = cumulativeRotationAndTranslation;
                PieceModel.Transform = mtf3d;
            }
            else
                throw new Exception("unknown key: " + currentKey.ToString());

            // PieceModel is added again on every Draw; the caller must clear the group first or
            // copies pile up.
            ModelGroup.Children.Add(PieceModel);          
            Axes.MyGeometryModel = PieceModel;
            Axes.DrawAxes(selectedPiece, false, true);

            if (selectedPiece)
            {
                if (faceLabelsOn) 
                    DrawFaceLabels();
            }

            // The cube copies must be refreshed with the latest matrix before the cubes are drawn.
            TransformCubes();

            MatrixTransform3D mX = new MatrixTransform3D();
            // At this point this.cumulativeRotationAndTranslation has been set properly 
            mX.Matrix = cumulativeRotationAndTranslation;  
            DrawCubes(mX);
        }

        public virtual void TransformCubes()
        { 
        }

        /// <summary>
        /// Clears all rotation and undo history but keeps the translation, so the piece stays where
        /// it is.
        /// </summary>
        private void ClearRotations()
        {
            rotateX = 0;
            rotateY = 0;
            rotateZ = 0;
            cumulativeRotationAndTranslation = TranslationMatrix;
            saveCumulativeRotationMatrix = new Matrix3D();
            previousRotationList.Clear();
            newX = new Vector3D(1, 0, 0);
            newY = new Vector3D(0, 1, 0);
            newZ = new Vector3D(0, 0, 1);
            rotateIncrement = Settings.Default.SomaPieceRotateIncrement;
            MatrixTransform3D mtf3d = new MatrixTransform3D();
            mtf3d.Matrix = TranslationMatrix;
            PieceModel.Transform = mtf3d;
        }

        public virtual void DrawFaceLabels() { }

        // Note: Test Cube against the original points of C not Cube's C.
        private void DrawCubes(MatrixTransform3D matrixTransform3D)
        {
            if (Cubes == null)
                return;

            foreach (Cube3D cube in Cubes)
            {
                if (cube != null)
                {
                    cube.DrawCube(matrixTransform3D);
                }
            }
        }
    }
}

/*
 * Draws three coloured axis cylinders into a shared Model3DGroup and, when a piece model is
 * supplied, adds X, Y and Z text labels at the axis tips plus optional face labels. The
 * constructor only stores the group, the piece model, the viewport and the size and opacity
 * settings; nothing is drawn until DrawAxes runs. Every drawn part is given the piece model's
 * Transform, so the axes and labels move with that model. Each DrawAxes call appends new children
 * and removes nothing it added before.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace MengerSpongeClipping
{
    public class Axes
    {
        private double Radius { get; set; }
        private double Length { get; set; }
        private double TextHeight { get; set; }
        private Model3DGroup ModelGroup { get; set; }
        /// <summary>
        /// MyGeometryModel is the only public property; when it is null, DrawAxes draws bare
        /// cylinders and no labels at all.
        /// </summary>
        public GeometryModel3D MyGeometryModel { get; set; }
        private Viewport3D MainViewport { get; set; }
        /// <summary>
        /// Opacity is applied to the cylinder brushes only; the text labels use plain brushes.
        /// </summary>
        private double Opacity { get; set; }

        public Axes(
            Model3DGroup modelGroup,
            GeometryModel3D myGeometryModel,
            Viewport3D mainViewport,
            double radius,
            double length,
            double textHeight,
            double opacity)
        {
            ModelGroup = modelGroup;
            MyGeometryModel = myGeometryModel;
            MainViewport = mainViewport;
            Radius = radius;
            Length = length;
            TextHeight = textHeight;
            Opacity = opacity;
        }

        public void DrawAxes(bool axesOn, bool spongeOn, bool faceLabelsOn = true)
        {
            // With axes off nothing is added, not even face labels, because those are drawn only
            // from inside this method.
            if (!axesOn) return;

            MeshGeometry3D meshGeometry3DX = new MeshGeometry3D();

            // Each cylinder runs from the origin along a positive axis for Length units; with
            // Length 4 the X axis ends at (4,0,0). The 8 is passed straight through to
            // AddSmoothCylinder.
            Cylinder.AddSmoothCylinder(meshGeometry3DX, new Point3D(0, 0, 0), new Vector3D(Length, 0, 0), Radius, 8);

            Brush lightBrushX = new SolidColorBrush(Colors.Red);
            // Opacity is set on the brush, so the whole cylinder surface is translucent; a value
            // of 0.8 leaves it 80% opaque.
            lightBrushX.Opacity = Opacity;
            DiffuseMaterial diffuseMaterialX = new DiffuseMaterial(lightBrushX);

            GeometryModel3D geometryModel3DX = new GeometryModel3D(meshGeometry3DX, diffuseMaterialX);
            ModelGroup.Children.Add(geometryModel3DX);

            MeshGeometry3D meshGeometry3DY = new MeshGeometry3D();

            Cylinder.AddSmoothCylinder(meshGeometry3DY, new Point3D(0, 0, 0), new Vector3D(0, Length, 0), Radius, 8);

            Brush lightBrushY = new SolidColorBrush(Colors.LightGreen);
            lightBrushY.Opacity = Opacity;
            DiffuseMaterial diffuseMaterialY = new DiffuseMaterial(lightBrushY);

            GeometryModel3D geometryModel3DY = new GeometryModel3D(meshGeometry3DY, diffuseMaterialY);
            ModelGroup.Children.Add(geometryModel3DY);

            MeshGeometry3D meshGeometry3DZ = new MeshGeometry3D();

            Cylinder.AddSmoothCylinder(meshGeometry3DZ, new Point3D(0, 0, 0), new Vector3D(0, 0, Length), Radius, 8);

            Brush lightBrushZ = new SolidColorBrush(Colors.LightBlue);
            lightBrushZ.Opacity = Opacity;
            DiffuseMaterial diffuseMaterialZ = new DiffuseMaterial(lightBrushZ);

            GeometryModel3D geometryModel3DZ = new GeometryModel3D(meshGeometry3DZ, diffuseMaterialZ);
            ModelGroup.Children.Add(geometryModel3DZ);

            // Without a piece model the labels are skipped and the cylinders keep their default
            // Transform, so they stay at the world origin while the piece moves.
            if (MyGeometryModel != null)
            {
                // Each label sits 0.3 beyond its axis tip, e.g. at (4.3,0,0) for Length 4. The
                // third argument is true here, whereas the face labels receive false.
                Model3D textLabel3DModelX = TextLabel3D.CreateTextLabelModel3D(
                    "X",
                    Brushes.Pink,
                    true,
                    TextHeight,
                    new Point3D(Length + 0.3, 0, 0),
                    new Vector3D(1f, 0f, 0),
                    new Vector3D(0, 1f, 0));

                textLabel3DModelX.Transform = MyGeometryModel.Transform;
                ModelGroup.Children.Add(textLabel3DModelX);

                Model3D textLabel3DModelY = TextLabel3D.CreateTextLabelModel3D(
                  "Y",
                  Brushes.LightGreen,
                  true,
                  TextHeight,
                  new Point3D(0, Length + 0.3, 0),
                  new Vector3D(1f, 0f, 0),
                  new Vector3D(0, 1f, 0));

                textLabel3DModelY.Transform = MyGeometryModel.Transform;
                ModelGroup.Children.Add(textLabel3DModelY);

                Model3D textLabel3DModelZ = TextLabel3D.CreateTextLabelModel3D(
                    "Z",
                    Brushes.LightBlue,
                    true,
                    TextHeight,
                    new Point3D(0, 0, Length + 0.3),
                    new Vector3D(0f, 0f, 1f),
                    new Vector3D(0, 1f, 0));

                textLabel3DModelZ.Transform = MyGeometryModel.Transform;
                ModelGroup.Children.Add(textLabel3DModelZ);

                // Face labels need both the sponge and face labels switched on; they go into
                // MainViewport as separate visuals, not into ModelGroup.
                if (spongeOn)
                {
                    if (faceLabelsOn)
                    {
                        DrawFaceLabels(false, MyGeometryModel, MainViewport);
                    }
                }

                // The cylinders get the piece Transform only after the labels are added; since
                // every part receives the same Transform, this order does not change the result.
                geometryModel3DX.Transform = MyGeometryModel.Transform;
                geometryModel3DY.Transform = MyGeometryModel.Transform;
                geometryModel3DZ.Transform = MyGeometryModel.Transform;
            }
        }

        /// <summary>
        /// Places six labels, each 2.1 units out from the origin along its axis and 0.3 high. The
        /// four side labels sit at height 1.8. The +Y and -Y labels are shifted to x = -1.8 and
        /// take -X as their second vector instead of +Y. The MainViewport parameter hides the
        /// property of the same name, so the caller chooses which viewport receives the visuals.
        /// </summary>
        private void DrawFaceLabels(
            bool doubleSided,
            GeometryModel3D myGeometryModel,
            Viewport3D MainViewport)
        {
            ModelVisual3D textLabel3DModelXplus = TextLabel3D.CreateTextLabel3D(
                "Face +X",
                Brushes.Black,
                doubleSided,
                0.3,
                new Point3D(2.1, 1.8, 0),
                new Vector3D(0f, 0f, -1f),
                new Vector3D(0, 1f, 0));

            textLabel3DModelXplus.Transform = myGeometryModel.Transform;
            MainViewport.Children.Add(textLabel3DModelXplus);

            ModelVisual3D textLabel3DModelZminus = TextLabel3D.CreateTextLabel3D(
                "Face -Z",
                Brushes.Black,
                doubleSided,
                0.3,
                new Point3D(0, 1.8, -2.1),
                new Vector3D(-1, 0f, 0f),
                new Vector3D(0, 1f, 0));

            textLabel3DModelZminus.Transform = myGeometryModel.Transform;
            MainViewport.Children.Add(textLabel3DModelZminus);

            ModelVisual3D textLabel3DModelXminus = TextLabel3D.CreateTextLabel3D(
                "Face -X",
                Brushes.Black,
                doubleSided,
                0.3,
                new Point3D(-2.1, 1.8, 0),
                new Vector3D(0f, 0f, 1f),
                new Vector3D(0, 1f, 0));

            textLabel3DModelXminus.Transform = myGeometryModel.Transform;
            MainViewport.Children.Add(textLabel3DModelXminus);

            ModelVisual3D textLabel3DModelZplus = TextLabel3D.CreateTextLabel3D(
                "Face +Z",
                Brushes.Black,
                doubleSided,
                0.3,
                new Point3D(0, 1.8, 2.1),
                new Vector3D(1, 0f, 0f),
                new Vector3D(0, 1f, 0));

            textLabel3DModelZplus.Transform = myGeometryModel.Transform;
            MainViewport.Children.Add(textLabel3DModelZplus);

            ModelVisual3D textLabel3DModelYplus = TextLabel3D.CreateTextLabel3D(
                "Face +Y",
                Brushes.Black,
                doubleSided,
                0.3,
                new Point3D(-1.8, 2.1, 0),
                new Vector3D(0f, 0f, -1f),
                new Vector3D(-1, 0f, 0f));

            textLabel3DModelYplus.Transform = myGeometryModel.Transform;
            MainViewport.Children.Add(textLabel3DModelYplus);

            ModelVisual3D textLabel3DModelYminus = TextLabel3D.CreateTextLabel3D(
                "Face -Y",
                Brushes.Black,
                doubleSided,
                0.3,
                new Point3D(-1.8, -2.1, 0),
                new Vector3D(0f, 0f, 1f),
                new Vector3D(-1, 0f, 0f));

            textLabel3DModelYminus.Transform = myGeometryModel.Transform;
            MainViewport.Children.Add(textLabel3DModelYminus);
        }
    }
}

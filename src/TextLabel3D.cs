using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Media3D;


namespace MengerSpongeClipping
{
    /// <summary>
    /// Builds flat text quads in 3D. The text is drawn through a VisualBrush of a TextBlock laid on
    /// a rectangle.
    /// </summary>
    public static class TextLabel3D
    {
        /// <summary>
        /// Create a two-sided (or one-sided) flat text label in 3D space.
        /// Return the ModelVisual3D containing it.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="textColor"></param>
        /// <param name="bDoubleSided"></param>
        /// <param name="height"></param>
        /// <param name="center"></param>
        /// <param name="over"></param>
        /// <param name="up"></param>
        /// <param name="transform"></param>
        /// <returns></returns>
        public static ModelVisual3D CreateTextLabel3D(String text, Brush textColor, bool bDoubleSided,
            double height, Point3D center, Vector3D over, Vector3D up, Transform3DGroup transform = null)
        {
            // Make the text.
            TextBlock textBlock = new TextBlock(new Run(text));
            textBlock.Foreground = textColor;
            textBlock.FontFamily = new FontFamily("Courier");

            // Make a material to display the text.
            DiffuseMaterial text_material = new DiffuseMaterial();
            text_material.Brush = new VisualBrush(textBlock);

            // Make the text label's background transparent
            SolidColorBrush backgroundBrush = new SolidColorBrush(Colors.White);
            backgroundBrush.Opacity = 0.3;

            textBlock.Background = backgroundBrush;

            // Calculate the corners of the text.
            double length = text.Length * height;

            // Starts at the bottom-left corner, so that center ends up in the middle of the quad.
            Point3D corner00 = center - length / 2 * over - height / 2 * up;
            Point3D corner10 = corner00 + up * 1 * height;
            Point3D corner01 = corner00 + over * length;
            Point3D corner11 = corner00 + up * 1 * height + over * length;

            // Make the mesh.
            MeshGeometry3D mesh = new MeshGeometry3D();
            mesh.Positions = new Point3DCollection();
            mesh.Positions.Add(corner00);
            mesh.Positions.Add(corner10);
            mesh.Positions.Add(corner01);
            mesh.Positions.Add(corner11);
            // The double-sided option adds a second copy of the corners with the opposite winding,
            // so the label is visible from behind. It must have its own positions, because its
            // texture coordinates are mirrored.
            if (bDoubleSided)
            {
                mesh.Positions.Add(corner00);
                mesh.Positions.Add(corner10);
                mesh.Positions.Add(corner01);
                mesh.Positions.Add(corner11);
            }
            // Winding 0-3-1 and 0-2-3 sets which side faces the front.
            mesh.TriangleIndices.Add(0);
            mesh.TriangleIndices.Add(3);
            mesh.TriangleIndices.Add(1);
            mesh.TriangleIndices.Add(0);
            mesh.TriangleIndices.Add(2);
            mesh.TriangleIndices.Add(3);
            if (bDoubleSided)
            {
                mesh.TriangleIndices.Add(4);
                mesh.TriangleIndices.Add(5);
                mesh.TriangleIndices.Add(7);
                mesh.TriangleIndices.Add(4);
                mesh.TriangleIndices.Add(7);
                mesh.TriangleIndices.Add(6);
            }
            // V=0 is at the top of the texture, so corner10, the top-left corner, gets (0,0) and
            // the text reads upright.
            mesh.TextureCoordinates.Add(new Point(0, 1));
            mesh.TextureCoordinates.Add(new Point(0, 0));
            mesh.TextureCoordinates.Add(new Point(1, 1));
            mesh.TextureCoordinates.Add(new Point(1, 0));
            if (bDoubleSided)
            {
                // The back face flips U, so the text is not mirrored when seen from behind.
                mesh.TextureCoordinates.Add(new Point(1, 1));
                mesh.TextureCoordinates.Add(new Point(1, 0));
                mesh.TextureCoordinates.Add(new Point(0, 1));
                mesh.TextureCoordinates.Add(new Point(0, 0));
            }

            // Make a model to display it.
            ModelVisual3D model = new ModelVisual3D();

            // Display the ModelVisual3D with this transformation.
            if (transform != null)
                model.Transform = transform;

            // Make a GeometryModel3D using that VisualBrush to display the TextBlock.
            model.Content = new GeometryModel3D(mesh, text_material);

            // Give the model back to the caller.
            return model;
        }

        /// <summary>
        /// Create a two-sided (or one-sided) flat text label in 3D space.
        /// Return the Model3D of it.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="textColor"></param>
        /// <param name="bDoubleSided"></param>
        /// <param name="height"></param>
        /// <param name="center"></param>
        /// <param name="over"></param>
        /// <param name="up"></param>
        /// <returns></returns>
        public static Model3D CreateTextLabelModel3D(String text, Brush textColor, bool bDoubleSided,
            double height, Point3D center, Vector3D over, Vector3D up)
        {
            // Make the text.
            TextBlock textBlock = new TextBlock(new Run(text));
            textBlock.Foreground = textColor;
            textBlock.FontFamily = new FontFamily("Courier");

            // Make a material to display the text.
            DiffuseMaterial text_material = new DiffuseMaterial();
            text_material.Brush = new VisualBrush(textBlock);

            // Calculate the corners of the text.
            double length = text.Length * height;

            Point3D corner00 = center - length / 2 * over - height / 2 * up;
            Point3D corner10 = corner00 + up * 1 * height;
            Point3D corner01 = corner00 + over * length;
            Point3D corner11 = corner00 + up * 1 * height + over * length;

            // Make the mesh.
            MeshGeometry3D mesh = new MeshGeometry3D();
            mesh.Positions = new Point3DCollection();
            mesh.Positions.Add(corner00);
            mesh.Positions.Add(corner10);
            mesh.Positions.Add(corner01);
            mesh.Positions.Add(corner11);
            if (bDoubleSided)
            {
                mesh.Positions.Add(corner00);
                mesh.Positions.Add(corner10);
                mesh.Positions.Add(corner01);
                mesh.Positions.Add(corner11);
            }
            mesh.TriangleIndices.Add(0);
            mesh.TriangleIndices.Add(3);
            mesh.TriangleIndices.Add(1);
            mesh.TriangleIndices.Add(0);
            mesh.TriangleIndices.Add(2);
            mesh.TriangleIndices.Add(3);
            if (bDoubleSided)
            {
                mesh.TriangleIndices.Add(4);
                mesh.TriangleIndices.Add(5);
                mesh.TriangleIndices.Add(7);
                mesh.TriangleIndices.Add(4);
                mesh.TriangleIndices.Add(7);
                mesh.TriangleIndices.Add(6);
            }
            mesh.TextureCoordinates.Add(new Point(0, 1));
            mesh.TextureCoordinates.Add(new Point(0, 0));
            mesh.TextureCoordinates.Add(new Point(1, 1));
            mesh.TextureCoordinates.Add(new Point(1, 0));
            if (bDoubleSided)
            {
                mesh.TextureCoordinates.Add(new Point(1, 1));
                mesh.TextureCoordinates.Add(new Point(1, 0));
                mesh.TextureCoordinates.Add(new Point(0, 1));
                mesh.TextureCoordinates.Add(new Point(0, 0));
            }

            // Make a GeometryModel3D using that VisualBrush to display the TextBlock.
            return new GeometryModel3D(mesh, text_material);
        }
    }
}

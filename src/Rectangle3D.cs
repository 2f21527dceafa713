using System.Windows.Media.Media3D;

namespace MengerSpongeClipping
{
    /// <summary>
    /// A flat rectangle given by its four corners in order round its edge, as
    /// Utility.IsPointOnPlane reads them (triangles 0-1-2 and 0-2-3).
    /// </summary>
    public class Rectangle3D
    {
        public Rectangle3D(Point3D point0, Point3D point1, Point3D point2, Point3D point3)
        {
            Points = new Point3D[] { point0, point1, point2, point3 };
        }

        public Point3D[] Points { get; private set; }
    }
}

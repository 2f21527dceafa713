using System.Windows.Media.Media3D;

namespace MengerSpongeClipping
{
    /// <summary>
    /// One undo step: the cumulative rotation matrix after a rotation, and the three rotation
    /// angles at that time.
    /// </summary>
    public class RotationHistory
    {
        // constructor
        public RotationHistory(Matrix3D matrix, double xrotation, double yrotation, double zrotation)
        {
            Matrix = matrix;
            Xrotation = xrotation;
            Yrotation = yrotation;
            Zrotation = zrotation;
        }

        // properties
        public Matrix3D Matrix { get; set; }

        public double Xrotation { get; set; }
        public double Yrotation { get; set; }
        public double Zrotation { get; set; }
    }  
}

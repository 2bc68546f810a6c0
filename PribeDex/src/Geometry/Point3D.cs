/*
 * Holds a point's three coordinates and gives the dot product and the difference, which Vector3D
 * inherits; its Length uses this dot product.
 */
namespace PribeDex.Geometry
{
    /// <summary>
    /// Point in space; a plain value, in metres.
    /// </summary>
    public class Point3D
    {
        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }

        public Point3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Dot product.
        /// </summary>
        public static double operator *(Point3D p1, Point3D p2)
        {
            // Example: (1, 2, 3) * (4, 5, 6) gives 4 + 10 + 18 = 32.
            return p1.X * p2.X + p1.Y * p2.Y + p1.Z * p2.Z;
        }

        public static Vector3D operator -(Point3D p1, Point3D p2)
        {
            return new Vector3D(p1.X - p2.X, p1.Y - p2.Y, p1.Z - p2.Z);
        }
    }
}

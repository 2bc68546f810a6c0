using System;

namespace PribeDex.Geometry
{
    /// <summary>
    /// Box around the points tested so far; empty until the first Test.
    /// </summary>
    public class BoundingBox3D
    {
        public Point3D Min { get; private set; }
        public Point3D Max { get; private set; }

        public BoundingBox3D()
        {
            Min = new Point3D(double.PositiveInfinity, double.PositiveInfinity, double.PositiveInfinity);
            Max = new Point3D(double.NegativeInfinity, double.NegativeInfinity, double.NegativeInfinity);
        }

        /// <summary>
        /// Grows the box to hold the point.
        /// </summary>
        public void Test(Point3D point)
        {
            Min = new Point3D(Math.Min(Min.X, point.X), Math.Min(Min.Y, point.Y), Math.Min(Min.Z, point.Z));
            Max = new Point3D(Math.Max(Max.X, point.X), Math.Max(Max.Y, point.Y), Math.Max(Max.Z, point.Z));
        }
    }
}

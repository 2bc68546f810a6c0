using System;

namespace PribeDex.Geometry
{
    /// <summary>
    /// Direction in space; the dot product comes from Point3D.
    /// </summary>
    public class Vector3D : Point3D
    {
        public Vector3D(double x, double y, double z) : base(x, y, z)
        {
        }

        public static Vector3D UnitY { get { return new Vector3D(0, 1, 0); } }

        public static Vector3D UnitZ { get { return new Vector3D(0, 0, 1); } }

        public double Length { get { return Math.Sqrt(this * this); } }

        /// <summary>
        /// Normalised copy; a zero vector gives NaN coordinates.
        /// </summary>
        public Vector3D Unit
        {
            get
            {
                double len = Length;
                return new Vector3D(X / len, Y / len, Z / len);
            }
        }

        /// <summary>
        /// Cross product.
        /// </summary>
        public static Vector3D operator ^(Vector3D v1, Vector3D v2)
        {
            return new Vector3D(v1.Y * v2.Z - v1.Z * v2.Y, v1.Z * v2.X - v1.X * v2.Z, v1.X * v2.Y - v1.Y * v2.X);
        }
    }
}

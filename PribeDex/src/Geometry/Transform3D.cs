namespace PribeDex.Geometry
{
    /// <summary>
    /// Local coordinate system given by its origin and its X and Y axes (unit vectors at right
    /// angles); Z is X ^ Y. Multiplying a point maps it from local to global coordinates, or back
    /// when the transform is inverse.
    /// </summary>
    public class Transform3D
    {
        private readonly Point3D origin;
        private readonly QuadraticMatrix3 axes;
        private readonly bool inverse;

        public Transform3D(Point3D origin, Vector3D localX, Vector3D localY, bool inverse)
        {
            this.origin = origin;
            axes = new QuadraticMatrix3(localX, localY, localX ^ localY);
            this.inverse = inverse;
        }

        public static Point3D operator *(Transform3D t, Point3D p)
        {
            if (t.inverse)
                return t.axes * (p - t.origin);

            Point3D g = t.axes.Transposed() * p;
            return new Point3D(t.origin.X + g.X, t.origin.Y + g.Y, t.origin.Z + g.Z);
        }
    }
}

using System;

namespace PribeDex.Geometry
{
    /// <summary>
    /// Direction in a plane.
    /// </summary>
    public class Vector2D
    {
        /// <summary>
        /// Largest sine of the angle between two directions that still counts as parallel.
        /// </summary>
        private const double parallelAccuracy = 1e-5;

        public double X { get; private set; }
        public double Y { get; private set; }

        public Vector2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public static Vector2D operator -(Vector2D v1, Vector2D v2)
        {
            return new Vector2D(v1.X - v2.X, v1.Y - v2.Y);
        }

        /// <summary>
        /// True when both lie on one line, in the same or the opposite sense.
        /// </summary>
        public bool Parallel(Vector2D other)
        {
            double lengths = Math.Sqrt((X * X + Y * Y) * (other.X * other.X + other.Y * other.Y));
            return Math.Abs(X * other.Y - Y * other.X) <= parallelAccuracy * lengths;
        }
    }
}

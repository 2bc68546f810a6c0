using System;

namespace PribeDex.Tekla.Model
{
    /// <summary>
    /// Shared tolerance constants and comparison helpers. The fields are public and not readonly,
    /// so a change made anywhere affects every caller.
    /// </summary>
    public static class Statics
    {
        /// <summary>
        /// const part of distance epsilon
        /// </summary>
        public static double p64 = 1 / 64.0;

        /// <summary>
        /// Feet to meter convert coeff
        /// </summary>
        public static double Feet = 0.3048;

        /// <summary>
        /// distance accuracy; radius checking suggested that it should be at least 0.00001,
        /// also the accurate edge intersection algorithm uses a direction dot product works much better with 0.00001
        /// </summary>
        public static double DistanceAccuracy = 0.00001;

        /// <summary>
        /// distance accuracy in Feet
        /// </summary>
        public static double DistanceAccuracyFeet = DistanceAccuracy / Feet;

        /// <summary>
        /// angle accuracy in radians
        /// </summary>
        public static double AngleAccuracy = 0.0000001;

        public static double Acc14 = 0.00000000000001;

        /// <summary>
        /// Inclusive tolerance: values exactly DistanceAccuracy apart count as equal.
        /// </summary>
        public static bool DistanceAccuracyEqual(this double a, double b)
        {
            return(Math.Abs(a - b) <= DistanceAccuracy ? true : false);
        }

        public static bool DistanceAccuracyEqual_Feet(this double a, double b)
        {
            return(Math.Abs(a-b) <= DistanceAccuracyFeet ? true : false);
        }

        public static bool AngleAccuracyEqual(this double a, double b)
        {
            return (Math.Abs(a - b) <= AngleAccuracy ? true : false);
        }

        /// <summary>
        /// Applies the angle tolerance to each coordinate of a point, so it is a per-axis check,
        /// not a distance check.
        /// </summary>
        public static bool AngleAccuracyEqual(this Point a, Point b)
        {
            return (AngleAccuracyEqual(a.X, b.X) && AngleAccuracyEqual(a.Y, b.Y) && AngleAccuracyEqual(a.Z, b.Z));
        }

        public static bool AccuracyEqualByParam(this double a, double b, double acc)
        {
            return (Math.Abs(a - b) <= acc);
        }

        public static bool AccuracyEqualByParam(this Point a, Point b, double acc)
        {
            return ((a.X.AccuracyEqualByParam(b.X, acc)) && (a.Y.AccuracyEqualByParam(b.Y, acc)) && (a.Z.AccuracyEqualByParam(b.Z, acc)));
        }

        /// <summary>
        /// Distance less taking into account <see cref="DistanceAccuracy"/>
        /// </summary>
        /// <param name="a">one value</param>
        /// <param name="b">other value</param>
        public static bool DistanceAccuracyLess(double a, double b)
        {
            // Strict: true only when a is below b by more than the tolerance, so near-equal values
            // are not less.
            return((a < (b - DistanceAccuracy))? true : false);
        }

        /// <summary>
        /// Compare angles taking into account <see cref="AngleAccuracy"/>
        /// </summary>
        /// <param name="a">one value</param>
        /// <param name="b">other value</param>
        /// <returns>true if a less then b taking AngleAccuracy into account</returns>
        public static bool AngleAccuracyLess(double a, double b)
        {
            return (a < (b - AngleAccuracy) ? true : false);
        }

        /// <summary>
        /// Distance less taking into account <see cref="DistanceAccuracy"/>
        /// </summary>
        /// <param name="a">one value</param>
        /// <param name="b">other value</param>
        /// <returns>true if a less of equal b taking DistanceAccuracy into account</returns>
        public static bool DistanceAccuracyLessEqual(double a, double b)
        {
            // Inclusive by tolerance: a up to just under DistanceAccuracy above b still counts as
            // less or equal.
            return(a < (b + DistanceAccuracy)? true : false);
        }

        /// <summary>
        /// Compare angles taking into account <see cref="AngleAccuracy"/>
        /// </summary>
        /// <param name="a">one value</param>
        /// <param name="b">other value</param>
        /// <returns>true if a less of equal b taking AngleAccuracy into account</returns>
        public static bool AngleAccuracyLessEqual(double a, double b)
        {
            return (a < (b + AngleAccuracy) ? true : false);
        }

        /// <summary>
        /// Check distance value to be equal zero taking into account <see cref="DistanceAccuracy"/>
        /// </summary>
        /// <param name="a">value to check</param>
        /// <returns>true if a=0 taking into account <see cref="DistanceAccuracy"/> otherwise false</returns>
        public static bool EqualZeroByDistanceAccuracy(this double a)
        {
            return ((Math.Abs(a) <= DistanceAccuracy)? true : false);
        }

        /// <summary>
        /// Check distance value to be equal zero taking into account <see cref="DistanceAccuracyFeet"/>
        /// </summary>
        /// <param name="a">value to check</param>
        /// <returns>true if a=0 taking into account <see cref="DistanceAccuracyFeet"/> otherwise false</returns>
        public static bool DistanceAlmostZero_Feet(this double a)
        {
            return((Math.Abs(a) <= DistanceAccuracyFeet)? true : false);
        }
        /// <summary>
        /// Check angle to be equal zero taking into account <see cref="AngleAccuracy"/>
        /// </summary>
        /// <param name="a">value to check</param>
        /// <returns>true if a=0 taking into account <see cref="AngleAccuracy"/> otherwise false</returns>
        public static bool EqualZeroByAngleAccuracy(this double a)
        {
            return ((Math.Abs(a) <= AngleAccuracy) ? true : false);
        }

        /// <summary>
        /// 2 PI value
        /// </summary>
        public static double CircleAngle = 2 * Math.PI;

        /// <summary>
        /// radians to degrees conversion
        /// </summary>
        public static double Rad = 180 / Math.PI;

        /// <summary>
        /// threshold under which the circle should be divided into 16 parts
        /// </summary>
        public static int CircleDivisionLess = 16;

        /// <summary>
        /// resolution of the arc
        /// </summary>
        public static int ArcResolution = 36;

        /// <summary>
        /// length of one item of arc for resolution
        /// </summary>
        public static double ArcItemSizeByResolution = CircleAngle / ArcResolution;

        /// <summary>
        /// OX unit vector
        /// </summary>
        public static readonly Point DirectionX = new Point(1, 0, 0);
        /// <summary>
        /// OY unit vector
        /// </summary>
        public static readonly Point DirectionY = new Point(0, 1, 0);
        /// <summary>
        /// OZ unit vector
        /// </summary>
        public static readonly Point DirectionZ = new Point(0, 0, 1);

        /// <summary>
        /// Null vector
        /// </summary>
        public static readonly Point NullVector = new Point(0, 0, 0);

        /// „The rigidities of free boundaries are set to zero.“
        public static double Free = 0;
        /// <summary>
        /// for point supports, value = 10^15 N/m
        /// </summary>
        public static double MotionRigid = 1e15;

        /// <summary>
        /// for point supports, value = 1.745e13 Nm/rad
        /// </summary>
        public static double RotationRigid = 1.745e13;

        /// <summary>
        /// presumably for eccentricity purposes?
        /// </summary>
        public static double MinRigid = 1e10;

        /// <summary>
        /// joint material thickness in case of unknown item size
        /// </summary>
        public static double UnknownUnit = 0.30498268964739506;

        /// <summary>
        /// Gilds the value if it is close to integer with the <see cref="AngleAccuracy"/> to this integer value
        /// </summary>
        /// <param name="d">value to convert</param>
        /// <returns>gilded by <see cref="AngleAccuracy"/> value</returns>
        public static double GildByEpsilon(this double d)
        {
            // Snaps only to the nearest integer; e.g. 2.00000005 becomes 2, while 2.0000002 is
            // kept as it is.
            double res = Math.Round(d, 0);
            if (AngleAccuracyEqual(d, res))
            {
                return res;
            }

            return d;
        }

        /// <summary>
        /// Gilds the distance value if it is close to integer with the 0.00000000000001 to this integer value
        /// </summary>
        public static double GildByAcc14(this double d)
        {
            // Same as GildByEpsilon but with the 1e-14 tolerance, for removing floating-point
            // noise only.
            double res = Math.Round(d, 0);
            if (AccuracyEqualByParam(d, res, Acc14))
            {
                return res;
            }

            return d;
        }

        /// <summary>
        /// Changes u in place, and only when IsUnitVector is true; other vectors are left as they
        /// are.
        /// </summary>
        public static void GildUnitVectorToGlobalAxises(this Point u)
        {
            if (u.IsUnitVector())
            {
                u.X = GildByAcc14(u.X);
                u.Y = GildByAcc14(u.Y);
                u.Z = GildByAcc14(u.Z);
            }
        }
    }
}

/*
 * Tolerance constants paired with rounding helpers: lengths and section dimensions in metres to
 * four decimals (0.0001), in millimetres to one (0.1), radians to five and degrees to one. Each
 * helper calls Math.Round with its default to-even midpoint rule.
 */
using System;

namespace PribeDex.Tekla
{
    public class Accy
    {
        public static readonly double LenM = 0.0001;
        public static readonly double LenMM = 0.1;
        public static readonly double SecDimM = 0.0001;
        public static readonly double SecDimMM = 0.1;

        /// <summary>
        /// Unlike the four above, these two are not readonly, so any code can change them at run
        /// time.
        /// </summary>
        public static double Radian = 0.00001;
        public static double Degree = 0.1;


        public static double RoundLenM(double val) { return Math.Round(val, 4); }
        public static double RoundLenMM(double val) { return Math.Round(val, 1); }

        public static double RoundSecDimM(double val) { return Math.Round(val, 4); }
        public static double RoundSecDimMM(double val) { return Math.Round(val, 1); }

        public static double RoundRadian(double val) { return Math.Round(val, 5); }
        public static double RoundDegree(double val) { return Math.Round(val, 1); }
    }
}

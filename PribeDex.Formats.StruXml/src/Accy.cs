/*
 * Holds the decimal precision used for each kind of structural value. Each kind has a digit count
 * and a matching tolerance of ten to the minus that count. A Round method applies the count
 * through Math.Round.
 */
using System;

namespace PribeDex.Formats.StruXml
{
    public class Accy
    {
        public static readonly int LenMDigits = 4;
        /// <summary>
        /// For 4 digits this is 0.0001, and for the millimetre count of 1 it is 0.1.
        /// </summary>
        public static readonly double LenM = Math.Pow(10, -LenMDigits);

        public static readonly int LenMMDigits = 1;
        public static readonly double LenMM = Math.Pow(10, -LenMMDigits);

        public static readonly int SecDimMDigits = 7;
        public static readonly double SecDimM = Math.Pow(10, -SecDimMDigits);

        public static readonly int SecDimMMDigits = 4;
        public static readonly double SecDimMM = Math.Pow(10, -SecDimMMDigits);

        public static readonly int RadianDigits = 5;
        public static double Radian = Math.Pow(10, -RadianDigits);

        public static readonly int LengthRatioDigits = 5;
        public static double LengthRatio = Math.Pow(10, -LengthRatioDigits);

        /// <summary>
        /// Math.Round with a digit count rounds a midpoint to even by default, and the other Round
        /// methods work the same way; for example RoundLenM(1.23456) gives 1.2346.
        /// </summary>
        public static double RoundLenM(double val)
        {
            return Math.Round(val, LenMDigits);
        }

        public static double RoundLenMM(double val)
        {
            return Math.Round(val, LenMMDigits);
        }

        public static double RoundSecDimM(double val)
        {
            return Math.Round(val, SecDimMDigits);
        }

        public static double RoundSecDimMM(double val)
        {
            return Math.Round(val, SecDimMMDigits);
        }

        public static double RoundRadian(double val)
        {
            return Math.Round(val, RadianDigits);
        }

        public static double RoundLengthRatio(double val)
        {
            return Math.Round(val, LengthRatioDigits);
        }
    }
}

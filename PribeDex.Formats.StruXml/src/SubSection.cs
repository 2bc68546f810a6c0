/*
 * Wraps one part of a complex section: a Guid link, an eccentricity point and a position value,
 * recognized only when all three keys are present.
 */
using System;

namespace PribeDex.Formats.StruXml
{
    public class SubSection : DObject
    {
        private static readonly DStringProp ecc = "ecc";
        private static readonly DStringProp pos = "pos";
        private static readonly DStringProp guid = "guid";

        public Guid Guid
        {
            get { return (Guid)this[guid]; }
        }

        public Point3D Ecc
        {
            // The eccentricity point is built with Accy.RoundSecDimM as its second argument, the
            // seven-decimal rounding for section dimensions.
            get { return new Point3D(this[ecc], Accy.RoundSecDimM); }
        }

        public double Pos
        {
            get { return (double)this[pos]; }
        }

        public double PosRounded
        {
            get { return Accy.RoundLengthRatio(Pos); }
        }

        public SubSection(DObject other) : base(other) { }

        public static bool IsIt(DObject obj)
        {
            return obj[ecc].IsValid && obj[pos].IsValid && obj[guid].IsValid;
        }

        public override DComparison Compare(DObject other)
        {
            DComparison comparison = DObject.CompareExistence(this, other);
            SubSection subSection = new SubSection(other);

            comparison.Add(guid, new DComparison(Guid, subSection.Guid));
            comparison.Add(ecc, Ecc.Compare(subSection.Ecc));
            // Pos is compared rounded to five decimals, so 0.123456 and 0.123459 both become
            // 0.12346.
            comparison.Add(pos, new DComparison(PosRounded, subSection.PosRounded));

            return comparison;
        }
    }
}

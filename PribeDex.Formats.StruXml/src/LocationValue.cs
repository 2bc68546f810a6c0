/*
 * Extends a point with a scalar val, such as a slab thickness at a location, and also gives that
 * value rounded to seven decimals.
 */
namespace PribeDex.Formats.StruXml
{
    public class LocationValue : Point3D
    {
        private static readonly DStringProp val = "val";

        public double Val
        {
            get { return (double)this[val]; }
        }

        public double ValRounded
        {
            get { return Accy.RoundSecDimM(Val); }
        }

        public LocationValue(DObject other) : base(other) { }
    }
}

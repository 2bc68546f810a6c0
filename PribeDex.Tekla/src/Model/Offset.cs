/*
 * Wraps a DObject holding a three-component offset, with DX, DY and DZ each stored as a double
 * under its own DGuidProp key. Compare checks existence and then compares the components after
 * Accy.RoundSecDimMM, so values that round to the same figure count as equal.
 */
namespace PribeDex.Tekla.Model
{
    public class Offset : DObject
    {
        public static DGuidProp dx = new DGuidProp("{60A2AB11-0DE8-4E0F-BC43-40D8276F92A8}", "DX");
        public static DGuidProp dy = new DGuidProp("{3299046F-1A42-43EA-B221-C4C458A0B6AD}", "DY");
        public static DGuidProp dz = new DGuidProp("{AC5A60D9-0074-45B2-83F3-A12990C63E51}", "DZ");

        public double Dx { get { return (double)this[dx]; } set { this[dx] = value; } }
        public double Dy { get { return (double)this[dy]; } set { this[dy] = value; } }
        public double Dz { get { return (double)this[dz]; } set { this[dz] = value; } }
        /// <summary>
        /// These rounded forms are what Compare uses; the raw Dx, Dy and Dz are left unrounded.
        /// </summary>
        public double DxRounded { get { return Accy.RoundSecDimMM(Dx); } }
        public double DyRounded { get { return Accy.RoundSecDimMM(Dy); } }
        public double DzRounded { get { return Accy.RoundSecDimMM(Dz); } }

        public Offset(DObject other)
            : base(other)
        { }
        public Offset(IRepository repository)
            : base(repository)
        { }

        //*= Operator implementations --- BEGIN
        public override DComparison Compare(DObject other)
        {
            DComparison result = DObject.CompareExistence(this, other);
            // The other object is viewed as an Offset so that its components are read under the
            // same keys.
            Offset typedOther = new Offset(other);
            result.Add(dx, new DComparison(DxRounded, typedOther.DxRounded));
            result.Add(dy, new DComparison(DyRounded, typedOther.DyRounded));
            result.Add(dz, new DComparison(DzRounded, typedOther.DzRounded));
            return result;
        }
        //*= Operator implementations --- END
    }
}

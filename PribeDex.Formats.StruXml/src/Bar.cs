/*
 * Wraps a DObject as a bar element whose geometry lives in a nested bar_part object. IsIt
 * recognizes a bar only by that key. Type maps the type string to an enum. Compare combines
 * existence, the nested BarPart comparison, the type and maxforce.
 */
namespace PribeDex.Formats.StruXml
{
    public class Bar : Entity
    {
        public enum BeamTypes
        {
            Unknown,
            Beam,
            Column,
            Truss,
        }

        public static readonly DStringProp barPart = "bar_part";
        public static readonly DStringProp type = "type";
        public static readonly DStringProp maxforce = "maxforce";

        private const string typeBeam = "beam";
        private const string typeColumn = "column";
        private const string typeTruss = "truss";

        public BarPart BarPart
        {
            get { return new BarPart(this[barPart]); }
        }

        public BeamTypes Type
        {
            get
            {
                // The text is lowercased first, so "Beam" and "BEAM" both give Beam; a missing
                // string or any other value falls through to Unknown.
                string typestr = (string)this[type];
                if (typestr != null)
                {
                    switch (typestr.ToLowerInvariant())
                    {
                        case typeBeam:
                            {
                                return BeamTypes.Beam;
                            }
                        case typeColumn:
                            {
                                return BeamTypes.Column;
                            }
                        case typeTruss:
                            {
                                return BeamTypes.Truss;
                            }
                    }
                }
                return BeamTypes.Unknown;
            }
        }

        public double Maxforce
        {
            get { return (double)this[maxforce]; }
        }

        public Bar(DObject other) : base(other) { }

        public override DComparison Compare(DObject other)
        {
            DComparison comparison = DObject.CompareExistence(this, other);
            Bar bar = new Bar(other);

            // The nested comparison is recursive: BarPart.Compare in turn adds the curve, local-y
            // and eccentricity results.
            comparison.Add(barPart, BarPart.Compare(bar.BarPart));
            // Type is compared after mapping, so "Column" on one side and "column" on the other
            // both become Column before comparison.
            comparison.Add(type, new DComparison(Type, bar.Type));
            comparison.Add(maxforce, new DComparison(Maxforce, bar.Maxforce));

            return comparison;
        }

        public static bool IsIt(DObject obj)
        {
            return obj[barPart].IsValid;
        }
    }
}

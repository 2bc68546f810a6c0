/*
 * Wraps the part of a bar that holds its curve, local axis, eccentricities, material and section
 * links and fabrication kind. Nested objects are exposed as new wrappers over sub-keys (Edge,
 * Point3D, Eccentricity). Compare builds its result from existence plus recursive comparisons of
 * only the curve, local-y and eccentricity.
 */
using System;

namespace PribeDex.Formats.StruXml
{
    public class BarPart : Entity
    {
        public enum SteelMade
        {
            Unknown,
            Rolled,
            ColdWorked,
            Welded,
        }

        public static readonly DStringProp curve = "curve";
        /// <summary>
        /// This key uses a hyphen, unlike the underscore keys around it.
        /// </summary>
        public static readonly DStringProp localY = "local-y";
        public static readonly DStringProp connectivity = "connectivity";
        public static readonly DStringProp name = "name";
        public static readonly DStringProp complexMaterial = "complex_material";
        public static readonly DStringProp complexSection = "complex_section";
        public static readonly DStringProp made = "made";
        public static readonly DStringProp eccMode = "ecc_mode";
        public static readonly DStringProp eccCalc = "ecc_calc";
        public static readonly DStringProp eccCrack = "ecc_crack";
        public static readonly DStringProp eccentricity = "eccentricity";

        private const string madeRolled = "rolled";
        private const string madeColdWorked = "coldWorked";
        private const string madeWelded = "welded";

        public Edge Curve
        {
            get { return new Edge(this[curve]); }
        }

        /// <summary>
        /// Wraps the single eccentricity object; the analytical and physical point lists inside it
        /// are read by Eccentricity.
        /// </summary>
        public Eccentricity Eccentricities
        {
            get { return new Eccentricity(this[eccentricity]); }
        }

        public Point3D LocalY
        {
            get { return new Point3D(this[localY]); }
        }

        public string Name
        {
            get { return (string)this[name]; }
        }

        /// <summary>
        /// The property gives a Guid, not a ComplexMaterial wrapper; ComplexSection is handled the
        /// same way.
        /// </summary>
        public Guid ComplexMaterial
        {
            get { return (Guid)this[complexMaterial]; }
        }

        public Guid ComplexSection
        {
            get { return (Guid)this[complexSection]; }
        }

        public SteelMade Made
        {
            get
            {
                // The match is exact and case-sensitive: only "rolled", "coldWorked" and "welded"
                // map to a value, so "ColdWorked" or a missing string gives Unknown.
                switch ((string)this[made])
                {
                    case madeRolled:
                        return SteelMade.Rolled;

                    case madeColdWorked:
                        return SteelMade.ColdWorked;

                    case madeWelded:
                        return SteelMade.Welded;

                    default:
                        return SteelMade.Unknown;
                }
            }
        }

        public bool EccMode
        {
            get { return (bool)this[eccMode]; }
        }

        public bool EccCalc
        {
            get { return (bool)this[eccCalc]; }
        }

        public bool EccCrack
        {
            get { return (bool)this[eccCrack]; }
        }

        public BarPart(DObject other) : base(other) { }

        /// <summary>
        /// Name, materials, sections, Made and the three ecc flags are read by properties but not
        /// added to the comparison.
        /// </summary>
        public override DComparison Compare(DObject other)
        {
            DComparison comparison = DObject.CompareExistence(this, other);
            BarPart barPart = new BarPart(other);

            comparison.Add(curve, Curve.Compare(barPart.Curve));
            comparison.Add(localY, LocalY.Compare(barPart.LocalY));
            comparison.Add(eccentricity, Eccentricities.Compare(barPart.Eccentricities));

            return comparison;
        }
    }
}

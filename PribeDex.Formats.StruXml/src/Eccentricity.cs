/*
 * Reads the eccentricity settings of a bar part: a flag for default physical alignment and two
 * point lists, analytical and physical, each under its own key. Both list properties normalize
 * absent, single and array values the same way. Compare adds the flag and both lists, element by
 * element, to the existence result.
 */
using System.Collections.Generic;
using System.Linq;

namespace PribeDex.Formats.StruXml
{
    public class Eccentricity : DObject
    {
        private static readonly DStringProp useDefaultPhysicalAlignment = "use_default_physical_alignment";
        /// <summary>
        /// The stored key names are "analytical" and "physical", shorter than the field names.
        /// </summary>
        private static readonly DStringProp analyticalEccentricity = "analytical";
        private static readonly DStringProp physicalEccentricity = "physical";

        public bool UseDefaultPhysicalAlignment
        {
            get { return (bool)this[useDefaultPhysicalAlignment]; }
        }

        public IList<Point3D> AnalyticalEccentricities
        {
            get
            {
                // An absent key gives an empty list, so a part without analytical eccentricities
                // is compared as an empty list.
                DObject val = this[analyticalEccentricity];
                if (!val.IsValid)
                {
                    return new List<Point3D>();
                }

                if (DArray.IsIt(val))
                {
                    return new DArray(val).AsList.Select(a => { return new Point3D(a); }).ToList();
                }
                else
                {
                    return new List<Point3D> { new Point3D(val) };
                }
            }
        }

        public IList<Point3D> PhysicalEccentricities
        {
            get
            {
                DObject val = this[physicalEccentricity];
                if (!val.IsValid)
                {
                    return new List<Point3D>();
                }

                if (DArray.IsIt(val))
                {
                    return new DArray(val).AsList.Select(a => { return new Point3D(a); }).ToList();
                }
                else
                {
                    return new List<Point3D> { new Point3D(val) };
                }
            }
        }

        public Eccentricity(DObject other) : base(other) { }

        public override DComparison Compare(DObject other)
        {
            DComparison comparison = DObject.CompareExistence(this, other);
            Eccentricity eccentricity = new Eccentricity(other);

            comparison.Add(useDefaultPhysicalAlignment, new DComparison(UseDefaultPhysicalAlignment, eccentricity.UseDefaultPhysicalAlignment));
            // Each list goes through DObject.Compare with a factory that yields a Point3D over
            // DObject.Null, the same pattern Contour uses for edges.
            comparison.Add(analyticalEccentricity, DObject.Compare(this.AnalyticalEccentricities, eccentricity.AnalyticalEccentricities, () => { return new Point3D(DObject.Null); }));
            comparison.Add(physicalEccentricity, DObject.Compare(this.PhysicalEccentricities, eccentricity.PhysicalEccentricities, () => { return new Point3D(DObject.Null); }));
            
            return comparison;
        }
    }
}

/*
 * Wraps the geometry and placement data of a slab: contours, thickness values at locations, a
 * local coordinate frame, alignment and a material link. List keys may hold one object or an array
 * and are normalized into lists. Thickness is reduced to its rounded maximum for comparison, so of
 * all the thickness values only that one number enters Compare. Contours, alignment and offset are
 * compared as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PribeDex.Formats.StruXml
{
    public class SlabPart : Entity
    {
        public enum AlignmentTypes
        {
            Unknown,
            top,
            center,
            bottom
        }

        public static readonly DStringProp contour = "contour";
        public static readonly DStringProp thickness = "thickness";
        public static readonly DStringProp localPos = "local_pos";
        public static readonly DStringProp localX = "local_x";
        public static readonly DStringProp localY = "local_y";
        public static readonly DStringProp name = "name";
        public static readonly DStringProp complexMaterial = "complex_material";
        public static readonly DStringProp alignment = "alignment";
        public static readonly DStringProp alignmentOffset = "align_offset";

        private const string typeAlignmentTop = "top";
        private const string typeAlignmentBottom = "bottom";
        private const string typeAlignmentCenter = "center";
        private const string typeAlignmentUnknown = "unknown";

        public IList<Contour> Contours
        {
            get
            {
                DObject c = this[contour];
                if (!c.IsValid)
                {
                    return new List<Contour>();
                }

                if (DArray.IsIt(c))
                {
                    return new DArray(c).AsList.Select(d => { return new Contour(d); }).ToList();
                }
                else
                {
                    return new List<Contour>() { new Contour(c) };
                }
            }
        }

        public IList<LocationValue> Thickness
        {
            get
            {
                // Each thickness entry is read as a LocationValue, a point that carries a val.
                DObject t = this[thickness];
                if (!t.IsValid)
                {
                    return new List<LocationValue>();
                }

                if (DArray.IsIt(t))
                {
                    return new DArray(t).AsList.Select(d => { return new LocationValue(d); }).ToList();
                }
                else
                {
                    return new List<LocationValue>() { new LocationValue(t) };
                }
            }
        }

        public double MaximumDefinedThickness
        {
            get
            {
                // Starting from 0.0 means an empty list, or one with only negative values, gives
                // 0; for example vals 0.2 and 0.25 give 0.25.
                double maxThickness = 0.0;
                foreach (var th in Thickness)
                {
                    // The raw Val is used, not ValRounded; rounding happens once, on the maximum,
                    // to four decimals through Accy.RoundLenM.
                    maxThickness = Math.Max(maxThickness, th.Val);
                }
                return Accy.RoundLenM(maxThickness);
            }
        }

        public Point3D LocalPos
        {
            get { return new Point3D(this[localPos]); }
        }

        public Point3D LocalX
        {
            // LocalX and LocalY pass null as the second Point3D argument, where SubSection.Ecc
            // passes Accy.RoundSecDimM; LocalPos uses the one-argument constructor.
            get { return new Point3D(this[localX], null); }
        }

        public Point3D LocalY
        {
            get { return new Point3D(this[localY], null); }
        }

        public string Name
        {
            get { return (string)this[name]; }
        }

        public AlignmentTypes Alignment
        {
            get
            {
                // The text is lowercased before matching, so "Top" gives top; null or any other
                // text, including "unknown", gives Unknown.
                string typestr = (string)this[alignment];
                if (typestr != null)
                {
                    switch (typestr.ToLowerInvariant())
                    {
                        case typeAlignmentTop:
                            {
                                return AlignmentTypes.top;
                            }
                        case typeAlignmentBottom:
                            {
                                return AlignmentTypes.bottom;
                            }
                        case typeAlignmentCenter:
                            {
                                return AlignmentTypes.center;
                            }
                    }
                }
                return AlignmentTypes.Unknown;
            }
        }

        public double AlignmentOffset
        {
            get { return (double)this[alignmentOffset]; }
        }

        public Guid ComplexMaterial
        {
            get { return (Guid)this[complexMaterial]; }
        }

        public SlabPart(DObject other) : base(other)
        { }

        public override DComparison Compare(DObject other)
        {
            // LocalPos, LocalX, LocalY, Name and ComplexMaterial are not compared.
            DComparison comparison = DObject.CompareExistence(this, other);
            SlabPart slabPart = new SlabPart(other);

            // Contours are compared element by element, with a Contour over DObject.Null as the
            // factory result, and each Contour comparison in turn compares that contour's edges.
            comparison.Add(contour, DObject.Compare(Contours, slabPart.Contours, () => { return new Contour(DObject.Null); }));
            // Thickness is compared only by its rounded maximum, so two different thickness lists
            // with the same largest value give equal values here.
            comparison.Add(thickness, new DComparison(MaximumDefinedThickness, slabPart.MaximumDefinedThickness));
            comparison.Add(alignment, new DComparison(Alignment, slabPart.Alignment));
            comparison.Add(alignmentOffset, new DComparison(AlignmentOffset, slabPart.AlignmentOffset));

            return comparison;
        }
    }
}

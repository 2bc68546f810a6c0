/*
 * Wraps a DObject describing placement as three settings, depth, plane and rotation, each stored
 * as a name string together with a numeric offset. Three forward dictionaries map names to enums,
 * and the static constructor inverts them for writing. Blank or unrecognized stored names read as
 * UNKNOWN, and writing UNKNOWN stores an empty string. RotationAngle merges the rotation setting
 * and its offset into one angle in degrees, and Compare uses that angle so that different
 * combinations giving the same angle are reported as matching. Next and Prev step the rotation
 * setting around its four quarter turns.
 */
using System;
using System.Collections.Generic;

namespace PribeDex.Tekla.Model
{
    public class Position : DObject
    {
        public enum DepthEnum
        {
            UNKNOWN = -1,
            MIDDLE = 0,
            FRONT = 1,
            BEHIND = 2,
        }
        public enum PlaneEnum
        {
            UNKNOWN = -1,
            MIDDLE = 0,
            LEFT = 1,
            RIGHT = 2,
        }
        /// <summary>
        /// Each named rotation stands for a quarter turn counted from FRONT: RotationAngle turns
        /// TOP into 90, BACK into 180 and BELOW into 270.
        /// </summary>
        public enum RotationEnum
        {
            UNKNOWN = -1,
            FRONT = 0,
            TOP = 1,
            BACK = 2,
            BELOW = 3,
        }

        public static DGuidProp depth = new DGuidProp("{9D4EE31E-54F2-473A-8C79-6A6CC3DC7DEB}", "Depth");
        public static DGuidProp depthOffset = new DGuidProp("{28A0D3B7-9E8B-48E0-899E-2EAF9000206E}", "DepthOffset");
        public static DGuidProp plane = new DGuidProp("{D64730C3-804F-4119-ACE7-751308D1BB99}", "Plane");
        public static DGuidProp planeOffset = new DGuidProp("{E68AC733-9D41-4EBD-A825-1C2397B3BA23}", "PlaneOffset");
        public static DGuidProp rotation = new DGuidProp("{B3E7CFA2-1B4E-4B93-9239-EB535C1EC9C5}", "Rotation");
        public static DGuidProp rotationOffset = new DGuidProp("{E485E086-49DE-406B-B63D-00208E12758D}", "RotationOffset");

        // Translation between string and enum
        private static Dictionary<string, DepthEnum> stringToDepth = new Dictionary<string, DepthEnum> {
            { "MIDDLE", DepthEnum.MIDDLE },
            { "FRONT",  DepthEnum.FRONT },
            { "BEHIND", DepthEnum.BEHIND } };
        private static Dictionary<string, PlaneEnum> stringToPlane = new Dictionary<string, PlaneEnum> {
            { "MIDDLE", PlaneEnum.MIDDLE },
            { "LEFT",   PlaneEnum.LEFT },
            { "RIGHT",  PlaneEnum.RIGHT } };
        private static Dictionary<string, RotationEnum> stringToRotation = new Dictionary<string, RotationEnum> {
            { "FRONT", RotationEnum.FRONT },
            { "TOP",   RotationEnum.TOP },
            { "BACK",  RotationEnum.BACK },
            { "BELOW", RotationEnum.BELOW } };

        private static Dictionary<DepthEnum, string> depthToString = null;
        private static Dictionary<PlaneEnum, string> planeToString = null;
        private static Dictionary<RotationEnum, string> rotationToString = null;
        /// <summary>
        /// Fills the three reverse maps from the forward ones. UNKNOWN is in none of them, and that
        /// absence drives the setters' fallback.
        /// </summary>
        static Position()
        {
            depthToString = new Dictionary<DepthEnum, string>();
            foreach (var kvp in stringToDepth)
            {
                depthToString[kvp.Value] = kvp.Key;
            }
            planeToString = new Dictionary<PlaneEnum, string>();
            foreach (var kvp in stringToPlane)
            {
                planeToString[kvp.Value] = kvp.Key;
            }
            rotationToString = new Dictionary<RotationEnum, string>();
            foreach (var kvp in stringToRotation)
            {
                rotationToString[kvp.Value] = kvp.Key;
            }
        }
        public DepthEnum Depth
        {
            get
            {
                string val = (string)this[depth];
                // Null, whitespace or an unlisted name all give UNKNOWN.
                if (!String.IsNullOrWhiteSpace(val) && stringToDepth.ContainsKey(val))
                {
                    return stringToDepth[val];
                }

                return DepthEnum.UNKNOWN;
            }
            set
            {
                if (depthToString.ContainsKey(value))
                {
                    this[depth] = depthToString[value];
                    return;
                }

                // UNKNOWN, or any value outside the map, clears the stored name to an empty
                // string, which the getter reads back as UNKNOWN.
                this[depth] = String.Empty;
            }
        }
        public double DepthOffset { get { return (double)this[depthOffset]; } set { this[depthOffset] = value; } }
        public double DepthOffsetRounded { get { return Accy.RoundLenMM(DepthOffset); } }
        public PlaneEnum Plane
        {
            get
            {
                string val = (string)this[plane];
                if (!String.IsNullOrWhiteSpace(val) && stringToPlane.ContainsKey(val))
                {
                    return stringToPlane[val];
                }

                return PlaneEnum.UNKNOWN;
            }
            set
            {
                if (planeToString.ContainsKey(value))
                {
                    this[plane] = planeToString[value];
                    return;
                }

                // Same fallback as Depth: an empty string that reads back as UNKNOWN.
                this[plane] = String.Empty;
            }
        }
        public double PlaneOffset { get { return (double)this[planeOffset]; } set { this[planeOffset] = value; } }
        public double PlaneOffsetRounded { get { return Accy.RoundLenMM(PlaneOffset); } }
        public RotationEnum Rotation
        {
            get
            {
                string val = (string)this[rotation];
                if (!String.IsNullOrWhiteSpace(val) && stringToRotation.ContainsKey(val))
                {
                    return stringToRotation[val];
                }

                return RotationEnum.UNKNOWN;
            }
            set
            {
                if (rotationToString.ContainsKey(value))
                {
                    this[rotation] = rotationToString[value];
                    return;
                }

                // Same fallback: an empty string that reads back as UNKNOWN.
                this[rotation] = String.Empty;
            }
        }

        public double RotationOffset { get { return (double)this[rotationOffset]; } set { this[rotationOffset] = value; } }
        /// <summary>
        /// This rounded offset is used by Compare; the combined angle is rounded separately in
        /// RotationAngle.
        /// </summary>
        public double RotationOffsetRounded { get { return Accy.RoundDegree(RotationOffset); } }
        /// <summary>
        /// Adds the raw offset to the base angle of the named rotation, wraps the sum into 0 to 360
        /// inclusive, then rounds it with Accy.RoundDegree. For example, BELOW with offset 120
        /// gives 270 + 120 = 390, which wraps to 30. TOP with offset -100 gives -10, which wraps to
        /// 350.
        /// </summary>
        public double RotationAngle
        {
            get
            {
                double res = 0;
                // UNKNOWN and FRONT both leave the base angle at 0.
                switch (this.Rotation)
                {
                    case RotationEnum.TOP:
                        res = 90.0;
                        break;
                    case RotationEnum.BACK:
                        res = 180.0;
                        break;
                    case RotationEnum.BELOW:
                        res = 270.0;
                        break;
                }

                res += this.RotationOffset;
                // Loops rather than subtracting once, so offsets of several turns still land in
                // range; a sum of 800 becomes 440 and then 80.
                while (res > 360.0)
                {
                    res -= 360.0;
                }

                while (res < 0.0)
                {
                    res += 360.0;
                }

                return Accy.RoundDegree(res);
            }
        }

        public Position(DObject other)
            : base(other)
        { }
        public Position(IRepository repository)
            : base(repository)
        { }

        //*= Operator implementations --- BEGIN
        public override DComparison Compare(DObject other)
        {
            DComparison result = DObject.CompareExistence(this, other);
            Position typedOther = new Position(other);
            // Depth and plane are compared as decoded enums, and their offsets after
            // Accy.RoundLenMM.
            result.Add(depth, new DComparison(Depth, typedOther.Depth));
            result.Add(depthOffset, new DComparison(DepthOffsetRounded, typedOther.DepthOffsetRounded));
            result.Add(plane, new DComparison(Plane, typedOther.Plane));
            result.Add(planeOffset, new DComparison(PlaneOffsetRounded, typedOther.PlaneOffsetRounded));
            // Rotation and its offset are first compared separately. Both entries are then forced
            // to Match when the combined angles agree. For example, FRONT with offset 90 against
            // TOP with offset 0 gives 90 on both sides, so neither entry reports a change.
            DComparison rotationComparison = new DComparison(Rotation, typedOther.Rotation);
            DComparison rotationOffsetComparison = new DComparison(RotationOffsetRounded, typedOther.RotationOffsetRounded);
            // Exact equality is used here because both angles have already passed through
            // Accy.RoundDegree.
            if (this.RotationAngle == typedOther.RotationAngle)
            {
                rotationComparison.SelfResult = DChangeValue.Match;
                rotationOffsetComparison.SelfResult = DChangeValue.Match;
            }
            result.Add(rotation, rotationComparison);
            result.Add(rotationOffset, rotationOffsetComparison);
            return result;
        }
        //*= Operator implementations --- END

        public static RotationEnum Next(RotationEnum rot)
        {
            // Steps one quarter turn forward, FRONT to TOP to BACK to BELOW and back to FRONT,
            // which matches a 90 degree rise in RotationAngle's base. UNKNOWN maps to UNKNOWN.
            switch (rot)
            {
                case RotationEnum.FRONT:
                    return RotationEnum.TOP;
                case RotationEnum.TOP:
                    return RotationEnum.BACK;
                case RotationEnum.BACK:
                    return RotationEnum.BELOW;
                case RotationEnum.BELOW:
                    return RotationEnum.FRONT;
                default:
                    return RotationEnum.UNKNOWN;
            }
        }

        public static RotationEnum Prev(RotationEnum rot)
        {
            // Inverse of Next, stepping one quarter turn back, so Prev(Next(r)) returns r for each
            // named rotation. UNKNOWN stays UNKNOWN.
            switch (rot)
            {
                case RotationEnum.FRONT:
                    return RotationEnum.BELOW;
                case RotationEnum.TOP:
                    return RotationEnum.FRONT;
                case RotationEnum.BACK:
                    return RotationEnum.TOP;
                case RotationEnum.BELOW:
                    return RotationEnum.BACK;
                default:
                    return RotationEnum.UNKNOWN;
            }
        }
    }
}

/*
 * Wraps a DObject as a chamfer record whose shape type and four dimensions are held as properties
 * keyed by static DGuidProp descriptors. The type is stored as its name string and mapped to
 * TypeEnum through two static dictionaries; the reverse dictionary is filled once in the static
 * constructor. Compare starts from an existence comparison and adds one entry per property. It
 * compares dimensions after rounding, so numeric differences that vanish in rounding do not count
 * as changes.
 */
using System;
using System.Collections.Generic;

namespace PribeDex.Tekla.Model
{
    public class Chamfer : DObject
    {
        /// <summary>
        /// UNKNOWN has no entry in the name maps, so it can never be read back from a stored value;
        /// see the Type accessors.
        /// </summary>
        public enum TypeEnum
        {
            UNKNOWN = -1,
            CHAMFER_NONE = 0,
            CHAMFER_LINE = 1,
            CHAMFER_ROUNDING = 2,
            CHAMFER_ARC = 3,
            CHAMFER_ARC_POINT = 4,
            CHAMFER_SQUARE = 5,
            CHAMFER_SQUARE_PARALLEL = 6,
            CHAMFER_LINE_AND_ARC = 7
        }

        public static DGuidProp type = new DGuidProp("{10AC9E72-3459-4E09-B2E5-CA2920F28FE7}", "Type");
        public static DGuidProp x = new DGuidProp("{0F1F0780-A876-4348-93D9-73B02798AC37}", "X");
        public static DGuidProp y = new DGuidProp("{2D4AC527-D1F4-4E0B-AEB2-BED6F7D408AC}", "Y");
        public static DGuidProp dz1 = new DGuidProp("{EF8AE301-4C5C-4C73-8BEE-ABCF75617926}", "DZ1");
        public static DGuidProp dz2 = new DGuidProp("{2024D250-E929-4790-B02F-25E5CB48566F}", "DZ2");

        // Translation between string and enum
        private static Dictionary<string, TypeEnum> stringToType = new Dictionary<string, TypeEnum> {
            { "CHAMFER_NONE", TypeEnum.CHAMFER_NONE },
            { "CHAMFER_LINE", TypeEnum.CHAMFER_LINE },
            { "CHAMFER_ROUNDING", TypeEnum.CHAMFER_ROUNDING },
            { "CHAMFER_ARC", TypeEnum.CHAMFER_ARC },
            { "CHAMFER_ARC_POINT", TypeEnum.CHAMFER_ARC_POINT },
            { "CHAMFER_SQUARE", TypeEnum.CHAMFER_SQUARE },
            { "CHAMFER_SQUARE_PARALLEL", TypeEnum.CHAMFER_SQUARE_PARALLEL },
            { "CHAMFER_LINE_AND_ARC", TypeEnum.CHAMFER_LINE_AND_ARC } };
        private static Dictionary<TypeEnum, string> typeToString = null;
        /// <summary>
        /// Builds the enum-to-name map by inverting stringToType. Static field initializers run
        /// before this body, so the forward map is already filled when it is read here.
        /// </summary>
        static Chamfer()
        {
            typeToString = new Dictionary<TypeEnum, string>();
            foreach (var kvp in stringToType)
            {
                typeToString[kvp.Value] = kvp.Key;
            }
        }
        public TypeEnum Type
        {
            get
            {
                // Null, or a name missing from stringToType such as "CHAMFER_OTHER", reads as
                // CHAMFER_NONE rather than UNKNOWN.
                string val = (string)this[type];
                if ((val != null) && stringToType.ContainsKey(val))
                {
                    return stringToType[val];
                }
                return TypeEnum.CHAMFER_NONE;
            }
            set
            {
                if (typeToString.ContainsKey(value))
                {
                    this[type] = typeToString[value];
                    return;
                }

                // Values without a name, such as UNKNOWN or an out-of-range cast like (TypeEnum)9,
                // are stored as "CHAMFER_NONE". Type therefore never yields UNKNOWN after a write.
                this[type] = typeToString[TypeEnum.CHAMFER_NONE];
            }
        }
        public double X { get { return (double)this[x]; } set { this[x] = value; } }
        /// <summary>
        /// The rounded forms feed Compare; each passes the raw value through Accy.RoundLenMM.
        /// </summary>
        public double XRounded { get { return Accy.RoundLenMM(X); } }
        public double Y { get { return (double)this[y]; } set { this[y] = value; } }
        public double YRounded { get { return Accy.RoundLenMM(Y); } }
        public double DZ1 { get { return (double)this[dz1]; } set { this[dz1] = value; } }
        public double DZ1Rounded { get { return Accy.RoundLenMM(DZ1); } }
        public double DZ2 { get { return (double)this[dz2]; } set { this[dz2] = value; } }
        public double DZ2Rounded { get { return Accy.RoundLenMM(DZ2); } }

        public Chamfer(DObject other)
            : base(other)
        { }
        public Chamfer(IRepository repository)
            : base(repository)
        { }

        //*= Operator implementations --- BEGIN
        public override DComparison Compare(DObject other)
        {
            DComparison result = DObject.CompareExistence(this, other);
            // Reads the other object's properties through a Chamfer view of it, so both sides are
            // decoded by the same type mapping and rounding.
            Chamfer typedOther = new Chamfer(other);
            result.Add(x, new DComparison(XRounded, typedOther.XRounded));
            result.Add(y, new DComparison(YRounded, typedOther.YRounded));
            result.Add(type, new DComparison(Type, typedOther.Type));
            result.Add(dz1, new DComparison(DZ1Rounded, typedOther.DZ1Rounded));
            result.Add(dz2, new DComparison(DZ2Rounded, typedOther.DZ2Rounded));
            return result;
        }
        //*= Operator implementations --- END
    }
}

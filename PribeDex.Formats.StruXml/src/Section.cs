/*
 * Wraps a cross-section definition: its geometry as regions nested under region_group, its shape
 * type and several descriptive fd name fields. IsIt recognizes a section by name, region_group and
 * a known type, so an unrecognized type string rejects the object. Compare adds the name, the type
 * and the four fd strings to the existence result; the region geometry is read but not compared.
 */
using System.Collections.Generic;
using System.Linq;

namespace PribeDex.Formats.StruXml
{
    public class Section : Entity
    {
        public enum Types
        {
            Unknown,
            Custom,
            I,
            U,
            Rect,
            Circle,
        }

        private static readonly DStringProp regionGroup = "region_group";
        private static readonly DStringProp name = "name";
        private static readonly DStringProp type = "type";
        /// <summary>
        /// This key is hyphenated, while the other fd keys use underscores.
        /// </summary>
        private static readonly DStringProp fdMat = "fd-mat";
        private static readonly DStringProp fdNameCode = "fd_name_code";
        private static readonly DStringProp fdNameType = "fd_name_type";
        private static readonly DStringProp fdNameSize = "fd_name_size";
        private static readonly DStringProp region = "region";

        private const string typeCustom = "custom";
        /// <summary>
        /// The single-letter type codes are upper case and the other codes lower case, and Type
        /// matches them exactly.
        /// </summary>
        private const string typeI = "I";
        private const string typeU = "U";
        private const string typeRect = "rect";
        private const string typeCircle = "circle";

        public IList<Region> Regions
        {
            get
            {
                // The regions sit two levels down, under region_group and then region; only the
                // inner result is tested with IsValid.
                DObject val = this[regionGroup][region];
                if (!val.IsValid)
                {
                    return new List<Region>();
                }

                if (DArray.IsIt(val))
                {
                    return new DArray(val).AsList.Select(a => { return new Region(a); }).ToList();
                }
                else
                {
                    return new List<Region> { new Region(val) };
                }
            }
        }

        public string Name
        {
            get { return (string)this[name]; }
        }

        public Types Type
        {
            get
            {
                string typestr = (string)this[type];
                // Unlike Bar and Slab, no lowercasing is done: "RECT" or "i" gives Unknown, and a
                // null string matches no case and also gives Unknown.
                switch (typestr)
                {
                    case typeCustom:
                        {
                            return Types.Custom;
                        }
                    case typeU:
                        {
                            return Types.U;
                        }
                    case typeI:
                        {
                            return Types.I;
                        }
                    case typeRect:
                        {
                            return Types.Rect;
                        }
                    case typeCircle:
                        {
                            return Types.Circle;
                        }
                }
                return Types.Unknown;
            }
        }

        public string FdMat
        {
            get { return (string)this[fdMat]; }
        }

        public string FdNameCode
        {
            get { return (string)this[fdNameCode]; }
        }

        public string FdNameType
        {
            get { return (string)this[fdNameType]; }
        }

        public string FdNameSize
        {
            get { return (string)this[fdNameSize]; }
        }

        public Section(DObject other) : base(other) { }

        public static bool IsIt(DObject obj)
        {
            if (!obj[name].IsValid)
            {
                return false;
            }
            if (!obj[regionGroup].IsValid)
            {
                return false;
            }
            // Builds a wrapper just to reuse the Type mapping; for example type "I" passes and
            // "beam" fails.
            if (new Section(obj).Type == Types.Unknown)
            {
                return false;
            }

            return true;
        }

        public override DComparison Compare(DObject other)
        {
            DComparison comparison = DObject.CompareExistence(this, other);
            Section section = new Section(other);

            comparison.Add(name, new DComparison(Name, section.Name));
            // Type is compared as the mapped enum, so two different unrecognized strings both
            // compare as Unknown.
            comparison.Add(type, new DComparison(Type, section.Type));
            comparison.Add(fdMat, new DComparison(FdMat, section.FdMat));
            comparison.Add(fdNameCode, new DComparison(FdNameCode, section.FdNameCode));
            comparison.Add(fdNameType, new DComparison(FdNameType, section.FdNameType));
            comparison.Add(fdNameSize, new DComparison(FdNameSize, section.FdNameSize));

            return comparison;
        }
    }
}

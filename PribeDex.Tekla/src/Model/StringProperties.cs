using System.Collections.Generic;
using System.Linq;

namespace PribeDex.Tekla.Model
{
    public class StringProperties : DObject
    {
        // common user defined property names as defined by Tekla Structures
        // http://www.tekla.com/tekla-structures/common-user-defined-properties
        // below in the list by T.S. is specified the Identifier(operator), which is how all these called internally by T.S.

        // identifier: comment - the "name of part" in Project dialog "Hover popup", Identifier - "LUG_TEXT"
        //the names come from "StringProperties.IdPart" or "StringProperties.IdAssembly"
        //done as static for simplicity: for convinience, only constants are declared so there is no need to create variables etc.
        public static DStringProp Comment = new DStringProp("comment");
        
        // NOTE: for Identifier='USER_FIELD_1' there is no need as T.S. uses it as <Mark attribute> - "Mark" in parts/assemble properties dialog
        public static DStringProp UserField1 = new DStringProp("USER_FIELD_1");
        //identifier: USER_FIELD_2
        public static DStringProp UserField2 = new DStringProp("USER_FIELD_2");
        //identifier: USER_FIELD_3
        public static DStringProp UserField3 = new DStringProp("USER_FIELD_3");
        //identifier: USER_FIELD_4
        public static DStringProp UserField4 = new DStringProp("USER_FIELD_4");

        //used to set "material" field value for a part (like S200JR)
        //identifier: PRODUCT_CODE
        public static DStringProp ProductCode = new DStringProp("PRODUCT_CODE");

        //used to set "finish" field value for a part
        //identifier: PRODUCT_DESCR
        public static DStringProp ProductDescription = new DStringProp("PRODUCT_DESCR");

        /// <summary>
        /// Hides the base indexer so values come back typed as string; a non-string stored value
        /// would throw on the cast.
        /// </summary>
        public string this[DStringProp name]
        {
            get { return (string)base[name]; }
            set { base[name] = value; }
        }
        
        public StringProperties(DObject other)
            : base(other) { }

        protected StringProperties(IRepository repository) : base(repository) { }

        /// <summary>
        /// Only the listed names are compared; other stored properties are ignored. The root
        /// comparison carries null on both sides.
        /// </summary>
        public DComparison Compare(StringProperties other, IEnumerable<DStringProp> names)
        {
            DComparison result = new DComparison(null, null);

            foreach (var name in names)
            {
                // other must not be null, since its indexer is read for every name.
                result.Add(name, new DComparison(this[name], other[name]));
            }

            return result;
        }
    }
} // namespace PribeDex.Tekla.Model

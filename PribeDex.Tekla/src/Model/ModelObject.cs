/*
 * Base wrapper for objects of the structural model, holding an identifier sub-object, a type tag
 * stored as a name string, and a set of string properties. The type tag maps to ModelObjectEnum
 * through a forward dictionary and a reverse one built in the static constructor; unrecognized
 * values read and write as UNKNOWN. Subclasses pass their type into the protected constructor. As
 * turns a generic object into the matching subclass wrapper chosen by type. Compare combines the
 * existence, identifier and type comparisons.
 */
using System.Collections.Generic;

namespace PribeDex.Tekla.Model
{
    public class ModelObject : DObject
    {
        /// <summary>
        /// Numeric values are not contiguous; each type is stored under its own name.
        /// </summary>
        public enum ModelObjectEnum
        {
            UNKNOWN = 0,  // Used when we don't know or when the Tekla part have missing / wrong value
            BEAM = 1,  // Tekla BENTDIM2_TEK_OP, GIRDER_RCT_TEK_OP, GIRDER_ARC1_TEK_OP, BENDER_SQ_ARC_PCT_OFCT, BENDIM2_NCT_TEK_OP, COMBINE_TEK_OP
            CONTOURPLATE = 3,  // CONTOUR_PLT_TEK_OP
            GRID = 22,
            GRIDPLANE = 23,
            AXIS = 55,  // ONLY for stability and interoperability
        }
        public static DGuidProp identifier = new DGuidProp("{3C3F3757-CE8F-404F-8D1D-9F54A82269F4}", "Identifier");
        public static DGuidProp modelObjectType = new DGuidProp("{F5CD47F7-8070-482A-8E5C-023D60DD35E1}", "ModelObjectType");
        public static DGuidProp stringProperties = new DGuidProp("{174A31C0-A24D-4092-9BDD-A15711F5358C}", "StringProperties");
        // Translation between string and enum
        private static Dictionary<string, ModelObjectEnum> stringToType = new Dictionary<string, ModelObjectEnum> {
            { "UNKNOWN", ModelObjectEnum.UNKNOWN },
            { "BEAM", ModelObjectEnum.BEAM },
            { "CONTOURPLATE", ModelObjectEnum.CONTOURPLATE },
            { "GRID", ModelObjectEnum.GRID },
            { "GRIDPLANE", ModelObjectEnum.GRIDPLANE },
            { "AXIS", ModelObjectEnum.AXIS } };
        private static Dictionary<ModelObjectEnum, string> typeToString = null;
        /// <summary>
        /// Inverts stringToType, which is already filled because field initializers run before this
        /// body.
        /// </summary>
        static ModelObject()
        {
            typeToString = new Dictionary<ModelObjectEnum, string>();
            foreach (var kvp in stringToType)
            {
                typeToString[kvp.Value] = kvp.Key;
            }
        }
        public Identifier Identifier
        {
            // Each read wraps the stored value in a fresh Identifier rather than returning a
            // cached one.
            get { return new Identifier(this[identifier]); }
            set { this[identifier] = value; }
        }
        public ModelObjectEnum ModelObjectType
        {
            get
            {
                // Null, or a name not listed in stringToType, reads as UNKNOWN.
                string val = (string)this[modelObjectType];
                if ((val != null) && stringToType.ContainsKey(val))
                {
                    return stringToType[val];
                }
                return ModelObjectEnum.UNKNOWN;
            }
            set
            {
                if (typeToString.ContainsKey(value))
                {
                    this[modelObjectType] = typeToString[value];
                    return;
                }

                // An enum value outside the map, such as (ModelObjectEnum)2, is stored as
                // "UNKNOWN", so reading it back gives UNKNOWN.
                this[modelObjectType] = typeToString[ModelObjectEnum.UNKNOWN];
            }
        }
        public StringProperties StringProperties { get { return new StringProperties(this[stringProperties]); } set { this[stringProperties] = value; } }

        public ModelObject(DObject other)
            : base(other)
        { }

        // This constructor is available to subclasses to be able to modify the ModelObjectType after construction. IE. Beam->Lifting etc.
        protected ModelObject(IRepository repository, ModelObjectEnum type)
            : base(repository)
        {
            // Runs after the base constructor, so the type is stored through the setter's name
            // mapping on an already built object.
            this.ModelObjectType = type;
        }

        //*= Operator implementations --- BEGIN
        public override DComparison Compare(DObject other)
        {
            DComparison result = DObject.CompareExistence(this, other);
            Part typedOther = new Part(other);
            // Compares the identifiers property by property through Identifier.Compare and nests
            // the result under the identifier key.
            result.Add(identifier, this.Identifier.Compare(typedOther.Identifier));
            result.Add(modelObjectType, new DComparison(ModelObjectType, typedOther.ModelObjectType));
            return result;
        }
        //*= Operator implementations --- END

        //*===========================================================================================*
        // Methods and functions
        //*===========================================================================================*
        public ModelObject As(ModelObjectEnum type)
        {
            // Chooses the wrapper by the requested type, not the stored one. BEAM gives a Beam,
            // CONTOURPLATE gives a ContourPlate, and both GRID and AXIS give a Grid, each built
            // over this object.
            switch (type)
            {
                case ModelObjectEnum.BEAM:
                    return new Beam(this);
                case ModelObjectEnum.CONTOURPLATE:
                    return new ContourPlate(this);
                case ModelObjectEnum.GRID:
                case ModelObjectEnum.AXIS:
                    return new Grid(this);
            }

            // GRIDPLANE, UNKNOWN and any other value return this object itself, unwrapped.
            return this;
        }

        //*===========================================================================================*
        // Static helpers
        //*===========================================================================================*
        private static bool ModelObjectEnumEquals(object one, object other)
        {
            // Both operands must be boxed ModelObjectEnum values. A boxed int 1 against BEAM gives
            // false even though the numbers match.
            return (one is ModelObjectEnum) && (other is ModelObjectEnum) && ((ModelObjectEnum)one == (ModelObjectEnum)other);
        }
    }
}

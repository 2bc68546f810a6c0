/*
 * Wraps a material record and classifies it by which kind key it holds. IsIt requires name,
 * standard and country plus at least one of concrete, steel, timber, custom or reference.
 * GetMaterialType repeats that check and then picks the kind, and GetMaterialTypeName builds a
 * label from the kind and name. Compare adds name, standard and country to the existence result.
 */
using System;

namespace PribeDex.Formats.StruXml
{
    public class Material : Entity, IEquatable<Material>
    {
        public static readonly DStringProp name = "name";
        public static readonly DStringProp standard = "standard";
        public static readonly DStringProp country = "country";
        public static readonly DStringProp concrete = "concrete";
        public static readonly DStringProp steel = "steel";
        public static readonly DStringProp timber = "timber";
        public static readonly DStringProp custom = "custom";
        public static readonly DStringProp reference = "reference";

        public string Name
        {
            get { return (string)this[name]; }
        }

        public string Standard
        {
            get { return (string)this[standard]; }
        }

        public string Country
        {
            get { return (string)this[country]; }
        }

        /// <summary>
        /// The kind properties return the raw sub-object without wrapping, so callers test IsValid
        /// themselves.
        /// </summary>
        public DObject Concrete
        {
            get { return this[concrete]; }
        }

        public DObject Steel
        {
            get { return this[steel]; }
        }

        public DObject Timber
        {
            get { return this[timber]; }
        }

        public DObject Custom
        {
            get { return this[custom]; }
        }

        public Reference Reference
        {
            get { return new Reference(this[reference]); }
        }

        public Material(DObject other) : base(other) { }

        public static bool IsIt(DObject obj)
        {
            if (!obj[name].IsValid)
            {
                return false;
            }
            if (!obj[standard].IsValid)
            {
                return false;
            }
            if (!obj[country].IsValid)
            {
                return false;
            }
            // One kind key is enough; for example an object with only reference passes, though
            // GetMaterialType reports Unknown for it.
            if (!obj[concrete].IsValid && !obj[steel].IsValid && !obj[timber].IsValid && !obj[custom].IsValid && !obj[reference].IsValid)
            {
                return false;
            }

            return true;
        }

        public MaterialType GetMaterialType()
        {
            // Keys are tested in the order concrete, steel, timber, so an object holding both
            // concrete and steel reports Concrete; custom and reference are never chosen.
            if (Material.IsIt(this))
            {
                if (this[concrete].IsValid)
                {
                    return MaterialType.Concrete;
                }
                if (this[steel].IsValid)
                {
                    return MaterialType.Steel;
                }
                if (this[timber].IsValid)
                {
                    return MaterialType.Timber;
                }
            }
            return MaterialType.Unknown;
        }

        public enum MaterialType
        {
            Unknown,
            Concrete,
            Steel,
            Timber,
        }

        public string GetMaterialTypeName()
        {
            // For a steel material named "S1" this gives "Steel, S1"; Unknown gives null, so
            // callers must handle a missing label.
            switch (this.GetMaterialType())
            {
                case MaterialType.Unknown:
                    return null;
                case MaterialType.Concrete:
                    return "Concrete, " + Name;
                case MaterialType.Steel:
                    return "Steel, " + Name;
                case MaterialType.Timber:
                    return "Timber, " + Name;
                default:
                    return null;
            }
        }

        public override DComparison Compare(DObject other)
        {
            // The kind of material and its property sub-objects are not compared.
            DComparison comparison = DObject.CompareExistence(this, other);
            Material material = new Material(other);

            comparison.Add(name, new DComparison(Name, material.Name));
            comparison.Add(standard, new DComparison(Standard, material.Standard));
            comparison.Add(country, new DComparison(Country, material.Country));

            return comparison;
        }

        public bool Equals(Material other)
        {
            // Defers to the base class equality, so two Material wrappers are equal exactly when
            // the base rules say so.
            return base.Equals(other);
        }
    }
}

/*
 * Wraps a named group of material entries. It recognizes such a group by checking that at least
 * one entry looks like a Material. Compare adds only the name to the existence result.
 */
using System.Collections.Generic;
using System.Linq;

namespace PribeDex.Formats.StruXml
{
    public class ComplexMaterial : Entity
    {
        public static readonly DStringProp name = "name";
        public static readonly DStringProp material = "material";

        public string Name
        {
            get { return (string)this[name]; }
        }

        public IList<Reference> Materials
        {
            get
            {
                // The material key may be absent, hold one object, or hold an array; all three
                // cases become a list, which is empty when the key is absent.
                DObject val = this[material];
                if (!val.IsValid)
                {
                    return new List<Reference>();
                }

                if (DArray.IsIt(val))
                {
                    return new DArray(val).AsList.Select(a => { return new Reference(a); }).ToList();
                }
                else
                {
                    return new List<Reference> { new Reference(val) };
                }
            }
        }

        public ComplexMaterial(DObject other) : base(other) { }

        public static bool IsIt(DObject obj)
        {
            if (!obj[name].IsValid)
            {
                return false;
            }

            // Each entry is tested with Material.IsIt, which needs name, standard, country and one
            // kind key; Count() walks every entry even after a match.
            return new ComplexMaterial(obj).Materials.Where(m => { return Material.IsIt(m); }).Count() > 0;
        }

        public override DComparison Compare(DObject other)
        {
            DComparison comparison = DObject.CompareExistence(this, other);
            ComplexMaterial complexMaterial = new ComplexMaterial(other);

            comparison.Add(name, new DComparison(Name, complexMaterial.Name));

            return comparison;
        }
    }
}

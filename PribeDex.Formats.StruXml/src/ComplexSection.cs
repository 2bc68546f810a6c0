/*
 * Wraps a named set of sub-sections, each read as a SubSection from the section key. IsIt needs a
 * name and at least one section entry. Compare adds only the name to the existence result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PribeDex.Formats.StruXml
{
    public class ComplexSection : Entity
    {
        private static readonly DStringProp section = "section";
        private static readonly DStringProp name = "name";

        public IList<SubSection> Sections
        {
            get
            {
                // An absent key gives an empty list, a single object a one-item list, and an array
                // one SubSection per element.
                DObject val = this[section];
                if (!val.IsValid)
                {
                    return new List<SubSection>();
                }

                if (DArray.IsIt(val))
                {
                    return new DArray(val).AsList.Select(a => { return new SubSection(a); }).ToList();
                }
                else
                {
                    return new List<SubSection> { new SubSection(val) };
                }
            }
        }

        public string Name
        {
            get { return (string)this[name]; }
        }

        public ComplexSection(DObject other) : base(other) { }

        public static bool IsIt(DObject obj)
        {
            if (!obj[name].IsValid)
            {
                return false;
            }

            ComplexSection complexSection = new ComplexSection(obj);

            // Entries are only counted, not checked with SubSection.IsIt, so any valid section
            // value passes here.
            if (complexSection.Sections.Count <= 0)
            {
                return false;
            }

            return true;
        }

        public override DComparison Compare(DObject other)
        {
            DComparison comparison = DObject.CompareExistence(this, other);
            ComplexSection complexSection = new ComplexSection(other);

            // The sub-sections themselves are not compared.
            comparison.Add(name, new DComparison(Name, complexSection.Name));

            return comparison;
        }
    }
}

/*
 * Reads the contours of one region as a list of Contour wrappers and adds no comparison of its
 * own.
 */
using System.Collections.Generic;
using System.Linq;

namespace PribeDex.Formats.StruXml
{
    public class Region : DObject
    {
        private static readonly DStringProp contour = "contour";

        public IList<Contour> Contours
        {
            get
            {
                // Absent, single and array values become an empty list, a one-item list and one
                // element per item.
                DObject val = this[contour];
                if (!val.IsValid)
                {
                    return new List<Contour>();
                }

                if (DArray.IsIt(val))
                {
                    return new DArray(val).AsList.Select(a => { return new Contour(a); }).ToList();
                }
                else
                {
                    return new List<Contour> { new Contour(val) };
                }
            }
        }

        public Region(DObject other) : base(other) { }
    }
}

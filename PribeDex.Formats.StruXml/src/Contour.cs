/*
 * Reads the edges under the edge key as a list of Edge wrappers and compares two contours edge
 * list against edge list.
 */
using System.Collections.Generic;
using System.Linq;

namespace PribeDex.Formats.StruXml
{
    public class Contour : DObject
    {
        static readonly DStringProp edge = "edge";

        public IList<Edge> Edges
        {
            get
            {
                // A single edge is returned as a one-item list, so callers see the same shape
                // whether the source held one edge or an array.
                DObject val = this[edge];
                if (!val.IsValid)
                {
                    return new List<Edge>();
                }

                if (DArray.IsIt(val))
                {
                    return new DArray(val).AsList.Select(a => { return new Edge(a); }).ToList();
                }
                else
                {
                    return new List<Edge> { new Edge(val) };
                }
            }
        }

        public Contour(DObject other) : base(other) { }

        public override DComparison Compare(DObject other)
        {
            DComparison comparison = DObject.CompareExistence(this, other);
            Contour contour = new Contour(other);

            // The factory handed to the list comparison produces Edge instances over DObject.Null.
            comparison.Add(edge, DObject.Compare(this.Edges, contour.Edges, () => { return new Edge(DObject.Null); }));
            
            return comparison;
        }
    }
}

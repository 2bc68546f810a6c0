/*
 * Contour stores an ordered list of ContourPoint as one DArray under the point key. Points builds
 * a fresh list on each read, so changes to the returned list are not stored until it is assigned
 * back. Assigning null or an empty list clears the value to null; otherwise the points go into a
 * new DArray at indexes 0 to Count-1. Compare checks existence, then compares the two lists in
 * stored order.
 */
using System.Collections.Generic;
using System.Linq;

namespace PribeDex.Tekla.Model
{
    public class Contour : DObject
    {
        public static DGuidProp point = new DGuidProp("{2519D2BB-9509-4E11-B5AA-ECF101C56B04}", "Point");

        public Contour(DObject other): base(other) {}

        public Contour(IRepository repository): base(repository) {}


        public IList<ContourPoint> Points
        {
            get
            {
                var array = this[point];

                if (DArray.IsIt(array))
                {
                    return (from p in new DArray(array).AsList select new ContourPoint(p)).ToList();
                }
                else
                    return new List<ContourPoint>();
            }
            set
            {
                if (value != null && value.Count > 0)
                {
                    DArray data = new DArray(this.Repository);

                    int i = 0;
                    foreach (ContourPoint t in value)
                    {
                        data[i++] = t;
                    }
                    this[point] = data;
                }
                else
                    this[point] = null;
            }
        }

        public override DComparison Compare(DObject other)
        {
            DComparison ret = DObject.CompareExistence(this, other);

            Contour other2 = new Contour(other);

            ret.Add(Contour.point, DObject.Compare<ContourPoint>(this.Points, other2.Points, () => { return new ContourPoint(DObject.Null); }));

            return ret;
        }


    }
}

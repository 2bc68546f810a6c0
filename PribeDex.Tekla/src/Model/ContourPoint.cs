/*
 * ContourPoint is a Point with an extra stored Chamfer. Each read wraps the stored value in a new
 * Chamfer, and Compare adds the chamfer comparison under the chamfer key to the Point comparison.
 */
namespace PribeDex.Tekla.Model
{
    public class ContourPoint : Point
    {
        public static DGuidProp chamfer = new DGuidProp("{3FC7E927-7868-4539-9AE9-CE0C69FAB9A1}", "Chamfer"); // contour plate

        public Chamfer Chamfer
        {
            get { return new Chamfer(this[chamfer]); }
            set { this[chamfer] = value; }
        }

        public ContourPoint(DObject other): base(other) {}

        public ContourPoint(IRepository repository) : base(repository) { }

        public override DComparison Compare(DObject other)
        {
            DComparison ret = base.Compare(other);
            ContourPoint other2 = new ContourPoint(other);
            ret.Add(chamfer, this.Chamfer.Compare(other2.Chamfer));
            return ret;
        }


    }
}

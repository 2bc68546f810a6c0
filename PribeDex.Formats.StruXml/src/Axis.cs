/*
 * Reads a grid axis from a wrapped DObject by key and supports testing and comparison. IsIt
 * recognizes an axis by the presence of the id_is_letter and prefix keys. IsParallel runs that
 * test before wrapping the other object. Compare reports existence plus the start and end points.
 */
using PribeDex.Geometry;

namespace PribeDex.Formats.StruXml
{
    public class Axis : Entity
    {
        private static readonly DStringProp startPoint = "start_point";
        public static readonly DStringProp endPoint = "end_point";
        public static readonly DStringProp idIsLetter = "id_is_letter";
        public static readonly DStringProp prefix = "prefix";
        public static readonly DStringProp id = "id";

        public Point3D StartPoint
        {
            get { return new Point3D(this[startPoint]); }
        }
        public Point3D EndPoint
        {
            get { return new Point3D(this[endPoint]); }
        }
        public bool IdIsLetter
        {
            get { return (bool)this[idIsLetter]; }
        }
        public string Prefix
        {
            get { return (string)this[prefix]; }
        }
        public string ID
        {
            get { return (string)this[id]; }
        }

        public Axis(DObject other) : base(other) { }

        public static bool IsIt(DObject obj)
        {
            return obj[idIsLetter].IsValid && obj[prefix].IsValid;
        }

        public bool IsParallel(DObject other)
        {
            if (!IsIt(other))
            {
                return false;
            }

            // Only X and Y are used, so the parallel test works in plan and ignores any difference
            // in Z.
            Vector2D first = new Vector2D(this.StartPoint.X, this.StartPoint.Y);
            Vector2D second = new Vector2D(this.EndPoint.X, this.EndPoint.Y);
            Vector2D firstVec = first - second;

            Axis otherAxis = new Axis(other);
            Vector2D third = new Vector2D(otherAxis.StartPoint.X, otherAxis.StartPoint.Y);
            Vector2D fourth = new Vector2D(otherAxis.EndPoint.X, otherAxis.EndPoint.Y);
            Vector2D secondVec = third - fourth;

            return firstVec.Parallel(secondVec);
        }

        public override DComparison Compare(DObject other)
        {
            // Only the two endpoints are added after the existence result; IdIsLetter, Prefix and
            // ID are not compared.
            DComparison comparison = DObject.CompareExistence(this, other);
            // The other object is wrapped without an IsIt check, so an object that is not an axis
            // is read through the same keys.
            Axis ax = new Axis(other);

            comparison.Add(startPoint, this.StartPoint.Compare(ax.StartPoint));
            comparison.Add(endPoint, this.EndPoint.Compare(ax.EndPoint));

            return comparison;
        }
    }
}

/*
 * Coordinate wrappers over the tree: Point1D reads x, Point2D adds y, and Point3D adds z. All
 * three share one rounding function, chosen at construction and applied by the Rounded getters
 * that Compare uses. Point3D also converts explicitly to the geometry library's point and vector
 * types. Point3DArray exposes array elements as Point3D and compares them index by index.
 */
using System;
using System.Linq;

namespace PribeDex.Formats.StruXml
{
    public class Point1D : Entity
    {
        protected Func<double, double> rounding;


        public static readonly DStringProp x = "x";

        public double X
        {
            get { return (double)this[x]; }
        }

        public double XRounded
        {
            get { return rounding(X); }
        }


        public Point1D(DObject other, Func<double, double> rounding = null)
            : base(other)
        {
            // A null rounding falls back to Accy.RoundLenM, so the rounded getters have a function
            // to call.
            this.rounding = rounding ?? Accy.RoundLenM;
        }

        public override DComparison Compare(DObject other)
        {
            // The other side is wrapped with the default rounding, so its values go through
            // Accy.RoundLenM whatever function this point was built with. Point2D.Compare does the
            // same.
            Point1D castedOther = new Point1D(other);
            DComparison result = CompareExistence(this, other);
            result.Add(x, new DComparison(XRounded, castedOther.XRounded));
            return result;
        }
    }

    public class Point2D : Point1D
    {
        public static readonly DStringProp y = "y";

        public double Y
        {
            get { return (double)this[y]; }
        }

        public double YRounded
        {
            get { return rounding(Y); }
        }


        public Point2D(DObject other, Func<double, double> rounding = null)
            : base(other, rounding)
        {
        }

        public override DComparison Compare(DObject other)
        {
            Point2D castedOther = new Point2D(other);
            DComparison result = CompareExistence(this, other);
            result.Add(x, new DComparison(XRounded, castedOther.XRounded));
            result.Add(y, new DComparison(YRounded, castedOther.YRounded));
            return result;
        }

    }

    public class Point3D : Point2D
    {

        private static readonly DStringProp z = "z";


        public double Z
        {
            get { return (double)this[z]; }
        }

        public double ZRounded
        {
            get { return rounding(Z); }
        }


        public Point3D(DObject other, Func<double, double> rounding = null)
            : base(other, rounding)
        {
        }

        /// <summary>
        /// Both conversions copy the raw X, Y and Z, not the rounded values.
        /// </summary>
        public static explicit operator PribeDex.Geometry.Point3D(Point3D pt)
        {
            return new PribeDex.Geometry.Point3D(pt.X, pt.Y, pt.Z);
        }


        public static explicit operator PribeDex.Geometry.Vector3D(Point3D pt)
        {
            return new PribeDex.Geometry.Vector3D(pt.X, pt.Y, pt.Z);
        }

        public override DComparison Compare(DObject other)
        {
            // An other that is already a Point3D is used as it is, keeping its own rounding
            // function. Anything else is wrapped with the default rounding.
            var castedOther = other as Point3D;
            if (castedOther == null)
                castedOther = new Point3D(other);
            DComparison result = CompareExistence(this, other);
            result.Add(x, new DComparison(XRounded, castedOther.XRounded));
            result.Add(y, new DComparison(YRounded, castedOther.YRounded));
            result.Add(z, new DComparison(ZRounded, castedOther.ZRounded));
            return result;
        }
    }

    public class Point3DArray : DArray
    {
        public Point3DArray(DObject other)
            : base(other)
        {
        }

        public new Point3D this[int index]
        {
            get { return new Point3D(base[index]); }
            set { base[index] = value; }
        }

        public override DComparison Compare(DObject other)
        {
            DComparison result = CompareExistence(this, other);
            Point3DArray castedOther = new Point3DArray(other);
            var indexes = this.IntIndexes;
            var castedOtherIndexes = castedOther.IntIndexes;
            // Comparing over the union of both index sets lets an element that exists on only one
            // side still produce an entry, keyed by its integer index.
            var unionOfIndexes = indexes.Union(castedOtherIndexes);
            foreach (int i in unionOfIndexes)
            {
                result.Add((DIntProp)i, this[i].Compare(castedOther[i]));
            }
            return result;
        }
    }
}

/*
 * Wraps one edge of a section contour and exposes its points, its normal and x-axis vectors, its
 * kind and its arc parameters from the underlying tree. The stored type string is mapped onto
 * EdgeType. Radius and the angles have rounded variants, and Compare uses those so tiny
 * floating-point differences between two files are not reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PribeDex.Formats.StruXml
{
    public class Edge : DObject
    {
        public enum EdgeType { Unknown, Line, Arc, Parabolic, Spline, Polyline, Circle };

        private static readonly DStringProp point = "point";
        private static readonly DStringProp normal = "normal";
        private static readonly DStringProp xAxis = "x_axis";
        private static readonly DStringProp edgeConnection = "edge_connection";
        private static readonly DStringProp type = "type";
        private static readonly DStringProp radius = "radius";
        private static readonly DStringProp startAngle = "start_angle";
        private static readonly DStringProp endAngle = "end_angle";

        /// <summary>
        /// These are the recognised spellings of the type value. Matching is exact, so different
        /// casing or any other string maps to EdgeType.Unknown.
        /// </summary>
        private const string lineType = "line";
        private const string arcType = "arc";
        private const string parabolicType = "parabolic";
        private const string splineType = "spline";
        private const string polylineType = "polyline";
        private const string circleType = "circle";

        /// <summary>
        /// Uses the same one-or-many handling as the database lists. An invalid value gives an
        /// empty list, an array gives one Point3D per element, and a single point gives a one-item
        /// list.
        /// </summary>
        public IList<Point3D> Points
        {
            get
            {
                DObject p = this[point];
                if (!p.IsValid) return new List<Point3D>();
                if (DArray.IsIt(p)) return new DArray(p).AsList.Select(b => new Point3D(b)).ToList();
                return new List<Point3D> { new Point3D(p) };
            }
        }

        public Point3D Normal { get { return new Point3D(this[normal]); } }

        public Point3D XAxis { get { return new Point3D(this[xAxis]); } }

        public EdgeType Type
        {
            get
            {
                switch ((string)this[type])
                {
                    case lineType:
                        return EdgeType.Line;
                    case arcType:
                        return EdgeType.Arc;
                    case parabolicType:
                        return EdgeType.Parabolic;
                    case splineType:
                        return EdgeType.Spline;
                    case polylineType:
                        return EdgeType.Polyline;
                    case circleType:
                        return EdgeType.Circle;
                    default:
                        return EdgeType.Unknown;
                }
            }
        }

        /// <summary>
        /// The value is cast directly with no fallback. The rounded variant passes it through
        /// Accy.RoundLenM, and the angle variants use Accy.RoundRadian instead.
        /// </summary>
        public double Radius
        {
            get { return (double)this[radius]; }
        }

        public double RadiusRounded
        {
            get { return Accy.RoundLenM(Radius); }
        }

        public double StartAngle
        {
            get { return (double)this[startAngle]; }
        }

        public double StartAngleRounded
        {
            get { return Accy.RoundRadian(StartAngle); }
        }

        public double EndAngle
        {
            get { return (double)this[endAngle]; }
        }

        public double EndAngleRounded
        {
            get { return Accy.RoundRadian(EndAngle); }
        }

        public Edge(DObject other)
            : base(other)
        {
        }

        /// <summary>
        /// Compares field by field into one result keyed by the same property names. Points go
        /// through the list helper, with a factory that builds a Point3D over Null. Radius and the
        /// angles are compared by their rounded values, not the raw ones.
        /// </summary>
        public override DComparison Compare(DObject other)
        {
            DComparison result = CompareExistence(this, other);
            Edge castedOther = new Edge(other);
            result.Add(point, Compare(Points, castedOther.Points, () => new Point3D(Null)));
            result.Add(normal, Normal.Compare(castedOther.Normal));
            result.Add(xAxis, XAxis.Compare(castedOther.XAxis));
            result.Add(type, new DComparison(Type, castedOther.Type));
            result.Add(radius, new DComparison(RadiusRounded, castedOther.RadiusRounded));
            result.Add(startAngle, new DComparison(StartAngleRounded, castedOther.StartAngleRounded));
            result.Add(endAngle, new DComparison(EndAngleRounded, castedOther.EndAngleRounded));
            return result;
        }
    }
}

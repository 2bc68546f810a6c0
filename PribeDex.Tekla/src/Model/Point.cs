/*
 * Defines a 3D point/vector whose X, Y and Z live as properties of the underlying DObject under
 * the three static keys, so every getter and setter goes through the indexer. Vector arithmetic,
 * comparisons and rotation are built on these accessors: operators return new points, while
 * Normalize, ResizeTo, Invert, Move and Rotate overwrite the current coordinates. Equality and
 * ordering use Statics tolerances instead of exact doubles.
 */
using System;

namespace PribeDex.Tekla.Model
{
	public class Point : DObject
	{
		public static DGuidProp x = new DGuidProp("{76ECF2B7-2F1B-4283-B090-6E610861C548}", "X");
		public static DGuidProp y = new DGuidProp("{AF81D998-F7C3-4AF3-86A8-CA5739B2E53B}", "Y");
		public static DGuidProp z = new DGuidProp("{E859FFC1-90B5-4EF4-A896-A2A2D6A8738E}", "Z");

		public double X
		{
			get
			{
				return (double)this[x];
			}
			set
			{
				this[x] = value;
			}
		}

		public double Y
		{
			get
			{
				return (double)this[y];
			}
			set
			{
				this[y] = value;
			}
		}

		public double Z
		{
			get
			{
				return (double)this[z];
			}
			set
			{
				this[z] = value;
			}
		}

		public double XRounded
		{
			get
			{
				return Accy.RoundLenMM(X);
			}
		}

		public double YRounded
		{
			get
			{
				return Accy.RoundLenMM(Y);
			}
		}

		public double ZRounded
		{
			get
			{
				return Accy.RoundLenMM(Z);
			}
		}


		public Point(DObject other)
			: base(other)
		{
		}

		public Point(IRepository repository)
			: base(repository)
		{
		}

		/// <summary>
		/// Coordinates given directly start out in NullRepository.Default rather than a
		/// caller-supplied repository.
		/// </summary>
		public Point(double x, double y, double z)
			: base(NullRepository.Default)
		{
			X = x;
			Y = y;
			Z = z;
		}

		/// <summary>
		/// Compares coordinates after Accy.RoundLenMM, so differences smaller than that rounding
		/// step do not show up in the result; other is wrapped as a Point to read its coordinates.
		/// </summary>
		public override DComparison Compare(DObject other)
		{
			DComparison result = CompareExistence(this, other);

			Point o = new Point(other);
			result.Add(x, new DComparison(XRounded, o.XRounded));
			result.Add(y, new DComparison(YRounded, o.YRounded));
			result.Add(z, new DComparison(ZRounded, o.ZRounded));

			return result;
		}

		public override string ToString()
		{
			return "x=" + X + ", y=" + Y + ", z=" + Z;
		}

		public static Point UnitX
		{
			get { return new Point(1, 0, 0); }
		}

		public static Point UnitY
		{
			get { return new Point(0, 1, 0); }
		}

		public static Point UnitZ
		{
			get { return new Point(0, 0, 1); }
		}

		public static Point Zero
		{
			get { return new Point(0, 0, 0); }
		}

		public double Length()
		{
			return Math.Sqrt(X * X + Y * Y + Z * Z);
		}

		public void Normalize()
		{
			double len = Length();
			X = X / len;
			Y = Y / len;
			Z = Z / len;
		}

		public Point Normalized()
		{
			Point n = new Point(this);
			n.Normalize();
			return n;
		}

		/// <summary>
		/// Scales by newSize / Length(), so the direction is kept and a negative newSize flips it.
		/// </summary>
		public void ResizeTo(double newSize)
		{
			double len = Length();
			double k = newSize / len;
			X = k * X;
			Y = k * Y;
			Z = k * Z;
		}

		public Point Resized(double newSize)
		{
			Point p = new Point(this);
			p.ResizeTo(newSize);
			return p;
		}

		public void Invert()
		{
			X *= -1;
			Y *= -1;
			Z *= -1;
		}

		/// <summary>
		/// Builds a fresh point from the coordinates, so this instance is left unchanged.
		/// </summary>
		public Point ReturnInvert()
		{
			Point p = new Point(X, Y, Z);
			p.Invert();
			return p;
		}

		public double DistanceFrom(Point p)
		{
			double x = X - p.X;
			double y = Y - p.Y;
			double z = Z - p.Z;
			return Math.Sqrt(x * x + y * y + z * z);
		}

		/// <summary>
		/// Unit direction from this point toward p, i.e. (p - this) normalized.
		/// </summary>
		public Point Heading(Point p)
		{
			double x2 = p.X - X;
			double y2 = p.Y - Y;
			double z2 = p.Z - Z;
			return new Point(x2, y2, z2).Normalized();
		}

		public void Move(Point v)
		{
			X += v.X;
			Y += v.Y;
			Z += v.Z;
		}

		public bool notEqualByRounded(Point p)
		{
			return XRounded != p.XRounded || YRounded != p.YRounded || ZRounded != p.ZRounded;
		}

		public static Point operator +(Point p1, Point p2)
		{
			return new Point(p1.X + p2.X, p1.Y + p2.Y, p1.Z + p2.Z);
		}

		public static Point operator -(Point p1, Point p2)
		{
			return new Point(p1.X - p2.X, p1.Y - p2.Y, p1.Z - p2.Z);
		}

		public static Point operator -(Point p)
		{
			return new Point(-p.X, -p.Y, -p.Z);
		}

		public static Point operator *(Point p, double m)
		{
			return new Point(p.X * m, p.Y * m, p.Z * m);
		}

		public static Point operator /(Point p, double d)
		{
			return new Point(p.X / d, p.Y / d, p.Z / d);
		}

		public static double operator *(Point p1, Point p2)
		{
			return p1.X * p2.X + p1.Y * p2.Y + p1.Z * p2.Z;
		}

		/// <summary>
		/// Cross product; for example UnitX % UnitY gives (0*0-0*1, -(1*0-0*0), 1*1-0*0) = (0, 0,
		/// 1).
		/// </summary>
		public static Point operator %(Point p1, Point p2)
		{
			return new Point(p1.Y * p2.Z - p1.Z * p2.Y, -(p1.X * p2.Z - p1.Z * p2.X), p1.X * p2.Y - p1.Y * p2.X);
		}

		/// <summary>
		/// Points count as equal when their distance is at most Statics.DistanceAccuracy, not on
		/// exact coordinate equality.
		/// </summary>
		public static bool operator ==(Point p1, Point p2)
		{
			return p1.DistanceFrom(p2) <= Statics.DistanceAccuracy;
		}

		public static bool operator !=(Point p1, Point p2)
		{
			return p1.DistanceFrom(p2) > Statics.DistanceAccuracy;
		}

		/// <summary>
		/// Lexicographic order on X, then Y, then Z, where a coordinate decides only when it
		/// differs by more than the tolerance; e.g. (1,5,0) &lt; (1,3,0) is false because X ties
		/// and Y is larger.
		/// </summary>
		public static bool operator <(Point p1, Point p2)
		{
			if (p1.X < p2.X - Statics.DistanceAccuracy)
			{
				return true;
			}
			else if (Statics.DistanceAccuracyEqual(p1.X, p2.X))
			{
				if (p1.Y < p2.Y - Statics.DistanceAccuracy)
				{
					return true;
				}
				else if (Statics.DistanceAccuracyEqual(p1.Y, p2.Y))
				{
					if (p1.Z < p2.Z - Statics.DistanceAccuracy)
					{
						return true;
					}
				}
			}
			return false;
		}

		public static bool operator >(Point p1, Point p2)
		{
			// Greater means neither less nor tolerance-equal, so the three relations never
			// overlap.
			return !(p1 < p2) && !(p1 == p2);
		}


		// Static methods
		public static bool EqualByDistanceAccuracy(Point a, Point b)
		{
			return a.DistanceFrom(b) <= Statics.DistanceAccuracy;
		}

		public static bool EqualByEpsilonAngleAccuracy(Point a, Point b)
		{
			return a.DistanceFrom(b) <= Statics.AngleAccuracy;
		}

		/// <summary>
		/// Also accepts b when it matches -a, so opposite vectors compare as equal.
		/// </summary>
		public static bool AbsEqualByDistanceAccuracy(Point a, Point b)
		{
			return EqualByDistanceAccuracy(a, b) || EqualByDistanceAccuracy(a.ReturnInvert(), b);
		}

		public static bool AbsEqualByEpsilonAngleAccuracy(Point a, Point b)
		{
			return EqualByEpsilonAngleAccuracy(a, b) || EqualByEpsilonAngleAccuracy(a.ReturnInvert(), b);
		}

		/// <summary>
		/// Returns a unit vector perpendicular to this one, taking the cross product with
		/// Statics.DirectionZ and switching to Statics.DirectionY when that product is shorter than
		/// Statics.p64; a vector with normalized Z equal to 1 within angle tolerance returns UnitX
		/// directly.
		/// </summary>
		public Point GetSimpleNormalVector()
		{
			if (Length() <= Statics.AngleAccuracy)
			{
				throw new InvalidOperationException("Determination of perpendicular vector for a null vector is invalid.");
			}
			Point n = Normalized();
			if (Statics.AngleAccuracyEqual(n.Z, 1.0))
			{
				return UnitX;
			}
			Point r = n % Statics.DirectionZ;
			if (r.Length() < Statics.p64)
			{
				r = n % Statics.DirectionY;
			}
			r.Normalize();
			return r;
		}

		public bool IsNullVectorByEpsilon()
		{
			return Statics.AngleAccuracyEqual(Length(), 0);
		}

		public bool IsNullVectorByDistance()
		{
			return Statics.DistanceAccuracyEqual(Length(), 0);
		}

		public bool IsUnitVector()
		{
			return Statics.AngleAccuracyEqual(Length(), 1.0);
		}

		public static Point Heading(Point a, Point b)
		{
			Point r = b - a;
			r.Normalize();
			return r;
		}


		// o is vector to witch we want to calculate projection of this vector
		public Point On(Point o)
		{
			double l1 = Length();
			double l2 = o.Length();
			double l3 = (o - this).Length();
			double lTarget = l1 * ((l1 * l1 + l2 * l2 - l3 * l3) / (2 * l1 * l2));
			return o.Resized(lTarget);
		}

		// Rotation of this point around given axis with given angle
		public void Rotate(Point axis, Point center, double angle)
		{
			Point r = Rotated(axis, center, angle);
			X = r.X;
			Y = r.Y;
			Z = r.Z;
		}

		// Rotation of this point around given axis with given angle
		public Point Rotated(Point axis, Point center, double angle)
		{
			// P is split into its component along the axis (Pa) and the part perpendicular to it
			// (Pc).
			Point P = this - center;
			Point Pa = P.On(axis);
			Point Pc = (P - Pa);
			// A point on the axis has no perpendicular part and stays where it is.
			if (Pc.IsNullVectorByEpsilon())
			{
				return center + Pa;
			}
			// d1, d2 and the normalized axis n form the frame that m is built from.
			Point d1 = Pc.Normalized();
			Point n = axis.Normalized();
			Point d2 = n % d1;

			QuadraticMatrix3 m = new QuadraticMatrix3(d1, d2, n);
			Point pm = m * P; // P in coordinate system of matrix
			double r = Math.Sqrt(pm.X * pm.X + pm.Y * pm.Y);
			// Angle is in radians, as Math.Cos and Math.Sin expect; the radius r is kept, and so
			// is the axial coordinate pm.Z.
			Point pmr = new Point(Math.Cos(angle) * r, Math.Sin(angle) * r, pm.Z); // P in coordinate system of matrix after rotation
			QuadraticMatrix3 m2 = new QuadraticMatrix3(m * Point.UnitX, m * Point.UnitY, m * Point.UnitZ);
			return m2 * pmr + center;
		}

		// Rotation of this point around given axis with given angle
		// Axis must lie in the start position
		public Point Rotated(Point axis, double angle)
		{
			// Uses the origin as the rotation center.
			return Rotated(axis, Point.Zero, angle);
		}


	}
}

/*
 * Holds a 3×3 matrix of doubles in a public row-major array, with rows addressable as Points.
 * Inversion goes through the adjugate: SubD gives each 2×2 minor, Adjungated applies the
 * checkerboard signs and transposes, and Inverted divides by the determinant. Matrix
 * multiplication transposes the right operand so each entry is a Point product of a row of the
 * left operand and a column of the right. The scalar operators work on a copy and leave their
 * operand unchanged.
 */
using System.Collections.Generic;

namespace PribeDex.Tekla.Model {
    public class QuadraticMatrix3 {
        public double[,] values;

        public QuadraticMatrix3() => values = new double[3, 3];

        public QuadraticMatrix3(Point x, Point y, Point z) => values = new[,] { { x.X, x.Y, x.Z }, { y.X, y.Y, y.Z }, { z.X, z.Y, z.Z } };

        public QuadraticMatrix3(double xX, double xY, double xZ, double yX, double yY, double yZ, double zX, double zY, double zZ) => values = new[,] { { xX, xY, xZ }, { yX, yY, yZ }, { zX, zY, zZ } };

        /// <summary>
        /// Removing i and j from {0,1,2} leaves the two other rows and columns. For example,
        /// SubD(0,0) = v11*v22 − v21*v12.
        /// </summary>
        public double SubD(int i, int j) {
            List<int> iL = new List<int> { 0, 1, 2 };
            List<int> jL = new List<int> { 0, 1, 2 };
            iL.Remove(i);
            jL.Remove(j);
            return values[iL[0], jL[0]] * values[iL[1], jL[1]] - values[iL[1], jL[0]] * values[iL[0], jL[1]];
        }

        public QuadraticMatrix3 Copy() => new QuadraticMatrix3(values[0, 0], values[0, 1], values[0, 2], values[1, 0], values[1, 1], values[1, 2], values[2, 0], values[2, 1], values[2, 2]);

        public QuadraticMatrix3 Transposed() => new QuadraticMatrix3(values[0, 0], values[1, 0], values[2, 0], values[0, 1], values[1, 1], values[2, 1], values[0, 2], values[1, 2], values[2, 2]);

        public QuadraticMatrix3 Adjungated() => new QuadraticMatrix3(SubD(0, 0), -SubD(0, 1), SubD(0, 2), -SubD(1, 0), SubD(1, 1), -SubD(1, 2), SubD(2, 0), -SubD(2, 1), SubD(2, 2)).Transposed();

        /// <summary>
        /// With a zero determinant the reciprocal 1/d is infinite, so the entries come out as
        /// infinity or NaN and no exception is thrown.
        /// </summary>
        public QuadraticMatrix3 Inverted() => Adjungated() / Determinant();

        /// <summary>
        /// Six-term expansion by the rule of Sarrus; for the identity matrix only the first term is
        /// nonzero, giving 1.
        /// </summary>
        public double Determinant() => values[0, 0] * values[1, 1] * values[2, 2] + values[0, 1] * values[1, 2] * values[2, 0] + values[0, 2] * values[1, 0] * values[2, 1] - values[2, 0] * values[1, 1] * values[0, 2] - values[2, 1] * values[1, 2] * values[0, 0] - values[2, 2] * values[1, 0] * values[0, 1];

        /// <summary>
        /// Row i as a Point; the setter writes its X, Y and Z into columns 0, 1 and 2 of that row.
        /// </summary>
        public Point this[int i] {
            get { return new Point(values[i, 0], values[i, 1], values[i, 2]); }
            set {
                values[i, 0] = value.X;
                values[i, 1] = value.Y;
                values[i, 2] = value.Z;
            }
        }

        public double this[int i, int j] {
            get { return values[i, j]; }
            set { values[i, j] = value; }
        }

        public static QuadraticMatrix3 operator * (QuadraticMatrix3 m, double d) {
            QuadraticMatrix3 res = m.Copy();
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    res[i, j] *= d;
            return res;
        }

        public static Point operator * (QuadraticMatrix3 m, Point v) => new Point(m[0, 0] * v.X + m[0, 1] * v.Y + m[0, 2] * v.Z,
                m[1, 0] * v.X + m[1, 1] * v.Y + m[1, 2] * v.Z,
                m[2, 0] * v.X + m[2, 1] * v.Y + m[2, 2] * v.Z);

        /// <summary>
        /// Division multiplies by the reciprocal, so d = 2 scales every entry by 0.5.
        /// </summary>
        public static QuadraticMatrix3 operator / (QuadraticMatrix3 m, double d) => m * (1.0 / d);

        public static QuadraticMatrix3 operator * (QuadraticMatrix3 m1, QuadraticMatrix3 m2) {
            QuadraticMatrix3 m = m2.Transposed();
            return new QuadraticMatrix3(m1[0] * m[0], m1[0] * m[1], m1[0] * m[2], m1[1] * m[0], m1[1] * m[1], m1[1] * m[2], m1[2] * m[0], m1[2] * m[1], m1[2] * m[2]);
        }

        public static QuadraticMatrix3 IdentityMatrix => new QuadraticMatrix3(1.0, 0.0, 0.0, 0.0, 1.0, 0.0, 0.0, 0.0, 1.0);
    }
}

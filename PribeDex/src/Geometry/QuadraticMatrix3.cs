/*
 * A 3x3 matrix of doubles, stored row by row in a public array, with determinant, minors,
 * adjugate, inverse, transpose, and products with scalars, vectors and other matrices. Apart from
 * the indexer setters, no method changes an existing matrix; every result is a new instance or a
 * number. Inversion goes through Adjungated, which calls SubD once per cofactor, and then divides
 * by Determinant.
 */
using System.Collections.Generic;

namespace PribeDex.Geometry
{
    /// <summary>
    /// Матрица размером 3x3
    /// </summary>
    public class QuadraticMatrix3
    {
        /// <summary>
        /// Значения матрицы
        /// </summary>
        public double[,] values;

        /// <summary>
        /// Создать нулевую матрицу
        /// </summary>
        public QuadraticMatrix3()
        {
            // A new double array has all nine entries set to zero, so this is the zero matrix, not
            // the identity.
            values = new double[3, 3];
        }

        /// <summary>
        /// Создать матрицу по 3 векторам
        /// </summary>
        public QuadraticMatrix3(Point3D x, Point3D y, Point3D z)
        {
            // Each vector becomes a row: x fills row 0, y row 1 and z row 2, which is what this[i]
            // reads back.
            values = new double[,] {{x.X, x.Y, x.Z},
                                    {y.X, y.Y, y.Z},
                                    {z.X, z.Y, z.Z}};
        }

        /// <summary>
        /// Создать матрицу по 9 значениям
        /// </summary>
        public QuadraticMatrix3(double xX, double xY, double xZ,
                                 double yX, double yY, double yZ,
                                 double zX, double zY, double zZ)
        {
            values = new double[,] {{xX, xY, xZ},
                                    {yX, yY, yZ},
                                    {zX, zY, zZ}};
        }

        /// <summary>
        /// Returns the 2x2 minor left after deleting row i and column j. Removing i and j from
        /// {0,1,2} leaves the two kept indices in order. For SubD(0,0) that is rows 1,2 and columns
        /// 1,2, giving v[1,1]*v[2,2] - v[2,1]*v[1,2].
        /// </summary>
        public double SubD(int i, int j)
        {
            List<int> l1 = new List<int>() {0, 1, 2};
            List<int> l2 = new List<int>() {0, 1, 2};

            l1.Remove(i);
            l2.Remove(j);

            return values[l1[0], l2[0]]*values[l1[1], l2[1]] - values[l1[1], l2[0]]*values[l1[0], l2[1]];
        }

        public QuadraticMatrix3 Copy()
        {
            return new QuadraticMatrix3(
                values[0, 0], values[0, 1], values[0, 2],
                values[1, 0], values[1, 1], values[1, 2],
                values[2, 0], values[2, 1], values[2, 2]);
        }

        public QuadraticMatrix3 Transposed()
        {
            return new QuadraticMatrix3(
                values[0, 0], values[1, 0], values[2, 0],
                values[0, 1], values[1, 1], values[2, 1],
                values[0, 2], values[1, 2], values[2, 2]);
        }

        /// <summary>
        /// Builds the cofactor matrix by giving each minor the sign (-1)^(i+j), in the pattern + -
        /// + / - + - / + - +, then transposes it to get the adjugate.
        /// </summary>
        public QuadraticMatrix3 Adjungated()
        {
            return new QuadraticMatrix3(
                SubD(0, 0), -SubD(0, 1), SubD(0, 2),
                -SubD(1, 0), SubD(1, 1), - SubD(1, 2),
                SubD(2, 0), -SubD(2, 1), SubD(2, 2)).Transposed();
        }

        /// <summary>
        /// Computes inverse = adjugate / determinant. A singular matrix does not throw: 1.0/0 is
        /// infinity, so entries become infinite, or NaN where the adjugate entry is zero.
        /// </summary>
        public QuadraticMatrix3 Inverted()
        {
            return Adjungated() / Determinant();
        }

        public double Determinant()
        {
            // Rule of Sarrus: three products along the down-right diagonals minus three along the
            // up-right ones. For the identity this gives 1 + 0 + 0 - 0 - 0 - 0 = 1.
            return values[0, 0]*values[1, 1]*values[2, 2] +
                   values[0, 1]*values[1, 2]*values[2, 0] +
                   values[0, 2]*values[1, 0]*values[2, 1] -
                   values[2, 0]*values[1, 1]*values[0, 2] -
                   values[2, 1]*values[1, 2]*values[0, 0] -
                   values[2, 2]*values[1, 0]*values[0, 1];
        }

        /// <summary>
        /// Получить строку
        /// </summary>
        public Point3D this[int i]
        {
            // Returns a new Point3D built from row i, so changing it leaves the matrix as it was;
            // rows are written back only through the setter.
            get { return new Point3D(values[i, 0], values[i, 1], values[i, 2]); }
            set
            {
                values[i, 0] = value.X;
                values[i, 1] = value.Y;
                values[i, 2] = value.Z;
            }
        }

        /// <summary>
        /// Получить элемент
        /// </summary>
        public double this[int i, int j]
        {
            get { return values[i, j]; }
            set { values[i, j] = value; }
        }

        public static QuadraticMatrix3 operator *(QuadraticMatrix3 m, double d)
        {
            // Works on a copy so the operand matrix stays unchanged.
            QuadraticMatrix3 m3d = m.Copy();

            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    m3d[i, j] *= d;

            return m3d;
        }

        // Умножение матрицы на вектор
        public static Point3D operator *(QuadraticMatrix3 m, Point3D v)
        {
            // Each component is the dot product of one matrix row with v, so the matrix acts on
            // column vectors.
            return new Point3D(
                m[0, 0]*v.X + m[0, 1]*v.Y + m[0, 2]*v.Z,
                m[1, 0]*v.X + m[1, 1]*v.Y + m[1, 2]*v.Z,
                m[2, 0]*v.X + m[2, 1]*v.Y + m[2, 2]*v.Z);
        }

        // Умножение матрицы на число
        public static QuadraticMatrix3 operator /(QuadraticMatrix3 m, double d)
        {
            // Division is done as multiplication by the reciprocal, so d = 0 yields infinite or
            // NaN entries rather than an exception.
            return m*(1.0/d);
        }

        public static QuadraticMatrix3 operator *(QuadraticMatrix3 m1, QuadraticMatrix3 m2)
        {
            // Transposing m2 turns its columns into rows, so entry (i,j) comes from Point3D's *
            // operator applied to row i of m1 and column j of m2.
            QuadraticMatrix3 m2t = m2.Transposed();

            return new QuadraticMatrix3(
                m1[0]*m2t[0], m1[0]*m2t[1], m1[0]*m2t[2],
                m1[1]*m2t[0], m1[1]*m2t[1], m1[1]*m2t[2],
                m1[2]*m2t[0], m1[2]*m2t[1], m1[2]*m2t[2]);
        }

        /// <summary>
        /// Единичная матрица
        /// </summary>
        public static QuadraticMatrix3 IdentityMatrix
        {
            // A fresh instance is built on every read, so changing the returned matrix cannot
            // affect later reads.
            get { return new QuadraticMatrix3(1, 0, 0, 0, 1, 0, 0, 0, 1); }
        }
    }
}

/*
 * Extension methods move points between global coordinates and a local system whose axis vectors
 * form the matrix rows, with an optional origin c. ToLocal subtracts the origin and then
 * multiplies. ToGlobal multiplies by the inverse and then adds the origin, so for an invertible
 * matrix each ToGlobal undoes the matching ToLocal.
 */
namespace PribeDex.Tekla.Model {
    public static class SystemTransform {
        public static Point ToLocal (this Point v, QuadraticMatrix3 m) => m * v;

        public static Point ToLocal (this Point v, QuadraticMatrix3 m, Point c) => m * (v - c);

        public static Point ToLocal (this Point v, Point x, Point y, Point z) => new QuadraticMatrix3(x, y, z) * v;

        public static Point ToLocal (this Point v, Point x, Point y, Point z, Point c) => new QuadraticMatrix3(x, y, z) * (v - c);

        public static Point ToGlobal (this Point v, QuadraticMatrix3 m) => m.Inverted() * v;

        public static Point ToGlobal (this Point v, QuadraticMatrix3 m, Point c) => m.Inverted() * v + c;

        public static Point ToGlobal (this Point v, Point x, Point y, Point z) => new QuadraticMatrix3(x, y, z).Inverted() * v;

        public static Point ToGlobal (this Point v, Point x, Point y, Point z, Point c) => new QuadraticMatrix3(x, y, z).Inverted() * v + c;
    }
}

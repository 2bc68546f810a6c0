/*
 * Converts StruXml and geometry points into Tekla model points and offsets, or into plain geometry
 * points and vectors, changing metre lengths into whole millimetres and radians into degrees.
 */
using System;

namespace PribeDex.Tekla.StruXmlImport
{
    public static class Extensions
    {
        public static PribeDex.Tekla.Model.Point ToTeklaPoint(this PribeDex.Formats.StruXml.Point3D point, PribeDex.IRepository repository)
        {
            // Each coordinate is scaled and rounded on its own, so 0.0126 m becomes 13 mm.
            return new Tekla.Model.Point(repository) { X = point.X.ToMilliMeter(), Y = point.Y.ToMilliMeter(), Z = point.Z.ToMilliMeter() };
        }

        public static PribeDex.Tekla.Model.Point ToTeklaPoint(this PribeDex.Geometry.Point3D point, PribeDex.IRepository repository)
        {
            return new Tekla.Model.Point(repository) { X = point.X.ToMilliMeter(), Y = point.Y.ToMilliMeter(), Z = point.Z.ToMilliMeter() };
        }

        public static PribeDex.Geometry.Point3D ToPoint(this PribeDex.Formats.StruXml.Point3D point)
        {
            return new Geometry.Point3D(point.X, point.Y, point.Z);
        }
        /// <summary>
        /// Coordinates are copied unchanged here, with no millimetre conversion or rounding.
        /// </summary>
        public static PribeDex.Geometry.Vector3D ToVector(this PribeDex.Formats.StruXml.Point3D point)
        {
            return new Geometry.Vector3D(point.X, point.Y, point.Z);
        }

        public static Tekla.Model.Offset ToTeklaOffset(this PribeDex.Geometry.Point3D point, PribeDex.IRepository repository)
        {
            return new  Tekla.Model.Offset(repository) {Dx = point.X.ToMilliMeter(), Dy = point.Y.ToMilliMeter(), Dz = point.Z.ToMilliMeter() };
        }
        
        public static double ToMilliMeter(this double lenInM)
        {
            // Math.Round rounds a midpoint to the even neighbour by default, so a product of 2.5
            // gives 2 and 3.5 gives 4.
            return Math.Round(lenInM * 1000);
        }

        public static double ToDegree(this double rad)
        {
            // For example, π/2 gives 90.
            return rad * 180 / Math.PI;
        }
    }
}

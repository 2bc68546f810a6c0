/*
 * Wraps a storey with plan dimensions, an origin point and a 2D direction, recognized by having
 * both origo and direction.
 */
namespace PribeDex.Formats.StruXml
{
    public class Storey : Entity
    {
        private static readonly DStringProp dimensionX = "dimension_x";
        public static readonly DStringProp dimensionY = "dimension_y";
        public static readonly DStringProp origo = "origo";
        public static readonly DStringProp direction = "direction";

        public double DimensionX
        {
            get { return (double)this[dimensionX]; }
        }

        public double DimensionY
        {
            get { return (double)this[dimensionY]; }
        }

        public Point3D Origo
        {
            get { return new Point3D(this[origo]); }
        }

        /// <summary>
        /// Direction is read as a 2D point, while Origo is 3D.
        /// </summary>
        public Point2D Direction
        {
            get { return new Point2D(this[direction]); }
        }

        public Storey(DObject other) : base(other) { }

        public static bool IsIt(DObject obj)
        {
            return obj[origo].IsValid && obj[direction].IsValid;
        }

        public override DComparison Compare(DObject other)
        {
            // Only existence is compared; the dimensions, origin and direction are not added.
            DComparison comparison = DObject.CompareExistence(this, other);

            return comparison;
        }
    }
}

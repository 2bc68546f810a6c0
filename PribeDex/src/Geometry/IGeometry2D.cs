/*
 * Extends IGeometry with a read-only BoundingBox2D property for planar geometry.
 */
namespace PribeDex.Geometry
{
    public interface IGeometry2D:IGeometry
    {
        BoundingBox2D BoundingBox { get; }
    }
}

/*
 * Extends IGeometry with a read-only BoundingBox3D property for spatial geometry.
 */
namespace PribeDex.Geometry
{
    public interface IGeometry3D : IGeometry
    {
        BoundingBox3D BoundingBox { get; }
    }
}

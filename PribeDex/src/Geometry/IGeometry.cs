namespace PribeDex.Geometry
{
    /// <summary>
    /// Common base of plane and spatial geometry.
    /// </summary>
    public interface IGeometry
    {
    }
}

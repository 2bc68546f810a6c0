namespace PribeDex.Geometry
{
    /// <summary>
    /// Box around plane geometry.
    /// </summary>
    public class BoundingBox2D
    {
    }
}

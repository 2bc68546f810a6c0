/*
 * Wraps an entity reference without adding keys or rules of its own.
 */
namespace PribeDex.Formats.StruXml
{
    public class Reference : Entity
    {
        public Reference(DObject other) : base(other) { }
    }
}

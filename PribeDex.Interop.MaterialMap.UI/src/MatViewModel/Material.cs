/*
 * Leaf node carrying an observable name and a Guid string, which starts out null.
 */
namespace PribeDex.Interop.MatViewModel
{
    public class Material : Node
    {
        public Observed<string> Name { get; set; }
        public string Guid;

        public Material()
        {
            Name = new Observed<string>();
            Guid = null;
        }
    }
}

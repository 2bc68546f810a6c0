/*
 * Tree node holding an observable name and an observable collection of child nodes, so a bound
 * view can show nested groups.
 */
using System.Collections.ObjectModel;

namespace PribeDex.Interop.MatViewModel
{
    public class Group : Node
    {
        public Observed<string> Name { get; set; }
        public ObservableCollection<Node> Nodes { get; set; }

        public Group(string nameIn)
            : base()
        {
            Name = new Observed<string>();
            Name.Value = nameIn;
            Nodes = new ObservableCollection<Node>();
        }
    }
}

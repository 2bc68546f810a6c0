/*
 * A named grouping node in the section tree that holds an observable name and an observable
 * collection of child nodes.
 */
using System.Collections.ObjectModel;

namespace PribeDex.Interop.SecViewModel
{
    public class Group : Node
    {
        public Observed<string> Name { get; set; }

        public ObservableCollection<Node> Nodes { get; set; }

        public Group(string nameIn)
        {
            Name = new Observed<string>();
            Name.Value=nameIn;
            Nodes = new ObservableCollection<Node>();
        }
    }
}

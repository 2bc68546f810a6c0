/*
 * Finds the first Group in a node collection whose Name value exactly matches a given string,
 * returning null if the name is blank or nothing matches.
 */
using System.Collections.ObjectModel;
using System.Linq;
using PribeDex.Interop.SecViewModel;

namespace PribeDex.Interop
{
    static class Extension
    {
        public static Group FindFirstGroup(this ObservableCollection<Node> nodes, string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return null;
            }

            var matches = nodes.Where(node => node is Group && (node as Group).Name.Value == name).Select(node => node as Group).ToList();          
            if (matches.Count < 1)
            {
                return null;
            }

            // When several Groups share the name, the one earliest in collection order is
            // returned.
            return matches.First();
        }
        
    }
}

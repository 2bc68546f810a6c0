/*
 * A leaf node that describes one section by type, guid and observable name; its type starts empty
 * and its guid starts null.
 */
using System;

namespace PribeDex.Interop.SecViewModel
{
    public class Section : Node
    {
        public string Type;
        public string Guid;
        public Observed<string> Name { get; set; }
        
        public Section()
        {
            Type = "";
            Name = new Observed<string>();
            Guid = null;
        }
    }

}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace PribeDex.Interop
{
    /// <summary>
    /// Map from foreign names (Tekla Structures) to native names (the StruXML library), kept in a
    /// file that material and section maps share:
    /// &lt;map&gt;&lt;pair&gt;&lt;foreign name="" id=""/&gt;&lt;native name="" id=""/&gt;&lt;/pair&gt;&lt;/map&gt;.
    /// </summary>
    public class NameMap
    {
        /// <summary>
        /// A name and its library id; the id may be empty or null.
        /// </summary>
        public class Entry
        {
            public Entry(string name, string id)
            {
                Name = name;
                Id = id;
            }

            public string Name { get; private set; }
            public string Id { get; private set; }
        }

        public class Pair
        {
            /// <summary>
            /// A foreign name not mapped yet: its native name is empty.
            /// </summary>
            public Pair(Entry foreign) : this(foreign, new Entry("", null))
            {
            }

            public Pair(Entry foreign, Entry native)
            {
                Foreign = foreign;
                Native = native;
            }

            public Entry Foreign { get; private set; }
            public Entry Native { get; set; }
        }

        private string path;

        public NameMap()
        {
            Pairs = new List<Pair>();
        }

        public List<Pair> Pairs { get; private set; }

        public List<Pair> FindForeign(string name, bool ignoreCase = false)
        {
            var comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return Pairs.Where(p => string.Equals(p.Foreign.Name, name, comparison)).ToList();
        }

        /// <summary>
        /// Replaces the pairs with those of the file, a pair without a native name getting an
        /// empty one. A missing or unreadable file gives false and leaves the pairs as they are.
        /// Save without a path writes to this path either way.
        /// </summary>
        public bool Load(string path)
        {
            this.path = path;
            try
            {
                Pairs = XDocument.Load(path).Root.Elements("pair")
                    .Select(p => new Pair(ReadEntry(p.Element("foreign")), ReadEntry(p.Element("native")) ?? new Entry("", null)))
                    .ToList();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the pairs to the path, or without one to the path of the last Load; throws when
        /// the file cannot be written.
        /// </summary>
        public void Save(string path = null)
        {
            new XDocument(new XElement("map", Pairs.Select(p =>
                new XElement("pair", WriteEntry("foreign", p.Foreign), WriteEntry("native", p.Native)))))
                .Save(path ?? this.path);
        }

        private static Entry ReadEntry(XElement element)
        {
            return element == null ? null : new Entry((string)element.Attribute("name"), (string)element.Attribute("id"));
        }

        private static XElement WriteEntry(string elementName, Entry entry)
        {
            return entry == null ? null : new XElement(elementName, new XAttribute("name", entry.Name ?? ""),
                entry.Id == null ? null : new XAttribute("id", entry.Id));
        }
    }

    /// <summary>
    /// Tekla material names mapped to library names such as "Concrete, C30/37".
    /// </summary>
    public class MaterialMap : NameMap
    {
        public class Material : Entry
        {
            public Material(string name, string id) : base(name, id)
            {
            }
        }
    }

    /// <summary>
    /// Tekla profile names mapped to library names such as "Steel sections, HEA, 200".
    /// </summary>
    public class SectionMap : NameMap
    {
        public class Section : Entry
        {
            public Section(string name, string id) : base(name, id)
            {
            }
        }
    }
}

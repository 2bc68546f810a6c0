/*
 * Keeps a table that maps StruXml material names to Tekla names, stored as properties of a DObject
 * in a repository. Each entry is a nested Pair object attached under the pair property, and Pairs
 * wraps the stored entries on demand. SetPair, RemovePairByStruXmlGuid and FindPairByStruXml edit
 * or query that set, and Map resolves a name through it. The whole mapping can be written to XML
 * with Save, read back with Load, or built from a MaterialMap with Convert, and listeners hear
 * about edits through PropertyChanged as "Pairs".
 */
using System;

using PribeDex;
using PribeDex.Interop;

using System.Collections.Generic;
using System.Linq;

using System.ComponentModel;

namespace PribeDex.Tekla.StruXmlImport
{
  public class Mapping : DObject, INotifyPropertyChanged
  {
    /// <summary>
    /// maps is used only when a new Mapping is constructed, while pair keys every Pair attached to
    /// this mapping.
    /// </summary>
    static DGuidProp maps = new DGuidProp("{72834CA0-091F-4283-8F23-973FBBFBB8EF}", "Maps");
    static DGuidProp pair = new DGuidProp("{5B2FBF33-815E-4A00-A4D7-5A01A8BA1C02}", "Pair");

    public IEnumerable<Pair> Pairs
    {
      get
      {
        // Every enumeration builds new Pair wrappers over the stored properties, so the wrappers
        // are not kept between calls.
        return Properties(pair).Select(p => new Pair(p));
      }
    }

    public Mapping()
      : this(new MemoryRepository())
    {
    }

    public Mapping(IRepository repository) : base(repository)
    {
      // Links this object's Id from Guid.Empty under maps; the other constructors skip this step.
      Repository.AddProperty(Guid.Empty, maps, Id);
    }

    public Mapping(DObject other) : base(other) { }

    public Mapping(Guid id, IRepository repository) : base(id, repository) { }

    public Pair SetPair(string struXmlMaterialName, string teklaName)
    {
      // Blank input on either side clears the entry instead: SetPair("S355", " ") deletes any pair
      // named "S355" and returns a detached Pair on NullRepository.Default rather than null.
      if (string.IsNullOrWhiteSpace(struXmlMaterialName) 
        || string.IsNullOrWhiteSpace(teklaName))
      {
        RemovePairByStruXmlGuid(struXmlMaterialName);
        return new Pair(NullRepository.Default, 0);
      }

      // Reusing an existing pair keeps one entry per StruXml name. A new pair is created in this
      // mapping's repository and attached before TeklaName is set.
      Pair p = FindPairByStruXml(struXmlMaterialName);

      if (p == null)
      {
        p = new Pair(Repository, 0) { StruXmlName = struXmlMaterialName };
        AddProperty(pair, p);
      }

      p.TeklaName = teklaName;
      NotifyPropertyChanged("Pairs");
      return p;
    }

    public void RemovePairByStruXmlGuid(string struXmlGuid)
    {
      // Matches on StruXmlName, whatever the parameter is called; the query is deferred, so the
      // loop and Count() each run it over the current properties.
      var pairs = Pairs.Where(p => p.StruXmlName == struXmlGuid);

      foreach(var p in pairs)
      {
        DeleteProperty(pair, p);
      }

      if(pairs.Count() > 0)
      {
        NotifyPropertyChanged("Pairs");
      }
    }

    public Pair FindPairByStruXml(string struXmlName)
    {
      // Count() and First() each run the deferred query; with duplicate names the first match in
      // property order is returned.
      var pairs = Pairs.Where(p => p.StruXmlName == struXmlName);

      if(pairs.Count() > 0)
      {
        return pairs.First();
      }

      return null;
    }

    public string Map(string name)
    {
      Pair pair = FindPairByStruXml(name);

      // Unknown names give null rather than an empty string, so callers must check for it.
      if (pair == null)
      {
        return null;
      }

      return pair.TeklaName;
    }

    public class Pair : DObject
    {
      static DGuidProp struXmlGuid = new DGuidProp("{DFE9A3C6-CB4A-4E1D-8749-7510EF64656A}", "StruXmlGuid");
      static DGuidProp struXmlName = new DGuidProp("{E40C3F60-9304-4B8C-9810-0C31C8C847C8}", "StruXmlName");
      static DGuidProp teklaName = new DGuidProp("{3222FB0C-08B0-426A-8D40-A274CF973735}", "TeklaName");

      /// <summary>
      /// type is a plain field outside the property indexer, so it is not among the stored
      /// properties; Pair(DObject) leaves it at 0.
      /// </summary>
      private int type;

      public int Type { get { return type; } set { type = value; } }


      public string StruXmlGuid
      {
        get { return (string)this[struXmlGuid]; }
        set { this[struXmlGuid] = value; }
      }

      public string StruXmlName
      {
        get { return (string)this[struXmlName]; }
        set { this[struXmlName] = value; }
      }

      public string TeklaName
      {
        get { return (string)this[teklaName]; }
        set { this[teklaName] = value; }
      }

      public Pair(IRepository repository, int type) : base(repository) { this.type = type; }
      public Pair(DObject other) : base(other) { }
    }

    public bool Save(string fileName)
    {
      return Repository.WriteXml(fileName, this);
    }

    public static Mapping Load(string fileName)
    {
      MemoryRepository repository = new MemoryRepository();

      var objs = repository.ReadXml(fileName);

      // A null result or any count other than one object makes Load return null.
      if (objs == null || objs.Count() != 1)
      {
        return null;
      }

      return new Mapping(objs.First(), repository);
    }

    public static Mapping Convert(MaterialMap matMap)
    {
      Mapping mapping = new Mapping();

      foreach(MaterialMap.Pair pair in matMap.Pairs)
      {
        // The Native name becomes the StruXml key and the Foreign name the Tekla value. Pairs
        // missing either side are skipped, and a blank name makes SetPair remove instead of add.
        if (pair.Foreign != null && pair.Native != null)
          mapping.SetPair(pair.Native.Name, pair.Foreign.Name);
      }

      return mapping;
    }
    
    public event PropertyChangedEventHandler PropertyChanged;
    protected void NotifyPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
  }
}

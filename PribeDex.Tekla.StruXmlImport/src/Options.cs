/*
 * Holds the import settings as typed properties over a DObject, each stored under its own
 * DGuidProp key. There are five switches, and for each of seven element kinds (concrete beam,
 * column, plate and wall; steel beam, column and plate) there are Name, Class and Prefix strings;
 * the steel kinds add a PrefixAss string. Every setter writes through the indexer and then raises
 * PropertyChanged with its own property name, so bound views refresh on each change. Init builds a
 * fresh in-memory instance with defaults, and ReadXml and WriteXml keep the settings in a file
 * called "Options" inside a caller-given folder.
 */
using PribeDex;


using System.ComponentModel;

namespace PribeDex.Tekla.StruXmlImport
{
  public class Options : DObject, INotifyPropertyChanged
  {
    /// <summary>
    /// File name appended to the folder by FilePath; it has no extension.
    /// </summary>
    static readonly string fileName = "Options";

    /// <summary>
    /// Switches stored as booleans; their getters unbox the stored value with (bool).
    /// </summary>
    static DGuidProp useStruXmlEntityId = new DGuidProp("{B9F703CB-43C7-459C-B4D0-1E406589C6EF}", "UseStruXmlEntityIdAsTeklaName");
    static DGuidProp autoMaterialMap = new DGuidProp("{A89E1CD3-6BFB-47C9-AB9F-B82C86D37E07}", "AutoMaterialMap");
    static DGuidProp autoSectionMap = new DGuidProp("{FC011607-7331-4EB3-B38A-2C2B01A15D8A}", "AutoSectionMap");
    static DGuidProp importAxes = new DGuidProp("{D75BDE48-4DB8-42CC-B980-B9091B7FD2FE}", "ImportAxes");
    static DGuidProp putUserDefInpParam = new DGuidProp("{FE0AA213-17E0-45E5-AE03-9B9521244C3A}", "PutUserDefInpParam");

    /// <summary>
    /// Each element kind has a Name, Class and Prefix key, grouped by kind, and every key GUID must
    /// stay distinct and unchanged so that files written earlier still read back.
    /// </summary>
    static DGuidProp concreteBeamName = new DGuidProp("{0CD3E4EE-162A-484C-90AF-C06C4B55E8CF}", "ConcreteBeamName");
    static DGuidProp concreteBeamClass = new DGuidProp("{1521866B-4CB3-46FA-8464-09380592ADF3}", "ConcreteBeamClass");
    static DGuidProp concreteBeamPrefix = new DGuidProp("{C21C55F3-B7CB-43ED-9CD2-BC97008AD76F}", "ConcreteBeamPrefix");

    static DGuidProp concreteColumnName = new DGuidProp("{A2073283-CF54-456C-89AA-EF22B784E1A1}", "ConcreteColumnName");
    static DGuidProp concreteColumnClass = new DGuidProp("{D860FF1E-8D1F-4E1E-BDD7-053307D7653E}", "ConcreteColumnClass");
    static DGuidProp concreteColumnPrefix = new DGuidProp("{57D3667F-A3AD-49E4-9A7E-BFB5CB5F0A34}", "ConcreteColumnPrefix");

    static DGuidProp concretePlateName = new DGuidProp("{170CBF79-86BD-4F59-AE18-A0CC67EEE34A}", "ConcretePlateName");
    static DGuidProp concretePlateClass = new DGuidProp("{8C188A37-965A-47AE-BF6C-8CEE920C3DB8}", "ConcretePlateClass");
    static DGuidProp concretePlatePrefix = new DGuidProp("{F161ED5D-D4B3-4F17-8EE9-FAED3B072B1E}", "ConcretePlatePrefix");

    static DGuidProp concreteWallName = new DGuidProp("{513A6B55-81B9-4240-9129-37F534BA236C}", "ConcreteWallName");
    static DGuidProp concreteWallClass = new DGuidProp("{B6F88615-CC66-4728-944F-23222E5750F8}", "ConcreteWallClass");
    static DGuidProp concreteWallPrefix = new DGuidProp("{199AFD14-C39A-486D-A6B2-DC59DD03BB5E}", "ConcreteWallPrefix");

    static DGuidProp steelBeamName = new DGuidProp("{318EB18E-193F-423F-8D19-CEB93F75AB47}", "SteelBeamName");
    static DGuidProp steelBeamClass = new DGuidProp("{C3A55E23-91D7-4F17-AFBE-5F6A1BAA8EEC}", "SteelBeamClass");
    static DGuidProp steelBeamPrefix = new DGuidProp("{D4C98BBF-ADA4-4E20-A638-4A05226E1AAD}", "SteelBeamPrefix");
    /// <summary>
    /// The steel kinds carry a fourth PrefixAss key that the concrete kinds lack.
    /// </summary>
    static DGuidProp steelBeamPrefixAss = new DGuidProp("{EDB44782-E938-4AE6-9866-E33C65948E71}", "SteelBeamPrefixAss");

    static DGuidProp steelColumnName = new DGuidProp("{1EF2B4A1-3894-402F-BCFD-DF6DDA136E70}", "SteelColumnName");
    static DGuidProp steelColumnClass = new DGuidProp("{8A1F0045-2F7B-4F65-81BB-274422221F98}", "SteelColumnClass");
    static DGuidProp steelColumnPrefix = new DGuidProp("{8A48D581-EF2E-4F16-AEF1-6FFE3598A511}", "SteelColumnPrefix");
    static DGuidProp steelColumnPrefixAss = new DGuidProp("{5F166384-FDA0-4B35-93A4-25C63BE269FB}", "SteelColumnPrefixAss");

    static DGuidProp steelPlateName = new DGuidProp("{0FA0BDF5-BF51-4DE1-AA76-23E68A93D79E}", "SteelPlateName");
    static DGuidProp steelPlateClass = new DGuidProp("{5D05C19B-BB63-4FD6-856A-C4791E13DBC5}", "SteelPlateClass");
    static DGuidProp steelPlatePrefix = new DGuidProp("{B5A39D4D-4FD9-4716-88F7-47AD77961BEF}", "SteelPlatePrefix");
    static DGuidProp steelPlatePrefixAss = new DGuidProp("{298A0B45-1B40-4187-ADAB-30548E5625AB}", "SteelPlatePrefixAss");

    public static Options Null
    {
      // Each read builds a new wrapper around DObject.Null, so two reads give separate instances.
      get { return new Options(DObject.Null); }
    }

    public bool UseStruXmlEntityId
    {
      // The value comes from the stored property keyed by useStruXmlEntityId and is cast straight
      // to bool; the setter stores first and notifies second, so listeners read the new value.
      get { return (bool)this[useStruXmlEntityId]; }
      set { this[useStruXmlEntityId] = value; NotifyPropertyChanged("UseStruXmlEntityId"); }
    }

    public bool AutoMaterialMap
    {
      get { return (bool)this[autoMaterialMap]; }
      set { this[autoMaterialMap] = value; NotifyPropertyChanged("AutoMaterialMap"); }
    }

    public bool AutoSectionMap
    {
      get { return (bool)this[autoSectionMap]; }
      set { this[autoSectionMap] = value; NotifyPropertyChanged("AutoSectionMap"); }
    }

    public bool ImportAxes
    {
      get { return (bool)this[importAxes]; }
      set { this[importAxes] = value; NotifyPropertyChanged("ImportAxes"); }
    }
    public bool PutUserDefInpParam
    {
      get { return (bool)this[putUserDefInpParam]; }
      set { this[putUserDefInpParam] = value; NotifyPropertyChanged("PutUserDefInpParam"); }
    }



    /// <summary>
    /// The string settings follow one pattern: read through the indexer with a (string) cast,
    /// store, then raise PropertyChanged with the property's name.
    /// </summary>
    public string ConcreteBeamName
    {
      get { return (string)this[concreteBeamName]; }
      set { this[concreteBeamName] = value; NotifyPropertyChanged("ConcreteBeamName");  }
    }

    public string ConcreteBeamClass
    {
      get { return (string)this[concreteBeamClass]; }
      set { this[concreteBeamClass] = value; NotifyPropertyChanged("ConcreteBeamClass");}
    }

    public string ConcreteBeamPrefix
    {
      get { return (string)this[concreteBeamPrefix]; }
      set { this[concreteBeamPrefix] = value; NotifyPropertyChanged("ConcreteBeamPrefix"); }
    }




    public string ConcreteColumnName
    {
      get { return (string)this[concreteColumnName]; }
      set { this[concreteColumnName] = value; NotifyPropertyChanged("ConcreteColumnName");}
    }

    public string ConcreteColumnClass
    {
      get { return (string)this[concreteColumnClass]; }
      set { this[concreteColumnClass] = value; NotifyPropertyChanged("ConcreteColumnClass");}
    }

    public string ConcreteColumnPrefix
    {
      get { return (string)this[concreteColumnPrefix]; }
      set { this[concreteColumnPrefix] = value; NotifyPropertyChanged("ConcreteColumnPrefix");}
    }




    public string ConcretePlateName
    {
      get { return (string)this[concretePlateName]; }
      set { this[concretePlateName] = value; NotifyPropertyChanged("ConcretePlateName");}
    }

    public string ConcretePlateClass
    {
      get { return (string)this[concretePlateClass]; }
      set { this[concretePlateClass] = value; NotifyPropertyChanged("ConcretePlateClass");}
    }

    public string ConcretePlatePrefix
    {
      get { return (string)this[concretePlatePrefix]; }
      set { this[concretePlatePrefix] = value; NotifyPropertyChanged("ConcretePlatePrefix");}
    }




    public string ConcreteWallName
    {
      get { return (string)this[concreteWallName]; }
      set { this[concreteWallName] = value; NotifyPropertyChanged("ConcreteWallName");}
    }

    public string ConcreteWallClass
    {
      get { return (string)this[concreteWallClass]; }
      set { this[concreteWallClass] = value; NotifyPropertyChanged("ConcreteWallClass");}
    }

    public string ConcreteWallPrefix
    {
      get { return (string)this[concreteWallPrefix]; }
      set { this[concreteWallPrefix] = value; NotifyPropertyChanged("ConcreteWallPrefix");}
    }




    public string SteelBeamName
    {
      get { return (string)this[steelBeamName]; }
      set { this[steelBeamName] = value; NotifyPropertyChanged("SteelBeamName");}
    }

    public string SteelBeamClass
    {
      get { return (string)this[steelBeamClass]; }
      set { this[steelBeamClass] = value; NotifyPropertyChanged("SteelBeamClass");}
    }

    public string SteelBeamPrefix
    {
      get { return (string)this[steelBeamPrefix]; }
      set { this[steelBeamPrefix] = value; NotifyPropertyChanged("SteelBeamPrefix");}
    }

    /// <summary>
    /// PrefixAss settings exist only for steel beams, columns and plates, beside the plain Prefix.
    /// </summary>
    public string SteelBeamPrefixAss
    {
      get { return (string)this[steelBeamPrefixAss]; }
      set { this[steelBeamPrefixAss] = value; NotifyPropertyChanged("SteelBeamPrefixAss");}
    }



    public string SteelColumnName
    {
      get { return (string)this[steelColumnName]; }
      set { this[steelColumnName] = value; NotifyPropertyChanged("SteelColumnName");}
    }

    public string SteelColumnClass
    {
      get { return (string)this[steelColumnClass]; }
      set { this[steelColumnClass] = value; NotifyPropertyChanged("SteelColumnClass");}
    }

    public string SteelColumnPrefix
    {
      get { return (string)this[steelColumnPrefix]; }
      set { this[steelColumnPrefix] = value; NotifyPropertyChanged("SteelColumnPrefix");}
    }

    public string SteelColumnPrefixAss
    {
      get { return (string)this[steelColumnPrefixAss]; }
      set { this[steelColumnPrefixAss] = value; NotifyPropertyChanged("SteelColumnPrefixAss");}
    }
     


    public string SteelPlateName
    {
      get { return (string)this[steelPlateName]; }
      set { this[steelPlateName] = value; NotifyPropertyChanged("SteelPlateName");}
    }

    public string SteelPlateClass
    {
      get { return (string)this[steelPlateClass]; }
      set { this[steelPlateClass] = value; NotifyPropertyChanged("SteelPlateClass");}
    }

    public string SteelPlatePrefix
    {
      get { return (string)this[steelPlatePrefix]; }
      set { this[steelPlatePrefix] = value; NotifyPropertyChanged("SteelPlatePrefix");}
    }

    public string SteelPlatePrefixAss
    {
      get { return (string)this[steelPlatePrefixAss]; }
      set { this[steelPlatePrefixAss] = value; NotifyPropertyChanged("SteelPlatePrefixAss");}
    }

    /// <summary>
    /// Wraps an existing DObject, as used by Null and ReadXml.
    /// </summary>
    public Options(DObject other) : base(other) { }

    /// <summary>
    /// Private so that new blank instances come only from Init, which fills in the defaults.
    /// </summary>
    private Options(IRepository repository) : base(repository) { }

    public static Options ReadXml(string folder)
    {
      // The file is read into a new MemoryRepository, and the returned object is wrapped as
      // Options.
      return new Options(DObject.ReadXml(FilePath(folder), new MemoryRepository()));
    }

    public bool WriteXml(string folder)
    {
      // Writes this object to the "Options" file in folder and returns the boolean result from
      // WriteXml.
      return IDObjectExtensions.WriteXml(this, FilePath(folder));
    }

    public static Options Init()
    {
      // Sets UseStruXmlEntityId, ImportAxes and PutUserDefInpParam to false and every Name, Class,
      // Prefix and PrefixAss string to empty; AutoMaterialMap and AutoSectionMap are not assigned
      // here. Each assignment also raises PropertyChanged, but no listener can be attached yet.
      return new Options(new MemoryRepository())
      {
        UseStruXmlEntityId = false,
        ImportAxes = false,
        PutUserDefInpParam = false,

        ConcreteBeamName = "",
        ConcreteBeamClass = "",
        ConcreteBeamPrefix = "",
        ConcreteColumnName = "",
        ConcreteColumnClass = "",
        ConcreteColumnPrefix = "",
        ConcretePlateName = "",
        ConcretePlateClass = "",
        ConcretePlatePrefix = "",
        ConcreteWallName = "",
        ConcreteWallClass = "",
        ConcreteWallPrefix = "",
        SteelBeamName = "",
        SteelBeamClass = "",
        SteelBeamPrefix = "",
        SteelBeamPrefixAss = "",
        SteelColumnName = "",
        SteelColumnClass ="",
        SteelColumnPrefix = "",
        SteelColumnPrefixAss = "",
        SteelPlateName = "",
        SteelPlateClass = "",
        SteelPlatePrefix = "",
        SteelPlatePrefixAss = ""
        };
    }

    private static string FilePath(string folder)
    {
      // Joins with a backslash, so folder "settings" gives "settings\Options"; a folder ending in
      // a backslash gives a doubled one.
      return string.Format("{0}\\{1}", folder, fileName);
    }

    public event PropertyChangedEventHandler PropertyChanged;
    protected void NotifyPropertyChanged(string propertyName)
    {
      // The event is raised only when a handler is attached.
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
  }
}

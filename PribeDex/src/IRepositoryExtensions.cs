/*
 * Saves and loads repository content as XML in two ways. WriteXml and ReadXml use a flat format of
 * OBJ elements (id and optional value) and PROP elements (owner, key, target), written depth-first
 * from each given object. Reading rebuilds objects and links and returns the targets of links
 * whose owner is Guid.Empty, which marks the roots. LoadXmlFile and LoadXmlStream instead turn
 * arbitrary XML into new DObjects, one per element and attribute, through a frame stack held in
 * static fields. Each XML entry point catches every exception and reports failure only through its
 * return value.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using System.IO;
using System.Linq;

namespace PribeDex
{
  public static class IRepositoryExtensions
  {
    #region Static Members
    /// <summary>
    /// The key text written on the link from Guid.Empty to each saved root. Reading does not check
    /// it and treats any link with an empty owner as a root.
    /// </summary>
    private static readonly string rootPropText = "15c6c1f5-0137-4203-823C-6389116e73ac";
    #endregion

    #region WriteXML

    /// <summary>
    /// Writes the object as an empty OBJ element and marks it saved before following its
    /// properties. A cycle back to it therefore stops at the savedObj check, and an object reached
    /// from several owners is written once. PROP elements come as siblings, each directly before
    /// its target's OBJ: OBJ A, PROP A to B, OBJ B, PROP B to C, OBJ C.
    /// </summary>
    private static void WriteObject(IRepository repository, XmlWriter writer, Guid obj, HashSet<Guid> savedObj)
    {
      if (!repository.HasObject(obj) || savedObj.Contains(obj))
        return;

      writer.WriteStartElement("OBJ");
      writer.WriteAttributeString("ID", obj.ToString());
      var value = repository.GetObjectValue(obj);
      if (value != null) {
        writer.WriteAttributeString("VALUE", value);
      }
      writer.WriteEndElement();
      savedObj.Add(obj);

      var properties = repository.GetPropertyNames(obj);
      foreach (var prop in properties) {
        WriteProperty(repository, writer, obj, prop, savedObj);
      }
    }

    /// <summary>
    /// Int keys are written in invariant culture to match the invariant parse in ReadProperty, and
    /// other keys use their ToString. Each target of a multi-valued property gets its own PROP
    /// element.
    /// </summary>
    private static void WriteProperty(IRepository repository, XmlWriter writer, Guid owner, IDProp prop, HashSet<Guid> savedObj)
    {
      var ownerText = owner.ToString();
      string key;
      if (prop.Index is int) {
        key = ((int)prop.Index).ToString(CultureInfo.InvariantCulture);
      }
      else {
        key = prop.Index.ToString();
      }

      var objects = repository.GetProperties(owner, prop);
      foreach (var obj in objects) {
        WritePropertyElement(writer, ownerText, key, obj.ToString());
        WriteObject(repository, writer, obj, savedObj);
      }
    }

    private static void WritePropertyElement(XmlWriter writer, string ownerText, string propText, string objText)
    {
      writer.WriteStartElement("PROP");
      writer.WriteAttributeString("OWNER", ownerText);
      writer.WriteAttributeString("PROP", propText);
      writer.WriteAttributeString("OBJ", objText);
      writer.WriteEndElement();
    }

    /// <summary>
    /// An OBJ without an ID is skipped, and a missing VALUE attribute passes null as the value. A
    /// malformed id throws, which ends the whole ReadXml.
    /// </summary>
    private static void ReadObject(IRepository repository, XmlReader reader)
    {
      string idText = null;
      string value = null;

      idText = reader.GetAttribute("ID");
      if (idText != null) {
        value = reader.GetAttribute("VALUE");
        var id = new Guid(idText);
        repository.NewObject(id);
        repository.SetObjectValue(id, value);
      }
    }

    /// <summary>
    /// A PROP with any blank attribute is skipped. The key type is recovered from its text: Guid
    /// form first, then an invariant int, else the raw string, so "7" reads back as the int 7. The
    /// key is always rebuilt as a plain DPropBase.
    /// </summary>
    private static void ReadProperty(IRepository repository, XmlReader reader, HashSet<Guid> topLevelObj)
    {
      var ownerText = reader.GetAttribute("OWNER");
      var propText = reader.GetAttribute("PROP");
      var objText = reader.GetAttribute("OBJ");

      if (String.IsNullOrWhiteSpace(ownerText) ||
          String.IsNullOrWhiteSpace(propText) ||
          String.IsNullOrWhiteSpace(objText))
        return;

      var ownerId = new Guid(ownerText);
      var objId = new Guid(objText);

      object prop;
      Guid propGuid;
      if (Guid.TryParse(propText, out propGuid))
        prop = propGuid;
      else
      {
        int propInt;
        if (int.TryParse(propText, NumberStyles.Integer, CultureInfo.InvariantCulture, out propInt))
          prop = propInt;
        else
          prop = propText;
      }

      if (ownerId == Guid.Empty) {
        topLevelObj.Add(objId);
      }

      repository.AddProperty(ownerId, new DPropBase(prop), objId);
    }

    /// <summary>
    /// FileMode.Create replaces an existing file, and errors while opening or writing both return
    /// false.
    /// </summary>
    public static bool WriteXml(this IRepository repository, string fileName, params IDObject[] objects)
    {
      try {
        using (var stream = new FileStream(fileName, FileMode.Create)) {
          return repository.WriteXml(stream, objects);
        }
      } 
      catch { }
      return false;
    }

    /// <summary>
    /// Objects whose Repository.Id differs from this repository's are skipped without error, and
    /// each remaining one is preceded by a root link from Guid.Empty. Because the saved set is
    /// shared, an object already reached from an earlier root gets only its root link under a later
    /// one.
    /// </summary>
    public static bool WriteXml(this IRepository repository, Stream stream, params IDObject[] objects)
    {
      try {
        var settings = new XmlWriterSettings() { Indent = true };
        using (XmlWriter writer = XmlWriter.Create(stream, settings)) {
          writer.WriteStartDocument();
          writer.WriteStartElement("OBJSET");

          var savedObjs = new HashSet<Guid>();
          foreach (var obj in objects) {
            if (obj.Repository.Id != repository.Id)
              continue;

            WritePropertyElement(writer, Guid.Empty.ToString(), rootPropText, obj.Id.ToString());
            WriteObject(repository, writer, obj.Id, savedObjs);
          }
          writer.WriteEndElement();
          writer.WriteEndDocument();
          writer.Close();
        }
        return true;
      }
      catch { }
      return false;
    }
    #endregion

    #region ReadXML

    /// <summary>
    /// One frame per open element, holding the DObject being built and its children gathered by
    /// name. The repository and the stack are static, so every load shares them, and StartRoot must
    /// run first to reset them.
    /// </summary>
    class XmlReadAdmin
    {
      public static IRepository         repository = NullRepository.Default;
      public DObject                    Owner { get; set; }
      Dictionary<string, List<DObject>> properties = new Dictionary<string, List<DObject>>();
      static Stack<XmlReadAdmin>        stack = new Stack<XmlReadAdmin>();

      /// <summary>
      /// The root frame wraps the given parent id, or Guid.Empty when there is none, so the
      /// document element becomes a property of that object when EndRoot pops the frame.
      /// </summary>
      public static void StartRoot(IRepository repository, Guid guid)
      {
        XmlReadAdmin.repository = repository;
        stack = new Stack<XmlReadAdmin>();
        var adm = new XmlReadAdmin();
        adm.Owner = new DObject(guid, repository);
        stack.Push(adm);
      }

      public static void EndRoot()
      {
        EndElement();
      }

      /// <summary>
      /// Creates the element's object, files it in the parent frame under the element name, and
      /// then pushes a frame for it so its attributes, text and child elements go to it.
      /// </summary>
      public static void StartElement(string prop)
      {
        var dObj = new DObject(repository);
        var adm = new XmlReadAdmin();
        adm.Owner = dObj;
        var properties = stack.Peek().properties;
        if (!properties.ContainsKey(prop)) {
          properties[prop] = new List<DObject>();
        }
        properties[prop].Add(dObj);
        stack.Push(adm);
      }

      /// <summary>
      /// Attributes become child objects that carry only a value and get no frame of their own. An
      /// attribute and a child element with the same name land in the same list.
      /// </summary>
      public static void AddSingleProperty(string prop, string value)
      {
        var dObj = new DObject(repository);
        dObj.Value = value;
        var properties = stack.Peek().properties;

        if (!properties.ContainsKey(prop)) {
          properties[prop] = new List<DObject>();
        }
        properties[prop].Add(dObj);
      }

      /// <summary>
      /// Pops the frame and attaches its children to the owner. A single object under a name is set
      /// directly, and several become a DArray numbered from 0 in document order. For &lt;a
      /// x="1"&gt;&lt;x/&gt;&lt;/a&gt;, the name x holds two objects, so a["x"] becomes an array of
      /// two.
      /// </summary>
      public static void EndElement()
      {
        var admin = stack.Pop();
        var dObj = admin.Owner;

        // Now setup all properties ...
        foreach (var p in admin.properties) {
          // Keys are element and attribute names, taken through the implicit string conversion.
          DStringProp prop = p.Key;
          if (p.Value.Count == 1) {
            dObj[prop] = p.Value.First();
          }
          else if (p.Value.Count > 1) {
            DArray array = new DArray(repository);
            dObj[prop] = array;
            int i = 0;
            foreach (var obj in p.Value) {
              array[i++] = obj;
            }
          }
        }
      }

      /// <summary>
      /// Text and CDATA set the value of the innermost open element, and with several text pieces
      /// in one element the last one wins.
      /// </summary>
      public static void SetValue(string value)
      {
        stack.Peek().Owner.Value = value;
      }
    }

    /// <summary>
    /// Only OBJ and PROP elements are read, wherever they sit in the document. On any exception the
    /// returned set is emptied, so an empty result covers both a failed read and a file without
    /// roots.
    /// </summary>
    public static IEnumerable<Guid> ReadXml(this IRepository repository, Stream stream)
    {
      var topLevelObjects = new HashSet<Guid>();
      try {
        using (XmlReader reader = XmlReader.Create(stream)) {
          while (reader.Read()) {
            switch (reader.NodeType) {
              case XmlNodeType.Element:
                {
                  if (reader.Name == "OBJ") {
                    ReadObject(repository, reader);
                  }
                  else if (reader.Name == "PROP") {
                    ReadProperty(repository, reader, topLevelObjects);
                  }
                }
                break;
            }
          }
        }
      }
      catch {
        topLevelObjects.Clear();
      }
      return topLevelObjects;
    }

    /// <summary>
    /// Returns null when the file cannot be opened, while the stream overload returns an empty set
    /// on failure.
    /// </summary>
    public static IEnumerable<Guid> ReadXml(this IRepository repository, string fileName)
    {
      try {
        using (var stream = new FileStream(fileName, FileMode.Open)) {
          return repository.ReadXml(stream);
        }
      } 
      catch { }
      return null;
    }

    // Reads in the stream as a group of "DObjects" with nested "Dictionaries of DObjects".
    public static bool LoadXmlFile(this IRepository repository, string filePath, IProgress progr, Guid? parent = null)
    {
      try {
        using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read)) {
          // Returns false when the file cannot be opened for reading.
          return repository.LoadXmlStream(fs, progr, parent);
        }
      } 
      catch { }
      return false;
    }

    // Reads in the stream as a group of "DObjects" with nested "Dictionaries of DObjects".
    public static bool LoadXmlStream(this IRepository repository, Stream stream, IProgress progr, Guid? parent = null)
    {
      try {
        using (var reader = XmlReader.Create(stream)) {

          // Every element pushes a frame, and its EndElement node, or the empty-element check,
          // pops it. The final EndRoot then pops the root frame and attaches the document element
          // to the parent.
          XmlReadAdmin.StartRoot(repository, parent ?? Guid.Empty);
          while (reader.Read()) {
            // Progress is the fraction of a seekable stream consumed; there progr must be
            // non-null, or the first read throws and the load returns false.
            if (stream.CanSeek)
              progr.Ratio = (double)stream.Position / stream.Length;
            switch (reader.NodeType) {
              case XmlNodeType.Element: {
                  XmlReadAdmin.StartElement(reader.Name);
                  if (reader.HasAttributes) {
                    while (reader.MoveToNextAttribute()) {
                      XmlReadAdmin.AddSingleProperty(reader.Name, reader.Value);
                    }
                    // Returning to the element is needed so that IsEmptyElement below reports on
                    // the element and not on its last attribute.
                    reader.MoveToElement();
                  }
                  // A self-closing element gives no EndElement node, so it ends here.
                  if (reader.IsEmptyElement) {
                    XmlReadAdmin.EndElement();
                  }
                }

                break;

              case XmlNodeType.Text:
                XmlReadAdmin.SetValue(reader.Value);
                break;

              case XmlNodeType.EndElement:
                XmlReadAdmin.EndElement();
                break;

              // Attribute and entity reference nodes need no handling, since attributes are read
              // while the reader is on their element.
              case XmlNodeType.Attribute:
                break;

              case XmlNodeType.CDATA:
                XmlReadAdmin.SetValue(reader.Value);
                break;

              case XmlNodeType.EntityReference:
                break;
            }
          }
          XmlReadAdmin.EndRoot();
        }
        return true;
      }
      catch { }
      return false;
    }

    #endregion

    /// <summary>
    /// Returns the single target of the property, or Guid.Empty when there are none or several, so
    /// two targets look the same as none.
    /// </summary>
    public static Guid GetProperty(this IRepository repository, Guid owner, IDProp prop)
    {
      var results = repository.GetProperties(owner, prop);
      if (results.Count() == 1) {
        return results.First();
      }
      return Guid.Empty;
    }

  }
}

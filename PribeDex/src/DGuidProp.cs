/*
 * A property key indexed by a Guid that carries an optional display tag, which affects only
 * ToString and the debugger view.
 */
using System;
using System.Xml.Serialization;

namespace PribeDex
{
  [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay, nq}")]
  public class DGuidProp : DPropBase
  {
    #region Constructor
    public DGuidProp(Guid id, string tag = null) : base(id)
    {
      Tag = tag ?? String.Empty;
    }

    /// <summary>
    /// The text is parsed with the Guid constructor, which throws FormatException for text that is
    /// not a Guid.
    /// </summary>
    public DGuidProp(string guid, string tag = null) : this(new Guid(guid), tag) { }

    #endregion

    #region Public Properties

    public Guid Id
    {
      get { return (Index is Guid) ? (Guid)Index : Guid.Empty; }
      protected set { Index = value; }
    }

    public string Tag { get; protected set; }

    #endregion

    #region Object Overrides

    /// <summary>
    /// Equality and hashing use the id alone, so two props with the same Guid but different tags
    /// are the same key.
    /// </summary>
    public override bool Equals(object obj)
    {
      return obj is DGuidProp && Id == (obj as DGuidProp).Id;
    }

    public override int GetHashCode()
    {
      return Id.GetHashCode();
    }

    public override string ToString()
    {
      if (String.IsNullOrWhiteSpace(Tag)) {
        return Id.ToString();
      }
      else {
        return Tag;
      }
    }

    private string DebuggerDisplay { get { return Tag + " (" + Id.ToString() + ")"; } }

    #endregion
  }
}

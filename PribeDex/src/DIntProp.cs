/*
 * A property key indexed by an int, with an implicit conversion so a plain int works where a
 * DIntProp is expected, as in DArray's indexer.
 */
using System;
using System.Xml.Serialization;

namespace PribeDex
{
  [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay, nq}")]
  public class DIntProp : DPropBase
  {
    #region Constructor
    public DIntProp(int id) : base(id)
    {
    }
    public static implicit operator DIntProp(int id)
    {
      return new DIntProp(id);
    }

    #endregion

    #region Public Properties

    public int Id
    {
      get { return (Index is int) ? (int)Index : 0; }
      protected set { Index = value; }
    }

    #endregion

    #region Object overrides

    /// <summary>
    /// Only another DIntProp can be equal, and the hash is the int's own hash, the same value
    /// DPropBase gives for that boxed int.
    /// </summary>
    public override bool Equals(object obj)
    {
      return obj is DIntProp && Id == (obj as DIntProp).Id;
    }

    public override int GetHashCode()
    {
      return Id.GetHashCode();
    }

    public override string ToString()
    {
      return Id.ToString();
    }

    private string DebuggerDisplay { get { return Id.ToString(); } }

    #endregion
  }
}

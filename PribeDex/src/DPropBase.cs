/*
 * The base property key, holding any index object, which the subclasses narrow to a Guid, int or
 * string.
 */
using System;
using System.Xml.Serialization;
using System.Diagnostics;

namespace PribeDex
{
  [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay, nq}")]
  public class DPropBase : IDProp
  {
    #region Constructor

    public DPropBase(object index)
    {
      Index = index;
    }

    #endregion

    #region Public Properties
    public virtual object Index { get; protected set; }

    #endregion

    #region Object Overrides

    /// <summary>
    /// Hashing and equality follow the index value across any DPropBase subclass, so two keys built
    /// from the same boxed int match. A null index falls back to reference hashing.
    /// </summary>
    public override int GetHashCode()
    {
      if (Index == null)
        return base.GetHashCode();

      return Index.GetHashCode();
    }

    public override bool Equals(object obj)
    {
      if (obj is DPropBase)
        return Index.Equals((obj as DPropBase).Index);

      return base.Equals(obj);
    }

    public override string ToString()
    {
      if (Index == null) return null;

      return Index.ToString();
    }

    private string DebuggerDisplay { get { if (Index == null) return "NULL"; return Index.ToString(); } }

    #endregion

  }
}

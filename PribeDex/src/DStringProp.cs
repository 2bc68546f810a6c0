using System;

namespace PribeDex
{
  [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay, nq}")]
  public class DStringProp : DPropBase
  {
    #region Constructor
    public DStringProp(string name) : base(name)
    {
    }

    /// <summary>
    /// Lets plain strings be used as property keys.
    /// </summary>
    public static implicit operator DStringProp(string name)
    {
      return new DStringProp(name);
    }

    #endregion

    #region Public Properties

    public string Name
    {
      get { return Index as string; }
      protected set { Index = value; }
    }

    #endregion

    #region Object Overrides

    public override bool Equals(object obj)
    {
      // Equality goes by Name against the other prop's index, as DPropBase compares indexes;
      // two props with null names are equal to each other.
      return obj is DPropBase && Equals(Name, (obj as DPropBase).Index);
    }

    public override int GetHashCode()
    {
      // A null name falls back to the object's own hash, while Equals still treats two null-named
      // props as equal, so they can land in different hash buckets.
      if (Name == null)
        return base.GetHashCode();

      return Name.GetHashCode();
    }

    public override string ToString()
    {
      return Name;
    }

    private string DebuggerDisplay { get { return Name; } }

    #endregion
  }
}

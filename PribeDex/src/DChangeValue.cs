/*
 * Defines a fixed set of comparison outcomes as shared static instances, each with an integer code
 * and a display tag. Equality and hashing go by the code alone. The + operator folds two outcomes
 * into one, and DComparison uses it to combine a node's own result with its children's.
 */
using System;

namespace PribeDex
{
  [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay, nq}")]
  public class DChangeValue : IEquatable<DChangeValue>
  {
    public static readonly DChangeValue Unknown = new DChangeValue(0, "Unknown");
    public static readonly DChangeValue Match = new DChangeValue(1, "Match");
    public static readonly DChangeValue Changed = new DChangeValue(2, "Changed");
    public static readonly DChangeValue New = new DChangeValue(3, "New");
    public static readonly DChangeValue Deleted = new DChangeValue(4, "Deleted");

    #region Private data
    int val;
    string tag = string.Empty;

    #endregion

    #region Constructor
    private DChangeValue(int val, string tag)
    {
      this.val = val;
      this.tag = tag;
    }

    #endregion

    #region Public Properties
    /// <summary>
    /// True for Changed, New and Deleted, while Unknown and Match count as unchanged.
    /// </summary>
    public bool IsChanged {
      get { return val != Unknown.val && val != Match.val; }
    }


    public bool IsDeleted {
      get { return val == Deleted.val; }
    }

    #endregion

    #region Operator Overloads

    /// <summary>
    /// Unknown is neutral, so Unknown + X is X. Match stays Match for unchanged results and turns
    /// into Changed on any change. Otherwise two New give New, two Deleted give Deleted, any other
    /// mix of changes gives Changed, and an unchanged right side keeps the left, so New + Deleted
    /// is Changed and New + Match is New. The == tests compare references, which works because the
    /// private constructor limits values to the five static instances.
    /// </summary>
    public static DChangeValue operator +(DChangeValue one, DChangeValue other)
    {
      if (one == DChangeValue.Unknown)
        return other;

      if (one == DChangeValue.Match) {
        if (other.IsChanged)
          return DChangeValue.Changed;
        else
          return one;
      }

      if (other.IsChanged) {
        if (one == DChangeValue.New && other == DChangeValue.New)
          return DChangeValue.New;
        else if (one == DChangeValue.Deleted && other == DChangeValue.Deleted)
          return DChangeValue.Deleted;
        else
          return DChangeValue.Changed;
      }

      return one;
    }

    #endregion


    #region IEquatable<DChangeValue>
    public bool Equals(DChangeValue other)
    {
      return val == other.val;
    }
    #endregion

    public override bool Equals(object obj)
    {
      if (obj is DChangeValue)
        return Equals(obj as DChangeValue);
      else
        return base.Equals(obj);
    }

    public override int GetHashCode()
    {
      return val.GetHashCode();
    }

    public override string ToString()
    {
      return tag;
    }

    private string DebuggerDisplay { get { return ToString(); } }
  }
}

/*
 * Builds a tree of comparisons between an old value (First) and a new value (Second). Each node
 * computes its own outcome lazily from its two values and holds child comparisons grouped by
 * property, possibly several per property. Result folds the node's own outcome with every
 * descendant's Result through the DChangeValue + operator. A New or Deleted outcome on a parent is
 * pushed down onto children as they are added, or onto the empty node returned for a missing
 * lookup. AsString renders the tree as indented text.
 */
using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;

namespace PribeDex
{
  [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay, nq}")]
  public class DComparison
  {
    #region Constructor

    public DComparison(object first = null, object second = null)
    {
      this.first = first;
      this.second = second;
    }

    #endregion

    #region Public Properties

    public object First { get { return first; } }

    /// <summary>
    /// A new dictionary over the same lists, so the child lists themselves are shared with this
    /// node.
    /// </summary>
    public Dictionary<IDProp, List<DComparison>> SubResults {
      get { return new Dictionary<IDProp, List<DComparison>>(results); }
    }

    public object Second { get { return second; } }

    /// <summary>
    /// Recomputed on every read by walking the whole subtree. For example, self Match with children
    /// Match and Changed gives Match + Match = Match, then Match + Changed = Changed.
    /// </summary>
    public DChangeValue Result
    {
      get
      {
        DChangeValue value = SelfResult;
        foreach (var resultList in results.Values) {
          foreach (var comparison in resultList) {
            value += comparison.Result;
          }
        }
        return value;
      }
    }

    /// <summary>
    /// Computed once and cached in selfResult, and an assignment through the setter or a push from
    /// a parent replaces it. With SelfCheckExistenceOnly set, Match and Changed collapse to
    /// Unknown, so only New or Deleted come from this node's own values. The flag counts only at
    /// the first computation, so it must be set before SelfResult, Result or Add first read it.
    /// </summary>
    public DChangeValue SelfResult
    {
      get {
        if (selfResult == null) {
          selfResult = CompareSelf();
          if (SelfCheckExistenceOnly && selfResult != DChangeValue.New && selfResult != DChangeValue.Deleted) {
            selfResult = DChangeValue.Unknown;
          }
        }
        return selfResult;
      }
      set { selfResult = value; }
    }

    public bool SelfCheckExistenceOnly { get; set; }

    public Func<object, object, bool> CustomEqualsFunction { get; set; }

    public IEnumerable<IDProp> Properties
    {
      get {
        if (results.Count < 1)
          return new List<IDProp>();
        return results.Keys.ToList();
      }
    }

    /// <summary>
    /// Returns the single child for the property. When the property is null, absent or holds
    /// several children, it returns a fresh empty comparison instead, carrying over New or Deleted
    /// so a lookup under a new object still reads as new.
    /// </summary>
    public DComparison this[IDProp prop]
    {
      get {
        if (prop == null || !results.ContainsKey(prop) || results[prop].Count != 1) {
          var emptyComparison = new DComparison();
          if (SelfResult == DChangeValue.New)
            emptyComparison.selfResult = DChangeValue.New;
          if (SelfResult == DChangeValue.Deleted)
            emptyComparison.selfResult = DChangeValue.Deleted;
          return emptyComparison;
        }

        return results[prop].First();
      }
    }

    public bool IsNewOrDeleted
    {
      get {
        var value = Result;
        return value == DChangeValue.New || value == DChangeValue.Deleted; }
    }

    public string AsString { get { return DebugString(null); } }

    #endregion

    #region Public Methods

    /// <summary>
    /// Returns a copy of the list, so changing it leaves this node alone, and gives an empty list
    /// when nothing is stored.
    /// </summary>
    public IList<DComparison> Results(IDProp prop)
    {
      if (prop == null || !results.ContainsKey(prop)) {
        return new List<DComparison>();
      }
      return results[prop].ToList();
    }

    /// <summary>
    /// A null property or comparison is ignored. When this node is New or Deleted, the child's own
    /// outcome is overwritten with the same value, so everything under a new object counts as new
    /// whatever its own values hold.
    /// </summary>
    public void Add(IDProp prop, DComparison comparison)
    {
      if (prop == null || comparison == null) {
        return;
      }

      if (!results.ContainsKey(prop)) {
        results[prop] = new List<DComparison>();
      }

      if (SelfResult == DChangeValue.New)
        comparison.selfResult = DChangeValue.New;

      if (SelfResult == DChangeValue.Deleted)
        comparison.selfResult = DChangeValue.Deleted;

      results[prop].Add(comparison);
    }


    public void Remove(IDProp prop)
    {
      if (prop == null) {
        return;
      }

      if (results.ContainsKey(prop)) {
        results.Remove(prop);
      }
    }

    /// <summary>
    /// Copies the outcomes and clones the children recursively, while the First and Second values
    /// themselves are shared, not copied.
    /// </summary>
    public DComparison Clone()
    {
      DComparison clone = new DComparison();
      clone.selfResult = selfResult;
      clone.first = first;
      clone.second = second;

      foreach (IDProp prop in results.Keys) {
        clone.results[prop] = new List<DComparison>();
        var clonedList = clone.results[prop];
        foreach (var comparisonResult in results[prop]) {
          clonedList.Add(comparisonResult.Clone());
        }
      }

      return clone;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Checks run in order. Null sides give Unknown, New or Deleted. Objects with ids and raw Guids
    /// are compared by id. Values of different runtime types are Changed, such as int 1 against
    /// long 1. Otherwise Match comes from the custom function, or from Equals when the function is
    /// absent or returns false.
    /// </summary>
    private DChangeValue CompareSelf()
    {
      if (first == null && second == null) {
        return DChangeValue.Unknown;
      }

      if (first == null && second != null) {
        return DChangeValue.New;
      }

      if (first != null && second == null) {
        return DChangeValue.Deleted;
      }

      if (first is IDObject && second is IDObject) {
        return CompareGuids((first as IDObject).Id, (second as IDObject).Id);
      }

      if (first is Guid && second is Guid) {
        return CompareGuids((Guid)first, (Guid)second);
      }

      if (first.GetType() != second.GetType()) {
        return DChangeValue.Changed;
      }

      if ((CustomEqualsFunction != null && CustomEqualsFunction(first, second)) || first.Equals(second)) {
        return DChangeValue.Match;
      }

      return DChangeValue.Changed;
    }

    /// <summary>
    /// Guid.Empty is handled like a missing side, so these cases mirror the null cases: empty to
    /// set is New, set to empty is Deleted, and two different set ids are Changed.
    /// </summary>
    private static DChangeValue CompareGuids(Guid first, Guid second)
    {
      if (first != Guid.Empty) {
        if (first == second) {
          return DChangeValue.Match;
        }

        if (second == Guid.Empty) {
          return DChangeValue.Deleted;
        }

        return DChangeValue.Changed;
      }
      else if (second != Guid.Empty) {
        return DChangeValue.New;
      }
      return DChangeValue.Unknown; // both are empty guids
    }

    private DComparison DeepClone()
    {
      DComparison clone = new DComparison(first, second);
      clone.selfResult = selfResult;

      foreach (KeyValuePair<IDProp, List<DComparison>> entry in results) {
        clone.results[entry.Key] = new List<DComparison>();
        var clonedList = clone.results[entry.Key];
        foreach (var comparisonResult in entry.Value) {
          clonedList.Add(comparisonResult.DeepClone());
        }
      }

      return clone;
    }

    private string DebugString(string mainTag)
    {
      var line = new StringBuilder();
      DebugOne(line, mainTag, this, "");
      return line.ToString();
    }

    /// <summary>
    /// Writes each node as newline, indent, tag and marker, then recurses into the children with
    /// the property text as tag and four more spaces of indent. The root gets no tag, because
    /// AsString passes null. Value text containing "System." or "PribeDex." is left out, which
    /// drops default type-name output such as a list's ToString.
    /// </summary>
    private static void DebugOne(StringBuilder text, string tag, DComparison comp, string indent)
    {
      #region Get First and Second strings
      string firstString = null;
      string secondString = null;

      if (comp.First != null) {
        firstString = comp.First.ToString();
        if (firstString.Contains("System.") || firstString.Contains("PribeDex.")) {
          firstString = null;
        }
      }

      if (comp.Second != null) {
        secondString = comp.Second.ToString();
        if (secondString.Contains("System.") || secondString.Contains("PribeDex.")) {
          secondString = null;
        }
      }
      #endregion

      if (tag != null) {
        text.Append(string.Format("\n{0}{1}", indent, tag));
      }

      // Match and New print the new value, Changed prints the new value and then the old one in
      // parentheses, and Deleted prints the old value. Unknown adds no marker. For example, a
      // changed count reads "Count[C]= 5 (4)".
      if (comp.Result == DChangeValue.New || comp.Result == DChangeValue.Match) {
        if (comp.Result == DChangeValue.New) {
          text.Append("[N]");
        }
        if (secondString != null) {
          text.Append(string.Format("= {0}", secondString));
        }
      }
      else if (comp.Result == DChangeValue.Changed) {
        text.Append("[C]");
        if (secondString != null) {
          text.Append(string.Format("= {0}", secondString));
        }
        if (firstString != null) {
          text.Append(string.Format(" ({0})", firstString));
        }
      }
      else if (comp.Result == DChangeValue.Deleted) {
        text.Append("[D]");
        if (firstString != null) {
          text.Append(string.Format("= ({0})", firstString));
        }
      }

      var subResults = comp.SubResults;
      var subIndent = indent + "    ";
      foreach (IDProp prop in subResults.Keys) {
        foreach (var subCompare in subResults[prop]) {
          DebugOne(text, prop.ToString(), subCompare, subIndent);
        }
      }
    }

    private string DebuggerDisplay { get { return Result.ToString(); } }

    #endregion

    #region Private data

    private Dictionary<IDProp, List<DComparison>> results = new Dictionary<IDProp, List<DComparison>>();
    private DChangeValue selfResult;
    private object first;
    private object second;

    #endregion
  }
}

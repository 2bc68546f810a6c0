/*
 * A DArray is a DObject tagged with the DArrayType id. Its elements are ordinary properties of
 * that object, keyed by DIntProp values built from plain ints through the implicit conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PribeDex
{
  public class DArray : DObject
  {
    #region Static Members

    public static readonly Guid DArrayType = new Guid("{2041D709-B420-4566-8AEC-324B6C127555}");

    #endregion

    #region Constructor
    /// <summary>
    /// Unlike the repository constructor, this one does not set DObjectType itself.
    /// </summary>
    public DArray(DObject other) : base(other) { }

    public DArray(IRepository repository) : base(repository)
    {
      DObjectType = DArrayType;
    }

    #endregion

    #region Public Properties
    public DObject this[int index]
    {
      get { return this[(DIntProp)index]; }
      set { this[(DIntProp)index] = value; }
    }

    /// <summary>
    /// Lists only int-valued property indexes, sorted ascending, with gaps kept: keys 0 and 2 give
    /// [0, 2], and AsList then returns two elements.
    /// </summary>
    public IList<int> IntIndexes { get { return Repository.GetPropertyNames(Id).Where(n => n.Index is int).Select(n => (int)n.Index).OrderBy(i => i).ToList(); } }

    public IList<DObject> AsList { get { return IntIndexes.Select(i => this[i]).ToList(); } }

    #endregion

    #region Public Methods


    public static bool IsIt(DObject obj)
    {
      return obj.DObjectType == DArrayType;
    }


    #endregion
  }
}

/*
 * Wraps a Guid and an IRepository so that an object's string value and its multi-valued properties
 * can be read and written through properties, an indexer and conversion operators. Reading a
 * missing property through the indexer yields an unsaved placeholder that remembers its parent and
 * property, and the chain is created in the repository only when something is assigned through it.
 * Primitive values converted to DObject become value-assignment objects, which the indexer setter
 * turns into new repository objects holding the string. The private setData field carries this
 * pending state between the getter, the conversions and the setter. Copy walks the property graph
 * into another repository, and the Compare helpers build DComparison results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace PribeDex
{
	/// <summary>
	/// DObject represents a persistent object.
	/// The class follows the property model for accessing object images.
	/// An object Value is an image or content of an object.
	/// The getter retrieves the object value.
	/// The setter assigns a new object value.
	/// An object property is accessed through the indexer operator.
	/// The getter retrieves the first object of the property.
	/// The setter replaces the property with a new object image.
	/// Additional property operators (methods) operate on property values such as part of or the entire property set.
	/// </summary>	
	public class DObject : IDObject, IDComparable<DObject>
	{
		public static readonly DGuidProp TypeProp = new DGuidProp("{490842AB-B9D4-42CD-AA6F-5DE5EB9AC87E}", "DObject.TypeProp");

		/// <summary>
		/// Each read creates a new instance with an empty Id on NullRepository.Default; it is never
		/// valid because NullRepository.HasObject always returns false.
		/// </summary>
		public static DObject Null { get { return new DObject(Guid.Empty, NullRepository.Default); } }

		public virtual Guid Id { get; protected set; }

		/// <summary>
		/// Never null: the setter substitutes NullRepository.Default, so members call Repository
		/// without null checks.
		/// </summary>
		private IRepository repository = NullRepository.Default;
		public virtual IRepository Repository
		{
			get { return repository; }
			protected set
			{
				if (value != null)
					repository = value;
				else
					repository = NullRepository.Default;
			}
		}
			
		/// <summary>
		/// Reads go through the explicit Guid conversion, so a missing or unparseable type gives
		/// Guid.Empty; writes go through the implicit Guid conversion and store the upper-case text
		/// as a new value object.
		/// </summary>
		public Guid DObjectType
		{
			get { return (Guid)this[TypeProp]; }
			set { this[TypeProp] = value; }
		}

		public virtual string Value 
		{ 
			get { return Repository.GetObjectValue(Id); }
			set { Repository.SetObjectValue(Id, value); }
		}

		public virtual bool IsValid { get { return Repository.HasObject(Id); } }

		public virtual DObject this[IDProp prop]
		{
			get
			{
				var properties = Repository.GetProperties(Id, prop);
				// An absent property returns a placeholder rather than null, so chains like
				// obj[a][b] can be read or assigned without checks.
				if (properties.Count() == 0)
					return NewPropertyAssignmentObject(prop);
				// With several targets only the first is returned; in MemoryRepository the order
				// comes from a HashSet and is not defined.
				return new DObject(properties.First(), Repository);
			}
			set
			{
				// Assignment replaces: all existing targets of prop are removed first, and
				// assigning null leaves the property empty.
				Repository.DeleteProperties(Id, prop);
				if (value != null)
				{
					// A placeholder must first become a real object linked to its parent. Example:
					// for obj[a][b] = 5 with no a set, obj[a] is a placeholder, and this step
					// creates the a object under obj before b is added to it.
					if (setData is SetProperty)
					{
						EvaluatePropertyAssignment();
					}
					// A converted primitive has no repository object yet, so a fresh object
					// holding its string is created; any other value is linked by its existing Id.
					if (value.setData is SetValue)
					{
						var obj = Repository.NewObject();
						Repository.SetObjectValue(obj, (value.setData as SetValue).Value);
						Repository.AddProperty(Id, prop, obj);
					}
					else
						Repository.AddProperty(Id, prop, value.Id);
				}
			}
		}

		public IEnumerable<Tuple<Object, DObject>> AllProperties
		{
			get
			{
				var result = new List<Tuple<Object, DObject>>();
				foreach (var prop in Repository.GetPropertyNames(Id))
					foreach (var obj in Repository.GetProperties(Id, prop))
						result.Add(new Tuple<object, DObject>(prop.Index, new DObject(obj, Repository)));
				return result;
			}
		}

		public DObject(Guid id, IRepository repository)
		{
			Id = id;
			Repository = repository;
		}

		/// <summary>
		/// Also copies setData, so a copy of a placeholder or value-assignment object keeps its
		/// pending state; a null source gives an empty Id on NullRepository.
		/// </summary>
		public DObject(DObject other)
		{
			if (other != null)
			{
				Id = other.Id;
				Repository = other.Repository;
				setData = other.setData;
			}
			else
				Repository = NullRepository.Default;
		}

		/// <summary>
		/// With a null repository the setter falls back to NullRepository, whose NewObject returns
		/// Guid.Empty.
		/// </summary>
		public DObject(IRepository repository)
		{
			Repository = repository;
			Id = Repository.NewObject();
		}

		public IEnumerable<DObject> Properties(IDProp prop)
		{
			return Repository.GetProperties(Id, prop).Select(p => new DObject(p, Repository));
		}

		/// <summary>
		/// Adds one target and keeps the others, unlike the indexer setter, which replaces them
		/// all.
		/// </summary>
		public void AddProperty(IDProp prop, DObject other)
		{
			if (other != null)
				Repository.AddProperty(Id, prop, other.Id);
		}

		public void DeleteProperty(IDProp prop, DObject other)
		{
			if (other != null)
				Repository.DeleteProperty(Id, prop, other.Id);
		}

		/// <summary>
		/// In the same repository this instance is returned uncopied. A shallow copy duplicates
		/// only this object's value and links the new object to the original target Ids.
		/// </summary>
		public virtual DObject Copy(IRepository into, bool deep)
		{
			if (Repository == into)
				return this;
			Dictionary<Guid, Guid> copyMap = new Dictionary<Guid, Guid>();
			return new DObject(CopyInternal(Repository, Id, into, deep, copyMap), into);
		}

		/// <summary>
		/// Only a result with exactly one root object is accepted; null, empty or multiple results
		/// give DObject.Null.
		/// </summary>
		public static DObject ReadXml(string fileName, IRepository repository)
		{
			if (repository != null)
			{
				var obj = repository.ReadXml(fileName);
				if (obj != null && obj.Count() == 1)
					return new DObject(obj.First(), repository);
			}
			return DObject.Null;
		}

		#region Primitive Type Conversions

		// Explicit conversions to Primitive Types
		public static explicit operator string(DObject obj)
		{
			return obj == null ? null : obj.Value;
		}
		public static explicit operator double(DObject obj)
		{
			double result;
			// NumberStyles.Any with the invariant culture reads "1,234.5" as 1234.5; a null
			// object, null value or parse failure gives 0.0.
			return obj == null || obj.Value == null || !Double.TryParse(obj.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out result) ? 0.0 : result;
		}
		public static explicit operator int(DObject obj)
		{
			int result;
			return obj == null || obj.Value == null || !Int32.TryParse(obj.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? 0 : result;
		}
		public static explicit operator bool(DObject obj)
		{
			// Any casing of "true" gives true; other text, a null value or a null object gives
			// false.
			return obj == null || obj.Value == null ? false : String.Compare(obj.Value.ToUpperInvariant(), "TRUE", true) == 0;
		}
		public static explicit operator Guid(DObject obj)
		{
			Guid result;
			return obj == null || obj.Value == null || !Guid.TryParse(obj.Value, out result) ? Guid.Empty : result;
		}

		// Implicit conversions from Primitive Types
		public static implicit operator DObject(string value) { return NewValueAssignmentObject(value); }
		/// <summary>
		/// These results carry Guid.Empty and NullRepository and take effect only when assigned
		/// through the indexer setter; invariant formatting lets the explicit operators parse them
		/// back.
		/// </summary>
		public static implicit operator DObject(double value) { return NewValueAssignmentObject(value.ToString(CultureInfo.InvariantCulture)); }
		public static implicit operator DObject(int value) { return NewValueAssignmentObject(value.ToString(CultureInfo.InvariantCulture)); }
		public static implicit operator DObject(bool value) { return NewValueAssignmentObject(value ? "TRUE" : "FALSE"); }
		public static implicit operator DObject(Guid value) { return NewValueAssignmentObject(value.ToString().ToUpper()); }

		#endregion Primitive Type Conversions

		#region Comparisons

		public virtual DComparison Compare(DObject other)
		{
			return new DComparison(this, other);
		}

		public static DComparison CompareExistence(DObject one, DObject other)
		{
			return new DComparison(one, other) { SelfCheckExistenceOnly = true };
		}

		/// <summary>
		/// Empty lists are passed to DComparison as null, but the loop still runs to the longer
		/// count. Example: counts 2 and 3 give n = 3, and at i = 2 a fresh nullItem() is compared
		/// with other[2] under key 2.
		/// </summary>
		public static DComparison Compare<T>(IList<T> one, IList<T> other, Func<T> nullItem) where T : DObject
		{
			IList<T> oneList = one == null || one.Count < 1 ? null : one;
			IList<T> otherList = other == null || other.Count < 1 ? null : other;
			DComparison comparison = new DComparison(oneList, otherList) { SelfCheckExistenceOnly = true };
			// n is the larger of both counts; positions beyond the shorter list compare against
			// nullItem().
			int n = one == null ? 0 : one.Count();
			n = other == null ? n : Math.Max(n, other.Count());

			for (int i = 0; i < n; i++)
			{
				T firstPropObj = one != null && i < one.Count ? one[i] : nullItem();
				T secondPropObj = other != null && i < other.Count ? other[i] : nullItem();
				comparison.Add((DIntProp)i, firstPropObj.Compare(secondPropObj));
			}
			return comparison;
		}

		#endregion Comparisons

		#region Internal Utilities

		/// <summary>
		/// Returns the new Id in into, or Guid.Empty when into is null.
		/// </summary>
		static Guid CopyInternal(IRepository from, Guid oldObj, IRepository into, bool deep, Dictionary<Guid, Guid> copyMap)
		{
			if (into == null)
				return Guid.Empty;

			if (copyMap.ContainsKey(oldObj))
				return copyMap[oldObj];

			Guid newObj = into.NewObject();
			string value = from.GetObjectValue(oldObj);
			into.SetObjectValue(newObj, value);
			// Recorded before recursing, so for A → B → A the copy of B finds A already mapped and
			// links to A's copy instead of looping; shared targets are likewise copied once.
			copyMap[oldObj] = newObj;
			foreach (var propName in from.GetPropertyNames(oldObj))
			{
				foreach (var target in from.GetProperties(oldObj, propName))
				{
					if (deep)
					{
						var copy = CopyInternal(from, target, into, true, copyMap);
						into.AddProperty(newObj, propName, copy);
					}
					else
						into.AddProperty(newObj, propName, target);
				}
			}
			return newObj;
		}

		private class SetProperty
		{
			public DObject Parent { get; set; }
			public IDProp Prop { get; set; }
		}

		private class SetValue
		{
			public string Value { get; set; }
		}

		/// <summary>
		/// Null for ordinary objects; SetProperty for a placeholder from the indexer getter,
		/// SetValue for a converted primitive.
		/// </summary>
		private object setData;

		static DObject NewValueAssignmentObject(string value)
		{
			DObject result = new DObject(Guid.Empty, null);
			result.setData = new SetValue() { Value = value };
			return result;
		}

		private DObject NewPropertyAssignmentObject(IDProp prop)
		{
			DObject result = new DObject(Guid.Empty, Repository);
			result.setData = new SetProperty() { Parent = this, Prop = prop };
			return result;
		}

		/// <summary>
		/// Resolves ancestor placeholders first so parent.Id is real, then replaces parent's prop
		/// with a new object. Clearing Parent and setData keeps this from running twice.
		/// </summary>
		private void EvaluatePropertyAssignment()
		{
			var set = setData as SetProperty;
			var parent = set.Parent;
			if (parent != null)
			{
				if (parent.setData is SetProperty)
				{
					parent.EvaluatePropertyAssignment();
				}
				Id = Repository.NewObject();
				var prop = set.Prop;
				Repository.DeleteProperties(parent.Id, prop);
				Repository.AddProperty(parent.Id, prop, Id);
				set.Parent = null;
			}
			setData = null;
		}

		#endregion Internal Utilities
	}
}

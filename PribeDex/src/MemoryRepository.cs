/*
 * Keeps objects in a Hashtable from Guid to an entry holding a string value and a table from
 * property index to a set of target Guids. Properties are keyed by IDProp.Index, so props with
 * equal indexes share storage, and a target is stored at most once per property. Guid.Empty has an
 * entry from construction, so property calls on placeholder Ids act on it, while the value and
 * existence methods treat Guid.Empty as absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace PribeDex
{
	public class MemoryRepository : IRepository
	{
		private Guid id = Guid.NewGuid();
		public Guid Id { get { return id; } }

		class ObjectData
		{
			public string Value;
			public Hashtable Properties = new Hashtable();

			public void AddProp(Object index, Guid obj)
			{
				if (Properties.ContainsKey(index))
				{
					(Properties[index] as HashSet<Guid>).Add(obj);
				} else
				{
					HashSet<Guid> objs = new HashSet<Guid>();
					objs.Add(obj);
					Properties[index] = objs;
				}
			}

			/// <summary>
			/// Returns the live set when present; for an unknown index it returns a new empty set
			/// that is not stored.
			/// </summary>
			public HashSet<Guid> GetProperties(Object index)
			{
				if (Properties.ContainsKey(index))
					return Properties[index] as HashSet<Guid>;
				else
					return new HashSet<Guid>();
			}

		}

		public MemoryRepository()
		{
			objectTable[Guid.Empty] = new ObjectData();
		}

		private Hashtable objectTable = new Hashtable();

		public Guid NewObject()
		{
			Guid newId = Guid.NewGuid();
			objectTable[newId] = new ObjectData();
			return newId;
		}

		/// <summary>
		/// Existing Ids and Guid.Empty are left unchanged.
		/// </summary>
		public void NewObject(Guid obj)
		{
			if (HasObject(obj) == false && obj != Guid.Empty)
				objectTable[obj] = new ObjectData();
		}

		public void DeleteObject(Guid obj)
		{
            if (obj != Guid.Empty)
                objectTable.Remove(obj);
		}

		public bool HasObject(Guid obj)
		{
			return objectTable.ContainsKey(obj) && obj != Guid.Empty;
		}

		public void SetObjectValue(Guid obj, string value)
		{
			if (objectTable.ContainsKey(obj) && obj != Guid.Empty)
				(objectTable[obj] as ObjectData).Value = value;
		}

		public string GetObjectValue(Guid obj)
		{
			if (objectTable.ContainsKey(obj) && obj != Guid.Empty)
				return (objectTable[obj] as ObjectData).Value;
			return null;
		}

		public void AddProperty(Guid owner, IDProp prop, Guid obj)
		{
			if (objectTable.ContainsKey(owner) && obj != Guid.Empty && prop != null && prop.Index != null)
				(objectTable[owner] as ObjectData).AddProp(prop.Index, obj);
		}

		public IEnumerable<Guid> GetProperties(Guid owner, IDProp prop)
		{
			if (objectTable.ContainsKey(owner) && prop != null && prop.Index != null)
				return (objectTable[owner] as ObjectData).GetProperties(prop.Index).ToList();
            else
			    return new List<Guid>();
		}

		public void DeleteProperties(Guid owner, IDProp prop)
		{
			if (objectTable.ContainsKey(owner) && prop != null && prop.Index != null)
				(objectTable[owner] as ObjectData).Properties.Remove(prop.Index);
		}

		/// <summary>
		/// A missing target or index changes nothing.
		/// </summary>
		public void DeleteProperty(Guid owner, IDProp prop, Guid obj)
		{
			if (objectTable.ContainsKey(owner) && prop != null && prop.Index != null)
				(objectTable[owner] as ObjectData).GetProperties(prop.Index).Remove(obj);
		}

		/// <summary>
		/// Each stored index is wrapped in a new DPropBase, so these are not the IDProp instances
		/// passed in.
		/// </summary>
		public IEnumerable<IDProp> GetPropertyNames(Guid owner)
		{
			var result = new List<IDProp>();
			if (objectTable.ContainsKey(owner))
				foreach (var property in (objectTable[owner] as ObjectData).Properties.Keys)
					result.Add(new DPropBase(property));
			return result;
		}

		public bool HasProperty(Guid owner, IDProp prop, Guid obj)
		{
			return objectTable.ContainsKey(owner) && prop != null && prop.Index != null ?
				(objectTable[owner] as ObjectData).GetProperties(prop.Index).Contains(obj) : false;
		}

		class Prop : IDProp
		{
			public object Index { get; set; }
		}
	}
}

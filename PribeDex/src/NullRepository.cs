/*
 * Implements IRepository with no storage: writes are ignored, Id and NewObject give Guid.Empty,
 * and lookups return null, false or a new empty list. DObject uses the shared Default whenever it
 * gets a null repository, so its calls never need a null check.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace PribeDex
{
	public class NullRepository: IRepository
	{
		public static readonly NullRepository Default = new NullRepository();

		public Guid Id { get { return Guid.Empty; } }

		public Guid NewObject() { return Guid.Empty; }

		public void NewObject(Guid obj) { }

		public void DeleteObject(Guid obj) { }

		public bool HasObject(Guid obj) { return false; }

		public void SetObjectValue(Guid obj, string value) {}

		public string GetObjectValue(Guid obj) { return null; }

		public void AddProperty(Guid owner, IDProp prop, Guid obj) { }

		public IEnumerable<Guid> GetProperties(Guid owner, IDProp name) { return new List<Guid>(); }

		public void DeleteProperties(Guid owner, IDProp prop) { }

		public void DeleteProperty(Guid owner, IDProp prop, Guid obj) { }

		public IEnumerable<IDProp> GetPropertyNames(Guid owner) { return new List<IDProp>(); }

		public bool HasProperty(Guid owner, IDProp prop, Guid target) { return false; }
	}
}

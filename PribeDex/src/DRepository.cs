/*
 * Defines storage in two parts: objects identified by Guid with a string value, and properties
 * linking an owner Guid to any number of target Guids under an IDProp key. IRepository joins both
 * and adds its own Id.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace PribeDex
{
	public interface IObjectStore
	{
		Guid NewObject();
		void NewObject(Guid obj);
		void DeleteObject(Guid obj);
		bool HasObject(Guid obj);
		void SetObjectValue(Guid obj, string value);
		string GetObjectValue(Guid obj);
	}

	public interface IPropertyStore
	{
		void AddProperty(Guid owner, IDProp prop, Guid obj);
		IEnumerable<Guid> GetProperties(Guid owner, IDProp prop);
		void DeleteProperties(Guid owner, IDProp prop);
		void DeleteProperty(Guid owner, IDProp prop, Guid obj);
		IEnumerable<IDProp> GetPropertyNames(Guid owner);
		bool HasProperty(Guid owner, IDProp prop, Guid target);
	}

	public interface IRepository: IObjectStore, IPropertyStore
	{
		Guid Id { get; }
	}
}

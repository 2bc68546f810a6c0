/*
 * Declares the contracts for Guid-identified, repository-bound objects, their comparison and their
 * property keys.
 */
using System;

namespace PribeDex
{
	public interface IDObject
	{
		Guid Id { get; }
		IRepository Repository { get; }
	}

	public interface IDComparable<T> where T : IDObject
	{
		DComparison Compare(T other);
	}

	public interface IDProp
	{
		Object Index { get; }
	}
}

using System;
using System.Collections.Generic;

namespace LorreNor.Catalog.Units
{
	/// <summary>
	/// Описание юнита каталога: имя, свойства, записанные атрибутом-маркером при индексации, и тип юнита.
	/// </summary>
	public interface IUnitDescriptor
	{
		string UnitName { get; }

		IList<UnitProperty> GetUnitProperties();

		Type GetCorrespondingType();
	}
}

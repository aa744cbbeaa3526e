using System;

using LorreNor.Utils;

namespace LorreNor.Catalog.Units
{
	/// <summary>
	/// Объявляет тип объекта Логического каталога, который является классом
	/// валидатора для конкретного каталога.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	public sealed class UnitIndexValidatorAttribute : LogicalCatalogTypeAttribute
	{
		/// <summary>
		/// The internal constructor limits creation of this attribute to this assembly.
		/// </summary>
		internal UnitIndexValidatorAttribute()
		{ }
	}

	/// <summary>
	/// Объявляет тип объекта Логического каталога, который является классом
	/// фабрики экземпляров для конкретного каталога.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class UnitInstanceFactoryAttribute : LogicalCatalogTypeAttribute
	{
		/// <summary>
		/// Passes false to the base constructor, unlike the validator attribute, which uses the
		/// base default.
		/// </summary>
		internal UnitInstanceFactoryAttribute()
			: base(false)
		{ }
	}
}

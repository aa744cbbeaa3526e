using System;
using System.Collections.Generic;

namespace LorreNor.Catalog
{
	/// <summary>
	/// Сервис каталога с доступом к метаданным индекса и поиском по структурированному запросу.
	/// </summary>
	public interface IInternalCatalogService : ICatalogService
	{
		/// <summary>
		/// Метаданные каталога (типы элементов, каталоги, домены, группы).
		/// </summary>
		ICatalogMetadata Metadata { get; }

		/// <summary>
		/// Поиск по структурированному запросу.
		/// </summary>
		CatalogSearchResult Search(CatalogRequest request);
	}

	/// <summary>
	/// Метаданные индекса каталога.
	/// </summary>
	public interface ICatalogMetadata
	{
		/// <summary>
		/// Тип элемента каталога по имени (например, "ControlUiUnit"). Для неизвестного имени возвращается тип без элементов.
		/// </summary>
		IItemTypeFactory GetItemType(string itemTypeName);
	}

	/// <summary>
	/// Элемент метаданных каталога, идентифицируемый именем.
	/// </summary>
	public interface ICatalogMetadataItem
	{
		string Name { get; }
	}

	/// <summary>Каталог.</summary>
	public interface ICatalogItemFactory : ICatalogMetadataItem
	{
	}

	/// <summary>Домен каталога.</summary>
	public interface IDomainItemFactory : ICatalogMetadataItem
	{
	}

	/// <summary>Группа домена.</summary>
	public interface IGroupItemFactory : ICatalogMetadataItem
	{
	}

	/// <summary>Тип элемента каталога.</summary>
	public interface IItemTypeFactory : ICatalogMetadataItem
	{
	}

	/// <summary>
	/// Структурированный запрос к каталогу: любое незаданное условие не ограничивает поиск.
	/// </summary>
	public sealed class CatalogRequest
	{
		/// <param name="catalog">Каталог.</param>
		/// <param name="domain">Домен.</param>
		/// <param name="group">Группа.</param>
		/// <param name="unitName">Имя юнита (элемента).</param>
		/// <param name="typeFactory">Тип элемента.</param>
		/// <param name="properties">Фильтры по свойствам юнита: ключ - номер свойства, значение - требуемое значение.</param>
		/// <param name="allowMultipleResults">Допускается ли несколько найденных элементов; иначе больше одного - ошибка <see cref="CatalogErrorCode.MultipleResults"/>.</param>
		public CatalogRequest(
			ICatalogItemFactory catalog = null,
			IDomainItemFactory domain = null,
			IGroupItemFactory group = null,
			string unitName = null,
			IItemTypeFactory typeFactory = null,
			KeyValuePair<string, string>[] properties = null,
			bool allowMultipleResults = true)
		{
			this.Catalog = catalog;
			this.Domain = domain;
			this.Group = group;
			this.UnitName = unitName;
			this.TypeFactory = typeFactory;
			this.Properties = properties ?? new KeyValuePair<string, string>[0];
			this.AllowMultipleResults = allowMultipleResults;
		}

		public ICatalogItemFactory Catalog { get; }

		public IDomainItemFactory Domain { get; }

		public IGroupItemFactory Group { get; }

		public string UnitName { get; }

		public IItemTypeFactory TypeFactory { get; }

		public KeyValuePair<string, string>[] Properties { get; }

		public bool AllowMultipleResults { get; }
	}

	/// <summary>
	/// Помечает тип (интерфейс или базовый класс), производные которого индексируются каталогом как элементы группы.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
	public sealed class LogicalCatalogGroupBaseItemAttribute : LogicalCatalogTypeAttribute
	{
		public LogicalCatalogGroupBaseItemAttribute(string groupName, LogicalCatalogGroupItemPolicy policy, CatalogPurposeMask purposeMask)
			: base(false)
		{
			this.GroupName = groupName;
			this.Policy = policy;
			this.PurposeMask = purposeMask;
		}

		public string GroupName { get; }

		public LogicalCatalogGroupItemPolicy Policy { get; }

		public CatalogPurposeMask PurposeMask { get; }
	}

	/// <summary>
	/// Помечает атрибут-маркер, по которому элементы каталога можно искать (помеченные им типы попадают в индекс поиска).
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class LogicalCatalogSearchableAttribute : LogicalCatalogTypeAttribute
	{
		public LogicalCatalogSearchableAttribute()
			: base(false)
		{
		}
	}
}

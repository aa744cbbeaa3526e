using System;

using LorreNor.Ux.Catalog;

namespace LorreNor.Catalog.Units
{
	/// <summary>
	/// Базовый класс атрибутов-маркеров юнитов логического каталога.
	/// </summary>
	/// <remarks>
	/// Юнит - тот же UI-юнит (<see cref="UiUnitMarkerAttribute"/>), но со своим контекстом индексации, журналом и записью юнита:
	/// индексатор обрабатывает оба семейства одним путем, проверки имени (<c>UnitNameChecker</c>) общие.
	/// </remarks>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public abstract class UnitMarkerAttribute : UiUnitMarkerAttribute
	{
		internal UnitMarkerAttribute()
		{
		}

		/// <summary>
		/// Заполняет запись юнита при индексации (имя, свойства) или добавляет в нее ошибки.
		/// </summary>
		internal abstract void MakeIndex(UnitMarkerAttributeIndexationContext context, IUnitIndexationLog log, UnitRecord unit);

		internal sealed override void MakeIndex(UiUnitMarkerAttributeIndexationContext context, IUiUnitIndexationLog log, UiUnitRecord unit)
		{
			this.MakeIndex(new UnitMarkerAttributeIndexationContext(context), new IndexationLog(log), new UnitRecord(unit));
		}

		private sealed class IndexationLog : IUnitIndexationLog
		{
			private readonly IUiUnitIndexationLog log;

			public IndexationLog(IUiUnitIndexationLog log)
			{
				this.log = log;
			}

			public void AddErrorMessage(string message) => this.log.AddErrorMessage(message);

			public void AddWarningMessage(string message) => this.log.AddWarningMessage(message);

			public void AddInfoMessage(string message) => this.log.AddInfoMessage(message);
		}
	}

	/// <summary>
	/// Объявляет наследника <see cref="UnitMarkerAttribute"/> маркером юнитов указанных групп и типов элементов каталога.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	public sealed class UnitMarkerAttributeDefinitionAttribute : LogicalCatalogTypeAttribute
	{
		internal UnitMarkerAttributeDefinitionAttribute(string[] groupNames, string[] itemTypeNames)
			: base(false)
		{
			this.GroupNames = groupNames;
			this.ItemTypeNames = itemTypeNames;
		}

		/// <summary>
		/// Группы каталога, в которые попадают юниты.
		/// </summary>
		public string[] GroupNames { get; private set; }

		/// <summary>
		/// Типы элементов каталога юнитов.
		/// </summary>
		public string[] ItemTypeNames { get; private set; }
	}

	/// <summary>
	/// Контекст одного прохода индексации маркеров одного типа: значение, общее для BeforeMakeIndex, MakeIndex и AfterMakeIndex.
	/// Хранится в контексте индексации UI-юнитов.
	/// </summary>
	internal sealed class UnitMarkerAttributeIndexationContext
	{
		private readonly UiUnitMarkerAttributeIndexationContext context;

		internal UnitMarkerAttributeIndexationContext(UiUnitMarkerAttributeIndexationContext context)
		{
			this.context = context ?? throw new ArgumentNullException(nameof(context));
		}

		public string IndexedCatalogName => this.context.IndexedCatalogName;

		public TValue GetValue<TValue>()
		{
			return this.context.GetValue<TValue>();
		}

		public void SetValue(object newValue)
		{
			this.context.SetValue(newValue);
		}
	}
}

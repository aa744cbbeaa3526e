using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Threading;
using LorreNor.Instrumentation.Contract;

using PerfCounterType = System.Diagnostics.PerformanceCounterType;

namespace LorreNor.Instrumentation {
	/// <summary>
	/// Determines that the type inherits <see cref="P:System.Diagnostics.PerformanceCounter"/> objects.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false),
	SuppressMessage("Microsoft.Performance", "CA1813:AvoidUnsealedAttributes", Justification = "[By Design]")]
	public sealed class PerformanceCounterAttribute : Catalog.LogicalCatalogTypeAttribute {

		/// <summary>
		/// Starts at 1 and is pre-incremented, so the first attribute built gets Index 2. Index
		/// values follow construction order across all threads and are unique within the process.
		/// </summary>
		private static int counterIndex = 1;
		#region Constructors

		/// <summary>
		/// Создает атрибут декларирующий создание счетчика.
		/// </summary>
		/// <param name="level">Уровень логгирования, начиная с которого будут сниматься значения счетчика. Указывается вместе с обозначением %InstrumentationLevel%</param>
		/// <param name="categoryName">Имя категории счетчиков производительности. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounterCategory.CategoryName"/>.</param>
		/// <param name="categoryHelp">Help-информация категории счетчиков, использующих данный тип. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounterCategory.CategoryHelp"/>.</param>
		/// <param name="categoryType">Тип категории счетчиков, использующих данный тип. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounter.CategoryType"/>.</param>
		/// <param name="counterName">Имя счетчика производительности. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounter.CounterName"/>.</param>
		/// <param name="counterHelp">Help-информация счетчика производительности. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounter.CounterHelp"/>.</param>
		/// <param name="counterType">Тип счетчика. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounter.CounterType"/>.</param>
		public PerformanceCounterAttribute(
			InstrumentationLevel level,
			string categoryName,
			string categoryHelp,
			[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Метод в прекомпилированном модуле")]
			PerformanceCounterCategoryType categoryType,
			string counterName,
			string counterHelp,
			PerfCounterType counterType)
			: this(level, categoryName, categoryHelp, categoryType, counterName, counterHelp, counterType, null, AggregateCounterType.MinMax) {
		}

		/// <summary>
		/// Создает атрибут декларирующий создание счетчика.
		/// </summary>
		/// <param name="level">Уровень логгирования, начиная с которого будут сниматься значения счетчика. Указывается вместе с обозначением %InstrumentationLevel%</param>
		/// <param name="categoryName">Имя категории счетчиков производительности. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounterCategory.CategoryName"/>.</param>
		/// <param name="categoryHelp">Help-информация категории счетчиков, использующих данный тип. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounterCategory.CategoryHelp"/>.</param>
		/// <param name="categoryType">Тип категории счетчиков, использующих данный тип. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounter.CategoryType"/>.</param>
		/// <param name="counterName">Имя счетчика производительности. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounter.CounterName"/>.</param>
		/// <param name="counterHelp">Help-информация счетчика производительности. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounter.CounterHelp"/>.</param>
		/// <param name="counterType">Тип счетчика. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounter.CounterType"/>.</param>
		/// <param name="baseCounterType">Тип счетчика база. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounter.CounterType"/>.</param>
		public PerformanceCounterAttribute(
			InstrumentationLevel level,
			string categoryName,
			string categoryHelp,
			[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Метод в прекомпилированном модуле")]
			PerformanceCounterCategoryType categoryType,
			string counterName,
			string counterHelp,
			PerfCounterType counterType,
			Type baseCounterType)
			: this(level, categoryName, categoryHelp, categoryType, counterName, counterHelp, counterType, baseCounterType, AggregateCounterType.MinMax) {
		}

		/// <summary>
		/// Создает атрибут декларирующий создание счетчика.
		/// </summary>
		/// <param name="level">Уровень логгирования, начиная с которого будут сниматься значения счетчика. Указывается вместе с обозначением %InstrumentationLevel%</param>
		/// <param name="categoryName">Имя категории счетчиков производительности. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounterCategory.CategoryName"/>.</param>
		/// <param name="categoryHelp">Help-информация категории счетчиков, использующих данный тип. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounterCategory.CategoryHelp"/>.</param>
		/// <param name="categoryType">Тип категории счетчиков, использующих данный тип. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounter.CategoryType"/>.</param>
		/// <param name="counterName">Имя счетчика производительности. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounter.CounterName"/>.</param>
		/// <param name="counterHelp">Help-информация счетчика производительности. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounter.CounterHelp"/>.</param>
		/// <param name="counterType">Тип счетчика. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounter.CounterType"/>.</param>
		/// <param name="aggregateCounterType">Тип агрегации счетчика.</param>
		public PerformanceCounterAttribute(
			InstrumentationLevel level,
			string categoryName,
			string categoryHelp,
			[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Метод в прекомпилированном модуле")]
			PerformanceCounterCategoryType categoryType,
			string counterName,
			string counterHelp,
			PerfCounterType counterType,
			AggregateCounterType aggregateCounterType)
			: this(level, categoryName, categoryHelp, categoryType, counterName, counterHelp, counterType, null, aggregateCounterType) {
		}

		/// <summary>
		/// Создает атрибут декларирующий создание счетчика.
		/// </summary>
		/// <param name="level">Уровень логгирования, начиная с которого будут сниматься значения счетчика. Указывается вместе с обозначением %InstrumentationLevel%</param>
		/// <param name="categoryName">Имя категории счетчиков производительности. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounterCategory.CategoryName"/>.</param>
		/// <param name="categoryHelp">Help-информация категории счетчиков, использующих данный тип. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounterCategory.CategoryHelp"/>.</param>
		/// <param name="categoryType">Тип категории счетчиков, использующих данный тип. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounter.CategoryType"/>.</param>
		/// <param name="counterName">Имя счетчика производительности. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounter.CounterName"/>.</param>
		/// <param name="counterHelp">Help-информация счетчика производительности. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounter.CounterHelp"/>.</param>
		/// <param name="counterType">Тип счетчика. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounter.CounterType"/>.</param>
		/// <param name="aggregateCounterType">Тип агрегации счетчика.</param>
		/// <param name="baseCounterType">Тип счетчика база. Должно соотвествовать <see cref="P:System.Diagnostics.PerformanceCounter.CounterType"/>.</param>
		public PerformanceCounterAttribute(
			[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Метод в прекомпилированном модуле")]
			InstrumentationLevel level,
			string categoryName,
			string categoryHelp,
			[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Метод в прекомпилированном модуле")]
			PerformanceCounterCategoryType categoryType,
			string counterName,
			string counterHelp,
			PerfCounterType counterType,
			Type baseCounterType,
			AggregateCounterType aggregateCounterType)
			: base(false) {
			// All three shorter overloads end up here. They default baseCounterType to null and
			// aggregateCounterType to AggregateCounterType.MinMax.
			Level = level;
			CategoryName = categoryName;
			CategoryHelp = categoryHelp;
			CategoryType = categoryType;
			CounterName = counterName;
			CounterHelp = counterHelp;
			CounterType = counterType;
			BaseCounterType = baseCounterType;
			CounterAggregateType = aggregateCounterType;
			// Interlocked keeps Index unique when attributes are built on several threads at once.
			// The order depends on when reflection creates each attribute instance, not on where
			// the attribute appears in the source.
			Index = Interlocked.Increment(ref counterIndex);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Имя настройки целевого счетчика.
		/// </summary>
		public string SettingsName { get; set; }

		/// <summary>
		/// Имя экземпляра содержащего информацию об агрегированных данных.
		/// </summary>
		public string TotalInstanceName {
			// A SingleInstance category has no instances, so this always reads null there,
			// whatever was assigned. The stored value is kept and shows again if CategoryType is
			// something else.
			get { return (CategoryType == PerformanceCounterCategoryType.SingleInstance) ? null : this.totalInstanceName; }
			set { this.totalInstanceName = value; }
		}

		#endregion

		#region Fields

		/// <summary>
		/// Уровень логгирования, начиная с которого будут сниматься значения счетчика.
		/// </summary>
		public readonly InstrumentationLevel Level;

		/// <summary>
		/// Имя категории счетчиков производительности.
		/// </summary>
		public readonly string CategoryName;

		/// <summary>
		/// Help-информация категории счетчиков, использующих данный тип.
		/// </summary>
		public readonly string CategoryHelp;

		/// <summary>
		/// Тип категории счетчиков, использующих данный тип.
		/// </summary>
		public readonly PerformanceCounterCategoryType CategoryType;

		/// <summary>
		/// Имя счетчика производительности.
		/// </summary>
		public readonly string CounterName;

		/// <summary>
		/// Help-информация счетчика производительности.
		/// </summary>
		public readonly string CounterHelp;

		/// <summary>
		/// Тип счетчика.
		/// </summary>
		public readonly PerfCounterType CounterType;

		/// <summary>
		/// Тип счетчика база.
		/// </summary>
		public readonly Type BaseCounterType;

		/// <summary>
		/// Атрибут с описанием счетчика база.
		/// </summary>
		public PerformanceCounterAttribute BaseCounterTypeAttr;

		/// <summary>
		/// Тип декларации агрегации сумм.
		/// </summary>
		public readonly AggregateCounterType CounterAggregateType;

		/// <summary>
		/// Индекс создания счетчика.
		/// </summary>
		internal readonly int Index;

		#endregion

		/// <summary>
		/// Backing field for TotalInstanceName. Only read through the getter, which applies the
		/// SingleInstance rule.
		/// </summary>
		private string totalInstanceName;
	}
}

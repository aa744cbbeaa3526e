using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LorreNor.Catalog;
using LorreNor.Factory;
using LorreNor.GenericPlatform;

namespace LorreNor.ReportGenerator
{
	/// <summary>
	/// Base for a report request: the templates to fill, the data tables, the factory address and
	/// the default template index. Instances come only from the factory, because the constructor is
	/// internal and the class is abstract.
	/// </summary>
	[Serializable]
	public abstract class PrepareReportParameters
	{
		/// <summary>
		/// Both lists are created once in the constructor and are never replaced. Callers fill them
		/// through the getters, and the clone copies their contents into the clone's own lists.
		/// </summary>
		private readonly List<CatalogAddress> reportTemplates;
		private readonly List<DataTable>      reportTables;

		/// <summary>
		/// One field backs both the misspelled obsolete property and the correctly spelled one, so
		/// a write through either is seen by the other.
		/// </summary>
		private int defaultTemplateAddessIndex;

		public abstract INamedParameters ReportParameters { get; }

		[Obsolete("Используйте свойство ReportParameters для задания переменных")]
		public abstract bool TryGetReportVariable<TType>(string name, out TType value);

		[Obsolete("Используйте свойство ReportParameters для задания переменных")]
		public abstract void SetReportVariable<TType>(string name, TType value);

		internal abstract PrepareReportParameters Clone();

		internal PrepareReportParameters()
		{
			reportTemplates = new List<CatalogAddress>();
			reportTables = new List<DataTable>();
		}

		public static PrepareReportParameters CreateFromUnit(CatalogAddress reportUnitAddress)
		{
			if (reportUnitAddress == null)
				throw new ArgumentNullException(nameof(reportUnitAddress));

			// The concrete subtype is resolved through the default factory service. The unit
			// address is set after construction, and the template list stays empty.
			PrepareReportParameters instance = FactoryServiceHelpers.CreateInstance<PrepareReportParameters>(FactoryService.Default);
			instance.ReportUnitAddress = reportUnitAddress;
			return instance;
		}

		/// <summary>
		/// Подготовка отчета, используя такие параметры базового класса, как: ReportTables, ReportVariables.
		/// </summary>
		/// <param name="defaultReportTemplate">
		/// Шаблон для генерации документа. Шаблон будет подготовлен автоматически при генерации документа.
		/// </param>
		public static PrepareReportParameters CreateFromTemplate(CatalogAddress defaultReportTemplate)
		{
			if (defaultReportTemplate == null)
				throw new ArgumentNullException(nameof(defaultReportTemplate));

			PrepareReportParameters instance = FactoryServiceHelpers.CreateInstance<PrepareReportParameters>(FactoryService.Default);
			instance.ReportTemplates.Add(defaultReportTemplate);
			// With one template added, index 0 is the only valid default. It is set through the
			// obsolete alias, which writes the same field.
			instance.DefaultTemplateAddessIndex = 0;
			return instance;
		}

		/// <summary>
		/// Подготовка отчета, используя такие параметры базового класса, как: ReportTables, ReportVariables.
		/// </summary>
		/// <param name="reportUnitAddress">
		/// Адрес фабрики отчетов, которая подготовит процедуру генерации выходного документа.
		/// Фабрика описывается в каталоге фабрик в библиотеке LanneTra.Default.Reports.
		/// </param>
		/// <param name="defaultReportTemplate">
		/// Шаблон для генерации документа. Шаблон будет подготовлен автоматически при генерации документа.
		/// </param>
		public static PrepareReportParameters Create(CatalogAddress reportUnitAddress, CatalogAddress defaultReportTemplate)
		{
			if (reportUnitAddress == null)
				throw new ArgumentNullException(nameof(reportUnitAddress));
			if (defaultReportTemplate == null)
				throw new ArgumentNullException(nameof(defaultReportTemplate));

			PrepareReportParameters instance = FactoryServiceHelpers.CreateInstance<PrepareReportParameters>(FactoryService.Default);
			// The unit address and the single template are both set before the instance is
			// returned, so the default address is that template.
			instance.ReportUnitAddress = reportUnitAddress;
			instance.ReportTemplates.Add(defaultReportTemplate);
			instance.DefaultTemplateAddessIndex = 0;
			return instance;
		}

		/// <summary>
		/// Уникальный код отчета.
		/// </summary>
		public string ReportCode { get; set; }

		/// <summary>
		/// Адрес фабрики, которая при необходимости подготовит шаблон документа.
		/// <para>Допустимо, чтобы адрес фабрики указывал на провайдер каталога.</para>
		/// Если <see cref="CatalogAddress.ContractImplementationType"/> не определен, то подразумевается тип шаблона по умолчанию.
		/// </summary>
		public CatalogAddress ReportUnitAddress { get; set; }

		/// <summary>
		/// Подготовленные шаблоны для заполнения, должен быть не пустым.
		/// </summary>
		public List<CatalogAddress> ReportTemplates
		{
			get { return reportTemplates; }
		}

		/// <summary>
		/// Подготовленные таблицы с данными, должен быть не пустым.
		/// </summary>
		public List<DataTable> ReportTables
		{
			get { return reportTables; }
		}

		/// <summary>
		/// Если в процессе динамического импорта/экспорта обнаружиться, что для заполнения отчета выбран
		/// неверный шаблон, то будет автоматически подготовлен шаблон, адрес которого задан этим свойством.
		/// <para>Должно удовлетворять следующим условиям: <c>DefaultTemplateAddessIndex >= 0 и DefaultTemplateAddessIndex &lt; ReportTemplates.Count</c>.</para>
		/// </summary>
		[Obsolete("Используйте свойство DefaultTemplateAddressIndex")]
		public int DefaultTemplateAddessIndex
		{
			get => defaultTemplateAddessIndex;
			set => defaultTemplateAddessIndex = value;
		}

		/// <summary>
		/// Если в процессе динамического импорта/экспорта обнаружиться, что для заполнения отчета выбран
		/// неверный шаблон, то будет автоматически подготовлен шаблон, адрес которого задан этим свойством.
		/// <para>Должно удовлетворять следующим условиям: <c>DefaultTemplateAddessIndex >= 0 и DefaultTemplateAddessIndex &lt; ReportTemplates.Count</c>.</para>
		/// </summary>
		public int DefaultTemplateAddressIndex
		{
			get => defaultTemplateAddessIndex;
			set => defaultTemplateAddessIndex = value;
		}

		/// <summary>
		/// Свойство может возвращать null. Свойство возвращает адрес шаблона отчета
		/// по умолчанию, если при вызове генерации отчета он не указан, т.е. вызывающий код
		/// не знает в какой шаблон записаны выгружаемые данные.
		/// <para>
		/// Правила определения шаблона по умолчанию, представлены в данной формe:
		/// </para>
		/// <table border="1">
		///     <tr>
		///         <td colspan="2">ReportTemplate.Count</td>
		///         <th>0</th>
		///         <th>1</th>
		///         <th>&gt;1</th>
		///     </tr>
		///     <tr>
		///         <td colspan="2">DefaultTemplateAddessIndex</td>
		///         <th align="center">любое</th>
		///         <th align="center">0</th>
		///         <th align="center">&gt;=0 и &lt;ReportTemplates.Count</th>
		///     </tr>
		///     <tr>
		///         <td colspan="2">GetDefaultReportAddress()</td>
		///         <td align="center">null</td>
		///         <td align="center">ReportTemplates[0]</td>
		///         <td align="center">ReportTemplates[DefaultTemplateAddessIndex]</td>
		///     </tr>
		/// </table>
		/// </summary>
		/// <returns>Адрес шаблона отчета по умолчанию.</returns>
		public CatalogAddress GetDefaultReportAddress()
		{
			// An empty template list yields null instead of an index error. The index is not
			// checked otherwise, so a value below 0 or at least Count throws
			// ArgumentOutOfRangeException. For example, with 2 templates and index 2, the call
			// throws.
			if (ReportTemplates.Count == 0)
				return null;
			int defaultIndex = DefaultTemplateAddressIndex;
			return ReportTemplates[defaultIndex];
		}

		/// <summary>
		/// Templates are cloned one by one and tables are deep-copied with their rows. The unit
		/// address is copied by reference, not cloned, so the clone shares that object with the
		/// source.
		/// </summary>
		internal virtual void CloneInternal(PrepareReportParameters clone)
		{
			clone.ReportTemplates.AddRange(reportTemplates.Select(address => address.Clone()));
			clone.ReportTables.AddRange(reportTables.Select(CloneTable));
			clone.ReportUnitAddress = ReportUnitAddress;
			clone.ReportCode = ReportCode;
			clone.DefaultTemplateAddressIndex = DefaultTemplateAddressIndex;
		}

		/// <summary>
		/// Clone copies only the schema, and ImportRow then adds each row with its values and row
		/// state. A null entry in the table list makes the whole clone throw.
		/// </summary>
		private DataTable CloneTable(DataTable table)
		{
			if (table == null)
			{
				throw new ArgumentNullException(nameof(table));
			}
			DataTable dataTable = table.Clone();
			foreach(DataRow dataRow in table.Rows)
			{
				dataTable.ImportRow(dataRow);
			}
			return dataTable;
		}
	}
}

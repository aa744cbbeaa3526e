/*
 * Finds and runs the executor that turns a report unit into output files. TryCreatePrintForm
 * builds or loads a PrepareReportUnit and initializes it with a freshly made token. It then picks
 * an executor with TryChooseBestExecutor, runs TryPrepare and TryExecute on a shared context, and
 * copies the produced blobs to the caller's list. Executor selection searches the catalog for
 * every item of the executor type and takes the first one whose CanProcess accepts the unit.
 * Failures come back as a false result with an exception, and are also recorded on the profiling
 * entry.
 */
using System;
using System.Collections.Generic;

using LorreNor.Catalog;
using LorreNor.Instrumentation;
using LorreNor.Shared;

namespace LorreNor.ReportGenerator
{
	/// <summary>
	/// Вспомогательный класс, который содержит методы и функции для работы с <see cref="PrepareReportUnit"/>.
	/// </summary>
	internal sealed class PrepareReportUnitTools : IPrepareReportUnitTools
	{
		#region Static

		/// <summary>
		/// Создает новый экземпляр <see cref="PrepareReportUnit"/> по указанному адресу из реестра элементов.
		/// </summary>
		/// <param name="serviceCollection">Коллекция контейнеров сервисов.</param>
		/// <param name="prepareReportUnitAddress">Адрес создаваемого <see cref="PrepareReportUnit"/> в реестре элементов.</param>
		/// <returns>Созданный экземпляр <see cref="PrepareReportUnit"/>.</returns>
		internal static PrepareReportUnit CreatePrepareReportUnit(IReadOnlyServiceCollection serviceCollection, CatalogAddress prepareReportUnitAddress)
		{
			if (serviceCollection == null)
				throw new ArgumentNullException(nameof(serviceCollection));
			if (prepareReportUnitAddress == null)
				throw new ArgumentNullException(nameof(prepareReportUnitAddress));

			// The internal catalog service is resolved from the same collection that is then
			// passed to the created unit.
			IInternalCatalogService catalogService = serviceCollection.Get<IInternalCatalogService>();

			return catalogService.CreateInstance<PrepareReportUnit>(prepareReportUnitAddress, serviceCollection);
		}

		/// <summary>
		/// Подбирает наилучший исполнитель для обработки исходного шаблона отчета.
		/// </summary>
		/// <param name="privateServiceCollection">Контейнер сервисов, к которому выполняется доступ.</param>
		/// <param name="publicServiceCollection">Контейнер сервисов обработки шаблонов отчетов.</param>
		/// <param name="reportUnit">Описание обрабатываемого шаблона отчета.</param>
		/// <param name="unitExecutor">Исполнитель, выбранный для обработки переданного шаблона отчета.</param>
		/// <returns>Если найден исполнитель, выполняющий обработку шаблонов отчетов, то <c>true</c>. В противном случае – <c>false</c> и описание причины неудачи в параметре exception.</returns>
		public static bool TryChooseBestExecutor(
			IReadOnlyServiceCollection privateServiceCollection,
			IReadOnlyServiceCollection publicServiceCollection,
			PrepareReportUnit reportUnit,
			out PrepareReportUnitExecutor unitExecutor,
			out Exception exception
			)
		{
			if (privateServiceCollection == null)
				throw new ArgumentNullException(nameof(privateServiceCollection));

			// Read once and passed to every candidate's CanProcess call.
			CatalogAddress templateAddress = reportUnit.GetReportTemplateAddress();

			IInternalCatalogService catalogService = privateServiceCollection.Get<IInternalCatalogService>();

			// Looks up the item type registered under the executor attribute's type name, so the
			// search returns factories for every indexed executor.
			IItemTypeFactory itemTypeFactory = catalogService.Metadata.GetItemType(PrepareReportUnitExecutorAttribute.ItemTypeName);
			var catalogRequest = new CatalogRequest(typeFactory: itemTypeFactory);
			// Ищем фабрики элементов внедренных для обработки шаблона отчета.
			CatalogSearchResult catalogSearchResult = catalogService.Search(catalogRequest);
			// A null result and an unsuccessful result map to different catalog error codes. This
			// keeps an infrastructure fault apart from a failed request.
			if (catalogSearchResult == null)
			{
				exception = new PrepareReportUnitExecutorException(
					"Ошибка инфраструктуры каталога при поиске элемента с типом: [" + PrepareReportUnitExecutorAttribute.ItemTypeName + "], тип элемента отчета: [" + typeof(PrepareReportUnit) + "]",
					new CatalogException(CatalogErrorCode.CatalogInfrastructureError)
					);
				unitExecutor = null;
				return false;
			}
			if (!catalogSearchResult.Success)
			{
				exception = new PrepareReportUnitExecutorException(
					"Ошибка поиска исполнителя шаблонов отчетов. Детальная информация во вложенном исключении",
					new CatalogException(CatalogErrorCode.CatalogRequestFailed, catalogSearchResult.GetErrorMessage())
					);
				unitExecutor = null;
				return false;
			}

			// Нашли исполнителя, обрабатывающего данный исходный шаблон и параметры отчета.
			foreach (IItemFactory itemFactory in catalogSearchResult.FoundFactories)
			{
				// The catalog is searched through the private collection, but each candidate is
				// created and attached with the public one. Candidates are tried in the order the
				// search returns them.
				PrepareReportUnitExecutor exec = itemFactory.Create<PrepareReportUnitExecutor>(publicServiceCollection);
				if (!exec.CanProcess(reportUnit, templateAddress))
					continue;

				exec.AttachUnit(publicServiceCollection, reportUnit);

				unitExecutor = exec;
				exception = null;
				return true;
			}

			// Reached when the search found no factories or no executor accepted the unit. This
			// exception has no inner exception.
			exception = new PrepareReportUnitExecutorException(
				"Подходящий Executor не найден для элемента с типом: [" + typeof(PrepareReportUnit) + "]"
				);
			unitExecutor = null;
			return false;
		}

		/// <summary>
		/// Creates the unit from its address and initializes it with a public token made from the
		/// given private token and report code. It then selects an executor as the other overload
		/// does, using one collection for both search and creation.
		/// </summary>
		public static bool TryChooseBestExecutor(
			IReadOnlyServiceCollection serviceCollection,
			RequestPrivateToken privateToken,
			string reportCode,
			CatalogAddress unitAddress,
			out PrepareReportUnitExecutor unitExecutor,
			out Exception exception
			)
		{
			if (serviceCollection == null)
				throw new ArgumentNullException(nameof(serviceCollection));
			if (unitAddress == null)
				throw new ArgumentNullException(nameof(unitAddress));
			if (String.IsNullOrEmpty(reportCode))
				throw new ArgumentException(nameof(reportCode));

			PrepareReportUnit reportUnit = CreatePrepareReportUnit(serviceCollection, unitAddress);
			// The unit is initialized before its template address is read and before any executor
			// is asked about it.
			reportUnit.Initialize(privateToken.MakePublicToken(), reportCode);

			CatalogAddress templateAddress = reportUnit.GetReportTemplateAddress();

			IInternalCatalogService catalogService = serviceCollection.Get<IInternalCatalogService>();

			IItemTypeFactory itemTypeFactory = catalogService.Metadata.GetItemType(PrepareReportUnitExecutorAttribute.ItemTypeName);
			var catalogRequest = new CatalogRequest(typeFactory: itemTypeFactory);
			// Ищем фабрики элементов внедренных для обработки шаблона отчета.
			CatalogSearchResult catalogSearchResult = catalogService.Search(catalogRequest);
			if (catalogSearchResult == null)
			{
				exception = new PrepareReportUnitExecutorException(
					"Ошибка инфраструктуры каталога при обработке заявки для элемента с адресом: [" + unitAddress + "], идентификатор отчета: [" + privateToken.PublicId + "], код отчета: [" + reportCode + "]",
					new CatalogException(CatalogErrorCode.CatalogInfrastructureError)
					);
				unitExecutor = null;
				return false;
			}
			if (!catalogSearchResult.Success)
			{
				exception = new PrepareReportUnitExecutorException(
					"Ошибка поиска исполнителя элементов для для элемента с адресом: [" + unitAddress + "], идентификатор отчета: [" + privateToken.PublicId + "], код отчета: [" + reportCode + "]." + new CatalogException(CatalogErrorCode.CatalogRequestFailed, catalogSearchResult.GetErrorMessage())
					);
				unitExecutor = null;
				return false;
			}

			// Нашли исполнителя, обрабатывающего данный исходный шаблон и параметры отчета.
			foreach (IItemFactory itemFactory in catalogSearchResult.FoundFactories)
			{
				PrepareReportUnitExecutor exec = itemFactory.Create<PrepareReportUnitExecutor>(serviceCollection);
				if (!exec.CanProcess(reportUnit, templateAddress))
					continue;

				exec.AttachUnit(serviceCollection, reportUnit);

				unitExecutor = exec;
				exception = null;
				return true;
			}

			exception = new PrepareReportUnitExecutorException(
				"Подходящий Executor не найден для элемента с адресом: [" + unitAddress + "], идентификатор отчета: [" + privateToken.PublicId + "], код отчета: [" + reportCode + "]"
				);
			unitExecutor = null;
			return false;
		}

		#region IPrepareReportUnitTools Members

		/// <summary>
		/// Runs the whole pipeline and returns true only when selection, preparation and execution
		/// have all succeeded. Only then are the produced files appended to resultInfos.
		/// </summary>
		bool IPrepareReportUnitTools.TryCreatePrintForm(
			IProfilingEntry profilingEntry,
			IReadOnlyServiceCollection privateServiceCollection,
			IReadOnlyServiceCollection publicServiceCollection,
			PrepareReportParameters reportParameters,
			List<ReportBlobInfo> resultInfos,
			out Exception exception
			)
		{
			PrepareReportUnit reportUnit;
			// With no unit address, a default unit is built straight from the parameters;
			// otherwise the unit is created from the catalog.
			if (reportParameters.ReportUnitAddress == null)
			{
				reportUnit = new DefaultPrepareReportUnit(publicServiceCollection, reportParameters);
			}
			else
			{
				reportUnit = CreatePrepareReportUnit(publicServiceCollection, reportParameters.ReportUnitAddress);
			}

			// The token uses fixed marker strings and zero, plus a new Guid, so each call gets a
			// distinct identifier.
			var privateToken = RequestPrivateToken.CreatePrivateToken(
				"<CPF>",
				"<UNDEFINED>",
				"<UNDEFINED>",
				"<UNDEFINED>",
				0,
				Guid.NewGuid()
				);
			reportUnit.Initialize(privateToken.MakePublicToken(), reportParameters.ReportCode);

			// Выбираем наиболее подходящего исполнителя.
			PrepareReportUnitExecutor unitExec;
			// On failure the exception is recorded on the profiling entry and the entry is marked
			// as an error. Each later failure branch follows the same pattern.
			if (!TryChooseBestExecutor(privateServiceCollection, publicServiceCollection, reportUnit, out unitExec, out exception))
			{
				profilingEntry.AddMonitoringItem("Exception", exception);
				profilingEntry.ChangeEventType(System.Diagnostics.TraceEventType.Error);
				return false;
			}

			// После того как определен исполнитель можно начинать обработку шаблона отчета.
			var context = new PrepareReportBaseContext(
				profilingEntry,
				reportParameters.ReportParameters,
				reportParameters.ReportTables
				);

			// Exceptions thrown by the executor are turned into a false result with the exception
			// set, profiled like failures the executor reports itself.
			try
			{
				// создаем шаблон отчета.
				unitExec.AttachUnit(publicServiceCollection, reportUnit);

				bool prepareSuccess = unitExec.TryPrepare(context, out exception);
				if (!prepareSuccess)
				{
					profilingEntry.AddMonitoringItem("Exception", exception);
					profilingEntry.ChangeEventType(System.Diagnostics.TraceEventType.Error);
					return false;
				}

				// форматируем выгрузки отчета.
				bool executeSuccess = unitExec.TryExecute(context, out exception);
				if (!executeSuccess)
				{
					profilingEntry.AddMonitoringItem("Exception", exception);
					profilingEntry.ChangeEventType(System.Diagnostics.TraceEventType.Error);
					return false;
				}

				// Собираем файлы выгрузок
				resultInfos.AddRange(context.PreparedBlobs);

				return true;
			}
			catch (Exception ex)
			{
				profilingEntry.AddMonitoringItem("Exception", ex);
				profilingEntry.ChangeEventType(System.Diagnostics.TraceEventType.Error);
				exception = ex;
				return false;
			}
		}

		#endregion

		/// <summary>
		/// Создает и инициализирует экземпляр исполнителя для обработки шаблонов отчетов.
		/// </summary>
		private static PrepareReportUnitExecutor CreatePrepareReportUnitExecutor(
			IReadOnlyServiceCollection serviceCollection,
			PrepareReportUnit unit,
			String executorType
			)
		{
			IInternalCatalogService catalogService = serviceCollection.Get<IInternalCatalogService>();

			IItemTypeFactory itemTypeFactory = catalogService.Metadata.GetItemType(PrepareReportUnitExecutorAttribute.ItemTypeName);
			// Searches by the fixed unit name together with the executor item type, so only an
			// executor indexed under that provider name matches.
			var catalogRequest = new CatalogRequest(unitName: "StiPrepareReportUnitExecutor", typeFactory: itemTypeFactory);
			CatalogSearchResult catalogSearchResult = catalogService.Search(catalogRequest);
			if (catalogSearchResult == null)
				throw new PrepareReportUnitExecutorException(
					"Ошибка создания исполнителя для элемента подготовки отчета с адресом [" + (string)unit.GetReportTemplateAddress() + "]",
					new CatalogException(CatalogErrorCode.CatalogInfrastructureError)
					);
			if (!catalogSearchResult.Success)
				throw new PrepareReportUnitExecutorException(
					"Ошибка создания исполнителя для элемента подготовки отчета с адресом [" + (string)unit.GetReportTemplateAddress() + "]",
					new CatalogException(CatalogErrorCode.CatalogRequestFailed, catalogSearchResult.GetErrorMessage())
					);

			IItemFactory exectorItemFactory;
			// Exactly one factory must match: no match throws, and a second match throws as well,
			// before any instance is created.
			using (IEnumerator<IItemFactory> exectorItemFactoryEnumerator = catalogSearchResult.FoundFactories.GetEnumerator())
			{
				if (!exectorItemFactoryEnumerator.MoveNext())
					throw new PrepareReportUnitExecutorException(
						"Ошибка создания исполнителя для элемента подготовки отчета с адресом [" + (string)unit.GetReportTemplateAddress() + "]",
						new CatalogException("В каталоге не найдено ни одной фабрики для элементов подготовки отчета.")
						);

				// ReSharper disable once PossibleNullReferenceException
				exectorItemFactory = exectorItemFactoryEnumerator.Current;

				if (exectorItemFactoryEnumerator.MoveNext())
					throw new PrepareReportUnitExecutorException(
						"Ошибка создания исполнителя для элемента подготовки отчета с адресом [" + (string)unit.GetReportTemplateAddress() + "]",
						new CatalogException("В каталоге найдено несколько фабрик для элементов подготовки отчета.")
						);
			}

			// The executor is created with the given collection. AttachUnit is not called here.
			return exectorItemFactory.Create<PrepareReportUnitExecutor>(serviceCollection);
		}

		private PrepareReportUnit CreateReportUnit(
			IReadOnlyServiceCollection serviceCollection,
			CatalogAddress reportUnitAddress
			)
		{
			if (serviceCollection == null)
				throw new ArgumentNullException(nameof(serviceCollection));
			if (reportUnitAddress == null)
				throw new ArgumentNullException(nameof(reportUnitAddress));

			// Uses the public catalog service interface rather than the internal one used by the
			// other creation methods.
			ICatalogService catalogService = serviceCollection.Get<ICatalogService>();

			return catalogService.CreateInstance<PrepareReportUnit>(reportUnitAddress, serviceCollection);
		}

		private void GetAllUnits(IReadOnlyServiceCollection serviceCollection)
		{
			if (serviceCollection == null)
				throw new ArgumentNullException(nameof(serviceCollection));

			IInternalCatalogService catalogService = serviceCollection.Get<IInternalCatalogService>();

			// Searches for every catalog item of type "PrepareReportUnit". A null or unsuccessful
			// result throws PrepareReportUnitException.
			IItemTypeFactory itemTypeFactory = catalogService.Metadata.GetItemType("PrepareReportUnit");
			var catalogRequest = new CatalogRequest(typeFactory: itemTypeFactory);
			CatalogSearchResult catalogSearchResult = catalogService.Search(catalogRequest);
			if (catalogSearchResult == null)
				throw new PrepareReportUnitException(
					"Не удалось найти элементы подготовки отчета в каталоге.",
					new CatalogException(CatalogErrorCode.CatalogInfrastructureError)
					);
			if (!catalogSearchResult.Success)
				throw new PrepareReportUnitException(
					"Не удалось найти элементы подготовки отчета в каталоге.",
					new CatalogException(CatalogErrorCode.CatalogRequestFailed, catalogSearchResult.GetErrorMessage())
					);

			// For each found factory, creates a unit descriptor and a unit instance bound to the
			// collection.
			foreach (IItemFactory itemFactory in catalogSearchResult.FoundFactories)
			{
				LorreNor.Catalog.Units.IUnitDescriptor descriptor = itemFactory.Create<LorreNor.Catalog.Units.IUnitDescriptor>();
				PrepareReportUnit reportUnit = itemFactory.Create<PrepareReportUnit>(serviceCollection);
			}
		}

		#endregion
	}
}

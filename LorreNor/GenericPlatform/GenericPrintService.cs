using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using LorreNor.CorLib.Uc;
using LorreNor.Instrumentation;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Служба печати приложения
	/// </summary>
	internal sealed class GenericPrintService : IGenericPrintService
	{
		#region Fields

		/// <summary>
		/// Провайдер сервисов
		/// </summary>
		private IServiceProvider serviceProvider;
		/// <summary>
		/// Фабрика фоновых заданий
		/// </summary>
		private ITaskFactory taskFactory;
		/// <summary>
		/// Задание на печать присоединяемых файлов
		/// </summary>
		private readonly IActionTask printAttachTask;
		/// <summary>
		/// Обработчик заданий
		/// </summary>
		private readonly IActionTask processingTask;
		/// <summary>
		/// Область печати приложения
		/// </summary>
		// object, not the WPF control type, so the service loads where WPF is absent (Mono).
		private object printControl;
		/// <summary>
		/// Очередь на печать контентов
		/// </summary>
		private readonly ConcurrentQueue<PreviewContent> printQueue;
		/// <summary>
		/// Печатаемый контент
		/// </summary>
		private volatile PreviewContent printingItem;
		/// <summary>
		/// Служба журналирования
		/// </summary>
		private IInstrumentationService instrumentationService;

		#endregion


		#region Initialize

		public GenericPrintService()
			: base()
		{
			// Created before either task so that Print can enqueue even before Initialize starts
			// the processing loop.
			printQueue = new ConcurrentQueue<PreviewContent>();
			// Runs on the user interface thread because it creates and fills a control.
			printAttachTask = UserInterfaceTask.Create(PrintAttach, null);
			// The background loop only polls state; any control work is handed back to
			// printAttachTask.
			processingTask = AsyncTask.Create(Processing, null);
		}

		#endregion


		#region Methods IGenericPrintService Members

		/// <summary>
		/// Инициализация службы
		/// </summary>
		/// <param name="provider">Провайдер сервисов</param>
		/// <param name="factory">Фабрика фоновых заданий</param>
		public void Initialize(IServiceProvider provider, ITaskFactory factory)
		{
			serviceProvider = provider ?? throw new ArgumentNullException("provider");
			taskFactory = factory ?? throw new ArgumentNullException("factory");
			instrumentationService = (IInstrumentationService)provider.GetService(typeof (IInstrumentationService));

			// Started once here; the loop never exits, so calling Initialize again would start a
			// second loop over the same queue.
			taskFactory.Run(processingTask);
		}

		/// <summary>
		/// Метод обработчика заданий
		/// </summary>
		/// <param name="taskContext">Контекст задания</param>
		private void Processing(ITaskContext taskContext)
		{
			while (true)
			{
				// Polls every 100 ms instead of waiting on a signal, so a queued item is noticed
				// within about a tenth of a second.
				Thread.Sleep(100);
				try
				{
					// Пока не запустился печатающий элемент ждем
					if (printingItem == null)
					{
						if (!printQueue.IsEmpty)
						{
							// This may be requested again on each 100 ms pass while the UI task is
							// still pending; PrintAttach tolerates that because it stops as soon
							// as printingItem is set or the queue is empty.
							taskFactory.Run(printAttachTask);
						}
						continue;
					}

					// Если печатается - проверяем окончание
					var item = printingItem;
					// An item without a context is treated as still printing, so printingItem is
					// not cleared and the queue stalls behind it.
					if (item?.Context != null)
					{
						var context = item.Context;
						if (context.PrintState == ContentPrintState.Finished ||
						    context.PrintState == ContentPrintState.Error)
						{
							// Clearing the slot is what lets the next pass dispatch the following
							// queued item.
							printingItem = null;
						}
					}
				}
				catch (System.Exception ex)
				{
					// A failure here is logged and the loop carries on, so one bad item does not
					// stop the queue.
					var monitoringItems = new Dictionary<string, object>
						{
							{"Content", printingItem}
						};
					LogException(ex, "PrintAttach", "Произошла ошибка при печати контента", monitoringItems);
				}
			}
		}

		/// <summary>
		/// Метод задания отображающая контентную область печати
		/// </summary>
		/// <param name="taskContext">Контекст задания</param>
		private void PrintAttach(ITaskContext taskContext)
		{
			try
			{
				// Строим ленивое отображение печатающей контентной области
				if (printControl == null)
				{
					var metadata = CorLibGenericContentControllers.PreviewContentController(GenericContentControllers.Metadata);
					var controlContext = new GenericContentControlContext("AttachPrintContext");
					var ownerContext = new GenericContentOwnerContext(serviceProvider,  controlContext, new[] { metadata });
					printControl = new GenericContentControl { OwnerContext = ownerContext};
				}

				// Items already past NotStarted are dropped without printing, and dequeuing goes
				// on until one is usable or the queue is empty.
				while (printingItem == null)
				{
					PreviewContent context;
					if (!printQueue.TryDequeue(out context)) return;

					if (context.Context == null || context.Context.PrintState == ContentPrintState.NotStarted)
					{
						// Устанавливаем следующий контент для печати и далее будет проверяться процесс печати
						((GenericContentControl)printControl).GenericContent = context;
						printingItem = context;
					}
				}
			}
			catch (System.Exception ex)
			{
				var monitoringItems = new Dictionary<string, object>
						{
							{"Content", printingItem}
						};
				LogException(ex, "PrintAttach", "Произошла ошибка при печати контента", monitoringItems);
			}
		}

		/// <summary>
		/// Метод постановки контентов приложения в очередь печати
		/// </summary>
		/// <param name="printAttachContents">Контент</param>
		public void Print(IList<PreviewContent> printAttachContents)
		{
			if (printAttachContents == null) throw new ArgumentNullException("printAttachContents");
			// Nulls inside the list are skipped; order in the list is the print order.
			if (printAttachContents.Count == 0) return;

			// Добавление контентов в очередь на печать
			foreach (PreviewContent attachFile in printAttachContents)
			{
				if (attachFile != null) printQueue.Enqueue(attachFile);
			}
		}

		/// <summary>
		/// Метод логирования информации об ошибке
		/// </summary>
		/// <param name="ex">Исключение</param>
		/// <param name="methodName">Метод в котором произошла ошибка</param>
		/// <param name="profilingEntryMessage">Сообщение записи журнала</param>
		/// <param name="monitoringItems">Дополнительные данные журнирования ошибки</param>
		private void LogException(System.Exception ex, string methodName, string profilingEntryMessage, Dictionary<string, object> monitoringItems = null)
		{
			//Создаем отчет и заполняем его
			try
			{
				// Создание отчета
				IProfilingEntry profilingEntry = instrumentationService.CreateProfilingEntry(TraceEventType.Error, 1, "PrintService" + methodName, 0);
				ProfilingEntryHelper.SetMessage(profilingEntry, profilingEntryMessage);
				if (monitoringItems != null && monitoringItems.Count > 0)
				{
					foreach (var monitoringItem in monitoringItems)
						ProfilingEntryHelper.AddMonitoringItem(profilingEntry, monitoringItem.Key, monitoringItem.Value);
				}
				if (ex != null) ProfilingEntryHelper.AddMonitoringItem(profilingEntry, "Error", new ExceptionDetails<System.Exception>(ex));

				instrumentationService.Write(profilingEntry);
			}
			catch
			{
				// Игнорируем все возможные ошибки связанные с логированием
			}
		}

		#endregion
	}
}

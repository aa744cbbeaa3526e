/*
 * Sends composite template-engine orders to the distributed template engine found in the service
 * provider, either synchronously or as one asynchronous order at a time. BeginExecuteOrder stores
 * the async handle and the order, then starts a Windows Forms timer. LoadTimerTick polls that
 * handle every 300 ms on the UI thread until it completes, then ends the call and reports the
 * outcome. Success goes through the order's Executed method and the OnOrderExecuted event.
 * Failures, including a call made while busy or a missing engine, go through the order's
 * ExecuteError method and the OnOrderExecuteError event instead of being thrown. The stored handle
 * and order are cleared after every completion, which is what lets the next asynchronous order
 * start.
 */
namespace LorreNor.Navigator {
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Windows.Forms;
	
	using LorreNor.ExceptionHandling;
	using LorreNor.Instrumentation;
	using LorreNor.Shared;
	using LorreNor.Templates;
	using LorreNor.Validation;
	using Timer = System.Windows.Forms.Timer;

	public sealed class TemplatesController : Component {
		private IContainer components;

		/// <summary>
		/// Non-null while an asynchronous order is running. It is set in BeginExecuteOrder and
		/// cleared in the finally block of LoadTimerTick, and it is the only busy flag.
		/// </summary>
		private IAsyncResult executeOrderAsyncResult;
		private Timer loadTimer;

		/// <summary>
		/// The order passed to BeginExecuteOrder. On completion it is compared with the order the
		/// engine returns, and it receives the Executed or ExecuteError callback.
		/// </summary>
		private TemplateEngineCompositeOrder order;

		public TemplatesController() {
			this.InitializeComponent();
		}

		/// <summary>
		/// True from a successful asynchronous start until the timer tick that handles completion,
		/// even after the engine has finished.
		/// </summary>
		public Boolean IsBusy {
			get {
				return this.executeOrderAsyncResult != null;
			}
		}

		/// <summary>
		/// Synchronous path: a missing engine service throws InvalidOperationException here,
		/// whereas the asynchronous methods report it through ExecuteError. The order is always
		/// sent to NavigatorOrderPack.ComposerAddress.
		/// </summary>
		public Boolean TryExecuteOrder(IServiceProvider serviceProvider, IValidationResult validationResult, String communicationContextName, TemplateEngineCompositeOrder compositeOrder, params String[] sites) {
			if (serviceProvider == null) throw new ArgumentNullException("serviceProvider");
			if (validationResult == null) throw new ArgumentNullException("validationResult");
			if (compositeOrder == null) throw new ArgumentNullException("compositeOrder");
			if (sites == null) throw new ArgumentNullException("sites");

			IDistributedTemplateEngineService vTemplateEngine = serviceProvider.GetService(typeof(IDistributedTemplateEngineService)) as IDistributedTemplateEngineService;

			if (vTemplateEngine == null) throw new InvalidOperationException("Реализация IDistributedTemplateEngineService отсутствует в коллекции сервисного провайдера.");

			return vTemplateEngine.TryExecuteOrder(serviceProvider, new Uri(NavigatorOrderPack.ComposerAddress), validationResult, compositeOrder, communicationContextName, sites);
		}

		public Boolean TryExecuteOrder(IServiceProvider serviceProvider, IValidationResult validationResult, String communicationContextName, TemplateEngineCompositeOrder compositeOrder) {
			if (serviceProvider == null) throw new ArgumentNullException("serviceProvider");
			if (validationResult == null) throw new ArgumentNullException("validationResult");
			if (compositeOrder == null) throw new ArgumentNullException("compositeOrder");

			IDistributedTemplateEngineService vTemplateEngine = serviceProvider.GetService(typeof(IDistributedTemplateEngineService)) as IDistributedTemplateEngineService;
			if (vTemplateEngine == null) throw new InvalidOperationException("Реализация IDistributedTemplateEngineService отсутствует в коллекции сервисного провайдера.");

			// The same as the overload above, with an empty sites array passed to the engine.
			return vTemplateEngine.TryExecuteOrder(serviceProvider, new Uri(NavigatorOrderPack.ComposerAddress), validationResult, compositeOrder, communicationContextName, new String[] {});
		}


		/// <summary>
		/// Apart from the null-argument checks, no failure escapes this method. Each one is passed
		/// to compositeOrder.ExecuteError and then to OnOrderExecuteError.
		/// </summary>
		public void BeginExecuteOrder(IServiceProvider serviceProvider, IValidationResult validationResult, String communicationContextName, TemplateEngineCompositeOrder compositeOrder) {
			if (serviceProvider == null) throw new ArgumentNullException("serviceProvider");
			if (validationResult == null) throw new ArgumentNullException("validationResult");
			if (compositeOrder == null) throw new ArgumentNullException("compositeOrder");

			try {
				// проверим, не выполняем ли мы сейчас операцию запроса, если да - то кинем вовне соответсвующую ошибку
				if (this.executeOrderAsyncResult != null) {
					BusyControllerException vException = new BusyControllerException();

					compositeOrder.ExecuteError(serviceProvider, validationResult, vException);

					if (this.OnOrderExecuteError != null) OnOrderExecuteError(this, new ExecuteErrorOrderEventArgs(compositeOrder, serviceProvider, validationResult, vException));

					return;
				}

				IDistributedTemplateEngineService templateEngine = serviceProvider.GetService(typeof(IDistributedTemplateEngineService)) as IDistributedTemplateEngineService;
				if (templateEngine == null) {
					InvalidOperationException e = new InvalidOperationException("Возникла программная ошибка. Неправильно инициализирована среда контроллера исполнения шаблонов запросов. Обратитесь к разработчику.");
					compositeOrder.ExecuteError(serviceProvider, validationResult, e);

					if (this.OnOrderExecuteError != null) this.OnOrderExecuteError(this, new ExecuteErrorOrderEventArgs(compositeOrder, serviceProvider, validationResult, e));

					return;
				}

				// запустим и начнем работу		
				this.executeOrderAsyncResult = templateEngine.BeginExecuteOrder(null, serviceProvider, new Uri(NavigatorOrderPack.ComposerAddress), validationResult, compositeOrder, communicationContextName, new String[] {});
				this.order = compositeOrder;

				this.loadTimer.Start();
			} catch (Exception exception) {
				compositeOrder.ExecuteError(serviceProvider, validationResult, exception);

				if (this.OnOrderExecuteError != null) OnOrderExecuteError(this, new ExecuteErrorOrderEventArgs(compositeOrder, serviceProvider, validationResult, exception));
			}
		}

		public void BeginExecuteOrder(IServiceProvider serviceProvider, IValidationResult validationResult, String communicationContextName, TemplateEngineCompositeOrder compositeOrder, params String[] sites) {
			if (serviceProvider == null) throw new ArgumentNullException("serviceProvider");
			if (validationResult == null) throw new ArgumentNullException("validationResult");
			if (compositeOrder == null) throw new ArgumentNullException("compositeOrder");
			if (sites == null) throw new ArgumentNullException("sites");

			try {
				// проверим, не выполняем ли мы сейчас операцию запроса, если да - то кинем вовне соответсвующую ошибку
				if (this.executeOrderAsyncResult != null) {
					BusyControllerException exception = new BusyControllerException();

					compositeOrder.ExecuteError(serviceProvider, validationResult, exception);

					if (this.OnOrderExecuteError != null) this.OnOrderExecuteError(this, new ExecuteErrorOrderEventArgs(compositeOrder, serviceProvider, validationResult, exception));

					return;
				}

				IDistributedTemplateEngineService templateEngine = serviceProvider.GetService(typeof(IDistributedTemplateEngineService)) as IDistributedTemplateEngineService;

				if (templateEngine == null) {
					InvalidOperationException e = new InvalidOperationException("Возникла программная ошибка. Неправильно инициализирована среда контроллера исполнения шаблонов запросов. Обратитесь к разработчику.");

					compositeOrder.ExecuteError(serviceProvider, validationResult, e);

					if (this.OnOrderExecuteError != null) this.OnOrderExecuteError(this, new ExecuteErrorOrderEventArgs(compositeOrder, serviceProvider, validationResult, e));

					return;
				}

				// запустим и начнем работу		
				this.executeOrderAsyncResult = templateEngine.BeginExecuteOrder(null, serviceProvider, new Uri(NavigatorOrderPack.ComposerAddress), validationResult, compositeOrder, communicationContextName, sites);
				this.order = compositeOrder;

				this.loadTimer.Start();
			} catch (Exception exception) {
				compositeOrder.ExecuteError(serviceProvider, validationResult, exception);

				if (this.OnOrderExecuteError != null) this.OnOrderExecuteError(this, new ExecuteErrorOrderEventArgs(compositeOrder, serviceProvider, validationResult, exception));
			}
		}




		public IValidationResult CreateValidationResult(IServiceProvider serviceProvider) {
			return new ValidationResult(true);
		}


		private void InitializeComponent() {
			this.components = new Container();
			this.loadTimer = new Timer(this.components) { Interval = 300 };
			this.loadTimer.Tick += LoadTimerTick;
		}

		private void LoadTimerTick(Object sender, EventArgs e) {
			// A tick with no pending handle stops the timer and does nothing else.
			if (this.executeOrderAsyncResult == null) {
				this.loadTimer.Stop();

				return;
			}

			// The timer keeps running until the engine reports completion, so this check runs
			// every 300 ms until then.
			if (!this.executeOrderAsyncResult.IsCompleted) return;

			this.loadTimer.Stop();

			// The engine, service provider and validation result are read back from the handle's
			// AsyncState instead of being kept in fields.
			IDistributedExecuteOrderAsyncState executeOrderState = (IDistributedExecuteOrderAsyncState)this.executeOrderAsyncResult.AsyncState;

			IDistributedTemplateEngineService templateEngine = executeOrderState.DistributedTemplateEngine;
			IServiceProvider serviceProvider = executeOrderState.ServiceProvider;
			IValidationResult validationResult = executeOrderState.ValidationResult;										

			IExceptionHandlingService exceptionHandlingService = (IExceptionHandlingService)serviceProvider.GetService(typeof(IExceptionHandlingService));
			IInstrumentationService instrumentationService = (IInstrumentationService)serviceProvider.GetService(typeof(IInstrumentationService));
			IProfilingEntry profilingEntry = instrumentationService.CreateProfilingEntry(TraceEventType.Error, 1, Profiling.MadeMessageType("Csc-Abs-Nav", "MakeRequest"), 10);

			try {
				TemplateEngineCompositeOrder compositeOrder;

				templateEngine.EndExecuteOrder(this.executeOrderAsyncResult, out compositeOrder);

				// A returned order that differs from the stored one is treated as a failure: the
				// thrown exception goes to the catch block below, which logs it and passes it to
				// the stored order's ExecuteError.
				if (this.order != compositeOrder) {
					ProfilingEntryHelper.SetMessage(profilingEntry, "Асинхронное исполнение заказа вернуло объект отличный от контекста.");

					throw new InvalidOperationException("Ошибка. Асинхронное исполнение заказа вернуло объект отличный от контекста.");
				}

				this.order.Executed(serviceProvider, validationResult);

				if (this.OnOrderExecuted != null) OnOrderExecuted(this, new ExecuteOrderEventArgs(this.order, serviceProvider, validationResult));
			} catch (Exception exception) {
				ExceptionHandlingHelper.LogException(exceptionHandlingService, exception, "Ошибка загрузки результатов.", null, "TemplatesController.LoadTimerTick", profilingEntry);

				// Exceptions thrown by ExecuteError or by event handlers are logged and swallowed,
				// so the finally block still clears the busy state.
				try {
					this.order.ExecuteError(serviceProvider, validationResult, exception);

					if (this.OnOrderExecuteError != null) this.OnOrderExecuteError(this, new ExecuteErrorOrderEventArgs(this.order, serviceProvider, validationResult, exception));
				} catch (Exception handlerException) {
					ExceptionHandlingHelper.LogException(exceptionHandlingService, handlerException, "Ошибка загрузки результатов.", null, "TemplatesController.LoadTimerTick", profilingEntry);
				}
			} finally {
				// Clearing both fields on every path, whether success, failure or a failing
				// handler, resets IsBusy so the next BeginExecuteOrder is accepted.
				this.order = null;
				this.executeOrderAsyncResult = null;
			}
		}

		public delegate void ExecuteErrorOrderEventHandler(object sender, ExecuteErrorOrderEventArgs eventArgs);

		public delegate void ExecuteOrderEventHandler(object sender, ExecuteOrderEventArgs eventArgs);


		public event ExecuteOrderEventHandler OnOrderExecuted;
		public event ExecuteErrorOrderEventHandler OnOrderExecuteError;

		/// <summary>
		/// Arguments for OnOrderExecuteError. Unlike the other properties, Error has a public
		/// setter.
		/// </summary>
		public sealed class ExecuteErrorOrderEventArgs : EventArgs {
			public ExecuteErrorOrderEventArgs(TemplateEngineCompositeOrder order, IServiceProvider serviceProvider, IValidationResult validationResult, Exception error) {
				this.Order = order;
				this.ServiceProvider = serviceProvider;
				this.ValidationResult = validationResult;
				this.Error = error;
			}


			public TemplateEngineCompositeOrder Order { get; }
			public IServiceProvider ServiceProvider { get; }
			public IValidationResult ValidationResult { get; }
			public Exception Error { get; set; }
		}

		public sealed class ExecuteOrderEventArgs : EventArgs {
			public ExecuteOrderEventArgs(TemplateEngineCompositeOrder order, IServiceProvider serviceProvider, IValidationResult validationResult) {
				this.ServiceProvider = serviceProvider;
				this.ValidationResult = validationResult;
				this.Order = order;
			}


			public TemplateEngineCompositeOrder Order { get; }
			public IServiceProvider ServiceProvider { get; }
			public IValidationResult ValidationResult { get; }
		}
	}
}

/*
 * Hosts content produced by pluggable content controllers. Setting OwnerContext resolves services
 * from its provider, disposes the previous controller guardians and creates one guardian per
 * controller context. Setting GenericContent asks each controller, plus a built-in default, for a
 * builder, and shows the output of the builder that Max selects as Content. The active controller
 * is held in a field shared by these paths, so OnContentChanged can pass each new Content to it.
 * Unloading releases the controllers without marking the control disposed, and the next Loaded
 * replays OwnerContext to rebuild them.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using LorreNor.Instrumentation;
using LorreNor.Utils;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Универсальный контрол, предназначеный для замены/управления другим контролом или любым другим объектом 
	/// через пользовательский контроллер
	/// </summary>
	public class GenericContentControl : ContentControl, IGenericContentControl
	{

		/// <summary>
		/// Контекст для построения визуального представления
		/// </summary>
		public static readonly DependencyProperty OwnerContextProperty = DependencyProperty.Register(
			nameof(OwnerContext), typeof(GenericContentOwnerContext), typeof(GenericContentControl),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsArrange,
				OnOwnerContextPropertyChanged));

		/// <summary>
		/// Обрабатываемое значение
		/// </summary>
		public static readonly DependencyProperty GenericContentProperty = DependencyProperty.Register(
			nameof(GenericContent), typeof(object), typeof(GenericContentControl),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsArrange,
				OnGenericContentPropertyChanged) {BindsTwoWayByDefault = true});

		/// <summary>
		/// Событие срабатывает перед сменой визуального состояния
		/// </summary>
		public static readonly RoutedEvent ChangingContainedControlEvent = EventManager.RegisterRoutedEvent(
			"ChangingContainedControl", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(GenericContentControl));

		/// <summary>
		/// Событие срабатывает после смены визуального состояния
		/// </summary>
		public static readonly RoutedEvent ChangedContainedControlEvent = EventManager.RegisterRoutedEvent(
			"ChangedContainedControl", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(GenericContentControl));

		/// <summary>
		/// Контроллер пустого значения
		/// </summary>
		private sealed class DefaultContentController : IGenericContentController
		{
			/// <summary>
			/// Released by Reset and by the builder before it returns its result.
			/// </summary>
			private FrameworkElement? embeddedControl;

			/// <inheritdoc />
			public void Initialize(IGenericContentControllerEnvironment environment)
			{
			}

			/// <inheritdoc />
			public void ApplyFinalContent(object oldContent, object newContent)
			{
				// Content that is already the embedded control needs no change; any other content
				// releases it.
				if (ReferenceEquals(newContent, embeddedControl))
					return;

				Reset();
			}

			/// <inheritdoc />
			public void Reset()
			{
				// The field is cleared before Dispose, so a Dispose that throws or calls back into
				// Reset finds no reference left.
				var saveEmbeddedControl = embeddedControl as IDisposable;
				embeddedControl = null;
				if (null == saveEmbeddedControl)
					return;

				saveEmbeddedControl.Dispose();
			}

			/// <inheritdoc />
			public GenericContentBuilder? CreateBuilder(object? content) =>
				new Builder(this, - 1);

			/// <inheritdoc />
			public void Dispose() => Reset();

			/// <summary>
			/// Builder for the default controller, created with rate index -1; it releases the
			/// embedded control and yields null content.
			/// </summary>
			private class Builder : GenericContentBuilder
			{
				private readonly DefaultContentController controller;

				public Builder(DefaultContentController controller, int rateIndex)
					: base(controller, rateIndex) => this.controller = controller;

				/// <inheritdoc />
				public override object? BuildUpFinalContent()
				{
					var saveEmbeddedControl = controller.embeddedControl as IDisposable;
					if (saveEmbeddedControl != null)
						saveEmbeddedControl.Dispose();

					controller.embeddedControl = null;

					// Returns the field that was just cleared, so the default builder's final
					// content is always null.
					return controller.embeddedControl;
				}
			}
		}

		/// <summary>
		/// Middle part of the message type on every logged profiling entry.
		/// </summary>
		private const string ProfilingMessageType = "GenericContentControl";

		/// <summary>
		/// Fallback controller that stays active while no other controller is in use and after any
		/// failed build.
		/// </summary>
		private readonly IGenericContentController defaultController;
		/// <summary>
		/// Guardians owned by this control and disposed whenever OwnerContext changes, on unload
		/// and on dispose.
		/// </summary>
		private readonly List<GenericControllerGuardian> contentControllers;
		/// <summary>
		/// Controller whose ApplyFinalContent receives every Content change, from OnContentChanged.
		/// </summary>
		private IGenericContentController currentContentController;
		/// <summary>
		/// Assigned only once an owner context supplies both services, and kept afterwards; until
		/// then, content errors are not logged.
		/// </summary>
		private IInstrumentationService? instraumentationService;
		/// <summary>
		/// Set from 0 to 1 by Interlocked, so only the first of Dispose() and the finalizer runs
		/// the cleanup.
		/// </summary>
		private int isDisposed;
		/// <summary>
		/// Set by Unloaded, which releases the controllers, so that the next Loaded builds them again.
		/// </summary>
		private bool releasedOnUnload;

		/// <summary>
		/// Конструктор
		/// </summary>
		public GenericContentControl()
		{
			contentControllers = new List<GenericControllerGuardian>();
			defaultController = new DefaultContentController();
			currentContentController = defaultController;

			// Unloading releases the controllers; the next Loaded builds them again.
			Loaded += OnLoaded;
			Unloaded += OnUnloaded;
		}

		private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
		{
			// Runs only after an Unloaded and while the control is not disposed, so the first
			// Loaded does nothing.
			if (!releasedOnUnload || 0 != isDisposed)
				return;

			releasedOnUnload = false;
			// Old value null makes the replay pass the equality check, unless OwnerContext is
			// itself null, in which case nothing is rebuilt.
			OnOwnerContextChanged(new DependencyPropertyChangedEventArgs(OwnerContextProperty, null, OwnerContext));
		}

		/// <summary>
		/// Обрабатываемое значение
		/// </summary>
		public object? GenericContent
		{
			get => GetValue(GenericContentProperty);
			set => SetValue(GenericContentProperty, value);
		}

		/// <summary>
		/// Контекст для построения визуального представления
		/// </summary>
		public GenericContentOwnerContext? OwnerContext
		{
			get => (GenericContentOwnerContext) GetValue(OwnerContextProperty);
			set => SetValue(OwnerContextProperty, value);
		}

		/// <summary>
		/// Событие срабатывает перед сменой визуального состояния
		/// </summary>
		public event RoutedEventHandler ChangingContainedControl
		{
			add => AddHandler(ChangingContainedControlEvent, value);
			remove => RemoveHandler(ChangingContainedControlEvent, value);
		}

		private void RaiseChangingContainedControlEvent()
		{
			var newEvent = new RoutedEventArgs(ChangingContainedControlEvent);
			RaiseEvent(newEvent);
		}

		/// <summary>
		/// Событие срабатывает после смены визуального состояния
		/// </summary>
		public event RoutedEventHandler ChangedContainedControl
		{
			add => AddHandler(ChangedContainedControlEvent, value);
			remove => RemoveHandler(ChangedContainedControlEvent, value);
		}

		private void RaiseChangedContainedControlEvent()
		{
			var newEvent = new RoutedEventArgs(ChangedContainedControlEvent);
			RaiseEvent(newEvent);
		}

		private static void OnOwnerContextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args) =>
			((GenericContentControl) d).OnOwnerContextChanged(args);

		private static void OnGenericContentPropertyChanged(DependencyObject d,
			DependencyPropertyChangedEventArgs args) =>
			((GenericContentControl) d).OnGenericContentChanged(args);

		private void OnOwnerContextChanged(DependencyPropertyChangedEventArgs args)
		{
			var newValue = args.NewValue;
			var oldValue = args.OldValue;

			// Equal contexts keep the current controllers and content.
			if (Equals(newValue, oldValue))
				return;

			// Content is cleared before the controllers are replaced, so no
			// old controller is left bound to content.
			Content = null;

			// Saved before the controllers are torn down, so the finally block can rebuild the
			// same value.
			var savedGenericContent = GenericContent;

			try
			{
				currentContentController = defaultController;

				// The list is copied and emptied before the guardians are disposed, so it is
				// already empty if a Dispose throws.
				var fo = new List<GenericControllerGuardian>(contentControllers);
				contentControllers.Clear();

				foreach (var foreControllerGuardian in fo)
				{
					foreControllerGuardian.Dispose();
				}

				// Any early return still goes through finally, which rebuilds the saved content
				// on the default controller only.
				if (null == newValue)
				{
					return;
				}

				if (!(newValue is GenericContentOwnerContext ownerContext))
				{
					return;
				}

				var serviceProvider = ownerContext.ServiceProvider;
				if (null == serviceProvider)
				{
					return;
				}

				var controlUiUnitService =
					serviceProvider.GetService(typeof(IControlUiUnitService)) as IControlUiUnitService;
				var instrumentationService =
					serviceProvider.GetService(typeof(IInstrumentationService)) as IInstrumentationService;
				if (null == controlUiUnitService || null == instrumentationService)
				{
					return;
				}

				this.instraumentationService = instrumentationService;

				// Snapshot of the contexts, so the loop works on a fixed count.
				var contexts = ownerContext.ControllerContexts.ToArray();
				var factoryZoneLength = contexts.Length;
				var factoryZone = new List<GenericControllerGuardian>(factoryZoneLength);

				try
				{
					for (var ctxIdx = 0; ctxIdx < factoryZoneLength; ctxIdx ++)
					{
						var ctx = contexts[ctxIdx];

						var controllerGuardian = controlUiUnitService.CreateControllerGuardian(this, ownerContext, ctx);
						// Each guardian is built before it is kept, so a failing build stops the
						// loop.
						controllerGuardian.LazyBuild();
						factoryZone.Add(controllerGuardian);
					}
				}
				catch (Exception ex)
				{
					LogException(instraumentationService, "OnOwnerContextChanged", "Ошибка обновления контекста контейнера",
						ex);

					// On any failure, the guardians already built are disposed and none are kept,
					// leaving only the default controller.
					foreach (var item in factoryZone)
					{
						item?.Dispose();
					}

					return;
				}

				// Guardians join the list only after all of them have built.
				contentControllers.AddRange(factoryZone);
			}
			finally
			{
				// Rebuilding from the saved value runs OnGenericContentChanged, so the content is
				// rebuilt with the new set of controllers.
				OnGenericContentChanged(new DependencyPropertyChangedEventArgs(GenericContentProperty, null, savedGenericContent));
			}
		}

		private void OnGenericContentChanged(DependencyPropertyChangedEventArgs args)
		{
			var oldValue = args.OldValue;
			var newValue = args.NewValue;

			// Same reference or an equal value means no rebuild and no events.
			if ((newValue == oldValue) || Equals(newValue, oldValue))
				return;

			RaiseChangingContainedControlEvent();

			// The default controller becomes active before Reset, so a throwing Reset still leaves
			// a valid controller.
			var saveController = currentContentController;
			currentContentController = defaultController;

			try
			{
				try
				{
					saveController.Reset();

					// The default builder is always first, so Max always has at least one
					// candidate.
					var builders = new List<GenericContentBuilder>(contentControllers.Count + 0x02)
					{
						defaultController.CreateBuilder(newValue)
					};

					foreach (var contentController in contentControllers)
					{
						var host = contentController.Controller;
						var cndBuilder = host.CreateBuilder(newValue);
						// A controller returning null declines this content.
						if (cndBuilder != null) builders.Add(cndBuilder);
					}

					// Max uses GenericContentBuilder's ordering, and its winner supplies both the
					// final content and the new active controller.
					var max = builders.Max();
					var finalContent = max.BuildUpFinalContent();

					// Set before Content changes, so OnContentChanged gives the new content to the
					// winning controller.
					currentContentController = max.Controller;
					Content = finalContent;
				}
				catch (Exception ex)
				{
					// After a failure, the default controller stays active and Content keeps its
					// previous value.
					currentContentController = defaultController;

					if (null != instraumentationService)
					{
						LogException(instraumentationService, "OnGenericContentChanged", "Ошибка обновления контекста", ex);
					}
				}
			}
			finally
			{
				// Raised in finally, so each Changing event is matched by a Changed event, even
				// after an error.
				RaiseChangedContainedControlEvent();
			}
		}

		/// <inheritdoc />
		protected override void OnContentChanged(object oldContent, object newContent)
		{
			try
			{
				// base.OnContentChanged runs in finally, so the control still updates if the
				// controller throws.
				currentContentController.ApplyFinalContent(oldContent, newContent);
			}
			finally
			{
				base.OnContentChanged(oldContent, newContent);
			}
		}

		private static void LogException(IInstrumentationService instrumentationService, string messageType,
			string profilingEntryMessage, Exception ex, params KeyValuePair<string, object>[] monitoringItems)
		{
			if (null == instrumentationService)
				return;

			// Error-level entry in the exception category; its message type combines a fixed
			// prefix, this class's type and the calling method's name.
			var profilingEntry = instrumentationService.CreateProfilingEntry(System.Diagnostics.TraceEventType.Error,
				(Int32) ServiceEntryCategoryDescriptor.Exception,
				Profiling.MadeMessageType("Csc-Core", ProfilingMessageType,
					messageType), 0);

			ProfilingEntryHelper.SetMessage(profilingEntry, profilingEntryMessage);

			if (monitoringItems != null && monitoringItems.Length > 0)
			{
				foreach (var monitoringItem in monitoringItems)
					ProfilingEntryHelper.AddMonitoringItem(profilingEntry, monitoringItem.Key, monitoringItem.Value);
			}

			// The exception is attached after any caller-supplied items.
			ProfilingEntryHelper.AddMonitoringItem(profilingEntry, "Exception", new ProfilingValue<Exception>(ex));

			instrumentationService.Write(profilingEntry);
		}

		private void OnUnloaded(object sender, System.Windows.RoutedEventArgs e)
		{
			// Calls Dispose(bool) directly and leaves isDisposed at 0, so a later Loaded can still
			// rebuild.
			Dispose(true);
			releasedOnUnload = true;
		}

		/// <summary>
		/// Освобождение ресурсов
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			// Content is cleared only on the disposing path, not from the finalizer.
			if (disposing)
			{
				try
				{
					Content = null;
				}
				catch (Exception)
				{
				}

			}

			List<GenericControllerGuardian>? saveContentController = null;
			{
				var controllers = contentControllers;
				if (null != controllers)
				{
					try
					{
						// The list is copied and emptied first, so the disposals below work on a
						// private copy.
						saveContentController = new List<GenericControllerGuardian>(controllers);
						contentControllers.Clear();
					}
					catch (Exception)
					{

					}
				}
			}

			if (null != saveContentController)
			{
				foreach (var contentController in saveContentController)
				{
					try
					{
						// Each Dispose is wrapped separately, so one failing guardian does not
						// stop the rest.
						contentController.Dispose();
					}
					catch (Exception)
					{
					}
				}
			}

			// Leaves the default controller active for any later Content change.
			currentContentController = defaultController;

			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Finalize
		/// </summary>
		~GenericContentControl()
		{
			// Skips cleanup if Dispose() already ran it.
			if (0 != System.Threading.Interlocked.CompareExchange(ref isDisposed, 1, 0))
				return;

			Dispose(false);
		}

		/// <inheritdoc />
		public void Dispose()
		{
			// Only the first call gets past the exchange, so repeated Dispose calls do nothing.
			if (0 != System.Threading.Interlocked.CompareExchange(ref isDisposed, 1, 0))
				return;

			Dispose(true);
		}
	}
}

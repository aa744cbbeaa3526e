/*
 * Passes window lifecycle events (load, activate, deactivate, before-closing, child-closed,
 * closing, closed and unload) on to the subscribers attached to a window's smart part.
 * GetSubscribers supplies up to two subscribers: the smart part itself, then whatever its smart
 * part info provider returns for the subscriber interface. Each On* method writes a trace line,
 * then calls each subscriber in turn. When a subscriber throws, the error is recorded on the
 * window (except on unload), wrapped in UcSubsystemUnhandledException and handed to the exception
 * handling service. The method then rethrows, so later subscribers for that event are not called.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;
using LorreNor.ExceptionHandling;
using LorreNor.Instrumentation;
using LorreNor.Uc.Infrastructure.Interface;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
	internal class WindowEventsPublicatorBase : IWindowEventsPublicatorInternal
	{
		private readonly IInstrumentationService instrumentationService;
		/// <summary>
		/// Exception handling service passed into every ExceptionHandlingHelper.HandleException
		/// call when a subscriber throws.
		/// </summary>
		private readonly IExceptionHandlingService exceptionPolicy;

		public WindowEventsPublicatorBase(IInstrumentationService instrumentationService,
			IExceptionHandlingService exceptionPolicy)
		{
			// Both services are checked here so that the event methods can use the fields without
			// null checks.
			if(instrumentationService == null)
				throw new ArgumentNullException("instrumentationService");
			if(exceptionPolicy == null)
				throw new ArgumentNullException("exceptionPolicy");

			this.instrumentationService = instrumentationService;
			this.exceptionPolicy = exceptionPolicy;
		}

		#region Implementation of IWindowEventsPublicatorInternal

		/// <summary>
		/// Lazy iterator that yields 0, 1 or 2 subscribers. The smart part itself comes first, then
		/// the object its info provider returns. Nothing in the body runs until the caller starts
		/// enumerating.
		/// </summary>
		public IEnumerable<IWindowEventsSubscriber> GetSubscribers(IWindowInfo windowInfo)
		{
			// Direct cast, so an IWindowInfo that is not a WindowInfo throws InvalidCastException.
			// Because the iterator is deferred, that happens on the first MoveNext inside the
			// caller's foreach, not at the call itself.
			WindowInfo window = (WindowInfo)windowInfo;

			IWindowEventsSubscriber subscriber = window.SmartPart as IWindowEventsSubscriber;
			if(subscriber != null)
				yield return subscriber;

			// The second lookup is independent of the first: it runs even when the smart part
			// already was a subscriber. It asks the Composite UI smart part for info of the
			// subscriber type, and the "as" cast turns any other result into null.
			Microsoft.Practices.CompositeUI.SmartParts.ISmartPartInfoProvider spiProvider =
				window.SmartPart as Microsoft.Practices.CompositeUI.SmartParts.ISmartPartInfoProvider;
			if(spiProvider != null)
			{
				subscriber = spiProvider.GetSmartPartInfo(typeof(IWindowEventsSubscriber)) as IWindowEventsSubscriber;
				if(subscriber != null)
					yield return subscriber;
			}
		}

		/// <summary>
		/// Virtual, like the other event methods except OnClosed and OnUnload, so a derived
		/// publisher can add behaviour around dispatch.
		/// </summary>
		public virtual void OnLoad(IWindowInfo windowInfo)
		{
			Trace.WriteLine(string.Format("WindowEventsPublicator Window Id=[{0}] Event:[{1}]",
				windowInfo.Id,
				"OnLoad"));
			// Only the subscriber call is inside the try. An exception raised while enumerating
			// GetSubscribers, such as the bad cast, escapes without being recorded or passed to
			// the exception policy.
			foreach(IWindowEventsSubscriber subscriber in GetSubscribers(windowInfo))
			{
				try
				{
					subscriber.OnLoad();
				}
				catch(Exception exception)
				{
					// The failure is recorded on the window before the policy runs, so the record
					// exists even if handling itself throws.
					windowInfo.UcWindowInfo.AddShowError(exception);

					UcSubsystemUnhandledException unhandledException =
						new UcSubsystemUnhandledException(windowInfo.SubsystemInfo,
							"ExceptionEventName: UnifiedClient.WindowOnLoad",
							string.Format(@"Ошибка обработчика события загрузки окна с именем [{0}].",
								windowInfo.WindowTitle),
							exception);

					// The policy gets the wrapped exception, a fixed strategy-chain path and the
					// same event name and message as the wrapper. Its returned context decides
					// what is rethrown.
					IExceptionHandlingContext handlingContext =
						ExceptionHandlingHelper.HandleException(exceptionPolicy,
							unhandledException,
							"logicalCatalog://SystemCatalog/CSC/StrategyChains/ExceptionHandling.Uc.Config/SubsystemWindowWorking",
							null,
							"ExceptionEventName: UnifiedClient.WindowOnLoad",
							string.Format(@"Ошибка обработчика события загрузки окна с именем [{0}].",
								windowInfo.WindowTitle),
							null);
					// If the policy produced a wrapper, that wrapper is thrown. Otherwise "throw;"
					// rethrows the original subscriber exception with its stack trace intact.
					// Either way the loop ends. For example, if the smart part's OnLoad throws,
					// the subscriber obtained from the info provider never receives OnLoad.
					if(handlingContext.IsWrapped)
						throw handlingContext.WrapExceptionInstance;
					throw;
				}
			}
		}

		/// <summary>
		/// Same dispatch as OnLoad, except that failures are recorded with AddActivateError.
		/// </summary>
		public virtual void OnActivate(IWindowInfo windowInfo)
		{
			Trace.WriteLine(string.Format("WindowEventsPublicator Window Id=[{0}] Event:[{1}]",
				windowInfo.Id,
				"OnActivate"));
			foreach(IWindowEventsSubscriber subscriber in GetSubscribers(windowInfo))
			{
				try
				{
					subscriber.OnActivate();
				}
				catch(Exception exception)
				{
					windowInfo.UcWindowInfo.AddActivateError(exception);

					UcSubsystemUnhandledException unhandledException =
						new UcSubsystemUnhandledException(windowInfo.SubsystemInfo,
							"ExceptionEventName: UnifiedClient.WindowOnActivate",
							string.Format(@"Ошибка обработчика события активации окна с именем [{0}].",
								windowInfo.WindowTitle),
							exception);

					IExceptionHandlingContext handlingContext =
						ExceptionHandlingHelper.HandleException(exceptionPolicy,
							unhandledException,
							"logicalCatalog://SystemCatalog/CSC/StrategyChains/ExceptionHandling.Uc.Config/SubsystemWindowWorking",
							null,
							"ExceptionEventName: UnifiedClient.WindowOnActivate",
							string.Format(@"Ошибка обработчика события активации окна с именем [{0}].",
								windowInfo.WindowTitle),
							null);
					if(handlingContext.IsWrapped)
						throw handlingContext.WrapExceptionInstance;
					throw;
				}
			}
		}

		/// <summary>
		/// Same dispatch as OnLoad, except that failures are recorded with AddDeactivateError.
		/// </summary>
		public virtual void OnDeactivate(IWindowInfo windowInfo)
		{
			Trace.WriteLine(string.Format("WindowEventsPublicator Window Id=[{0}] Event:[{1}]",
				windowInfo.Id,
				"OnDeactivate"));
			foreach(IWindowEventsSubscriber subscriber in GetSubscribers(windowInfo))
			{
				try
				{
					subscriber.OnDeactivate();
				}
				catch(Exception exception)
				{
					windowInfo.UcWindowInfo.AddDeactivateError(exception);

					UcSubsystemUnhandledException unhandledException =
						new UcSubsystemUnhandledException(windowInfo.SubsystemInfo,
							"ExceptionEventName: UnifiedClient.WindowOnDeactivate",
							string.Format(@"Ошибка обработчика события деактивации окна с именем [{0}].",
								windowInfo.WindowTitle),
							exception);

					IExceptionHandlingContext handlingContext =
						ExceptionHandlingHelper.HandleException(exceptionPolicy,
							unhandledException,
							"logicalCatalog://SystemCatalog/CSC/StrategyChains/ExceptionHandling.Uc.Config/SubsystemWindowWorking",
							null,
							"ExceptionEventName: UnifiedClient.WindowOnDeactivate",
							string.Format(@"Ошибка обработчика события деактивации окна с именем [{0}].",
								windowInfo.WindowTitle),
							null);
					if(handlingContext.IsWrapped)
						throw handlingContext.WrapExceptionInstance;
					throw;
				}
			}
		}

		/// <summary>
		/// The same closeContext and eventArgs objects go to every subscriber. A Cancel value set
		/// by the first subscriber is therefore visible to the second, and the caller sees the
		/// final value after the loop.
		/// </summary>
		public virtual void OnBeforeClosing(IWindowInfo windowInfo,
			WindowCloseContextBase closeContext, CancelEventArgs eventArgs)
		{
			Trace.WriteLine(string.Format("WindowEventsPublicator Window Id=[{0}] Event:[{1}]",
				windowInfo.Id,
				"OnBeforeClosing"));
			foreach(IWindowEventsSubscriber subscriber in GetSubscribers(windowInfo))
			{
				try
				{
					subscriber.OnBeforeClosing(closeContext, eventArgs);
				}
				catch(Exception exception)
				{
					// The before-closing, child-closed, closing and closed events all record their
					// failures through AddCloseError.
					windowInfo.UcWindowInfo.AddCloseError(exception);

					UcSubsystemUnhandledException unhandledException =
						new UcSubsystemUnhandledException(windowInfo.SubsystemInfo,
							"ExceptionEventName: UnifiedClient.WindowOnBeforeClosing",
							string.Format(@"Ошибка обработчика события начала закрытия окна с именем [{0}].",
								windowInfo.WindowTitle),
							exception);

					IExceptionHandlingContext handlingContext =
						ExceptionHandlingHelper.HandleException(exceptionPolicy,
							unhandledException,
							"logicalCatalog://SystemCatalog/CSC/StrategyChains/ExceptionHandling.Uc.Config/SubsystemWindowWorking",
							null,
							"ExceptionEventName: UnifiedClient.WindowOnBeforeClosing",
							string.Format(@"Ошибка обработчика события начала закрытия окна с именем [{0}].",
								windowInfo.WindowTitle),
							null);
					if(handlingContext.IsWrapped)
						throw handlingContext.WrapExceptionInstance;
					throw;
				}
			}
		}

		/// <summary>
		/// Notifies the subscribers of the parent window, not the child. childWindowInfo only
		/// appears in the trace line, and the error message uses the parent's title.
		/// </summary>
		public virtual void OnChildClosed(IWindowInfo windowInfo,
			IWindowInfo childWindowInfo, WindowCloseContextBase closeContext)
		{
			Trace.WriteLine(string.Format("WindowEventsPublicator Window=[{0}] ChildWindow Id=[{1}] Event:[{2}]",
				windowInfo.Id,
				childWindowInfo.Id,
				"OnChildClosed"));
			foreach(IWindowEventsSubscriber subscriber in GetSubscribers(windowInfo))
			{
				try
				{
					// Subscribers receive only the close context, so they cannot tell from this
					// call which child closed.
					subscriber.OnChildClosed(closeContext);
				}
				catch(Exception exception)
				{
					windowInfo.UcWindowInfo.AddCloseError(exception);

					UcSubsystemUnhandledException unhandledException =
						new UcSubsystemUnhandledException(windowInfo.SubsystemInfo,
							"ExceptionEventName: UnifiedClient.WindowOnChildClosed",
							string.Format(@"Ошибка обработчика события закрытия дочернего окна с именем [{0}].",
								windowInfo.WindowTitle),
							exception);

					IExceptionHandlingContext handlingContext =
						ExceptionHandlingHelper.HandleException(exceptionPolicy,
							unhandledException,
							"logicalCatalog://SystemCatalog/CSC/StrategyChains/ExceptionHandling.Uc.Config/SubsystemWindowWorking",
							null,
							"ExceptionEventName: UnifiedClient.WindowOnChildClosed",
							string.Format(@"Ошибка обработчика события закрытия дочернего окна с именем [{0}].",
								windowInfo.WindowTitle),
							null);
					if(handlingContext.IsWrapped)
						throw handlingContext.WrapExceptionInstance;
					throw;
				}
			}
		}

		/// <summary>
		/// Same pattern as OnBeforeClosing: the shared CancelEventArgs lets subscribers read or set
		/// Cancel during closing.
		/// </summary>
		public virtual void OnClosing(IWindowInfo windowInfo,
			WindowCloseContextBase closeContext, CancelEventArgs eventArgs)
		{
			Trace.WriteLine(string.Format("WindowEventsPublicator Window Id=[{0}] Event:[{1}]",
				windowInfo.Id,
				"OnClosing"));
			foreach(IWindowEventsSubscriber subscriber in GetSubscribers(windowInfo))
			{
				try
				{
					subscriber.OnClosing(closeContext, eventArgs);
				}
				catch(Exception exception)
				{
					windowInfo.UcWindowInfo.AddCloseError(exception);

					UcSubsystemUnhandledException unhandledException =
						new UcSubsystemUnhandledException(windowInfo.SubsystemInfo,
							"ExceptionEventName: UnifiedClient.WindowOnClosing",
							string.Format(@"Ошибка обработчика события закрытия окна с именем [{0}].",
								windowInfo.WindowTitle),
							exception);

					IExceptionHandlingContext handlingContext =
						ExceptionHandlingHelper.HandleException(exceptionPolicy,
							unhandledException,
							"logicalCatalog://SystemCatalog/CSC/StrategyChains/ExceptionHandling.Uc.Config/SubsystemWindowWorking",
							null,
							"ExceptionEventName: UnifiedClient.WindowOnClosing",
							string.Format(@"Ошибка обработчика события закрытия окна с именем [{0}].",
								windowInfo.WindowTitle),
							null);
					if(handlingContext.IsWrapped)
						throw handlingContext.WrapExceptionInstance;
					throw;
				}
			}
		}

		/// <summary>
		/// Not virtual, unlike the other window events, so derived publishers cannot override it.
		/// </summary>
		public void OnClosed(IWindowInfo windowInfo, WindowCloseContextBase closeContext)
		{
			Trace.WriteLine(string.Format("WindowEventsPublicator Window Id=[{0}] Event:[{1}]",
				windowInfo.Id,
				"OnClosed"));
			foreach(IWindowEventsSubscriber subscriber in GetSubscribers(windowInfo))
			{
				try
				{
					subscriber.OnClosed(closeContext);
				}
				catch(Exception exception)
				{
					windowInfo.UcWindowInfo.AddCloseError(exception);

					UcSubsystemUnhandledException unhandledException =
						new UcSubsystemUnhandledException(windowInfo.SubsystemInfo,
							"ExceptionEventName: UnifiedClient.WindowOnClosed",
							string.Format(@"Ошибка обработчика события закрытия окна с именем [{0}].",
								windowInfo.WindowTitle),
							exception);

					IExceptionHandlingContext handlingContext =
						ExceptionHandlingHelper.HandleException(exceptionPolicy,
							unhandledException,
							"logicalCatalog://SystemCatalog/CSC/StrategyChains/ExceptionHandling.Uc.Config/SubsystemWindowWorking",
							null,
							"ExceptionEventName: UnifiedClient.WindowOnClosed",
							string.Format(@"Ошибка обработчика события закрытия окна с именем [{0}].",
								windowInfo.WindowTitle),
							null);
					if(handlingContext.IsWrapped)
						throw handlingContext.WrapExceptionInstance;
					throw;
				}
			}
		}

		/// <summary>
		/// Takes the window id and an explicit subscriber sequence instead of an IWindowInfo. It
		/// neither calls GetSubscribers nor touches window state. The caller must supply the
		/// subscribers, for example a list collected earlier through GetSubscribers.
		/// </summary>
		public void OnUnload(Guid id, IEnumerable<IWindowEventsSubscriber> subscribers)
		{
			// A null sequence is rejected before tracing. An empty sequence simply does nothing
			// after the trace line.
			if(subscribers == null)
				throw new ArgumentNullException("subscribers");

			Trace.WriteLine(string.Format("WindowEventsPublicator Window Id=[{0}] Event:[{1}]",
				id,
				"OnUnload"));
			foreach(IWindowEventsSubscriber subscriber in subscribers)
			{
				try
				{
					subscriber.OnUnload();
				}
				catch(Exception exception)
				{
					// No window error record is written here. The wrapper is built with null
					// subsystem info and an empty message, so the policy sees only the event name
					// and the inner exception.
					UcSubsystemUnhandledException unhandledException =
						new UcSubsystemUnhandledException(null,
							"ExceptionEventName: UnifiedClient.WindowOnUnload", string.Empty, exception);

					IExceptionHandlingContext handlingContext =
						ExceptionHandlingHelper.HandleException(exceptionPolicy,
							unhandledException,
							"logicalCatalog://SystemCatalog/CSC/StrategyChains/ExceptionHandling.Uc.Config/SubsystemWindowWorking",
							null,
							"ExceptionEventName: UnifiedClient.WindowOnUnload",
							"Ошибка выгрузки окна.",
							null);
					// Same rethrow rule as the other events. The first failing subscriber stops
					// the unload of the subscribers after it.
					if(handlingContext.IsWrapped)
						throw handlingContext.WrapExceptionInstance;
					throw;
				}
			}
		}

		#endregion
	}
}

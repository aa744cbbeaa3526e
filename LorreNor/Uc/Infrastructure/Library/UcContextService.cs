/*
 * Adapts the shared context service to the client. It resolves the instrumentation service once at
 * construction and takes context data from the base class. When security audit is enabled, each
 * communication hook writes one profiling entry; an exception is recorded in that entry and its
 * type is changed to Error instead of being rethrown. Before a call goes out, the current context
 * is serialized into a header on the supplied collection. RemoveContext clears context stored by
 * context id and by window handle.
 */
using LorreNor.Instrumentation;
using LorreNor.Shared;
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Windows.Forms;
using LanneTra.Security.Audit.Integration;
namespace LorreNor.Uc.Infrastructure.Library
{
    internal sealed class UcContextService : ContextService
    {
        private readonly IServiceProvider serviceProvider;
        private readonly IInstrumentationService instrumentationService;
        public UcContextService(IServiceProvider serviceProvider) : base(serviceProvider)
        {
            this.serviceProvider = serviceProvider;
            /// Инструментирование
            this.instrumentationService = (IInstrumentationService)serviceProvider.GetService(
                typeof(IInstrumentationService));
            /// Инструментирование
        }
        public override ContextData GetContext()
        {
            ContextData result = null;
            if (result == null)
                result = base.GetContext();
            return result;
        }
        /// <summary>
        /// Does nothing when audit is disabled. Otherwise the telemetry header is added whether or
        /// not a context was found, passing null to the serializer in that case.
        /// </summary>
        public override void InvokeCommunicationSafe(NameValueCollection webHeaderCollection)
        {
            if (SecurityAuditConfiguration.Instance.Disabled)
                return;
            // Created before the try block so that the finally block can write the entry on both
            // success and failure.
            var callEntry = this.NewProfilingEntry();
            try
            {
                var contextData = this.GetContext();
                /// Обработка технологического контекста
                if (contextData != null)
                {
                }
                /// Обработка технологического контекста
                webHeaderCollection.Add("X-GARVANEX-T-Context", SerializeTelemetryHeader(contextData));
            }
            catch (Exception exception)
            {
                // The failure is kept out of the caller's communication path: it only shows up in
                // the profiling entry.
                ProfilingEntryHelper.AddMonitoringItem(callEntry, "Exception", exception);
                callEntry.ChangeEventType(TraceEventType.Error);
            }
            finally
            {
                ProfilingEntryHelper.Write(this.instrumentationService, callEntry, "Garvanex-Core-CL");
            }
        }
        /// <summary>
        /// When audit is enabled, each call still writes one Information profiling entry.
        /// </summary>
        public override void InvokeCommunicationResultSafe(NameValueCollection webHeaderCollection)
        {
            if (SecurityAuditConfiguration.Instance.Disabled)
                return;
            var callEntry = this.NewProfilingEntry();
            try
            {
            }
            catch (Exception exception)
            {
                ProfilingEntryHelper.AddMonitoringItem(callEntry, "Exception", exception);
                callEntry.ChangeEventType(TraceEventType.Error);
            }
            finally
            {
                ProfilingEntryHelper.Write(this.instrumentationService, callEntry, "Garvanex-Core-CL");
            }
        }
        /// <summary>
        /// Each call writes its own entry, so an error event type set by one call does not carry
        /// over to later calls.
        /// </summary>
        private IProfilingEntry NewProfilingEntry()
        {
            return this.instrumentationService.CreateProfilingEntry(TraceEventType.Information,
                4,
                Profiling.MadeMessageType(
                "Garvanex-Core-CL", "ContextService"),
                100);
        }
        /// <summary>
        /// Context is removed first by the current context id, then for the recorded window handle
        /// and each of its parent controls. For a button inside a panel on a form, three handles
        /// are cleared.
        /// </summary>
        public override void RemoveContext()
        {
            var localContextId = LocalContext.GetCurrentContextId();
            this.RemoveContextById(localContextId);
            var localHandlerContext = LocalContext.GetCurrentPtrContext();
            if (localHandlerContext != IntPtr.Zero)
            {
                // Control.FromHandle returns null for a handle that is not a control of this
                // process, and then no parent walk happens.
                var ctrl = Control.FromHandle(localHandlerContext);
                if (ctrl != null && ctrl.InvokeRequired)
                {
                    // The walk reads Handle on controls, so it is moved to the owning thread with
                    // a blocking Invoke when called from another thread.
                    _ = ctrl.Invoke(new MethodInvoker(() =>
                    {
                        for (; ctrl != null; ctrl = ctrl.Parent)
                        {
                            var newCtrlHandle = ctrl.Handle;
                            this.RemoveContextByPtrContext(newCtrlHandle);
                        };
                    }));
                }
                else
                {
                    for (; ctrl != null; ctrl = ctrl.Parent)
                    {
                        var newCtrlHandle = ctrl.Handle;
                        this.RemoveContextByPtrContext(newCtrlHandle);
                    };
                }
            }
        }
    }
}

/*
 * Tracks three presentation contexts (the unified client, the active subsystem and the active
 * window) and refreshes every visual state update provider when they change. Each setter compares
 * the new context with the held one. When it differs, the setter refreshes the old context with a
 * BeforeChange stage, swaps it in, then refreshes the new one with AfterChange. All refreshes go
 * through DoRefresh, which runs providers only on the thread that built the service; calls from
 * other threads just flag the context's container. A 500 ms timer on the building thread later
 * refreshes flagged containers and those whose own refresh interval has elapsed.
 */
namespace LorreNor.Uc.Infrastructure.Library.Services
{
    #region using
    using System;
    using System.Collections.Generic;
    using System.Security.Permissions;
    using System.Windows.Forms;
    using LorreNor.Uc.Infrastructure.Interface.Contexts;
    using LorreNor.Uc.Infrastructure.Interface.Providers;
    using LorreNor.Uc.Infrastructure.Interface.Services;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.ObjectBuilder;
    using Timer = System.Windows.Forms.Timer;


    

    #endregion

    /// <summary>
    /// Internal implementation for manage state of Unified Client visual environment
    /// </summary>
    internal class UcVisualStateInternalService : IUcVisualStateInternalService
    {
        /// <summary>
        /// A Windows Forms timer raises Tick on the thread that created it, so together with
        /// baseThreadId it is how off-thread refresh requests reach the inline path of DoRefresh.
        /// </summary>
        private readonly Timer refreshTimer;
        private object lockObject = new object();
        private TimeSpan autoRefreshTimeSpan = TimeSpan.Zero;
        /// <summary>
        /// Order in which context kinds are consulted by FirstAvailablePresentationContext and
        /// GetSortedContexts; it is also passed to every provider in the refresh info.
        /// </summary>
        private VisualStateContextPrioritySet contextPriorities = VisualStateContextPrioritySet.Default;

        /// <summary>
        /// Source of the update providers, searched upward from its root work item, and of the
        /// optional layout service.
        /// </summary>
        private readonly WorkItem workItem;

        /// <summary>
        /// One container per context kind, each holding the current context plus its refresh
        /// bookkeeping.
        /// </summary>
        private readonly ContextContainer<UcPresentationContext> unifiedClientContext = new ContextContainer<UcPresentationContext>();
        private readonly ContextContainer<SubsystemPresentationContext> subsystemContext = new ContextContainer<SubsystemPresentationContext>();
        private readonly ContextContainer<PresentationContext> activeContext = new ContextContainer<PresentationContext>();

        /// <summary>
        /// Thread that constructed the service; DoRefresh calls providers only when running on it.
        /// </summary>
        private readonly int baseThreadId;

        /// <summary>
        /// Unified Client Visual state service class constructor.
        /// </summary>
        [InjectionConstructor]
        public UcVisualStateInternalService(WorkItem workItem)
        {
            this.workItem = workItem;

            // Created in the constructor so it belongs to the same thread recorded in
            // baseThreadId.
            refreshTimer = new System.Windows.Forms.Timer();
            refreshTimer.Tick += RefreshTimerTick;

            baseThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;

            this.RefreshTimerStatus();
        }

        private void RefreshTimerStatus()
        {

            // Polling period in milliseconds, so a deferred or interval-driven refresh waits up to
            // about half a second; a context asking for 200 ms is still refreshed roughly every
            // 500 ms.
            refreshTimer.Interval = 500;

            refreshTimer.Start();
        }

        /// <summary>
        /// Checks the containers in the fixed order unified client, subsystem, active window. Stage
        /// and reason are always SingleChange and AutoRefresh, so the stage of a deferred
        /// off-thread call is not carried over.
        /// </summary>
        private void RefreshTimerTick(object sender, EventArgs e)
        {
            if (unifiedClientContext.WaiteRefresh)
            {
                System.Diagnostics.Trace.WriteLine("UcVisualStateInternalService.Refresh - [UnifiedClientContext] -- Async Version");
                DoRefresh(unifiedClientContext.Id, VisualStateUpdateStageEvent.SingleChange, VisualStateUpdateEvent.AutoRefresh);
            }

            if (subsystemContext.WaiteRefresh)
            {
                System.Diagnostics.Trace.WriteLine("UcVisualStateInternalService.Refresh - [SubsystemContext] -- Async Version");
                DoRefresh(subsystemContext.Id, VisualStateUpdateStageEvent.SingleChange, VisualStateUpdateEvent.AutoRefresh);
            }

            if (activeContext.WaiteRefresh)
            {
                System.Diagnostics.Trace.WriteLine("UcVisualStateInternalService.Refresh - [ActiveContext] -- Async Version");
                DoRefresh(activeContext.Id, VisualStateUpdateStageEvent.SingleChange, VisualStateUpdateEvent.AutoRefresh);
            }
        }

        #region Refresh Helpers

        /// <summary>
        /// Central refresh path for every public member and the timer; an empty id, or one matching
        /// no held context, does nothing.
        /// </summary>
        private void DoRefresh(Guid contextId, VisualStateUpdateStageEvent stage, VisualStateUpdateEvent reason)
        {
            if (contextId == Guid.Empty) return;

            IContextContainer contextContainner = null;
            // The active window is matched first, so if two containers hold contexts with the same
            // id, the window container is the one flagged and timestamped.
            if (activeContext.Id == contextId)
            {
                contextContainner = activeContext;
            }
            else if (subsystemContext.Id == contextId)
            {
                contextContainner = subsystemContext;
            }
            else if (unifiedClientContext.Id == contextId)
            {
                contextContainner = unifiedClientContext;
            }
            else return;

            // Off the base thread only the flag is set; the next tick, on the base thread, sees
            // WaiteRefresh true and returns here to do the work.
            if (baseThreadId != System.Threading.Thread.CurrentThread.ManagedThreadId)
            {
                contextContainner.OneRefresh = true;
            }
            else
            {
                // Cleared before providers run so the timer does not repeat this refresh.
                contextContainner.OneRefresh = false;
                var updaters = new List<IUcVisualStateUpdateProvider>(workItem.RootWorkItem.Providers.GetProviders<IUcVisualStateUpdateProvider>(SearchMode.Up));

                // BeforeChange sorts ascending and AfterChange or SingleChange descending, so
                // priorities 1, 5, 3 run as 1, 3, 5 before a change and 5, 3, 1 after it. Any
                // other stage compares all as equal, leaving the order to List.Sort, which is not
                // stable.
                updaters.Sort((p1, p2) =>
                {
                    if (stage == VisualStateUpdateStageEvent.BeforeChange) return p1.Priority - p2.Priority;
                    if ((stage == VisualStateUpdateStageEvent.AfterChange) || (stage == VisualStateUpdateStageEvent.SingleChange)) return p2.Priority - p1.Priority;
                    return 0;
                });

                // Every provider receives this same object, carrying the refreshed id, all three
                // current contexts and the priority set.
                UcVisualStateRefreshInfo info = new UcVisualStateRefreshInfo(contextId, stage, reason, contextPriorities, 
                    unifiedClientContext.Context, subsystemContext.Context, activeContext.Context);

                // Without a layout service, providers run with no layout suspension.
                IUcLayoutService layoutService = workItem.Services.Get<IUcLayoutService>();
                try
                {
                    if (layoutService != null)
                        layoutService.SuspendLayout();

                    foreach (IUcVisualStateUpdateProvider provider in updaters)
                    {
                        provider.Refresh(info);
                    }
                }
                finally
                {
                    // Sits in finally so layout resumes even when a provider throws; that
                    // exception still leaves before LastRefreshTime is updated.
                    if (layoutService != null)
                        layoutService.ResumeLayout(false);
                }
                // Restarts the interval clock that WaiteRefresh reads.
                contextContainner.LastRefreshTime = DateTime.Now;
            }
        }

        private void RefreshInternal(Guid contextId, VisualStateUpdateStageEvent stage, VisualStateUpdateEvent reason)
        {
            DoRefresh(contextId, stage, reason);
        }

        #endregion

        #region Internal

        /// <summary>
        /// Null is allowed here and clears the subsystem context. With no old context, or a null
        /// new one, the matching BeforeChange or AfterChange call gets an empty id and does
        /// nothing.
        /// </summary>
        private bool SetSubsystemPresentationContextInternal(SubsystemPresentationContext pSubsystemContext)
        {
            if ((pSubsystemContext != null) && (pSubsystemContext.Id == Guid.Empty))
                throw new ArgumentException("Empty Guid is internal Identificator and couldn`t be used for context identifier.", "pSubsystemContext");

            if (subsystemContext.Context != pSubsystemContext)
            {
                RefreshInternal(subsystemContext.Id, VisualStateUpdateStageEvent.BeforeChange, VisualStateUpdateEvent.ChageActiveSubsytem);
                subsystemContext.Context = pSubsystemContext;
                RefreshInternal(subsystemContext.Id, VisualStateUpdateStageEvent.AfterChange, VisualStateUpdateEvent.ChageActiveSubsytem);
                return true;
            }

            return false;
        }

        #endregion

        #region IUcVisualStateInternalService Members

        /// <summary>
        /// BeforeChange goes to the first available context under the old order and AfterChange to
        /// the first under the new one, so the two may reach different contexts. A set equal to the
        /// current one under != changes and refreshes nothing.
        /// </summary>
        public bool RePrioritizeContexts(VisualStateContextPrioritySet prioritySet)
        {
            if (prioritySet == null)
                throw new ArgumentNullException("prioritySet");

            if (contextPriorities != prioritySet)
            {
                RefreshInternal(FirstAvailablePresentationContext == null ? Guid.Empty : FirstAvailablePresentationContext.Id,
                    VisualStateUpdateStageEvent.BeforeChange, VisualStateUpdateEvent.RePrioritizeContexts);
                this.contextPriorities = prioritySet;
                RefreshInternal(FirstAvailablePresentationContext == null ? Guid.Empty : FirstAvailablePresentationContext.Id,
                    VisualStateUpdateStageEvent.AfterChange, VisualStateUpdateEvent.RePrioritizeContexts);
                return true;
            }

            return false;
        }

        public bool RePrioritizeContexts(VisualStateContextType primary, VisualStateContextType secondary, VisualStateContextType tertiary)
        {
            VisualStateContextPrioritySet prioritySet = new VisualStateContextPrioritySet(primary, secondary, tertiary);
            return RePrioritizeContexts(prioritySet);
        }

        public VisualStateContextPrioritySet GetPrioritiesSet()
        {
            return contextPriorities.Clone();
        }
    



        public UcPresentationContext UnifiedClientPresentationContext { get { return unifiedClientContext.Context; } }
        public SubsystemPresentationContext ActiveSubsystemPresentationContext { get { return subsystemContext.Context; } }

        public PresentationContext ActiveWindowPresentationContext { get { return activeContext.Context; } }

        /// <summary>
        /// Returns the first kind in priority order that holds a context. With order Window,
        /// Subsystem, UnifiedClient, no window context and a subsystem context set, it returns the
        /// subsystem context. Kinds the switch does not handle are skipped, and the result is null
        /// when none holds a context.
        /// </summary>
        public PresentationContext FirstAvailablePresentationContext
        {
            get
            {
                foreach (VisualStateContextType contextType in contextPriorities.Priorities)
                {
                    switch (contextType)
                    {
                        case VisualStateContextType.Subsystem:
                            if (subsystemContext.HasContext)
                                return subsystemContext.Context;
                            break;
                        case VisualStateContextType.UnifiedClient:
                            if (unifiedClientContext.HasContext)
                                return unifiedClientContext.Context;
                            break;
                        case VisualStateContextType.Window:
                            if (activeContext.HasContext)
                                return activeContext.Context;
                            break;
                        default:
                            continue;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Same walk, but it collects every held context in priority order; kinds without a context
        /// are left out, and a kind listed twice in the priorities is added twice.
        /// </summary>
        public List<PresentationContext> GetSortedContexts()
        {
            List<PresentationContext> result = new List<PresentationContext>();

            foreach (VisualStateContextType contextType in contextPriorities.Priorities)
            {
                switch (contextType)
                {
                    case VisualStateContextType.Subsystem:
                        if (subsystemContext.HasContext)
                            result.Add(subsystemContext.Context);
                        break;
                    case VisualStateContextType.UnifiedClient:
                        if (unifiedClientContext.HasContext)
                            result.Add(unifiedClientContext.Context);
                        break;
                    case VisualStateContextType.Window:
                        if (activeContext.HasContext)
                            result.Add(activeContext.Context);
                        break;
                    default:
                        continue;
                }
            }
            return result;
        }

        /// <summary>
        /// Unlike the subsystem setter, this refuses null, so through this service the unified
        /// client context can be replaced but not cleared.
        /// </summary>
        public bool SetUnifiedClientPresentationContext(UcPresentationContext pUnifiedClientContext)
        {
            if (pUnifiedClientContext == null)
                throw new ArgumentNullException("pUnifiedClientContext");

            if (pUnifiedClientContext.Id == Guid.Empty)
                throw new ArgumentException("Empty Guid is internal Identificator and couldn`t be used for context identifier.", "pUnifiedClientContext");

            if (unifiedClientContext.Context != pUnifiedClientContext)
            {
                // Before the first assignment there is no old context, so no BeforeChange refresh
                // is attempted.
                if (unifiedClientContext.HasContext)
                    RefreshInternal(unifiedClientContext.Id, VisualStateUpdateStageEvent.BeforeChange, VisualStateUpdateEvent.ChangeUnifiedClientContext);

                unifiedClientContext.Context = pUnifiedClientContext;
                RefreshInternal(unifiedClientContext.Id, VisualStateUpdateStageEvent.AfterChange, VisualStateUpdateEvent.ChangeUnifiedClientContext);
                return true;
            }

            return false;
        }

        /// <summary>
        /// A subsystem change also clears the active window context, because null is passed as the
        /// window context.
        /// </summary>
        public bool SetSubsystemPresentationContext(SubsystemPresentationContext pSubsystemContext)
        {
            if (subsystemContext.Context != pSubsystemContext)
            {
                return SetActivePresentationContext(pSubsystemContext, null);
            }

            return false;
        }


        /// <summary>
        /// The window context is checked before anything changes, and an empty-id subsystem context
        /// throws from the internal setter, also before any change. The subsystem switch runs
        /// first, so its AfterChange providers still see the old window. Returns true if either
        /// context changed.
        /// </summary>
        public bool SetActivePresentationContext(SubsystemPresentationContext pSubsystemContext, PresentationContext pActiveContext)
        {
            if ((pActiveContext != null) && (pActiveContext.Id == Guid.Empty))
                throw new ArgumentException("Empty Guid is internal Identificator and couldn`t be used for context identifier.");

            bool result = SetSubsystemPresentationContextInternal(pSubsystemContext);

            if (activeContext.Context != pActiveContext)
            {
                // Captured before the swap so BeforeChange targets the outgoing window context.
                Guid lastId = activeContext.Id;
                RefreshInternal(lastId, VisualStateUpdateStageEvent.BeforeChange, VisualStateUpdateEvent.ChageActiveWindow);
                activeContext.Context = pActiveContext;
                RefreshInternal(activeContext.Id, VisualStateUpdateStageEvent.AfterChange, VisualStateUpdateEvent.ChageActiveWindow);
                return true;
            }
            return result;
        }



        /// <summary>
        /// A non-empty id matching no held context is silently ignored by DoRefresh; from another
        /// thread the refresh is deferred to the timer.
        /// </summary>
        public void Refresh(Guid internalSubsystemId, Guid contextId)
        {
            if (contextId == Guid.Empty)
                throw new ArgumentException("Empty Guid is internal Identificator and couldn`t be used for refresh.");

            RefreshInternal(contextId, VisualStateUpdateStageEvent.SingleChange, VisualStateUpdateEvent.ManualRefresh);
        }

        /// <summary>
        /// Same path as Refresh; only the SaveActiveState reason tells providers this apart from a
        /// manual refresh.
        /// </summary>
        public void SaveActiveState(Guid internalSubsystemId, Guid contextId)
        {
            if (contextId == Guid.Empty)
                throw new ArgumentException("Empty Guid is internal Identificator and couldn`t be used for save.");

            RefreshInternal(contextId, VisualStateUpdateStageEvent.SingleChange, VisualStateUpdateEvent.SaveActiveState);
        }


        /// <summary>
        /// Internal container for tracking current state of Presentation contexts
        /// </summary>
        private class ContextContainer<TContext> : IContextContainer where TContext : PresentationContext
        {
            /// <summary>
            /// Guid.Empty stands for no context, which is why the public members reject contexts
            /// and ids that are empty.
            /// </summary>
            public Guid Id { get { return HasContext ? Context.Id : Guid.Empty; } }
            public bool HasContext { get { return Context != null; } }
            public TContext Context { get; set; }
            public DateTime LastRefreshTime { get; set; }
            /// <summary>
            /// True when a deferred refresh is flagged or, for a positive
            /// UcEnvironmentRefreshInterval, that many milliseconds have passed since the last
            /// refresh. With 2000 and a last refresh at T, it is false at T+1.5 s and true at T+2.5
            /// s. A container never refreshed keeps DateTime.MinValue, so it is due on the first
            /// tick; zero or less turns interval refreshes off.
            /// </summary>
            public bool WaiteRefresh { get { return HasContext && (OneRefresh || ((Context.UcEnvironmentRefreshInterval > 0) && (DateTime.Now > (LastRefreshTime + TimeSpan.FromMilliseconds(Context.UcEnvironmentRefreshInterval))))); } }

            public bool OneRefresh { get; set; }


            /// <summary>
            /// The cast on set throws InvalidCastException for a context of another type.
            /// </summary>
            PresentationContext IContextContainer.Context { get { return Context; } set { Context = (TContext)value; } }
        }

        /// <summary>
        /// Lets DoRefresh handle the three differently typed containers through one variable.
        /// </summary>
        private interface IContextContainer
        {
            Guid Id { get; }
            bool WaiteRefresh { get; }
            bool HasContext { get; }
            bool OneRefresh { get; set; }

            PresentationContext Context { get; set; }
            DateTime LastRefreshTime { get; set; }
        }

        #endregion

    }
}

/*
 * Gives a subsystem a fire-and-forget refresh request: each call is handed to the thread pool,
 * which forwards it with the subsystem's private id to the internal visual state service.
 */
namespace LorreNor.Uc.Infrastructure.Library.Services
{
    #region using
    using System;
    using System.Threading;
    using LorreNor.Uc.Infrastructure.Interface.Contexts;
    using LorreNor.Uc.Infrastructure.Interface.Services;
    using Microsoft.Practices.ObjectBuilder;
    #endregion

    /// <summary>
    /// Service for controlling of subsystem visual appearance
    /// </summary>
    internal class UcVisualStateService : IUcVisualStateService
    {
        private readonly IUcVisualStateInternalService visualStateService;
        private readonly Guid subsystemPrivateId;

        /// <summary>
        /// Class constructor.
        /// </summary>
        [InjectionConstructor]
        public UcVisualStateService(Guid subsystemPrivateId, IUcVisualStateInternalService visualStateService)
        {
            this.subsystemPrivateId = subsystemPrivateId;
            this.visualStateService = visualStateService;
        }

        #region IUcVisualStateService Members
        /// <summary>
        /// Refreshes subsystem`s visual appearance
        /// </summary>
        public void DoRefreshVisualEnvironment(Guid contextId)
        {
            // Returns at once. Unless the internal service was built on this same pool thread,
            // DoRefresh only flags the context and the timer refreshes later. An empty contextId
            // throws on the pool thread, not to the caller.
            ThreadPool.QueueUserWorkItem(delegate
            {
                visualStateService.Refresh(subsystemPrivateId, contextId);
            });
        }
        #endregion
    }


}

/*
 * Gives a subsystem a refresh entry point bound to its private id, forwarding each request
 * directly to the internal visual state service on the caller's thread.
 */
namespace LorreNor.Uc.Infrastructure.Library.Services
{
    #region using
    using System;
    using LorreNor.Uc.Infrastructure.Interface.Services;
    using Microsoft.Practices.ObjectBuilder;
    #endregion

    /// <summary>
    /// Service for controlling of subsystem visual appearance
    /// </summary>
    internal class UcVisualStatePrivateService : IUcVisualStatePrivateService, IUcVisualStateService
    {
        private readonly Guid subsystemPrivateId;
        private readonly IUcVisualStateInternalService visualStateService;

        /// <summary>
        /// Class constructor.
        /// </summary>
        [InjectionConstructor]
        public UcVisualStatePrivateService(Guid subsystemPrivateId, IUcVisualStateInternalService visualStateService)
        {
            this.subsystemPrivateId = subsystemPrivateId;
            this.visualStateService = visualStateService;
        }

        #region IUcVisualStatePrivateService Members
        /// <summary>
        /// Refreshes subsystem`s visual appearance
        /// </summary>
        public void DoRefreshVisualEnvironment(Guid contextId)
        {
            // Synchronous: on the internal service's base thread providers run before this
            // returns, otherwise the request is only flagged for the timer. An empty contextId
            // throws to the caller.
            visualStateService.Refresh(subsystemPrivateId, contextId);
        }
        #endregion
    }
}

/*
 * Tracks the active subsystem instance by its private Guid. TrySetActiveSubsystem switches only to
 * an id that the subsystem manager resolves to instance info, and hands that info back. IsActive
 * compares against the stored id, and ResetActiveSubsystem sets it back to Guid.Empty.
 */
using System;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;
using Microsoft.Practices.ObjectBuilder;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
    internal class SubsystemNavigationInternalService : ISubsystemNavigationInternalService
    {
        private Guid activeSubsystem;
        private readonly ISubsystemManagerService subsystemManagerService;

        [InjectionConstructor]
        public SubsystemNavigationInternalService(ISubsystemManagerService subsystemManagerService)
        {
            if (subsystemManagerService == null) throw new ArgumentNullException("subsystemManagerService");
            this.subsystemManagerService = subsystemManagerService;
        }
        
        public void ResetActiveSubsystem()
        {
            activeSubsystem = Guid.Empty;
        }

        public bool IsActive(Guid privateId)
        {
            // object.Equals boxes both Guids and compares them by value.
            return Equals(privateId, this.activeSubsystem);
        }
        
        public bool TrySetActiveSubsystem(Guid privateId, out PrivateSubsystemInstanceInfo instanceInfo)
        {
            // For an unknown id the out value stays null and the previously active id is left
            // unchanged.
            instanceInfo = null;
            PrivateSubsystemInstanceInfo candidateInstance = subsystemManagerService.GetInfo(privateId);
            if (candidateInstance == null)
            {
                return false;
            }
            
            activeSubsystem = privateId;
            instanceInfo = candidateInstance;
            return true;
        }
    }
}

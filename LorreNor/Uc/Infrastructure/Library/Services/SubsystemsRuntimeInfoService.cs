/*
 * Keeps a thread-safe registry of runtime info for registered subsystems, keyed by the Name in
 * each instance's Info.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
    internal class SubsystemsRuntimeInfoService : ISubsystemsRuntimeInfoService
    {
        private readonly ConcurrentDictionary<string, SubsystemRuntimeInfo> subsystemDictionary = new ConcurrentDictionary<string, SubsystemRuntimeInfo>();
       
        #region Implementation of ISubsystemsRuntimeInfoService

        public bool TryRegister(PrivateSubsystemInstanceInfo info)
        {
            // A name that is already present makes this return false and leaves the existing entry
            // in place; the new SubsystemRuntimeInfo is built before the add either way.
            return this.subsystemDictionary.TryAdd(info.Info.Name, new SubsystemRuntimeInfo(info));
        }

        void ISubsystemsRuntimeInfoService.UnRegister(string subsystem)
        {
            SubsystemRuntimeInfo value;
            // Removing a name that is not registered is silently ignored.
            this.subsystemDictionary.TryRemove(subsystem, out value);
        }

        IList<SubsystemRuntimeInfo> ISubsystemsRuntimeInfoService.GetSubsystems()
        {
            // Returns a snapshot list, so later registrations and removals do not change it.
            return this.subsystemDictionary.Values.ToList();
        }

        public bool TryGetSubsystem(string name, out SubsystemRuntimeInfo subsystem)
        {
            return this.subsystemDictionary.TryGetValue(name, out subsystem);
        }
        
        #endregion
    }
}

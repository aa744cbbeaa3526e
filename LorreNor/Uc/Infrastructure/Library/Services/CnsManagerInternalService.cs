/*
 * Keeps a registry of CommandNodeSet objects, each stored under a NodeLocatorKey built from a
 * subsystem Guid and the set's name; sets are added, removed and tested for presence through that
 * key.
 */
namespace LorreNor.Uc.Infrastructure.Library.Services {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.Commands;
    using LorreNor.Shared;
    using LorreNor.Uc.Cab.Extension;
    using LorreNor.Uc.Infrastructure.Interface.Commands;
    using LorreNor.Uc.Infrastructure.Interface.Contexts;
    using LorreNor.Uc.Infrastructure.Interface.Providers;
    using LorreNor.Uc.Infrastructure.Interface.Services;

    /// <summary>
    /// Класс CnsManagerInternalService, предоставляет управлением коллекциями команд, компонентов, состояний,
    /// внутренний интерфейс которые используются в классе UnifiedClientShell и других классах, которые имеют 
    /// доступ к UnifiedClientShell.
    /// </summary>
    internal class CnsManagerInternalService : ICnsManagerInternalService {
        private readonly Dictionary<NodeLocatorKey, CommandNodeSet> nodesDictionary;

        public CnsManagerInternalService() {
            nodesDictionary = new Dictionary<NodeLocatorKey, CommandNodeSet>();
        }

        public void AddSet(Guid privateSubsystemId, CommandNodeSet commandsSet) {
            // Dictionary.Add throws ArgumentException when an equal key is already present, so a
            // set whose key matches one already stored is rejected, not replaced.
            nodesDictionary.Add(new NodeLocatorKey(privateSubsystemId, commandsSet.Name), commandsSet);
        }

        public void RemoveSet(Guid privateSubsystemId, String setName) {
            // Dictionary.Remove returns false and changes nothing when no key matches; that result
            // is dropped, so removing an unknown set does nothing.
            nodesDictionary.Remove(new NodeLocatorKey(privateSubsystemId, setName));
        }

        public void RemoveSet(Guid privateSubsystemId, CommandNodeSet commandsSet) {
            nodesDictionary.Remove(new NodeLocatorKey(privateSubsystemId, commandsSet.Name));
        }

        /// <summary>
        /// The check goes through the key built from the set's name, not through the instance
        /// passed in; a null set throws on the Name access.
        /// </summary>
        public bool ContainsSet(Guid privateSubsystemId, CommandNodeSet commandsSet) {
            return nodesDictionary.ContainsKey(new NodeLocatorKey(privateSubsystemId, commandsSet.Name));
        }
    }
}

/*
 * Wraps one registered extension's data as an item kept by a store group. TryCreate is the only
 * way to build one: it checks that an application scope was given, then runs the private
 * constructor. The constructor copies the id, timestamp, source, scope and the alert, variable and
 * file lists out of the registration data. Any exception is handed back through the out parameter
 * rather than thrown.
 */
using System;
using System.Collections.Generic;

namespace LanneTra.Configuration
{
    internal sealed class ExtensionStoreItem
    {
        public static bool TryCreate(ApplicationScope applicationScope, RegisterExtensionData registerExtensionData, out ExtensionStoreItem extensionStoreItem, out Exception exception)
        {
            try
            {
                // The application scope is only checked for null here; it is neither stored nor
                // passed on.
                if (applicationScope == null) { extensionStoreItem = default; exception = new ApplicationException("Не создан объект описания приложения"); return false; }
                extensionStoreItem = new ExtensionStoreItem(registerExtensionData);
                exception = default;
                return true;
            }
            catch (Exception exc)
            {
                // A null registerExtensionData makes the constructor throw ArgumentNullException,
                // which ends up here as a false result with that exception.
                extensionStoreItem = default;
                exception = exc;
                return false;
            }
        }
        private readonly RegisterExtensionData registerExtensionData;
        private readonly ExtensionScope extensionScope;
        private readonly List<ConfigurationAlert> alerts;
        private readonly List<ConfigurationVariableDefinition> variables;
        private readonly List<ConfigurationFileDefinition> files;

        private ExtensionStoreItem(RegisterExtensionData registerExtensionData)
        {
            this.registerExtensionData = registerExtensionData ?? throw new ArgumentNullException(nameof(registerExtensionData));
            this.ExtensionId = registerExtensionData.Id;
            this.ExtensionTimestamp = registerExtensionData.InventoryTimestamp;
            this.ExtensionSource = registerExtensionData.ExtensionSource;
            this.extensionScope = registerExtensionData.ExtensionScope;
            // The lists are taken by reference, so later changes made through the registration
            // data show through Files, Variables and Alerts.
            this.alerts = registerExtensionData.Alerts;
            this.variables = registerExtensionData.Variables;
            this.files = registerExtensionData.Files;
        }

        public string ExtensionId { get; }
        public long ExtensionTimestamp { get; }
        public string ExtensionSource { get; }
        public List<ConfigurationFileDefinition> Files => files;
        public List<ConfigurationVariableDefinition> Variables => variables;
        public List<ConfigurationAlert> Alerts => alerts;
        public ExtensionScope ExtensionScope => extensionScope;
        public RegisterExtensionData ExtensionData => this.registerExtensionData;
    }
}

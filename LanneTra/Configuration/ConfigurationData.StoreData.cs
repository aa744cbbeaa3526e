/*
 * Wraps a DataCollection in a read-only struct so it can be handed out as IConfigurationData.
 * Every variable, template, filter and caching-folder call is forwarded unchanged to the wrapped
 * collection, and the struct keeps no state of its own. ConfigurationData builds one for each area
 * it loads, and another over an empty collection when a requested area is absent.
 */
using System;
using System.Collections.Generic;

namespace LanneTra.Configuration
{
    partial class ConfigurationData
    {
        private readonly struct StoreData : IConfigurationData
        {
            private readonly DataCollection dataCollection;

            public StoreData(DataCollection dataCollection)
            {
                // Rejecting null here means the forwarding members below can use the field without
                // their own checks.
                this.dataCollection = dataCollection ?? throw new ArgumentNullException(nameof(dataCollection));
            }

            public IConfigurationVariable<string> GetVariable(IConfigurationVariableKey variableKey) => dataCollection.GetVariable(variableKey);

            public IConfigurationVariable<string> GetVariable(VariableKeyBuilder keyBuilder) => dataCollection.GetVariable(keyBuilder);

            public IConfigurationVariable<string> GetVariable(string variableName) => dataCollection.GetVariable(variableName);

            public IEnumerable<IConfigurationVariable<string>> SelectVariables(Filter filter) => dataCollection.SelectVariables(filter);

            public IConfigurationFile GetTemplate(string filename) => dataCollection.GetTemplate(filename);

            public IConfigurationFile GetTemplate(FileKeyBuilder keyBuilder) => dataCollection.GetTemplate(keyBuilder);

            public IConfigurationFile GetTemplate(IConfigurationFileKey fileKey) => dataCollection.GetTemplate(fileKey);

            public IEnumerable<IConfigurationFile> SelectTemplates(Filter filter) => dataCollection.SelectTemplates(filter);

            public IConfigurationDirectory GetCachingFolder(string directoryName) => dataCollection.GetCachingFolder(directoryName);
        }
    }
}

using System;
using System.Collections.Generic;

namespace LanneTra.Configuration
{
    internal sealed class ConfigurationDataLoader
    {
        private readonly ApplicationScope applicationScope;

        public ConfigurationDataLoader(ApplicationScope applicationScope)
        {
            this.applicationScope = applicationScope ?? throw new ArgumentNullException(nameof(applicationScope));
        }

        public bool Refresh(ApplicationContext applicationContext, IReadOnlyList<ConfigurationScope> scopes, out ConfigurationRegisterData data)
        {
            data = null;
            return false;
        }
    }
}

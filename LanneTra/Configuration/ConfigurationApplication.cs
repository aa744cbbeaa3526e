/*
 * A configuration element tied to one application scope, which is fixed at construction and
 * exposed read-only through Scope.
 */
namespace LanneTra.Configuration
{
    internal sealed class ConfigurationApplication : ConfigurationElement
    {
        private readonly ApplicationScope scope;

        internal ConfigurationApplication(ApplicationScope scope, ConfigurationAllAttributes attributes) : base()
        {
            this.scope = scope;
        }

        public ApplicationScope Scope => scope;
    }
}

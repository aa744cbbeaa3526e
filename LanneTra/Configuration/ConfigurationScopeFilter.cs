/*
 * Serves as the abstract base for filters that decide whether a scope matches. It records the
 * scope type and kind it targets and offers static factories that hand construction to the scope
 * subclasses.
 */
using System;

namespace LanneTra.Configuration
{
    public abstract class ConfigurationScopeFilter
    {
        protected readonly Type ScopeType;
        internal readonly ConfigurationScope.ScopeKind Kind;

        internal ConfigurationScopeFilter(Type type, ConfigurationScope.ScopeKind kind)
        {
            // A filter always knows its target type, because OfType compares against it, so null
            // is rejected at construction.
            ScopeType = type ?? throw new ArgumentNullException(nameof(type));
            Kind = kind;
        }

        public abstract bool Suit(ConfigurationScope scope);
        public static ConfigurationScopeFilter Application(string name, string version) => ApplicationScope.FilterByNameVersion(name, version);
        public static ConfigurationScopeFilter Block(string name, string version) => BlockScope.FilterByNameVersion(name, version);
        public static ConfigurationScopeFilter Extension(string type, string name, string version) => ExtensionScope.FilterByNameVersion(type, name, version);
        /// <summary>
        /// With a null versionFilter this overload is also what a call with only type and name
        /// resolves to.
        /// </summary>
        public static ConfigurationScopeFilter Extension(string type, string name, Func<string, bool> versionFilter = null) => ExtensionScope.FilterByNameVersion(type, name, versionFilter);
        public static ConfigurationScopeFilter ExtensionByType(string type, string name, string typeVersion) => ExtensionScope.FilterByNameAndTypeVersion(type, name, typeVersion);

        public static implicit operator ConfigurationScopeFilter(ConfigurationScope scope)
        {
            // A null scope converts to a null filter instead of throwing, so a null scope can be
            // passed where a filter is expected.
            return scope is null ? null : scope.ToFilter();
        }

        public bool OfType<TScope>() where TScope : ConfigurationScope
        {
            // The type match is exact, so a subclass of TScope does not count as TScope.
            return ScopeType == typeof(TScope);
        }
    }
}

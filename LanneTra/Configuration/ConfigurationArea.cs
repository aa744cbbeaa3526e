/*
 * Groups up to three configuration scopes into an immutable key that can be compared, hashed and
 * matched against scope filters. The constructor places each scope in a three-slot array at the
 * index given by its Kind and folds the scopes' hash codes into a cached code. Suit checks each
 * filter against the scope in the slot for that filter's kind.
 */
using System;
using System.Diagnostics;

namespace LanneTra.Configuration
{
    [DebuggerDisplay("Scope: Application: {Application}, Block: {Block}, Extension: {Extension}")]
    internal readonly struct ConfigurationArea : IEquatable<ConfigurationArea>
    {
        private readonly ConfigurationScope[] scopes;
        private readonly int code;

        public ConfigurationArea(ApplicationScope application, BlockScope block, ExtensionScope extension)
        {
            scopes = new ConfigurationScope[3];

            // Hashes fold in the order application, extension, block. A null scope adds 0 but
            // still costs a multiply, so an area holding only an application with hash h gets
            // ((794 ^ h) * 397) * 397.
            code = 2;
            code = code * 397 ^ SetScopeInstance(scopes, application);
            code = code * 397 ^ SetScopeInstance(scopes, extension);
            code = code * 397 ^ SetScopeInstance(scopes, block);
        }

        private static int SetScopeInstance(ConfigurationScope[] scopes, ConfigurationScope scope)
        {
            if (scope == null)
                return 0;

            // Each kind may appear only once: a second scope of the same kind throws instead of
            // overwriting the first.
            if (scopes[(int)scope.Kind] != null)
                throw new ArgumentException("duplicate scope type");

            scopes[(int)scope.Kind] = scope;
            return scope.GetHashCode();
        }

        public static bool Equals(ConfigurationArea left, ConfigurationArea right)
        {
            // A default instance has no array, so two defaults are equal but a default never
            // equals a constructed area.
            if (left.scopes == null && right.scopes == null)
                return true;

            if (left.scopes == null || right.scopes == null)
                return false;

            if (left.scopes.Length != right.scopes.Length)
                return false;

            for (var i = 0; i < left.scopes.Length; i++)
            {
                var l = left.scopes[i];
                var r = right.scopes[i];
                
                if (l != r)
                    return false;
            }

            return true;
        }

        public ApplicationScope Application => (ApplicationScope)scopes[0];

        public ExtensionScope Extension => (ExtensionScope)scopes[1];

        public BlockScope Block => (BlockScope)scopes[2];

        public bool Equals(ConfigurationArea other) => Equals(this, other);

        public override bool Equals(object? obj)
        {
            return obj is ConfigurationArea area &&
                   Equals(this, area);
        }

        public override int GetHashCode() => code;

        public bool Suit(ConfigurationScopeFilter[]? filters)
        {
            if (filters == null)
                return true;

            foreach (var filter in filters)
            {
                if (filter == null)
                    continue;

                var index = (int)filter.Kind;
                // A filter whose kind has no slot, or any filter on a default instance, is checked
                // against null rather than skipped.
                var instance = scopes != null && index < scopes.Length ? scopes[index] : null;
                if (!filter.Suit(instance))
                    return false;
            }

            return true;
        }
    }
}

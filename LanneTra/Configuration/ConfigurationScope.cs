/*
 * Serves as the abstract base for application, block and extension scopes. It gives them one
 * equality rule that compares only scopes of the same concrete subtype, and each subtype supplies
 * its own comparison.
 */
using System;

namespace LanneTra.Configuration
{
    public abstract partial class ConfigurationScope : IEquatable<ConfigurationScope>
    {
        internal abstract IKey GetKey();
        internal abstract ScopeKind Kind { get; }
        public abstract bool Equals(ConfigurationScope other);
        public abstract ConfigurationScopeFilter ToFilter();

        public static bool Equals(ConfigurationScope left, ConfigurationScope right)
        {
            // The same reference, including two nulls, is equal. Otherwise a single null is
            // unequal.
            if (ReferenceEquals(left, right))
                return true;
            if (left is null || right is null)
                return false;
            if (left is ApplicationScope a && right is ApplicationScope b)
                return ApplicationScope.Equals(a, b);
            if (left is BlockScope c && right is BlockScope d)
                return BlockScope.Equals(c, d);
            if (left is ExtensionScope e && right is ExtensionScope f)
                return ExtensionScope.Equals(e, f);
            // Scopes of different subtypes never compare equal, for example an ApplicationScope
            // against a BlockScope.
            return false;
        }

        public static bool operator ==(ConfigurationScope left, ConfigurationScope right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ConfigurationScope left, ConfigurationScope right)
        {
            return !Equals(left, right);
        }

        internal enum ScopeKind
        {
            ApplicationScope,
            ExtensionScope,
            BlockScope
        }

        /// <summary>
        /// Object-level equality and hashing throw. Scopes therefore can't serve as keys in
        /// default-comparer dictionaries or sets and must be compared with == or the typed Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            throw new NotSupportedException();
        }

        public override int GetHashCode()
        {
            throw new NotSupportedException();            
        }
    }
}

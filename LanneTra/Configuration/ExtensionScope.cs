/*
 * Represents a configuration scope identified by an extension's type, name and version string, and
 * also carries a semantic version parsed from that string. Callers get instances through the
 * string-based CreateScope. It parses the version with the global ConfigurationContext and asks
 * that context to register a scope under a Key built from the same values, passing the IKey
 * overload of CreateScope as the factory. The scope, its Key and its filters compute equality and
 * hash codes from type, name and version with ordinal comparison, and ignore the semantic version.
 * Three private filter classes match scopes by exact version, by a version predicate, or by a
 * version prefix.
 */
using System;
using System.Diagnostics;

namespace LanneTra.Configuration
{
    [DebuggerDisplay("{GetType().Name}: {type}/{name}({version})")]
    public sealed class ExtensionScope : ConfigurationScope, IEquatable<ExtensionScope>
    {
        private readonly string type;
        private readonly string name;
        private readonly string version;
        /// <summary>
        /// Not part of equality or the hash code, so two scopes with the same version string
        /// compare equal whatever this holds.
        /// </summary>
        private readonly ISemanticVersion semanticVersion;

        /// <summary>
        /// Hash code computed once in the constructor; it stays valid because every field it is
        /// built from is readonly.
        /// </summary>
        private readonly int code;

        private ExtensionScope(string type, string name, string version, ISemanticVersion semanticVersion)
        {
            this.type = type;
            this.name = name;
            this.version = version;
            this.semanticVersion = semanticVersion;
            unchecked
            {
                // Seed 3, then for each field multiply by 397 and XOR in that string's hash
                // (multiplication binds tighter than ^), with null contributing 0; unchecked lets
                // overflow wrap. With all three fields null the result is 3 * 397 * 397 * 397 =
                // 187712319.
                code = 3;
                code = code * 397 ^ (type?.GetHashCode() ?? 0);
                code = code * 397 ^ (name?.GetHashCode() ?? 0);
                code = code * 397 ^ (version?.GetHashCode() ?? 0);
            }
        }

        internal static ExtensionScope CreateScope(string type, string name, string version)
        {
            // The return value of TryGetVersion is not checked, so a version string that fails to
            // parse still produces a scope carrying whatever TryGetVersion left in
            // semanticVersion.
            ConfigurationContext context = ConfigurationContext.Global;
            context.TryGetVersion(version, out var semanticVersion);
            // The method group CreateScope here binds to the IKey overload below, which unwraps
            // the Key and constructs the scope.
            return context.RegisterScope<ExtensionScope>(
                CreateKey(type, name, version, semanticVersion),
                CreateScope);
        }

        /// <summary>
        /// Both null, or the same reference, gives true; exactly one null gives false. Comparing
        /// the cached codes first rejects most unequal pairs before any string is compared.
        /// </summary>
        public static bool Equals(ExtensionScope other1, ExtensionScope other2)
        {
            if (ReferenceEquals(other1, other2)) return true;
            if (other1 is null || other2 is null) return false;

            return other1.code == other2.code
                   && string.Equals(other1.type, other2.type, StringComparison.Ordinal)
                   && string.Equals(other1.name, other2.name, StringComparison.Ordinal)
                   && string.Equals(other1.version, other2.version, StringComparison.Ordinal);
        }

        internal static IKey CreateKey(string type, string name, string version, ISemanticVersion semanticVersion)
        {
            return new Key(type, name, version, semanticVersion);
        }

        /// <summary>
        /// The argument must be this class's Key; any other IKey fails the cast, and null fails the
        /// unboxing.
        /// </summary>
        internal static ExtensionScope CreateScope(IKey arg)
        {
            return ((Key)arg).CreateScope();
        }

        /// <summary>
        /// The returned filter matches scopes whose type, name and version are all equal to the
        /// arguments.
        /// </summary>
        public static ConfigurationScopeFilter FilterByNameVersion(string type, string name, string version)
        {
            return new Filter2(type, name, version);
        }

        /// <summary>
        /// A null versionFilter accepts every version; see Filter3.
        /// </summary>
        public static ConfigurationScopeFilter FilterByNameVersion(string type, string name, Func<string, bool> versionFilter)
        {
            return new Filter3(type, name, versionFilter);
        }

        /// <summary>
        /// Matches by version prefix, so typeVersion "1.2" matches Version "1.2.3" and also "1.25";
        /// a null typeVersion matches any non-null version.
        /// </summary>
        public static ConfigurationScopeFilter FilterByNameAndTypeVersion(string type, string name, string typeVersion)
        {
            return new Filter4(type, name, typeVersion);
        }

        public static bool operator ==(ExtensionScope left, ExtensionScope right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ExtensionScope left, ExtensionScope right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// 扩展类型。
        /// </summary>
        public string Type => type;

        /// <summary>
        /// 扩展名称。
        /// </summary>
        public string Name => name;

        /// <summary>
        /// 扩展版本。
        /// </summary>
        public string Version => version;

        /// <summary>
        /// 扩展版本作用域。
        /// </summary>
        public ISemanticVersion SemanticVersion => semanticVersion;

        /// <summary>
        /// Passed as the scope kind by every filter below, so filters and scopes agree on it.
        /// </summary>
        internal override ScopeKind Kind => ScopeKind.ExtensionScope;

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return code;
        }

        /// <summary>
        /// Builds a Key from the same fields as CreateKey, so it equals the key this scope was
        /// registered under.
        /// </summary>
        internal override IKey GetKey()
        {
            return new Key(type, name, version, semanticVersion);
        }

        #region Equality

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return obj is ExtensionScope other && Equals(this, other);
        }

        /// <inheritdoc />
        public override bool Equals(ConfigurationScope obj)
        {
            return obj is ExtensionScope other && Equals(this, other);
        }

        /// <inheritdoc />
        public bool Equals(ExtensionScope other)
        {
            return Equals(this, other);
        }



        /// <inheritdoc />
        public override ConfigurationScopeFilter ToFilter()
        {
            // The exact-match filter built here matches this scope and every scope equal to it.
            return new Filter2(type, name, version);
        }

        /// <summary>
        /// Same ordinal test as Equals, but it takes raw strings and skips the hash-code shortcut.
        /// </summary>
        public bool Suit(string suitType, string suitName, string suitVersion)
        {
            return string.Equals(type, suitType, StringComparison.Ordinal)
                   && string.Equals(name, suitName, StringComparison.Ordinal)
                   && string.Equals(version, suitVersion, StringComparison.Ordinal);
        }

        #endregion


        /// <summary>
        /// Exact-match filter. Its hash also mixes in ScopeType, so it does not coincide with the
        /// hash of the scope it was made from.
        /// </summary>
        [DebuggerDisplay("{GetType().Name}: {name}({version})")]
        private sealed class Filter2 : ConfigurationScopeFilter, IEquatable<Filter2>
        {
            private readonly string type;
            private readonly string name;
            private readonly string version;

            private readonly int code;

            public Filter2(string type, string name, string version) : base(typeof(ExtensionScope), ScopeKind.ExtensionScope)
            {
                this.type = type;
                this.name = name;
                this.version = version;
                unchecked
                {
                    code = 3;
                    // ScopeType comes from the base constructor, which receives
                    // typeof(ExtensionScope).
                    code = code * 397 ^ ScopeType.GetHashCode();
                    code = code * 397 ^ (type?.GetHashCode() ?? 0);
                    code = code * 397 ^ (name?.GetHashCode() ?? 0);
                    code = code * 397 ^ (version?.GetHashCode() ?? 0);
                }
            }
            public static bool operator ==(Filter2 left, Filter2 right)
            {
                return Equals(left, right);
            }

            public static bool operator !=(Filter2 left, Filter2 right)
            {
                return !Equals(left, right);
            }

            /// <inheritdoc />
            public override bool Suit(ConfigurationScope other)
            {
                // Any other kind of scope, or null, never matches.
                if (other is not ExtensionScope extensionScope) return false;
                if (ScopeType != extensionScope.GetType()) return false;
                // The static string.Equals compares ordinally, and two nulls count as equal.
                if (string.Equals(type, extensionScope.Type) && string.Equals(name, extensionScope.Name) &&
                    string.Equals(version, extensionScope.Version)) return true;

                return false;
            }

            /// <inheritdoc />
            public bool Equals(Filter2? other)
            {
                if (other is null) return false;
                if (ReferenceEquals(this, other)) return true;
                // Rejects derived types, so a filter only equals another filter of exactly the
                // same class.
                if (other.GetType() != GetType()) return false;
                return code == other.code
                    && string.Equals(type, other.type, StringComparison.Ordinal)
                    && string.Equals(name, other.name, StringComparison.Ordinal)
                    && string.Equals(version, other.version, StringComparison.Ordinal);
            }

            /// <inheritdoc />
            public override bool Equals(object? obj)
            {
                return obj is Filter2 other && Equals(other);
            }

            /// <inheritdoc />
            public override int GetHashCode()
            {
                return code;
            }
        }
        /// <summary>
        /// Prefix filter: a scope matches when its Version starts with this filter's version.
        /// </summary>
        [DebuggerDisplay("{GetType().Name}: {name}({version})")]
        private sealed class Filter4 : ConfigurationScopeFilter, IEquatable<Filter4>
        {
            private readonly string type;
            private readonly string name;
            private readonly string version;

            private readonly int code;

            public Filter4(string type, string name, string version) : base(typeof(ExtensionScope), ScopeKind.ExtensionScope)
            {
                this.type = type;
                this.name = name;
                // A null prefix becomes empty, and an empty prefix matches every non-null Version.
                this.version = version ?? string.Empty;
                unchecked
                {
                    code = 3;
                    code = code * 397 ^ ScopeType.GetHashCode();
                    code = code * 397 ^ (type?.GetHashCode() ?? 0);
                    code = code * 397 ^ (name?.GetHashCode() ?? 0);
                    // Here version is the constructor parameter, not the field, so a null argument
                    // contributes 0 rather than the hash of the empty string.
                    code = code * 397 ^ (version?.GetHashCode() ?? 0);
                }
            }
            public static bool operator ==(Filter4 left, Filter4 right)
            {
                return Equals(left, right);
            }

            public static bool operator !=(Filter4 left, Filter4 right)
            {
                return !Equals(left, right);
            }

            /// <inheritdoc />
            public override bool Suit(ConfigurationScope other)
            {
                if (other is not ExtensionScope extensionScope) return false;
                if (ScopeType != extensionScope.GetType()) return false;
                // Scopes with a null Version are rejected before StartsWith is called; the
                // comparison is ordinal.
                if (string.Equals(type, extensionScope.Type) && string.Equals(name, extensionScope.Name) &&
                    extensionScope.Version != null && extensionScope.Version.StartsWith(version, StringComparison.Ordinal)) return true;

                return false;
            }

            /// <inheritdoc />
            public bool Equals(Filter4? other)
            {
                if (other is null) return false;
                if (ReferenceEquals(this, other)) return true;
                if (other.GetType() != GetType()) return false;
                return code == other.code
                    && string.Equals(type, other.type, StringComparison.Ordinal)
                    && string.Equals(name, other.name, StringComparison.Ordinal)
                    && string.Equals(version, other.version, StringComparison.Ordinal);
            }

            /// <inheritdoc />
            public override bool Equals(object? obj)
            {
                return obj is Filter4 other && Equals(other);
            }

            /// <inheritdoc />
            public override int GetHashCode()
            {
                return code;
            }
        }
        /// <summary>
        /// Predicate filter: type and name must match exactly, and the caller's delegate decides
        /// the version.
        /// </summary>
        [DebuggerDisplay("{GetType().Name}: {name}")]
        private sealed class Filter3 : ConfigurationScopeFilter, IEquatable<Filter3>
        {
            private readonly string type;
            private readonly string name;
            private readonly int code;
            /// <summary>
            /// Receives the scope's Version, which may be null.
            /// </summary>
            private readonly Func<string, bool> versionFilter;

            public Filter3(string type, string name, Func<string, bool> versionFilter) : base(typeof(ExtensionScope), ScopeKind.ExtensionScope)
            {
                this.type = type;
                this.name = name;
                // With no predicate supplied, every version is accepted.
                this.versionFilter = versionFilter ?? (_ => true);
                unchecked
                {
                    code = 3;
                    code = code * 397 ^ ScopeType.GetHashCode();
                    code = code * 397 ^ (type?.GetHashCode() ?? 0);
                    code = code * 397 ^ (name?.GetHashCode() ?? 0);
                    // As in Filter4, this hashes the parameter, so a null predicate contributes 0
                    // even though the field holds the default delegate.
                    code = code * 397 ^ (versionFilter?.GetHashCode() ?? 0);
                }
            }
            public static bool operator ==(Filter3 left, Filter3 right)
            {
                return Equals(left, right);
            }

            public static bool operator !=(Filter3 left, Filter3 right)
            {
                return !Equals(left, right);
            }

            /// <inheritdoc />
            public override bool Suit(ConfigurationScope other)
            {
                if (other is not ExtensionScope extensionScope) return false;
                if (ScopeType != extensionScope.GetType()) return false;
                if (string.Equals(type, extensionScope.Type) && string.Equals(name, extensionScope.Name) &&
                    versionFilter(extensionScope.Version)) return true;

                return false;
            }

            /// <inheritdoc />
            public bool Equals(Filter3? other)
            {
                if (other is null) return false;
                if (ReferenceEquals(this, other)) return true;
                if (other.GetType() != GetType()) return false;
                return code == other.code
                    && string.Equals(type, other.type, StringComparison.Ordinal)
                    && string.Equals(name, other.name, StringComparison.Ordinal)
                    && versionFilter == other.versionFilter;
            }

            /// <inheritdoc />
            public override bool Equals(object? obj)
            {
                return obj is Filter3 other && Equals(other);
            }

            /// <inheritdoc />
            public override int GetHashCode()
            {
                return code;
            }
        }

        /// <summary>
        /// Registration key handed to ConfigurationContext. Equality and hash use the scope type,
        /// type, name and version, so keys that differ only in semanticVersion are equal.
        /// </summary>
        private readonly struct Key : IKey, IEquatable<IKey>, IEquatable<Key>
        {
            private readonly int code;
            private readonly Type scopeType;
            private readonly string type;
            private readonly string name;
            private readonly string version;
            /// <summary>
            /// Carried only so CreateScope can pass it on to the new scope.
            /// </summary>
            private readonly ISemanticVersion semanticVersion;

            public Key(string type, string name, string version, ISemanticVersion semanticVersion)
            {
                scopeType = typeof(ExtensionScope);
                this.type = type;
                this.name = name;
                this.version = version;
                this.semanticVersion = semanticVersion;
                // Seeded from the scope type's hash rather than 3, so a Key's hash differs from
                // the hash of the scope it creates.
                code = scopeType.GetHashCode();
                code = code * 397 ^ (this.type?.GetHashCode() ?? 0);
                code = code * 397 ^ (this.name?.GetHashCode() ?? 0);
                code = code * 397 ^ (this.version?.GetHashCode() ?? 0);
            }

            public static bool operator ==(Key left, Key right)
            {
                return left.Equals(right);
            }

            public static bool operator !=(Key left, Key right)
            {
                return !left.Equals(right);
            }

            /// <summary>
            /// Each call constructs a new instance from the key's fields.
            /// </summary>
            public ExtensionScope CreateScope()
            {
                return new ExtensionScope(type, name, version, semanticVersion);
            }

            #region Key - Equals

            public bool Equals(Key other)
            {
                // The string == operator is ordinal, the same comparison ExtensionScope.Equals
                // uses. The code check comes first and rejects most mismatches cheaply.
                return code == other.code
                       && scopeType == other.scopeType
                       && type == other.type
                       && name == other.name
                       && version == other.version;
            }

            public bool Equals(IKey obj)
            {
                // Other IKey implementations never equal this Key, even when their values match.
                return obj is Key other && Equals(other);
            }

            public override bool Equals(object obj)
            {
                return obj is Key other && Equals(other);
            }

            public override int GetHashCode()
            {
                return code;
            }

            #endregion
        }
    }
}

/*
 * Models an application configuration scope identified by a name and a version string. Create
 * looks the version up as a semantic version through the global context, wraps all three values in
 * a Key and passes that key and the CreateScope factory to RegisterScope; the private constructor
 * is reached only through Key.CreateScope. Scopes, filters and keys compare only name and version
 * ordinally, behind a precomputed hash, so the semantic version is carried along but never
 * compared. Filter2 selects scopes with the same name and version.
 */
using System;
using System.Diagnostics;

namespace LanneTra.Configuration;

[DebuggerDisplay("{GetType().Name}: {name}({version})")]
public sealed class ApplicationScope : ConfigurationScope, IEquatable<ApplicationScope>
{
    private readonly string name;
    private readonly string version;
    /// <summary>
    /// Whatever TryGetVersion wrote out; kept for callers and the key, but left out of equality and
    /// the hash code.
    /// </summary>
    private readonly ISemanticVersion semanticVersion;
    /// <summary>
    /// Hash code fixed at construction, which is sound because name and version are readonly. With
    /// both null it is (3 * 397) = 1191, then 1191 * 397 = 472827.
    /// </summary>
    private readonly int code;

    private ApplicationScope(string name, string version, ISemanticVersion semanticVersion)
    {
        this.name = name;
        this.version = version;
        this.semanticVersion = semanticVersion;
        // Unchecked lets the multiply-and-XOR chain wrap on overflow instead of throwing in a
        // checked build.
        unchecked
        {
            code = 3;
            code = ((code * 397) ^ (name?.GetHashCode() ?? 0));
            code = ((code * 397) ^ (version?.GetHashCode() ?? 0));
        }
    }

    public string Name => name;

    public string Version => version;

    public ISemanticVersion SemanticVersion => semanticVersion;

    internal static ApplicationScope Create(string name, string version)
    {
        // The result of TryGetVersion is ignored, so a version string it cannot read still yields
        // a scope with whatever semanticVersion it wrote out.
        Configuration.ConfigurationContext.Global.TryGetVersion(version, out var semanticVersion);
        return Configuration.ConfigurationContext.Global.RegisterScope<ApplicationScope>(CreateKey(name, version, semanticVersion), CreateScope);
    }

    internal override ScopeKind Kind => ScopeKind.ApplicationScope;

    public static bool Equals(ApplicationScope other1, ApplicationScope other2)
    {
        // Reference equality first also makes two nulls equal; the object casts on the next line
        // keep the overloaded == from recursing into this method.
        if (ReferenceEquals(other1, other2)) return true;
        if ((object)other1 == null || (object)other2 == null) return false;
        // The cheap hash comparison rules out most mismatches before the string comparisons run.
        return other1.code == other2.code &&
            string.Equals(other1.name, other2.name, StringComparison.Ordinal) &&
            string.Equals(other1.version, other2.version, StringComparison.Ordinal);
    }

    public static bool operator ==(ApplicationScope left, ApplicationScope right) => Equals(left, right);
    public static bool operator !=(ApplicationScope left, ApplicationScope right) => !Equals(left, right);

    public override int GetHashCode() => code;
    internal override IKey GetKey() => new Key(name, version, semanticVersion);
    public override bool Equals(object obj) => (obj as ApplicationScope) is { } appScope && Equals(this, appScope);
    /// <summary>
    /// Any ConfigurationScope that is not an ApplicationScope compares unequal here.
    /// </summary>
    public override bool Equals(ConfigurationScope obj) => obj is ApplicationScope appScope && Equals(this, appScope);
    public bool Equals(ApplicationScope other) => Equals(this, other);

    public override ConfigurationScopeFilter ToFilter() => new Filter2(name, version);

    /// <summary>
    /// Compares ordinally, so name and version must match in case exactly.
    /// </summary>
    public bool Suit(string suitName, string suitVersion) =>
        string.Equals(name, suitName, StringComparison.Ordinal) &&
        string.Equals(version, suitVersion, StringComparison.Ordinal);

    internal static IKey CreateKey(string name, string version, ISemanticVersion semanticVersion) =>
        new Key(name, version, semanticVersion);

    /// <summary>
    /// The factory handed to RegisterScope; it requires the IKey to be this class's Key struct,
    /// because the cast throws for any other IKey.
    /// </summary>
    internal static ApplicationScope CreateScope(IKey arg) => ((Key)arg).CreateScope();

    public static ConfigurationScopeFilter FilterByNameVersion(string name, string version) =>
        new Filter2(name, version);

    [DebuggerDisplay("{GetType().Name}: {name}({version})")]
    private sealed class Filter2 : ConfigurationScopeFilter, IEquatable<Filter2>
    {
        private readonly string name;
        private readonly string version;
        private readonly int code;

        public Filter2(string name, string version)
            : base(typeof(ApplicationScope), ScopeKind.ApplicationScope)
        {
            this.name = name;
            this.version = version;
            unchecked
            {
                code = 3;
                // Unlike the scope's hash, this one mixes in ScopeType, so a filter and a scope
                // with equal name and version still hash differently.
                code = ((code * 397) ^ ScopeType.GetHashCode());
                code = ((code * 397) ^ (name?.GetHashCode() ?? 0));
                code = ((code * 397) ^ (version?.GetHashCode() ?? 0));
            }
        }

        public static bool operator ==(Filter2 left, Filter2 right) => Equals(left, right);
        public static bool operator !=(Filter2 left, Filter2 right) => !Equals(left, right);

        public override bool Suit(ConfigurationScope other)
        {
            if (!(other is ApplicationScope otherAppScope))
                return false;
            // Besides being an ApplicationScope, the scope's runtime type must equal the type the
            // filter was built for.
            if (ScopeType != otherAppScope.GetType())
                return false;
            if (string.Equals(name, otherAppScope.Name) && string.Equals(version, otherAppScope.Version))
                return true;
            return false;
        }

        public bool Equals(Filter2 other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            // The exact-type check keeps Equals symmetric.
            if (other.GetType() != GetType()) return false;
            return
                code == other.code &&
                string.Equals(name, other.name, StringComparison.Ordinal) &&
                string.Equals(version, other.version, StringComparison.Ordinal);
        }

        public override bool Equals(object obj) => (obj as Filter2) is { } filter && Equals(filter);
        public override int GetHashCode() => code;
    }

    private readonly struct Key : IKey, IEquatable<IKey>, IEquatable<Key>
    {
        private readonly int code;
        private readonly Type scopeType;
        private readonly string name;
        private readonly string version;
        private readonly ISemanticVersion semanticVersion;

        public Key(string name, string version, ISemanticVersion semanticVersion)
        {
            scopeType = typeof(ApplicationScope);
            this.name = name;
            this.version = version;
            this.semanticVersion = semanticVersion;

            unchecked
            {
                // The hash is seeded with the scope type instead of 3, so it differs from the hash
                // of the scope the key creates.
                code = scopeType.GetHashCode();
                code = ((code * 397) ^ (this.name?.GetHashCode() ?? 0));
                code = ((code * 397) ^ (this.version?.GetHashCode() ?? 0));
            }
        }

        public ApplicationScope CreateScope() => new(name, version, semanticVersion);
        /// <summary>
        /// Name and version use string ==, an ordinal comparison, and semanticVersion is ignored,
        /// so keys that differ only in semantic version are equal.
        /// </summary>
        public bool Equals(Key other) => code == other.code && scopeType == other.scopeType && name == other.name && version == other.version;
        public bool Equals(IKey obj) => obj is Key other && Equals(other);
        public override bool Equals(object obj) => obj is Key other && Equals(other);
        public static bool operator ==(Key left, Key right) => left.Equals(right);
        public static bool operator !=(Key left, Key right) => !left.Equals(right);
        public override int GetHashCode() => code;
    }
}

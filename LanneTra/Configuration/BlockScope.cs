/*
 * Block scope identified by a name and a version string. CreateScope resolves the version through
 * ConfigurationContext.Global, builds a Key and registers it with the context, passing
 * CreateScope(IKey) as the factory that builds the instance. Equality and hashing use only the
 * name and version, compared ordinally; the semantic version is carried along but never compared.
 * ToFilter and FilterByNameVersion return a Filter2 that matches BlockScope instances with the
 * same name and version.
 */
using System;
using System.Diagnostics;

namespace LanneTra.Configuration;

[DebuggerDisplay("{GetType().Name}: {name}({version})")]
public sealed class BlockScope : ConfigurationScope, IEquatable<BlockScope>
{
    private readonly string name;
    private readonly string version;
    private readonly ISemanticVersion semanticVersion;
    /// <summary>
    /// Hash computed once in the constructor from the name and version, so the seed and the string
    /// contributions must stay in step with Equals.
    /// </summary>
    private readonly int code;

    private BlockScope(string name, string version, ISemanticVersion semanticVersion)
    {
        this.name = name;
        this.version = version;
        this.semanticVersion = semanticVersion;
        // Multiplying by 397 can overflow int, so wrapping is required here rather than an
        // OverflowException. A null name or version contributes 0, so two scopes with null strings
        // hash alike.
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

    internal static BlockScope CreateScope(string name, string version)
    {
        // The returned flag is not used: the key is built from whatever semantic version comes
        // out, whether or not the string was recognised.
        Configuration.ConfigurationContext.Global.TryGetVersion(version, out var semanticVersion);
        // The method group passed here is CreateScope(IKey) below, which the context can call with
        // the key to build a new instance.
        return Configuration.ConfigurationContext.Global.RegisterScope<BlockScope>(CreateKey(name, version, semanticVersion), CreateScope);
    }

    internal override ScopeKind Kind => ScopeKind.BlockScope;

    /// <summary>
    /// Checks in order of cost: same reference or both null, then exactly one null, then the cached
    /// hash as a quick rejection, then ordinal string comparison of name and version.
    /// </summary>
    public static bool Equals(BlockScope other1, BlockScope other2)
    {
        if (ReferenceEquals(other1, other2)) return true;
        if ((object)other1 == null || (object)other2 == null) return false;
        return other1.code == other2.code &&
            string.Equals(other1.name, other2.name, StringComparison.Ordinal) &&
            string.Equals(other1.version, other2.version, StringComparison.Ordinal);
    }

    public static bool operator ==(BlockScope left, BlockScope right) => Equals(left, right);
    public static bool operator !=(BlockScope left, BlockScope right) => !Equals(left, right);

    /// <summary>
    /// Returns the constructor-cached value, which is consistent with Equals because both depend
    /// only on name and version.
    /// </summary>
    public override int GetHashCode() => code;
    /// <summary>
    /// Builds a fresh key on each call; it equals the key CreateKey gives for the same name and
    /// version.
    /// </summary>
    internal override IKey GetKey() => new Key(name, version, semanticVersion);
    /// <summary>
    /// Any object that is not a BlockScope, including null, gives false.
    /// </summary>
    public override bool Equals(object obj) => (obj as BlockScope) is { } blockScope && Equals(this, blockScope);
    public override bool Equals(ConfigurationScope obj) => obj is BlockScope blockScope && Equals(this, blockScope);
    public bool Equals(BlockScope other) => Equals(this, other);

    public override ConfigurationScopeFilter ToFilter() => new Filter2(name, version);

    /// <summary>
    /// Lets callers test a name and version without building or registering a scope; the comparison
    /// is ordinal and case-sensitive.
    /// </summary>
    public bool Suit(string suitName, string suitVersion) =>
        string.Equals(name, suitName, StringComparison.Ordinal) &&
        string.Equals(version, suitVersion, StringComparison.Ordinal);

    internal static IKey CreateKey(string name, string version, ISemanticVersion semanticVersion) =>
        new Key(name, version, semanticVersion);

    /// <summary>
    /// The cast requires the key to be this class's Key struct; any other IKey implementation
    /// throws InvalidCastException.
    /// </summary>
    internal static BlockScope CreateScope(IKey arg) => ((Key)arg).CreateScope();

    public static ConfigurationScopeFilter FilterByNameVersion(string name, string version) =>
        new Filter2(name, version);

    /// <summary>
    /// Filter over block scopes by exact name and version. Its hash also mixes in ScopeType, so it
    /// differs from the hash of the matching BlockScope itself.
    /// </summary>
    [DebuggerDisplay("{GetType().Name}: {name}({version})")]
    private sealed class Filter2 : ConfigurationScopeFilter, IEquatable<Filter2>
    {
        private readonly string name;
        private readonly string version;
        private readonly int code;

        public Filter2(string name, string version)
            : base(typeof(BlockScope), ScopeKind.BlockScope)
        {
            this.name = name;
            this.version = version;
            unchecked
            {
                code = 3;
                code = ((code * 397) ^ ScopeType.GetHashCode());
                code = ((code * 397) ^ (name?.GetHashCode() ?? 0));
                code = ((code * 397) ^ (version?.GetHashCode() ?? 0));
            }
        }

        public static bool operator ==(Filter2 left, Filter2 right) => Equals(left, right);
        public static bool operator !=(Filter2 left, Filter2 right) => !Equals(left, right);

        public override bool Suit(ConfigurationScope other)
        {
            // Rejects scopes of any other kind before comparing strings.
            if (!(other is BlockScope otherBlockScope))
                return false;
            // Compares the runtime type with the ScopeType held by the base class, which this
            // filter's constructor passes as typeof(BlockScope).
            if (ScopeType != otherBlockScope.GetType())
                return false;
            // The two-argument static string.Equals is ordinal, matching the comparison used by
            // BlockScope.Equals.
            if (string.Equals(name, otherBlockScope.Name) && string.Equals(version, otherBlockScope.Version))
                return true;
            return false;
        }

        public bool Equals(Filter2 other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Guards the equality on the exact runtime type.
            if (other.GetType() != GetType()) return false;
            return
                code == other.code &&
                string.Equals(name, other.name, StringComparison.Ordinal) &&
                string.Equals(version, other.version, StringComparison.Ordinal);
        }

        public override bool Equals(object obj) => (obj as Filter2) is { } filter && Equals(filter);
        public override int GetHashCode() => code;
    }

    /// <summary>
    /// Registration key. Unlike the scope it seeds the hash with the type's hash instead of 3, and
    /// it keeps the semantic version only to hand it to the new scope, not for comparison.
    /// </summary>
    private readonly struct Key : IKey, IEquatable<IKey>, IEquatable<Key>
    {
        private readonly int code;
        private readonly Type scopeType;
        private readonly string name;
        private readonly string version;
        private readonly ISemanticVersion semanticVersion;

        public Key(string name, string version, ISemanticVersion semanticVersion)
        {
            scopeType = typeof(BlockScope);
            this.name = name;
            this.version = version;
            this.semanticVersion = semanticVersion;

            unchecked
            {
                code = scopeType.GetHashCode();
                code = ((code * 397) ^ (this.name?.GetHashCode() ?? 0));
                code = ((code * 397) ^ (this.version?.GetHashCode() ?? 0));
            }
        }

        public BlockScope CreateScope() => new(name, version, semanticVersion);
        /// <summary>
        /// The == operator on strings is ordinal, so this agrees with BlockScope.Equals on which
        /// name and version pairs are equal.
        /// </summary>
        public bool Equals(Key other) => code == other.code && scopeType == other.scopeType && name == other.name && version == other.version;
        public bool Equals(IKey obj) => obj is Key other && Equals(other);
        public override bool Equals(object obj) => obj is Key other && Equals(other);
        public static bool operator ==(Key left, Key right) => left.Equals(right);
        public static bool operator !=(Key left, Key right) => !left.Equals(right);
        public override int GetHashCode() => code;
    }
}

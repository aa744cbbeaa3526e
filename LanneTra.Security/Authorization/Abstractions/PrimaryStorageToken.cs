/*
 * Wraps the string that identifies a primary permission storage and compares tokens ordinally, so
 * any change in the string shows that the storage was recreated.
 */
using System;

namespace LanneTra.Security.Authorization
{
    /// <summary>
    /// Токен основного хранилища прав: меняется, когда хранилище пересоздано.
    /// </summary>
    public struct PrimaryStorageToken : IEquatable<PrimaryStorageToken>
    {
        /// <summary>
        /// Holds a null Token, equals default(PrimaryStorageToken) and hashes to 0.
        /// </summary>
        public static readonly PrimaryStorageToken Undefined = new PrimaryStorageToken();

        public string Token { get; set; }

        /// <summary>
        /// Case-sensitive, so "Ab" and "ab" are different tokens.
        /// </summary>
        public bool Equals(PrimaryStorageToken other) => string.Equals(Token, other.Token, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is PrimaryStorageToken other && Equals(other);

        public override int GetHashCode() => Token?.GetHashCode() ?? 0;

        public static bool operator ==(PrimaryStorageToken left, PrimaryStorageToken right) => left.Equals(right);

        public static bool operator !=(PrimaryStorageToken left, PrimaryStorageToken right) => !left.Equals(right);
    }
}

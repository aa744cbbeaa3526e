/*
 * Declares six token types, for subjects, subsystems, structural contexts, activities, groups and
 * attributes, all built the same way. Each is an immutable readonly struct around one string.
 * Tokens compare for equality ordinally, sort by string.CompareOrdinal, print as the raw string
 * and go to JSON as a plain string through a nested converter. Keeping the types separate stops
 * one kind of token from being passed where another is expected. Undefined and default(T) both
 * hold a null Token, are equal and round-trip through JSON as null.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LanneTra.Security.Authorization
{
    /// <summary>
    /// Токен субъекта (пользователя) в сервисе контроля доступа; в JSON - строка.
    /// </summary>
    [JsonConverter(typeof(SecuritySubjectToken.Converter))]
    public readonly struct SecuritySubjectToken : IEquatable<SecuritySubjectToken>, IComparable<SecuritySubjectToken>
    {
        public static readonly SecuritySubjectToken Undefined = new SecuritySubjectToken(null);

        public SecuritySubjectToken(string token)
        {
            Token = token;
        }

        public string Token { get; }

        /// <summary>
        /// Ordinal comparison: "S-1" and "s-1" are different subjects, and two null tokens are
        /// equal.
        /// </summary>
        public bool Equals(SecuritySubjectToken other) => string.Equals(Token, other.Token, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is SecuritySubjectToken other && Equals(other);

        /// <summary>
        /// Equal tokens share the string hash, which lets the struct serve as a dictionary or set
        /// key.
        /// </summary>
        public override int GetHashCode() => Token?.GetHashCode() ?? 0;

        /// <summary>
        /// A null token sorts before every string, the empty string included.
        /// </summary>
        public int CompareTo(SecuritySubjectToken other) => string.CompareOrdinal(Token, other.Token);

        public static bool operator ==(SecuritySubjectToken left, SecuritySubjectToken right) => left.Equals(right);

        public static bool operator !=(SecuritySubjectToken left, SecuritySubjectToken right) => !left.Equals(right);

        /// <summary>
        /// Returns null for Undefined, so callers that use the result as a string must allow for
        /// null.
        /// </summary>
        public override string ToString() => Token;

        internal sealed class Converter : JsonConverter<SecuritySubjectToken>
        {
            /// <summary>
            /// JSON null gives Undefined. For any other JSON token, GetString is used, and it
            /// throws InvalidOperationException when the token is neither a string nor null, for
            /// example a number.
            /// </summary>
            public override SecuritySubjectToken Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
                reader.TokenType == JsonTokenType.Null ? Undefined : new SecuritySubjectToken(reader.GetString());

            /// <summary>
            /// A null Token is written as the JSON null literal, which Read turns back into
            /// Undefined.
            /// </summary>
            public override void Write(Utf8JsonWriter writer, SecuritySubjectToken value, JsonSerializerOptions options) =>
                writer.WriteStringValue(value.Token);
        }
    }

    /// <summary>
    /// Токен подсистемы в сервисе контроля доступа; в JSON - строка.
    /// </summary>
    [JsonConverter(typeof(SecuritySubsystemToken.Converter))]
    public readonly struct SecuritySubsystemToken : IEquatable<SecuritySubsystemToken>, IComparable<SecuritySubsystemToken>
    {
        public static readonly SecuritySubsystemToken Undefined = new SecuritySubsystemToken(null);

        /// <summary>
        /// Any string is accepted without checks, including null and empty. An empty string is not
        /// equal to Undefined.
        /// </summary>
        public SecuritySubsystemToken(string token)
        {
            Token = token;
        }

        public string Token { get; }

        /// <summary>
        /// Same ordinal, case-sensitive rule as the other tokens: subsystem names that differ only
        /// in case count as different tokens.
        /// </summary>
        public bool Equals(SecuritySubsystemToken other) => string.Equals(Token, other.Token, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is SecuritySubsystemToken other && Equals(other);

        public override int GetHashCode() => Token?.GetHashCode() ?? 0;

        public int CompareTo(SecuritySubsystemToken other) => string.CompareOrdinal(Token, other.Token);

        public static bool operator ==(SecuritySubsystemToken left, SecuritySubsystemToken right) => left.Equals(right);

        public static bool operator !=(SecuritySubsystemToken left, SecuritySubsystemToken right) => !left.Equals(right);

        public override string ToString() => Token;

        internal sealed class Converter : JsonConverter<SecuritySubsystemToken>
        {
            /// <summary>
            /// Reading a JSON number or object here throws, because GetString only accepts strings
            /// and null.
            /// </summary>
            public override SecuritySubsystemToken Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
                reader.TokenType == JsonTokenType.Null ? Undefined : new SecuritySubsystemToken(reader.GetString());

            public override void Write(Utf8JsonWriter writer, SecuritySubsystemToken value, JsonSerializerOptions options) =>
                writer.WriteStringValue(value.Token);
        }
    }

    /// <summary>
    /// Токен структурного контекста в сервисе контроля доступа; в JSON - строка.
    /// </summary>
    [JsonConverter(typeof(SecurityStructContextToken.Converter))]
    public readonly struct SecurityStructContextToken : IEquatable<SecurityStructContextToken>, IComparable<SecurityStructContextToken>
    {
        /// <summary>
        /// A context token with a null string. It is the value a non-nullable context field holds
        /// when no context was set.
        /// </summary>
        public static readonly SecurityStructContextToken Undefined = new SecurityStructContextToken(null);

        public SecurityStructContextToken(string token)
        {
            Token = token;
        }

        public string Token { get; }

        public bool Equals(SecurityStructContextToken other) => string.Equals(Token, other.Token, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is SecurityStructContextToken other && Equals(other);

        public override int GetHashCode() => Token?.GetHashCode() ?? 0;

        /// <summary>
        /// Ordinal ordering gives a stable, culture-independent sort, for example "B" before "a"
        /// because uppercase letters have lower code points.
        /// </summary>
        public int CompareTo(SecurityStructContextToken other) => string.CompareOrdinal(Token, other.Token);

        public static bool operator ==(SecurityStructContextToken left, SecurityStructContextToken right) => left.Equals(right);

        public static bool operator !=(SecurityStructContextToken left, SecurityStructContextToken right) => !left.Equals(right);

        public override string ToString() => Token;

        internal sealed class Converter : JsonConverter<SecurityStructContextToken>
        {
            /// <summary>
            /// JSON null becomes Undefined rather than a token with a null string built through the
            /// constructor, but the two are equal anyway.
            /// </summary>
            public override SecurityStructContextToken Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
                reader.TokenType == JsonTokenType.Null ? Undefined : new SecurityStructContextToken(reader.GetString());

            public override void Write(Utf8JsonWriter writer, SecurityStructContextToken value, JsonSerializerOptions options) =>
                writer.WriteStringValue(value.Token);
        }
    }

    /// <summary>
    /// Токен действия (операции или роли) в сервисе контроля доступа; в JSON - строка.
    /// </summary>
    [JsonConverter(typeof(SecurityActivityToken.Converter))]
    public readonly struct SecurityActivityToken : IEquatable<SecurityActivityToken>, IComparable<SecurityActivityToken>
    {
        /// <summary>
        /// Equal to default(SecurityActivityToken), so a SecurityPermission created with a default
        /// activity token compares equal to one created with Undefined.
        /// </summary>
        public static readonly SecurityActivityToken Undefined = new SecurityActivityToken(null);

        public SecurityActivityToken(string token)
        {
            Token = token;
        }

        public string Token { get; }

        /// <summary>
        /// Compares only the wrapped strings, so two tokens built separately from the same string
        /// are equal.
        /// </summary>
        public bool Equals(SecurityActivityToken other) => string.Equals(Token, other.Token, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is SecurityActivityToken other && Equals(other);

        public override int GetHashCode() => Token?.GetHashCode() ?? 0;

        public int CompareTo(SecurityActivityToken other) => string.CompareOrdinal(Token, other.Token);

        public static bool operator ==(SecurityActivityToken left, SecurityActivityToken right) => left.Equals(right);

        public static bool operator !=(SecurityActivityToken left, SecurityActivityToken right) => !left.Equals(right);

        public override string ToString() => Token;

        internal sealed class Converter : JsonConverter<SecurityActivityToken>
        {
            public override SecurityActivityToken Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
                reader.TokenType == JsonTokenType.Null ? Undefined : new SecurityActivityToken(reader.GetString());

            /// <summary>
            /// An Undefined activity is written as null, not as an empty string.
            /// </summary>
            public override void Write(Utf8JsonWriter writer, SecurityActivityToken value, JsonSerializerOptions options) =>
                writer.WriteStringValue(value.Token);
        }
    }

    /// <summary>
    /// Токен группы в сервисе контроля доступа; в JSON - строка.
    /// </summary>
    [JsonConverter(typeof(SecurityGroupToken.Converter))]
    public readonly struct SecurityGroupToken : IEquatable<SecurityGroupToken>, IComparable<SecurityGroupToken>
    {
        /// <summary>
        /// A group field that was never set holds a value equal to this one.
        /// </summary>
        public static readonly SecurityGroupToken Undefined = new SecurityGroupToken(null);

        public SecurityGroupToken(string token)
        {
            Token = token;
        }

        public string Token { get; }

        public bool Equals(SecurityGroupToken other) => string.Equals(Token, other.Token, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is SecurityGroupToken other && Equals(other);

        /// <summary>
        /// A null token hashes to 0, so Undefined and default tokens fall into the same hash
        /// bucket.
        /// </summary>
        public override int GetHashCode() => Token?.GetHashCode() ?? 0;

        public int CompareTo(SecurityGroupToken other) => string.CompareOrdinal(Token, other.Token);

        public static bool operator ==(SecurityGroupToken left, SecurityGroupToken right) => left.Equals(right);

        public static bool operator !=(SecurityGroupToken left, SecurityGroupToken right) => !left.Equals(right);

        public override string ToString() => Token;

        internal sealed class Converter : JsonConverter<SecurityGroupToken>
        {
            /// <summary>
            /// Same read rules as the other converters: null becomes Undefined, a string becomes a
            /// token, and anything else throws.
            /// </summary>
            public override SecurityGroupToken Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
                reader.TokenType == JsonTokenType.Null ? Undefined : new SecurityGroupToken(reader.GetString());

            public override void Write(Utf8JsonWriter writer, SecurityGroupToken value, JsonSerializerOptions options) =>
                writer.WriteStringValue(value.Token);
        }
    }

    /// <summary>
    /// Токен атрибута в сервисе контроля доступа; в JSON - строка.
    /// </summary>
    [JsonConverter(typeof(SecurityAttributeToken.Converter))]
    public readonly struct SecurityAttributeToken : IEquatable<SecurityAttributeToken>, IComparable<SecurityAttributeToken>
    {
        /// <summary>
        /// Arrays of attribute tokens default to empty arrays, not to arrays of Undefined, so this
        /// value appears only where it is set explicitly or comes from JSON null.
        /// </summary>
        public static readonly SecurityAttributeToken Undefined = new SecurityAttributeToken(null);

        public SecurityAttributeToken(string token)
        {
            Token = token;
        }

        public string Token { get; }

        public bool Equals(SecurityAttributeToken other) => string.Equals(Token, other.Token, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is SecurityAttributeToken other && Equals(other);

        public override int GetHashCode() => Token?.GetHashCode() ?? 0;

        /// <summary>
        /// Sorting an array of attribute tokens orders them by ordinal string value, with Undefined
        /// first.
        /// </summary>
        public int CompareTo(SecurityAttributeToken other) => string.CompareOrdinal(Token, other.Token);

        public static bool operator ==(SecurityAttributeToken left, SecurityAttributeToken right) => left.Equals(right);

        public static bool operator !=(SecurityAttributeToken left, SecurityAttributeToken right) => !left.Equals(right);

        public override string ToString() => Token;

        internal sealed class Converter : JsonConverter<SecurityAttributeToken>
        {
            public override SecurityAttributeToken Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
                reader.TokenType == JsonTokenType.Null ? Undefined : new SecurityAttributeToken(reader.GetString());

            /// <summary>
            /// Writes only the raw string, so the JSON holds no type information and attribute and
            /// group tokens look the same there.
            /// </summary>
            public override void Write(Utf8JsonWriter writer, SecurityAttributeToken value, JsonSerializerOptions options) =>
                writer.WriteStringValue(value.Token);
        }
    }

}

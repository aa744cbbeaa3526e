/*
 * Represents an immutable context node with a validated key, a normalized value and an optional
 * parent chain. The constructor checks the key's characters, normalizes the value and derives the
 * depth from the parent. It also precomputes a case-insensitive hash that folds in the parent's
 * hash, which equality then uses as a quick mismatch test.
 */
using System;

namespace LorreNor.Shared
{
    internal readonly partial struct MemberContext : IMemberContext
    {
        private readonly int hashCode;
        private readonly IMemberContext parent;
        private readonly string key;
        private readonly string value;
        private readonly int level;

        /// <summary>
        /// A value made only of separator characters passes the empty check but normalizes to an
        /// empty string.
        /// </summary>
        public MemberContext(IMemberContext parent, string key, string value)
        {
            if (string.IsNullOrEmpty(key))
                throw new ArgumentNullException(nameof(key));
            if (string.IsNullOrEmpty(value))
                throw new ArgumentNullException(nameof(value));

            // Only validates; the key is stored unchanged, so keys differing only in case stay
            // distinct strings but hash and compare equal.
            ParseKey(key);

            this.key = key;
            this.value = NormalizeValue(value);

            this.parent = parent;

            // A root has level 1, its child 2, and so on.
            level = this.parent == null ? 1 : this.parent.Level + 1;

            hashCode = StringComparer.OrdinalIgnoreCase.GetHashCode(this.key);
            hashCode ^= StringComparer.OrdinalIgnoreCase.GetHashCode(this.value);
            if (parent != null)
            {
                // The parent hash is mixed in after multiplying, so the same key and value under
                // different parents usually hash differently.
                hashCode = unchecked((hashCode*397) ^ parent.GetHashCode());
            }
        }

        private const char COLON = ':';
        private const char VALUE_SEPARATOR = '_';

        private static void ParseKey(string name)
        {
            int i = 0;
            while (true)
            {
                if (name.Length == i)
                {
                    return;
                }

                char c = name[i];

                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z'))
                {
                    i++;
                    continue;
                }

                // Letters are checked first, so a digit or underscore at index 0 reaches this
                // throw.
                if (i == 0)
                {
                    throw new ArgumentException("Имя контекста должнo начинаться с буквы");
                }

                if (c >= '0' && c <= '9')
                {
                    i++;
                    continue;
                }

                if (c == '_')
                {
                    i++;
                    continue;
                }

                throw new ArgumentException($"Имя  контекста '{name}' содержит не допустимый символ '{c}'");
            }
        }

        public string Key => key;
        public string Value => value;

        public IMemberContext Parent => parent;

        /// <summary>
        /// Equality compares the combined hash, then key, value (case-insensitively) and parent.
        /// </summary>
        public bool Equals(MemberContext other) => hashCode == other.hashCode
            && StringComparer.OrdinalIgnoreCase.Equals(key, other.key)
            && StringComparer.OrdinalIgnoreCase.Equals(value, other.value)
            && object.Equals(parent, other.parent);

        public override bool Equals(object obj)
        {
            return obj is MemberContext context && Equals(context);
        }

        public override int GetHashCode()
        {
            return hashCode;
        }

        public int Level => level;
    }
}

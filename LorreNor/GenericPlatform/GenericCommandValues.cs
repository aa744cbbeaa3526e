/*
 * Holds one command key with an ordered array of command values, which callers can count, index,
 * enumerate or search by parameter. Equality and hashing use only the key, so two instances with
 * the same key but different values compare equal and share a hash.
 */
#nullable enable
using System;
using System.Collections;
using System.Collections.Generic;

namespace LorreNor.GenericPlatform {
    public sealed class GenericCommandValues : IEquatable<GenericCommandValues>, IEnumerable<GenericCommandValue> {
        internal GenericCommandValues(GenericCommandKey genericCommandKey, params GenericCommandValue[] values) {
            GenericCommandKey = genericCommandKey ?? throw new ArgumentNullException(nameof(genericCommandKey));
            // The array is kept as passed rather than copied, so a caller who passes an existing
            // array and later changes it also changes what this instance returns.
            this.values = values ?? throw new ArgumentNullException(nameof(values));

            // The hash is computed once here; it stays consistent with Equals because both depend
            // only on the key.
            hashCode = genericCommandKey.GetHashCode();
        }

        private readonly int hashCode;
        private readonly GenericCommandValue[] values;

        internal GenericCommandKey GenericCommandKey { get; }

        public static bool operator ==(GenericCommandValues left, GenericCommandValues right) => Equals(left, right);
        public static bool operator !=(GenericCommandValues left, GenericCommandValues right) => !Equals(left, right);

        public int Count => values.Length;

        /// <summary>
        /// An index outside 0 to Count minus 1 throws from the array access.
        /// </summary>
        public GenericCommandValue this[int index] => values[index];

        public override bool Equals(object obj) {
            if (obj is null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            return obj is GenericCommandValues other && Equals(other);
        }

        public override int GetHashCode() => hashCode;

        public bool TryGetValue(GenericCommandParameter commandParameter, out GenericCommandValue? commandValue) {
            if (commandParameter is null)
                throw new ArgumentNullException(nameof(commandParameter));

            // Linear scan: with duplicate parameters the first match wins; an empty array yields
            // false.
            foreach (var e in values) {
                if (e.CommandParameter.Equals(commandParameter)) {
                    commandValue = e;
                    return true;
                }
            }

            commandValue = null;
            return false;
        }

        public bool Equals(GenericCommandValues other) {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Values are deliberately not compared here.
            return GenericCommandKey.Equals(other.GenericCommandKey);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public IEnumerator<GenericCommandValue> GetEnumerator() {
            foreach (var parameter in values)
                yield return parameter;
        }
    }
}

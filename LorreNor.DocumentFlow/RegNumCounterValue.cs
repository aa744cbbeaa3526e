/*
 * Holds one counter value with its key and version, in containers registered with the Content
 * base. Comparing two RegNumCounterValue objects checks all three fields. Comparing with an Int64,
 * and computing the hash code, use only Value, so a counter can be compared with a plain number or
 * converted to one.
 */
using System;
using LorreNor.GenericPlatform.Entities;

namespace LorreNor.DocumentFlow
{
	[Serializable]
	public sealed class RegNumCounterValue : Content, IEquatable<RegNumCounterValue>, IEquatable<Int64>
	{
		private readonly IReadWriteValueContainer<Int64Type> key;
		private readonly IReadWriteValueContainer<Int64Type> value;
		private readonly IReadWriteValueContainer<Int32Type> version;

		public RegNumCounterValue()
		{
			this.key = base.RegisterScalarProperty("Key", new Int64Type());
			this.value = base.RegisterScalarProperty("Value", new Int64Type());
			this.version = base.RegisterScalarProperty("Version", new Int32Type());
		}

		/// <summary>
		/// This chains to the parameterless constructor so the containers exist. It then sets
		/// TypedValue on the values already in the containers rather than assigning new ones.
		/// </summary>
		internal RegNumCounterValue(Int64 key, Int64 value, Int32 version)
			: this()
		{
			this.key.PropertyValue.TypedValue = key;
			this.value.PropertyValue.TypedValue = value;
			this.version.PropertyValue.TypedValue = version;
		}

		public Int64 Value => this.value.PropertyValue.TypedValue;

		internal Int64 Key => this.key.PropertyValue.TypedValue;

		internal Int32 Version => this.version.PropertyValue.TypedValue;

		public override string ToString()
		{
			return this.Value.ToString();
		}

		public bool Equals(RegNumCounterValue other)
		{
			// This == is the overload that compares two counter values, which goes through
			// object.Equals and so handles null.
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			return this.Key == other.Key
				&& this.Value == other.Value
				&& this.Version == other.Version;
		}

		public override bool Equals(object obj)
		{
			// Because obj is typed object, this == is a reference comparison. Any other case falls
			// through to the typed Equals, where the as cast yields null for a non-counter and so
			// gives false.
			return (this == obj) || Equals(obj as RegNumCounterValue);
		}

		/// <summary>
		/// Hashing on Value alone stays consistent with Equals, because counters equal in key,
		/// value and version share a Value.
		/// </summary>
		public override Int32 GetHashCode()
		{
			return this.Value.GetHashCode();
		}

		public bool Equals(Int64 other)
		{
			return this.Value == other;
		}

		/// <summary>
		/// object.Equals handles nulls: two nulls are equal, a single null is not, and otherwise it
		/// calls the virtual Equals.
		/// </summary>
		public static bool operator ==(RegNumCounterValue left, RegNumCounterValue right)
		{
			return object.Equals(left, right);
		}

		public static bool operator !=(RegNumCounterValue left, RegNumCounterValue right)
		{
			return object.Equals(left, right) == false;
		}

		/// <summary>
		/// A null counter never equals a number, so null == 5 is false and null != 5 is true.
		/// </summary>
		public static bool operator ==(RegNumCounterValue left, Int64 right)
		{
			return !object.ReferenceEquals(left, null) && left.Equals(right);
		}

		public static bool operator !=(RegNumCounterValue left, Int64 right)
		{
			return (left == right) == false;
		}

		public static bool operator ==(Int64 left, RegNumCounterValue right)
		{
			return !object.ReferenceEquals(right, null) && right.Equals(left);
		}

		public static bool operator !=(Int64 left, RegNumCounterValue right)
		{
			return (left == right) == false;
		}

		/// <summary>
		/// A null counter throws here rather than becoming 0. A counter holding 42 converts to 42.
		/// </summary>
		public static implicit operator Int64(RegNumCounterValue value)
		{
			if (value == null)
				throw new ArgumentNullException(nameof(value));

			return value.Value;
		}
	}
}

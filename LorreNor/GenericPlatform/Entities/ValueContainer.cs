/*
 * Offers two factories that wrap a value in a container: a read-only one whose CanSet is false and
 * a read-write one whose CanSet is true. The value members are implemented explicitly, so callers
 * reach them only through the container interfaces. Both keep the value exactly as given, with no
 * conversion.
 */
using System.Diagnostics;

namespace LorreNor.GenericPlatform.Entities
{
	internal abstract class ValueContainer : IValueContainer
	{
		public abstract bool CanSet
		{
			get;
		}

		public static IReadOnlyValueContainer<TValue> CreateReadOnly<TValue>(TValue value)
		{
			return new ReadOnlyValueContainer<TValue>(value);
		}

		public static IReadWriteValueContainer<TValue> CreateReadWrite<TValue>(TValue value)
		{
			// With one type argument, this name resolves to the nested class below, not the
			// two-argument converting container in this namespace.
			return new ReadWriteValueContainer<TValue>(value);
		}

		protected ValueContainer()
		{
		}

		[DebuggerDisplay("ReadOnlyValueContainer: {storedValue}")]
		private class ReadOnlyValueContainer<TValue> : ValueContainer, IReadOnlyValueContainer<TValue>
		{
			private readonly TValue storedValue;

			object IReadOnlyValueContainer.ObjectValue => this.storedValue;

			TValue IReadOnlyValueContainer<TValue>.PropertyValue => this.storedValue;

			public override bool CanSet => false;

			public ReadOnlyValueContainer(TValue storedValue)
			{
				this.storedValue = storedValue;
			}
		}

		[DebuggerDisplay("ReadWriteValueContainer: {storedValue}")]
		private class ReadWriteValueContainer<TValue> : ValueContainer, IReadWriteValueContainer<TValue>
		{
			private TValue storedValue;

			object IReadOnlyValueContainer.ObjectValue => this.storedValue;

			TValue IReadOnlyValueContainer<TValue>.PropertyValue => this.storedValue;

			object IReadWriteValueContainer.ObjectValue
			{
				get
				{
					return this.storedValue;
				}
				set
				{
					// The cast throws InvalidCastException for a value of another type. When
					// TValue is a value type, a null also throws.
					this.storedValue = (TValue) value;
				}
			}

			TValue IReadWriteValueContainer<TValue>.PropertyValue
			{
				get
				{
					return this.storedValue;
				}
				set
				{
					this.storedValue = value;
				}
			}

			public override bool CanSet => true;

			public ReadWriteValueContainer(TValue storedValue)
			{
				this.storedValue = storedValue;
			}
		}
	}
}

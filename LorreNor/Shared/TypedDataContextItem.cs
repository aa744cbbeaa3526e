namespace LorreNor.Shared
{
	using System;
	using System.Diagnostics;
	using System.Runtime.Serialization;
	using Properties;

	/// <summary>
	/// Набор (около обобщенных) элементов контекста данных для хранения типизированных данных. 
	/// </summary>
	/// <typeparam name="TItem">Тип хранимого элемента.</typeparam>
	[DebuggerDisplay("ContextItem<{ItemType}>: '{Name}' ={ItemValue}")]
	[Serializable]
	public class TypedDataContextItem<TItem> : ITypedDataContextItem<TItem>, ICloneable
	{
		/// <summary>
		/// Either a RealDataContextContainer for a writable item, or the source item itself for a
		/// read-only view made by TypedReadOnly.
		/// </summary>
		ITypedDataContextItem<TItem> container;
		/// <summary>
		/// Delegates are not serialized, so after deserialization this is null and the setter falls
		/// back to ValidationStrategy; the read-only guard is lost.
		/// </summary>
		[NonSerialized]
		Action<TItem> setStrategy;
		/// <summary>
		///	Initializes a new instance of the <see cref="TypedDataContextItem{TItem}"/> class.
		/// </summary>
		/// <param name="name">
		///	The name.
		/// </param>
		public TypedDataContextItem(string name)
			: this(name, default(TItem))
		{ }
		/// <summary>
		///	Initializes a new instance of the <see cref="TypedDataContextItem{TItem}"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="value">The value.</param>
		public TypedDataContextItem(string name, TItem value)
			: this(name, value, false)
		{ }
		/// <summary>
		///	Initializes a new instance of the <see cref="TypedDataContextItem{TItem}"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="value">The value.</param>
		/// <param name="isReadonly">Context item readonly.</param>
		public TypedDataContextItem(string name, TItem value, bool isReadonly)
		{
			if (string.IsNullOrEmpty(name))
				throw new ArgumentNullException("name");
			container = new RealDataContextContainer<TItem> { Name = name, ContextItemValue = value };
			// Read-only items get a setter strategy that always throws, so any write after
			// construction fails.
			setStrategy = isReadonly ? GuardReadOnlyStrategy : (Action<TItem>)ValidationStrategy;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="TypedDataContextItem{TItem}"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="value">The value.</param>
		/// <param name="customValidationStrategy">Стратегия валидации значения.</param>
		public TypedDataContextItem(string name, TItem value, Action<TItem> customValidationStrategy)
		{
			if (string.IsNullOrEmpty(name))
				throw new ArgumentNullException("name");
			container = new RealDataContextContainer<TItem> { Name = name, ContextItemValue = value };
			// Built-in validation runs first, then the custom delegate; a null custom delegate
			// leaves only the built-in one.
			setStrategy = (Action<TItem>)ValidationStrategy + customValidationStrategy;
		}

		/// <summary>
		/// Guards the read only strategy.
		/// </summary>
		/// <param name="value">
		/// The value.
		/// </param>
		/// <exception cref="ReadOnlyException">
		/// If context item is read only.
		/// </exception>
		protected virtual void GuardReadOnlyStrategy(TItem value)
		{
			throw new ReadOnlyException(Resources.DC_ReadonlyDataContextItem, container.Name);
		}

		/// <summary>
		/// Validations the strategy.
		/// </summary>
		/// <param name="value">
		/// The value.
		/// </param>
		protected virtual void ValidationStrategy(TItem value)
		{
			// nothing just stub
		}
		/// <inheritdoc/>
		[DataMember]
		public virtual TItem ContextItemValue
		{
			get { return container.ContextItemValue; }
			set
			{
				if (setStrategy == null)
				{ ValidationStrategy(value); }
				else { setStrategy(value); }
				// The value is stored only if the strategy returns without throwing.
				container.ContextItemValue = value;
			}
		}
		/// <inheritdoc/>
		[IgnoreDataMember]
		public virtual ITypedDataContextItem<TItem> TypedReadOnly
		{
			get
			{
				// The clone is shallow, so it has to be redirected before use.
				var clone = (TypedDataContextItem<TItem>)Clone();
				// The view reads through to this item, so it shows later changes to the source
				// value.
				clone.container = this;
				clone.setStrategy = clone.GuardReadOnlyStrategy;
				return clone;
			}
		}
		/// <inheritdoc/>
		[IgnoreDataMember]
		public string Name
		{
			get { return container.Name; }
		}
		/// <inheritdoc/>
		[IgnoreDataMember]
		public Type ItemType
		{
			get { return container.ItemType; }
		}
		/// <inheritdoc/>
		[DataMember]
		public object ItemValue
		{
			get { return ContextItemValue; }
			set { ContextItemValue = (TItem)value; }
		}
		/// <inheritdoc/>
		[IgnoreDataMember]
		public bool IsReadOnly
		{
			get
			{
				// Delegate equality compares target and method, so this holds for the guard bound
				// to this instance, as TypedReadOnly sets it.
				return setStrategy == (Action<TItem>)GuardReadOnlyStrategy
					|| container.IsReadOnly;
			}
		}
		/// <inheritdoc/>
		[IgnoreDataMember]
		public IDataContextItem ReadOnly
		{
			get
			{
				return TypedReadOnly;
			}
		}
		/// <summary>
		/// Clone of this object.
		/// </summary>
		/// <returns>
		/// Shadow clone of this object.
		/// </returns>
		public virtual object Clone()
		{
			// MemberwiseClone shares the container, so a clone and its source read and write the
			// same stored value.
			return MemberwiseClone();
		}
	}
}

/*
 * Keeps a value in its stored form and converts it on every access. store2PresentConverter moves
 * between stored and presented values. present2ObjectConverter moves between presented and object
 * values. ObjectValue passes through both converters, while PropertyValue uses only the first.
 */
using System;
using System.Collections.Generic;

namespace LorreNor.GenericPlatform.Entities
{
	[Serializable]
	internal class ReadWriteValueContainer<TPresentValue, TStoreValue> : IReadWriteValueContainer<TPresentValue>, IInternalValueContainer
	{
		private readonly AbstractPublishingType abstractValueType;

		private readonly Func<TStoreValue> createStoreDefault;

		private readonly ITypeConverter<object, TPresentValue> present2ObjectConverter;

		private readonly ITypeConverter<TPresentValue, TStoreValue> store2PresentConverter;

		private TStoreValue storeValue;

		public object ObjectValue
		{
			// Reading turns the stored value into the presented one, then that into an object,
			// both through Two2One. Writing runs the same chain backwards through One2Two.
			get
			{
				var presentValue = this.store2PresentConverter.Two2One(this.storeValue);
				return this.present2ObjectConverter.Two2One(presentValue);
			}
			set
			{
				var presentValue = this.present2ObjectConverter.One2Two(value);
				this.storeValue = this.store2PresentConverter.One2Two(presentValue);
			}
		}

		public TPresentValue PropertyValue
		{
			get
			{
				return this.store2PresentConverter.Two2One(this.storeValue);
			}
			set
			{
				this.storeValue = this.store2PresentConverter.One2Two(value);
			}
		}

		public bool CanSet => true;

		public ReadWriteValueContainer(AbstractPublishingType abstractValueType, Func<TStoreValue> createStoreDefault, ITypeConverter<object, TPresentValue> present2ObjectConverter, ITypeConverter<TPresentValue, TStoreValue> store2PresentConverter)
		{
			if (abstractValueType == null) throw new ArgumentNullException("abstractValueType");
			if (createStoreDefault == null) throw new ArgumentNullException("createStoreDefault");
			if (present2ObjectConverter == null) throw new ArgumentNullException("present2ObjectConverter");
			if (store2PresentConverter == null) throw new ArgumentNullException("store2PresentConverter");
			this.abstractValueType = abstractValueType;
			this.createStoreDefault = createStoreDefault;
			this.present2ObjectConverter = present2ObjectConverter;
			this.store2PresentConverter = store2PresentConverter;
			// The store starts from the factory's value rather than default(TStoreValue).
			this.storeValue = createStoreDefault.Invoke();
		}

		IEnumerable<ContentSerializationInfo> IInternalValueContainer.GetChildInfos(ContentSerializationContext context)
		{
			// Only a stored value that is itself IContentSerializable yields a child node. Any
			// other value yields none.
			if(this.storeValue is IContentSerializable value) yield return value.GetSerializationInfo(context);
		}

		object IInternalValueContainer.GetStoreValue()
		{
			return this.storeValue;
		}
	}
}

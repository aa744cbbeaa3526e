/*
 * Models content properties: a name and metadata, a container for the stored value, a snapshot for
 * serialization and a description for content writing. Scalar properties hold one published-type
 * value that can be read and written. Data unit properties expose a data unit's result read-only
 * and restore nothing from snapshots. The base GetSerializationInfoInternal either delegates to a
 * value that serializes itself or registers a primitive PropertySerializationInfo in the context;
 * data unit properties override it to use the result type's name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LorreNor.GenericPlatform.Entities
{
    /// <summary>
    /// Метаданные свойства контента.
    /// </summary>
    [Serializable]
    public class PropertyMetadata
    {
        /// <summary>
        /// Only the name is required. Display name and description may be null.
        /// </summary>
        public PropertyMetadata(string name, string displayName, string description)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));
            Name = name;
            DisplayName = displayName;
            Description = description;
        }

        public string Name { get; }

        public string DisplayName { get; }

        public string Description { get; }
    }

    /// <summary>
    /// Свойство контента.
    /// </summary>
    [Serializable]
    internal abstract class Property
    {
        private readonly string name;

        protected Property(string name)
        {
            this.name = name ?? throw new ArgumentNullException(nameof(name));
        }

        /// <summary>
        /// Имя свойства.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        [Obsolete("Данный метод должен быть удален")]
        internal abstract bool TryGetStringValueInternal(out string value, out string message);

        [Obsolete("Данный метод должен быть удален")]
        internal abstract bool TrySetStringValueInternal(string value, out string message);

        /// <summary>
        /// Контейнер внутреннего (хранимого) значения свойства.
        /// </summary>
        internal abstract IReadOnlyValueContainer GetInternalValueContainer();

        /// <summary>
        /// Снимок свойства для сериализации; null — свойство не сериализуется.
        /// </summary>
        internal abstract SerializedProperty GetSerializedProperty();

        /// <summary>
        /// Восстанавливает значение из снимка.
        /// </summary>
        internal abstract void SetSerializedProperty(ISerializedProperty item);

        /// <summary>
        /// Описание свойства для записи контента.
        /// </summary>
        internal virtual ContentSerializationInfo GetSerializationInfoInternal(ContentSerializationContext context)
        {
            // A value that implements IContentSerializable describes itself. Any other value,
            // including null, goes to the context with this property and a factory that receives
            // the id. Null gets an empty type name, and otherwise the runtime type's short name is
            // used.
            var value = GetInternalValueContainer().ObjectValue;
            var serializable = value as IContentSerializable;
            if (serializable != null)
                return serializable.GetSerializationInfo(context);
            return context.GetOrAdd(this, id => new PropertySerializationInfo(id, context, Name, value == null ? string.Empty : value.GetType().Name, value));
        }

        /// <summary>
        /// Снимок свойства.
        /// </summary>
        [Serializable]
        internal class SerializedProperty : ISerializedProperty
        {
            /// <summary>
            /// Holds the name, declared type and value exactly as passed; nothing is copied or
            /// validated.
            /// </summary>
            public SerializedProperty(string propertyName, Type propertyType, object propertyValue)
            {
                PropertyName = propertyName;
                PropertyType = propertyType;
                PropertyValue = propertyValue;
            }

            public string PropertyName { get; }

            public Type PropertyType { get; }

            public object PropertyValue { get; }
        }

        /// <summary>
        /// Описание значения свойства для записи контента: имя, имя типа и хранимое значение.
        /// </summary>
        internal sealed class PropertySerializationInfo : ContentSerializationInfo
        {
            private readonly string name;
            private readonly string typeName;
            private readonly object value;

            public PropertySerializationInfo(long id, ContentSerializationContext context, string name, string typeName, object value)
                : base(id, context)
            {
                this.name = name;
                this.typeName = typeName;
                this.value = value;
            }

            /// <summary>
            /// Always written as a single primitive, non-array entry with version 1.0, whatever the
            /// value's type.
            /// </summary>
            protected override bool IsPrimitive
            {
                get { return true; }
            }

            protected override bool IsArray
            {
                get { return false; }
            }

            protected override string TypeName
            {
                get { return typeName; }
            }

            protected override string Name
            {
                get { return name; }
            }

            protected override Version Version
            {
                get { return new Version(1, 0); }
            }

            /// <summary>
            /// A published value wrapper is unwrapped to its raw value, so a wrapper holding 42 is
            /// stored as 42. Other values are stored as they are.
            /// </summary>
            protected override object GetStoreValue()
            {
                var published = value as IAbstractPublishingValueType;
                return published != null ? published.ObjectValue : value;
            }
        }
    }

    /// <summary>
    /// Свойство с метаданными.
    /// </summary>
    [Serializable]
    internal abstract class Property<TMetadata> : Property
        where TMetadata : PropertyMetadata
    {
        /// <summary>
        /// The null check sits inside the base call, so null metadata raises ArgumentNullException
        /// before Name is read.
        /// </summary>
        protected Property(TMetadata metadata)
            : base((metadata ?? throw new ArgumentNullException(nameof(metadata))).Name)
        {
            Metadata = metadata;
        }

        public TMetadata Metadata { get; }
    }

    /// <summary>
    /// Свойство, хранящее значение(я) опубликованного типа.
    /// </summary>
    [Serializable]
    internal abstract class ValueProperty<TMetadata, TValueType> : Property<TMetadata>
        where TMetadata : PropertyMetadata
    {
        protected ValueProperty(TMetadata metadata)
            : base(metadata)
        {
        }
    }

    /// <summary>
    /// Скалярное свойство: одно значение опубликованного типа.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("ScalarProperty: {Name} ({typeof(TValueType)})")]
    internal sealed class ScalarValueProperty<TMetadata, TValueType> : ValueProperty<TMetadata, TValueType>, IReadWriteValueContainer<TValueType>
        where TMetadata : PropertyMetadata
        where TValueType : AbstractPublishingType, new()
    {
        private TValueType storedValue;

        /// <summary>
        /// Starts with a freshly constructed TValueType, so the stored value is not null unless it
        /// is set to null later.
        /// </summary>
        internal ScalarValueProperty(TMetadata metadata)
            : this(metadata, new TValueType())
        {
        }

        internal ScalarValueProperty(TMetadata metadata, TValueType value)
            : base(metadata)
        {
            storedValue = value;
        }

        public TValueType PropertyValue
        {
            get { return storedValue; }
            set { storedValue = value; }
        }

        public object ObjectValue
        {
            get { return storedValue; }
            // The cast throws InvalidCastException for an object of another type. Null is
            // accepted, because TValueType is a class.
            set { storedValue = (TValueType)value; }
        }

        public bool CanSet
        {
            get { return true; }
        }

        [Obsolete("Данный метод должен быть удален")]
        internal override bool TryGetStringValueInternal(out string value, out string message)
        {
            // Only values that implement IAbstractPublishingValueType can be shown as strings. The
            // invariant culture keeps the text independent of the current culture, so 3.5 always
            // gives "3.5".
            var published = storedValue as IAbstractPublishingValueType;
            if (published == null)
            {
                value = null;
                message = "Свойство [" + Name + "] не является простым значением";
                return false;
            }
            value = published.ObjectValue == null ? null : Convert.ToString(published.ObjectValue, System.Globalization.CultureInfo.InvariantCulture);
            message = null;
            return true;
        }

        [Obsolete("Данный метод должен быть удален")]
        internal override bool TrySetStringValueInternal(string value, out string message)
        {
            var published = storedValue as IAbstractPublishingValueType;
            if (published == null)
            {
                message = "Свойство [" + Name + "] не является простым значением";
                return false;
            }
            try
            {
                // The raw value is written through the public TypedValue property by reflection.
                // Strings are assigned unchanged, and other types go through Convert.ChangeType
                // with the invariant culture. For an int value, "12" becomes 12, while "abc"
                // raises FormatException, which is turned into false with its message.
                var typedValueProperty = typeof(TValueType).GetProperty("TypedValue");
                object converted = value;
                if (published.ValueType != typeof(string))
                    converted = Convert.ChangeType(value, published.ValueType, System.Globalization.CultureInfo.InvariantCulture);
                typedValueProperty.SetValue(storedValue, converted, null);
                message = null;
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                message = ex.Message;
                return false;
            }
        }

        internal override IReadOnlyValueContainer GetInternalValueContainer()
        {
            // The property is its own value container, so writes through the container change this
            // property.
            return this;
        }

        internal override Property.SerializedProperty GetSerializedProperty()
        {
            // The snapshot holds a reference to the same stored object, so later changes to its
            // TypedValue are visible through the snapshot.
            return new SerializedProperty(Name, typeof(TValueType), storedValue);
        }

        internal override void SetSerializedProperty(ISerializedProperty item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            // The snapshot value is cast back to TValueType. A value of another type throws
            // InvalidCastException and leaves the stored value unchanged.
            storedValue = (TValueType)item.PropertyValue;
        }
    }

    /// <summary>
    /// Свойство — единица данных: значение вычисляется провайдером по параметру.
    /// </summary>
    [Serializable]
    internal sealed class DataUnitProperty<TMetadata, TResult, TParameter> : Property<TMetadata>, IReadOnlyValueContainer<DataUnitResult<TResult>>
        where TMetadata : PropertyMetadata
    {
        private readonly DataUnitProviderMetadata<TParameter, TResult> providerMetadata;
        private readonly DataUnit<TParameter, TResult> dataUnit;

        internal DataUnitProperty(TMetadata metadata, DataUnitProviderMetadata<TParameter, TResult> providerMetadata, DataUnit<TParameter, TResult> dataUnit)
            : base(metadata)
        {
            this.providerMetadata = providerMetadata ?? throw new ArgumentNullException(nameof(providerMetadata));
            this.dataUnit = dataUnit ?? throw new ArgumentNullException(nameof(dataUnit));
        }

        public DataUnitResult<TResult> PropertyValue
        {
            // Reads the data unit's current result on each access; nothing is stored in the
            // property.
            get { return dataUnit.UnitResult; }
        }

        object IReadOnlyValueContainer.ObjectValue
        {
            get { return PropertyValue; }
        }

        public bool CanSet
        {
            get { return false; }
        }

        [Obsolete("Данный метод должен быть удален")]
        internal override bool TryGetStringValueInternal(out string value, out string message)
        {
            value = null;
            message = "Не поддерживается в свойстве единицы данных";
            return false;
        }

        [Obsolete("Данный метод должен быть удален")]
        internal override bool TrySetStringValueInternal(string value, out string message)
        {
            message = "Не поддерживается в свойстве единицы данных";
            return false;
        }

        internal override IReadOnlyValueContainer GetInternalValueContainer()
        {
            // Unlike the scalar property, which returns itself, this returns a new read-only
            // container wrapping the data unit.
            return ValueContainer.CreateReadOnly(dataUnit);
        }

        internal override Property.SerializedProperty GetSerializedProperty()
        {
            // Результат единицы данных вычисляется заново, в снимок он не попадает.
            return null;
        }

        /// <summary>
        /// Left empty on purpose, to match GetSerializedProperty returning null: there is nothing
        /// to restore.
        /// </summary>
        internal override void SetSerializedProperty(ISerializedProperty item)
        {
        }

        internal override ContentSerializationInfo GetSerializationInfoInternal(ContentSerializationContext context)
        {
            // Only a result that has already been computed is written. Otherwise the value is
            // null. The type name always comes from TResult, not from the runtime type, so an
            // unevaluated unit with a decimal result still writes "Decimal".
            var result = dataUnit.HasResult ? (object)dataUnit.UnitResult.ValueOrDefault : null;
            return context.GetOrAdd(this, id => new PropertySerializationInfo(id, context, Name, typeof(TResult).Name, result));
        }
    }
}

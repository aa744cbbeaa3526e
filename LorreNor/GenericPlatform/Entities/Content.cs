using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Threading;

namespace LorreNor.GenericPlatform.Entities
{
    /// <summary>
    /// Представляет комплексный тип контента
    /// </summary>
    /// <remarks>
    /// Классы для комплексных типов должны наследоваться от него.
    /// Комплексные типы имеют свойства, которые либо сами либо свойства
    /// в них имеют класс, который наследуется от <see cref="IValueContainer"/>,
    /// который обеспечивает свойство <see cref="IValueContainer.ObjectValue"/> значением
    /// этого контейнера. Это необходимо для однородной обработки как комплексных типов, так и простых.
    /// </remarks>
    [Serializable]
    public class Content : AbstractPublishingType, IContentInternal, IContentSerializable, ISerializable
    {
        /// <summary>
        /// Коллекция свойств
        /// </summary>
        /// <remarks>
        /// Необходимо указать <see cref="FieldInfo"/>, т.к. контейнер только для чтения
        /// и попытка использовать стандартный сериализатор может привести к проблемам.
        /// </remarks>
        readonly ContentPropertyCollection propertyCollection;

        /// <summary>
        /// This field is excluded from serialization because it is only ever set during
        /// deserialization, by the proxy.
        /// </summary>
        [NonSerialized]
        ISerializedContent serializedContent;

        /// <summary>
        /// Создает новый экземпляр класса.
        /// </summary>
        protected internal Content()
        {
            // During deserialization the proxy sets serializedContent on an uninitialized instance
            // and then runs this constructor on it. The field is therefore non-null only on that
            // path, and the collection is seeded from the serialized properties instead of
            // starting empty.
            var serializedContent = this.serializedContent;
            this.propertyCollection = serializedContent != null
                ? new ContentPropertyCollection(2, serializedContent.Properties)
                : new ContentPropertyCollection(2);
        }

        /// <inheritdoc cref="AbstractPublishingType" />
        internal override bool IsPrimitive
        {
            get { return false; }
        }

        /// <summary>
        /// Регистрирует свойство в контейнере.
        /// </summary>
        /// <typeparam name="TValueType">Тип значения свойства.</typeparam>
        /// <param name="name">Имя свойства.</param>
        /// <returns>Метод возвращает экземпляр класса <see cref="TValueType"/></returns>
        [Obsolete("Данный метод устарел, т.к. не позволяет выполнять передачу данных между клиентом и сервером", true)]
        protected TValueType RegisterScalar<TValueType>(
            string name)
            where TValueType : AbstractPublishingType, new()
        {
            return this.RegisterScalar<TValueType>(name, string.Empty, string.Empty);
        }

        /// <summary>
        /// Регистрирует свойство в контейнере.
        /// </summary>
        /// <typeparam name="TValueType">Тип значения свойства.</typeparam>
        /// <param name="name">Имя свойства.</param>
        /// <param name="displayName">Представление свойства.</param>
        /// <param name="description">Описание свойства.</param>
        /// <returns>Метод возвращает экземпляр класса <see cref="TValueType"/></returns>
        [Obsolete("Данный метод устарел, т.к. не позволяет выполнять передачу данных между клиентом и сервером", true)]
        protected TValueType RegisterScalar<TValueType>(
            string name,
            string displayName,
            string description)
            where TValueType : AbstractPublishingType, new()
        {
            // An empty name is rejected the same way as null.
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");

            TypeMetadata typeMetadata;
            // Only types registered in ValueTypes may be used as property values. Any other
            // TValueType fails here, before anything is added to the collection.
            if (!ValueTypes.TryGetTypeMetadata(typeof(TValueType), out typeMetadata))
                throw new ArgumentException("Тип [" + typeof(TValueType) + "] заданный параметром [TValueType] не является опубликованным типом. его использование не допустимо.");

            PropertyMetadata propertyMetadata = new PropertyMetadata(name, displayName, description);
            ScalarValueProperty<PropertyMetadata, TValueType> property
                   = new ScalarValueProperty<PropertyMetadata, TValueType>(propertyMetadata, Activator.CreateInstance<TValueType>());
            propertyCollection.Add(property);
            return property.PropertyValue;
        }

        /// <summary>
        /// Регистрирует свойство в контейнере.
        /// </summary>
        /// <typeparam name="TValueType">Тип значения свойства.</typeparam>
        /// <param name="name">Имя свойства.</param>
        /// <param name="value">Значение свойства.</param>
        /// <returns>Метод возвращает экземпляр класса <see cref="TValueType"/></returns>
        [Obsolete("Данный метод устарел, т.к. не позволяет выполнять передачу данных между клиентом и сервером", true)]
        protected TValueType RegisterScalar<TValueType>(
            string name,
            TValueType value)
            where TValueType : AbstractPublishingType, new()
        {
            return this.RegisterScalar(name, value, string.Empty, string.Empty);
        }

        /// <summary>
        /// Регистрирует свойство в контейнере.
        /// </summary>
        /// <typeparam name="TValueType">Тип значения свойства.</typeparam>
        /// <param name="name">Имя свойства.</param>
        /// <param name="value">Значение свойства.</param>
        /// <param name="displayName">Представление свойства.</param>
        /// <param name="description">Описание свойства.</param>
        /// <returns>Метод возвращает экземпляр класса <see cref="TValueType"/></returns>
        [Obsolete("Данный метод устарел, т.к. не позволяет выполнять передачу данных между клиентом и сервером", true)]
        protected TValueType RegisterScalar<TValueType>(
            string name,
            TValueType value,
            string displayName,
            string description)
            where TValueType : AbstractPublishingType, new()
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");
            if (value == null)
                throw new ArgumentNullException("value");

            TypeMetadata typeMetadata;
            if (!ValueTypes.TryGetTypeMetadata(typeof(TValueType), out typeMetadata))
                throw new ArgumentException("Тип [" + typeof(TValueType) + "] заданный параметром [TValueType] не является опубликованным типом. его использование не допустимо.");

            PropertyMetadata propertyMetadata = new PropertyMetadata(name, displayName, description);
            ScalarValueProperty<PropertyMetadata, TValueType> property
                = new ScalarValueProperty<PropertyMetadata, TValueType>(propertyMetadata, value);
            propertyCollection.Add(property);
            return property.PropertyValue;
        }

        /// <summary>
        /// Регистрирует свойство в контейнере.
        /// </summary>
        /// <typeparam name="TValueType">Тип значения свойства.</typeparam>
        /// <param name="name">Имя свойства.</param>
        /// <returns>Метод возвращает контейнер для значения свойства.</returns>
        protected IReadWriteValueContainer<TValueType> RegisterScalarProperty<TValueType>(
            string name)
            where TValueType : AbstractPublishingType, new()
        {
            return this.RegisterScalarProperty<TValueType>(name, string.Empty, string.Empty);
        }

        /// <summary>
        /// Регистрирует свойство в контейнере.
        /// </summary>
        /// <typeparam name="TValueType">Тип значения свойства.</typeparam>
        /// <param name="name">Имя свойства.</param>
        /// <param name="displayName">Представление свойства.</param>
        /// <param name="description">Описание свойства.</param>
        /// <returns>Метод возвращает контейнер для значения свойства.</returns>
        protected IReadWriteValueContainer<TValueType> RegisterScalarProperty<TValueType>(
            string name,
            string displayName,
            string description)
            where TValueType : AbstractPublishingType, new()
        {
            // An empty name is rejected here too. The data-unit overloads, by contrast, check only
            // for null.
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");

            TypeMetadata typeMetadata;
            // This check happens before the property is created, so a rejected type leaves the
            // collection unchanged.
            if (!ValueTypes.TryGetTypeMetadata(typeof(TValueType), out typeMetadata))
                throw new ArgumentException("Тип [" + typeof(TValueType) + "] заданный параметром [TValueType] не является опубликованным типом. его использование не допустимо.");

            PropertyMetadata propertyMetadata = new PropertyMetadata(name, displayName, description);
            ScalarValueProperty<PropertyMetadata, TValueType> property
                 = new ScalarValueProperty<PropertyMetadata, TValueType>(propertyMetadata);
            propertyCollection.Add(property);
            return property;
        }

        /// <summary>
        /// Регистрирует свойство в контейнере.
        /// </summary>
        /// <typeparam name="TValueType">Тип значения свойства.</typeparam>
        /// <param name="name">Имя свойства.</param>
        /// <param name="value">Значение свойства.</param>
        /// <returns>Метод возвращает контейнер для значения свойства.</returns>
        protected IReadWriteValueContainer<TValueType> RegisterScalarProperty<TValueType>(
            string name,
            TValueType defaultValue)
            where TValueType : AbstractPublishingType, new()
        {
            return this.RegisterScalarProperty(name, defaultValue, string.Empty, string.Empty);
        }

        /// <summary>
        /// Регистрирует свойство в контейнере.
        /// </summary>
        /// <typeparam name="TValueType">Тип значения свойства.</typeparam>
        /// <param name="name">Имя свойства.</param>
        /// <param name="value">Значение свойства.</param>
        /// <param name="displayName">Представление свойства.</param>
        /// <param name="description">Описание свойства.</param>
        /// <returns>Метод возвращает контейнер для значения свойства.</returns>
        protected IReadWriteValueContainer<TValueType> RegisterScalarProperty<TValueType>(
            string name,
            TValueType defaultValue,
            string displayName,
            string description)
            where TValueType : AbstractPublishingType, new()
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");
            // The container keeps this exact instance, and the check stops a null from taking the
            // place of the default.
            if (defaultValue == null)
                throw new ArgumentNullException("defaultValue");

            TypeMetadata typeMetadata;
            if (!ValueTypes.TryGetTypeMetadata(typeof(TValueType), out typeMetadata))
                throw new ArgumentException("Тип [" + typeof(TValueType) + "] заданный параметром [TValueType] не является опубликованным типом. его использование не допустимо.");

            PropertyMetadata propertyMetadata = new PropertyMetadata(name, displayName, description);
            ScalarValueProperty<PropertyMetadata, TValueType> property
                = new ScalarValueProperty<PropertyMetadata, TValueType>(propertyMetadata, defaultValue);
            propertyCollection.Add(property);
            return property;
        }

        /// <summary>
        /// Регистрирует свойство в контейнере.
        /// </summary>
        /// <typeparam name="TValueType">Тип значения свойства.</typeparam>
        /// <param name="name">Имя свойства.</param>
        /// <returns>Метод возвращает контейнер для значения свойства.</returns>
        [Obsolete("Данный метод устарел, т.к. не позволяет выполнять передачу данных между клиентом и сервером", true)]
        protected IList<TValueType> RegisterList<TValueType>(
            string name)
            where TValueType : AbstractPublishingType, new()
        {
            return this.RegisterList<TValueType>(name, string.Empty, string.Empty);
        }

        /// <summary>
        /// Регистрирует свойство в контейнере.
        /// </summary>
        /// <typeparam name="TValueType">Тип значения свойства.</typeparam>
        /// <param name="name">Имя свойства.</param>
        /// <param name="displayName">Представление свойства.</param>
        /// <param name="description">Описание свойства.</param>
        /// <returns>Метод возвращает контейнер для значения свойства.</returns>
        [Obsolete("Данный метод устарел, т.к. не позволяет выполнять передачу данных между клиентом и сервером", true)]
        protected IList<TValueType> RegisterList<TValueType>(
            string name,
            string displayName,
            string description)
            where TValueType : AbstractPublishingType, new()
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");

            TypeMetadata typeMetadata;
            if (!ValueTypes.TryGetTypeMetadata(typeof(TValueType), out typeMetadata))
                throw new ArgumentException("Тип [" + typeof(TValueType) + "] заданный параметром [TValueType] не является опубликованным типом. его использование не допустимо.");

            PropertyMetadata propertyMetadata = new PropertyMetadata(name, displayName, description);
            ListValueProperty<PropertyMetadata, TValueType> property
                = new ListValueProperty<PropertyMetadata, TValueType>(propertyMetadata);
            this.propertyCollection.Add(property);
            return property.PropertyValue;
        }


        /// <summary>
        /// Регистрирует свойство в контейнере.
        /// </summary>
        /// <typeparam name="TValueType">Тип значения свойства.</typeparam>
        /// <param name="name">Имя свойства.</param>
        /// <returns>Метод возвращает контейнер для значения свойства.</returns>
        protected IReadOnlyValueContainer<IList<TValueType>> RegisterListProperty<TValueType>(
            string name)
            where TValueType : AbstractPublishingType, new()
        {
            return this.RegisterListProperty<TValueType>(name, string.Empty, string.Empty);
        }

        /// <summary>
        /// Регистрирует свойство в контейнере.
        /// </summary>
        /// <typeparam name="TValueType">Тип значения свойства.</typeparam>
        /// <param name="name">Имя свойства.</param>
        /// <param name="values">Значения свойства.</param>
        /// <returns>Метод возвращает контейнер для значения свойства.</returns>
        protected IReadOnlyValueContainer<IList<TValueType>> RegisterListProperty<TValueType>(
            string name,
            IEnumerable<TValueType> values)
            where TValueType : AbstractPublishingType, new()
        {
            // Only the values are checked here. The name is validated by the overload this method
            // delegates to.
            if (values == null)
                throw new ArgumentNullException("values");

            return this.RegisterListProperty(name, values, string.Empty, string.Empty);
        }

        /// <summary>
        /// Регистрирует свойство в контейнере.
        /// </summary>
        /// <typeparam name="TValueType">Тип значения свойства.</typeparam>
        /// <param name="name">Имя свойства.</param>
        /// <param name="displayName">Представление свойства.</param>
        /// <param name="description">Описание свойства.</param>
        /// <returns>Метод возвращает контейнер для значения свойства.</returns>
        protected IReadOnlyValueContainer<IList<TValueType>> RegisterListProperty<TValueType>(
            string name,
            string displayName,
            string description)
            where TValueType : AbstractPublishingType, new()
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");

            TypeMetadata typeMetadata;
            if (!ValueTypes.TryGetTypeMetadata(typeof(TValueType), out typeMetadata))
                throw new ArgumentException("Тип [" + typeof(TValueType) + "] заданный параметром [TValueType] не является опубликованным типом. его использование не допустимо.");

            var propertyMetadata = new PropertyMetadata(name, displayName, description);
            var property = new ListValueProperty<PropertyMetadata, TValueType>(propertyMetadata);
            this.propertyCollection.Add(property);
            return property;
        }

        /// <summary>
        /// Регистрирует свойство в контейнере.
        /// </summary>
        /// <typeparam name="TValueType">Тип значения свойства.</typeparam>
        /// <param name="name">Имя свойства.</param>
        /// <param name="values">Значения свойства.</param>
        /// <param name="displayName">Представление свойства.</param>
        /// <param name="description">Описание свойства.</param>
        /// <returns>Метод возвращает контейнер для значения свойства.</returns>
        protected IReadOnlyValueContainer<IList<TValueType>> RegisterListProperty<TValueType>(
            string name,
            IEnumerable<TValueType> values,
            string displayName,
            string description)
            where TValueType : AbstractPublishingType, new()
        {
            // The values are not checked in this overload. A null reaches ListValueProperty
            // unchanged when it is called directly.
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");

            TypeMetadata typeMetadata;
            if (!ValueTypes.TryGetTypeMetadata(typeof(TValueType), out typeMetadata))
                throw new ArgumentException("Тип [" + typeof(TValueType) + "] заданный параметром [TValueType] не является опубликованным типом. его использование не допустимо.");

            PropertyMetadata propertyMetadata = new PropertyMetadata(name, displayName, description);
            ListValueProperty<PropertyMetadata, TValueType> property
                = new ListValueProperty<PropertyMetadata, TValueType>(propertyMetadata, values);
            this.propertyCollection.Add(property);
            return property;
        }

        internal void SetSerializedContent(ISerializedContent value)
        {
            serializedContent = value;
        }

        /// <summary>
        /// Защищает свойства от случайного изменения
        /// </summary>
        ContentPropertyCollection IContentInternal.Properties
        {
            get { return propertyCollection; }
        }

        ContentSerializationInfo IContentSerializable.GetSerializationInfo(ContentSerializationContext context)
        {
            // GetOrAdd gives one info per content instance within a context. A content that is
            // reachable from several places, or from itself, is described only once.
            return context.GetOrAdd(
                this,
                (id) => new InternalInfo(id, context, this));
        }

        #region ISerializable Members

        /// <inheritdoc/>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            ContentHelper.FillSerializationInfo(this, info, context);
        }

        #endregion

        #region DataUnit

        /// <summary>
        /// Регистрирует свойство в контейнере.
        /// </summary>
        /// <typeparam name="TParameter">Тип параметра.</typeparam>
        /// <typeparam name="TResult">Тип результата.</typeparam>
        /// <param name="name">Имя свойства.</param>
        /// <param name="dataUnitProviderMetadata">Метаданные провайдера данных.</param>
        /// <param name="getParameterFunction">Функция получения параметров для ед. данных.</param>
        /// <returns>Метод возвращает контейнер для свойства.</returns>
        protected IReadOnlyValueContainer<DataUnitResult<TResult>> RegisterDataUnitProperty<TParameter, TResult>(
            string name,
            DataUnitProviderMetadata<TParameter, TResult> dataUnitProviderMetadata,
            Func<TParameter> getParameterFunction)
        {
            return this.RegisterDataUnitProperty(name, dataUnitProviderMetadata, getParameterFunction, string.Empty, string.Empty);
        }

        /// <summary>
        /// Регистрирует свойство в контейнере.
        /// </summary>
        /// <typeparam name="TParameter">Тип параметра.</typeparam>
        /// <typeparam name="TResult">Тип результата.</typeparam>
        /// <param name="name">Имя свойства.</param>
        /// <param name="dataUnitProviderMetadata">Метаданные провайдера данных.</param>
        /// <param name="getParameterFunction">Функция получения параметров для ед. данных.</param>
        /// <param name="displayName">Представление свойства.</param>
        /// <param name="description">Описание свойства.</param>
        /// <returns>Метод возвращает контейнер для свойства.</returns>
        protected IReadOnlyValueContainer<DataUnitResult<TResult>> RegisterDataUnitProperty<TParameter, TResult>(
            string name,
            DataUnitProviderMetadata<TParameter, TResult> dataUnitProviderMetadata,
            Func<TParameter> getParameterFunction,
            string displayName,
            string description)
        {
            // Unlike the scalar and list registrations, an empty name passes and only null is
            // rejected.
            if (name == null)
                throw new ArgumentNullException("name");
            if (dataUnitProviderMetadata == null)
                throw new ArgumentNullException("dataUnitProviderMetadata");
            if (getParameterFunction == null)
                throw new ArgumentNullException("getParameterFunction");

            // The delegate is accepted in two cases. One is an instance method bound to this
            // content. The other is an unbound method (Target is null) whose declaring type is
            // this content's type or one of its bases. Any other target, or a method with no
            // declaring type, is rejected.
            if (!ReferenceEquals(getParameterFunction.Target, this)
                && ((getParameterFunction.Method.DeclaringType == null || getParameterFunction.Target != null)
                    || !getParameterFunction.Method.DeclaringType.IsInstanceOfType(this)))
            {
                throw new ArgumentException("Вызываемая функция должна пренадлежать объекту контента");
            }

            // DataUnitParameter.Create wraps the delegate, which is called at execution time
            // rather than here.
            var dataUnit = DataUnits.GetDataUnit<TParameter, TResult>(dataUnitProviderMetadata, DataUnitParameter.Create(getParameterFunction));
            var propertyMetadata = new PropertyMetadata(name, displayName, description);
            var dataUnitProperty = new DataUnitProperty<PropertyMetadata, TResult, TParameter>(propertyMetadata, dataUnitProviderMetadata, dataUnit);
            this.propertyCollection.Add(dataUnitProperty);
            return dataUnitProperty;
        }

        /// <summary>
        /// Регистрирует свойство в контейнере.
        /// </summary>
        /// <typeparam name="TParameter">Тип параметра.</typeparam>
        /// <typeparam name="TResult">Тип результата.</typeparam>
        /// <param name="name">Имя свойства.</param>
        /// <param name="dataUnitProviderMetadata">Метаданные провайдера данных.</param>
        /// <param name="parameter">Параметр для ед. данных.</param>
        /// <returns>Метод возвращает контейнер для свойства.</returns>
        protected IReadOnlyValueContainer<DataUnitResult<TResult>> RegisterDataUnitProperty<TParameter, TResult>(
            string name,
            DataUnitProviderMetadata<TParameter, TResult> dataUnitProviderMetadata,
            DataUnitParameter<TParameter> parameter)
        {
            return this.RegisterDataUnitProperty(name, dataUnitProviderMetadata, parameter, string.Empty, string.Empty);
        }

        /// <summary>
        /// Регистрирует свойство в контейнере.
        /// </summary>
        /// <typeparam name="TParameter">Тип параметра.</typeparam>
        /// <typeparam name="TResult">Тип результата.</typeparam>
        /// <param name="name">Имя свойства.</param>
        /// <param name="dataUnitProviderMetadata">Метаданные провайдера данных.</param>
        /// <param name="parameter">Параметр для ед. данных.</param>
        /// <param name="displayName">Представление свойства.</param>
        /// <param name="description">Описание свойства.</param>
        /// <returns>Метод возвращает контейнер для свойства.</returns>
        protected IReadOnlyValueContainer<DataUnitResult<TResult>> RegisterDataUnitProperty<TParameter, TResult>(
            string name,
            DataUnitProviderMetadata<TParameter, TResult> dataUnitProviderMetadata,
            DataUnitParameter<TParameter> parameter,
            string displayName,
            string description)
        {
            // An empty name is accepted here as well. Only null is refused.
            if (name == null)
                throw new ArgumentNullException("name");
            if (dataUnitProviderMetadata == null)
                throw new ArgumentNullException("dataUnitProviderMetadata");
            if (parameter == null)
                throw new ArgumentNullException("parameter");

            var dataUnit = DataUnits.GetDataUnit<TParameter, TResult>(dataUnitProviderMetadata, parameter);
            var propertyMetadata = new PropertyMetadata(name, displayName, description);
            var dataUnitProperty = new DataUnitProperty<PropertyMetadata, TResult, TParameter>(propertyMetadata, dataUnitProviderMetadata, dataUnit);
            this.propertyCollection.Add(dataUnitProperty);
            return dataUnitProperty;
        }

        /// <summary>
        /// Регистрирует свойство в контейнере.
        /// </summary>
        /// <typeparam name="TParameter">Тип параметра.</typeparam>
        /// <typeparam name="TResult">Тип результата.</typeparam>
        /// <param name="name">Имя свойства.</param>
        /// <param name="dataUnitProviderMetadata">Метаданные провайдера данных.</param>
        /// <param name="valueContainer">Контейнер, значение которого будет передаваться как параметр ед. данных.</param>
        /// <returns>Метод возвращает контейнер для свойства.</returns>
        protected IReadOnlyValueContainer<DataUnitResult<TResult>> RegisterDataUnitProperty<TParameter, TResult>(
            string name,
            DataUnitProviderMetadata<TParameter, TResult> dataUnitProviderMetadata,
            IReadOnlyValueContainer<TParameter> valueContainer)
        {
            return this.RegisterDataUnitProperty(name, dataUnitProviderMetadata, valueContainer, string.Empty, string.Empty);
        }

        /// <summary>
        /// Регистрирует свойство в контейнере.
        /// </summary>
        /// <typeparam name="TParameter">Тип параметра.</typeparam>
        /// <typeparam name="TResult">Тип результата.</typeparam>
        /// <param name="name">Имя свойства.</param>
        /// <param name="dataUnitProviderMetadata">Метаданные провайдера данных.</param>
        /// <param name="valueContainer">Контейнер, значение которого будет передаваться как параметр ед. данных.</param>
        /// <param name="displayName">Представление свойства.</param>
        /// <param name="description">Описание свойства.</param>
        /// <returns>Метод возвращает контейнер для свойства.</returns>
        protected IReadOnlyValueContainer<DataUnitResult<TResult>> RegisterDataUnitProperty<TParameter, TResult>(
            string name,
            DataUnitProviderMetadata<TParameter, TResult> dataUnitProviderMetadata,
            IReadOnlyValueContainer<TParameter> valueContainer,
            string displayName,
            string description)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (dataUnitProviderMetadata == null)
                throw new ArgumentNullException("dataUnitProviderMetadata");
            if (valueContainer == null)
                throw new ArgumentNullException("valueContainer");

            // The lambda captures the container, not its current value. Each execution of the data
            // unit reads whatever PropertyValue holds at that moment.
            var dataUnitParameter = DataUnitParameter.Create(() => valueContainer.PropertyValue);
            var dataUnit = DataUnits.GetDataUnit<TParameter, TResult>(dataUnitProviderMetadata, dataUnitParameter);
            var propertyMetadata = new PropertyMetadata(name, displayName, description);
            var dataUnitProperty = new DataUnitProperty<PropertyMetadata, TResult, TParameter>(propertyMetadata, dataUnitProviderMetadata, dataUnit);
            this.propertyCollection.Add(dataUnitProperty);
            return dataUnitProperty;
        }

        /// <summary>
        /// Обновить ед. данных.
        /// </summary>
        /// <param name="valueContainer">Контейнер.</param>
        /// <param name="result">Результат выполнения ед. данных.</param>
        /// <returns>Успешно.</returns>
        protected bool RefershDataUnitProperty(IReadOnlyValueContainer valueContainer, out DataUnitResult result)
        {
            if (valueContainer == null)
                throw new ArgumentNullException("valueContainer");

            foreach (Property item in this.propertyCollection)
            {
                // The match is by reference, so only the exact container returned at registration
                // is found. If the matching property holds no data unit, the search continues and
                // normally ends with false.
                if (!ReferenceEquals(item, valueContainer))
                    continue;

                var container = item.GetInternalValueContainer();
                var dataUnit = container.ObjectValue as DataUnit;
                if (dataUnit == null)
                    continue;

                result = dataUnit.RefreshResultInternal();
                return true;
            }
            result = null;
            return false;
        }

        /// <summary>
        /// Обновить ед. данных.
        /// </summary>
        /// <param name="name">Контейнер.</param>
        /// <param name="result">Результат выполнения ед. данных.</param>
        /// <returns>Успешно.</returns>
        protected bool RefershDataUnitProperty(string name, out DataUnitResult result)
        {
            foreach (Property item in this.propertyCollection)
            {
                var container = item.GetInternalValueContainer();
                var dataUnit = container.ObjectValue as DataUnit;
                if (dataUnit == null)
                    continue;

                // Names are compared without regard to case, and the first data-unit property that
                // matches wins. Properties that are not data units are skipped even when their
                // name matches.
                if (!string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase))
                    continue;

                result = dataUnit.RefreshResultInternal();
                return true;
            }
            result = null;
            return false;
        }

        /// <summary>
        /// Обновить результаты выполнения ед. данных.
        /// </summary>
        /// <param name="onlyWithoutResult">Только для ед. данных без результата.</param>
        /// <returns>Количество обновленных ед. данных.</returns>
        protected int RefershDataUnitProperties(bool onlyWithoutResult)
        {
            var result = 0;
            foreach (Property item in this.propertyCollection)
            {
                var container = item.GetInternalValueContainer();
                var dataUnit = container.ObjectValue as DataUnit;
                if (dataUnit == null)
                    continue;

                // Units that have a successful result are skipped. Units that have no result, or
                // whose last result failed, are refreshed again.
                if (onlyWithoutResult && dataUnit.HasResult && dataUnit.GetResultInternal().IsSuccess)
                    continue;

                dataUnit.RefreshResult();
                // The count covers every unit that was refreshed, whether or not the refresh
                // succeeded.
                result++;
            }
            return result;
        }

        /// <summary>
        /// Обновить результаты выполнения ед. данных.
        /// </summary>
        /// <param name="onlyWithoutResult">Только для ед. данных без результата.</param>
        /// <param name="result">Результат.</param>
        protected void RefershDataUnitProperties(bool onlyWithoutResult, List<KeyValuePair<string, DataUnitResult>> result)
        {
            foreach (Property item in this.propertyCollection)
            {
                var container = item.GetInternalValueContainer();
                var dataUnit = container.ObjectValue as DataUnit;
                if (dataUnit == null)
                    continue;

                if (onlyWithoutResult && dataUnit.HasResult && dataUnit.GetResultInternal().IsSuccess)
                    continue;

                var subResult = dataUnit.RefreshResult();
                // A null list is allowed. The units are still refreshed, and only the collection
                // of results is skipped.
                if (result != null)
                    result.Add(new KeyValuePair<string, DataUnitResult>(item.Name, subResult));
            }
        }
        #endregion

        private class InternalInfo : ContentSerializationInfo
        {
            private readonly Content content;
            public InternalInfo(
                long id,
                ContentSerializationContext creationContext,
                Content content)
                : base(id, creationContext)
            {
                this.content = content;
            }
            protected override bool IsPrimitive
            {
                get
                {
                    return false;
                }
            }
            protected override bool IsArray
            {
                get
                {
                    return false;
                }
            }

            protected override string TypeName
            {
                get { return this.content.Metadata.TypeName; }
            }

            /// <summary>
            /// Name and TypeName both come from the metadata type name, so two contents of the same
            /// type share the same Name.
            /// </summary>
            protected override string Name
            {
                get { return this.content.Metadata.TypeName; }
            }

            protected override Version Version
            {
                get { return content.Metadata.Version; }
            }

            protected override IEnumerable<ContentSerializationInfo> GetChildInfos(ContentSerializationContext context)
            {
                // Child infos are produced lazily and in the order in which the properties were
                // registered.
                foreach (Property item in content.propertyCollection)
                    yield return item.GetSerializationInfoInternal(context);
            }


            protected override object GetStoreValue()
            {
                return this.content;
            }
        }
    }

    class ContentHelper
    {
        public static void FillSerializationInfo(
            Content content,
            SerializationInfo info,
            StreamingContext context)
        {
            SerializedContent.FillSerializationInfo(content, info, context);
        }

        public static readonly ContentHelper Instance = new ContentHelper();

        [Serializable]
        private class SerializedContent : ISerializable, IObjectReference, IDeserializationCallback, ISerializedContent
        {
            private static int serializationIndex = 0;

            readonly Type contentType;
            private readonly Content content;

            private SerializedContent(
                SerializationInfo info,
                StreamingContext context)
            {
                // This is a process-wide counter shared by all deserialized contents. Interlocked
                // keeps the numbers unique when several threads deserialize at once.
                this.CurrentSerializationIndex = Interlocked.Increment(ref serializationIndex);
                // The keys "Props" and "CType" must match the ones written in
                // FillSerializationInfo, or the lookup throws.
                this.Properties = (ISerializedProperties)info.GetValue("Props", typeof(ISerializedProperties));
                this.contentType = (Type)info.GetValue("CType", typeof(Type));
                // The object is created without running any constructor so that GetRealObject can
                // hand out this reference straight away. Its constructor is run later, in
                // OnDeserialization, once the property data is available.
                this.content = (Content)FormatterServices.GetSafeUninitializedObject(this.contentType);
                // This must happen before OnDeserialization re-runs the constructor, because the
                // constructor reads this field to seed the property collection.
                this.content.SetSerializedContent(this);
            }

            public static void FillSerializationInfo(
                IContentInternal content,
                SerializationInfo info,
                StreamingContext context)
            {
                // SetType makes the formatter record this proxy type instead of the concrete
                // content type. Deserialization therefore always goes through the proxy
                // constructor above.
                info.SetType(typeof(SerializedContent));
                var properties = content.Properties.CreateSerializedProperties();
                info.AddValue("CType", content.GetType());
                info.AddValue("Props", properties);
            }

            #region ISerializable Members

            public void OnDeserialization(object sender)
            {
                // GetConstructor(Type[]) finds only public instance constructors. A content type
                // whose parameterless constructor is protected fails here even though it exists.
                ConstructorInfo paramLessConstructorInfo = this.contentType.GetConstructor(new Type[0]);

                if (paramLessConstructorInfo == null)
                    throw new TypeInitializationException(
                        this.contentType.FullName,
                        new InvalidOperationException("У типа: [" + this.contentType + "] не найден конструктор по умолчанию"));

                // Invoking a ConstructorInfo on an existing instance runs the constructor chain on
                // that object rather than allocating a new one. Property registrations in derived
                // constructors then run against the serialized data.
                paramLessConstructorInfo.Invoke(this.content, new object[0]);
            }

            /// <summary>
            /// The formatter replaces every reference to the proxy with the content itself, so
            /// callers never see the proxy type.
            /// </summary>
            object IObjectReference.GetRealObject(StreamingContext context)
            {
                return this.content;
            }

            void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
            {
                // This type is only ever produced by info.SetType during deserialization and is
                // never serialized itself.
                throw new NotSupportedException("Данный метод не должен вызываться, т.к. данный тип выступает в роли прокси.");
            }

            #endregion

            #region ISerializedContent Members

            public int CurrentSerializationIndex { get; }


            public ISerializedProperties Properties { get; }

            #endregion
        }
    }
}

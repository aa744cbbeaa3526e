using System;

#nullable enable

namespace LorreNor.GenericPlatform.Entities
{
    /// <summary>
    /// Интерфейс, который обозначает, что владелец данного интерфейса является контейнером для
    /// помещаемого значения. Владелец данного интерфейса обычно <see cref="IAbstractDataform"/> или <see cref="IAbstractPublishingValueType"/>. 
    /// </summary>
    public interface IValueContainer
    {
        /// <summary>
        /// Обозначает, что контейнер можно модифицировать.
        /// </summary>
        Boolean CanSet { get; }
    }

    /// <summary>
    /// Интерфейс, который обозначает, что владелец данного интерфейса является контейнером для
    /// типизированных значений. Владелец данного интерфейса обычно <see cref="IAbstractSimpleAttribute"/>. 
    /// </summary>
    public interface IReadOnlyValueContainer<out TValue> : IReadOnlyValueContainer, IValueContainer
    {
        /// <summary>
        /// Типизированное значение свойства (атрибута) вне зависимости от того, является он IComplexAttribute
        /// (в этом случае значением будет являться объект) или чем-нибудь другим.
        /// </summary>
        TValue? PropertyValue { get; }
    }

    /// <summary>
    /// Интерфейс, который обозначает, что владелец данного интерфейса является контейнером для значений
    /// простых типов. Владелец данного интерфейса обычно <see cref="IAbstractDataform"/> или <see cref="IAbstractPublishingValueType"/>. 
    /// </summary>
    public interface IReadOnlyValueContainer : IValueContainer
    {
        /// <summary>
        /// Не типизированное значение, помещённое в контейнер.
        /// </summary>
        Object? ObjectValue { get; }
    }

    /// <summary>
    /// Интерфейс, который обозначает, что владелец данного интерфейса является контейнером для
    /// типизированных значений. Владелец данного интерфейса обычно <see cref="IAbstractSimpleAttribute"/>. 
    /// </summary>
    public interface IReadWriteValueContainer<TValue> : IReadWriteValueContainer, IReadOnlyValueContainer, IValueContainer, IReadOnlyValueContainer<TValue>
    {
        /// <summary>
        /// Типизированное значение свойства (атрибута) вне зависимости от того, является он IComplexAttribute
        /// (в этом случае значением будет являться объект) или чем-нибудь другим.
        /// </summary>
        new TValue? PropertyValue { get; set; }
    }

    /// <summary>
    /// Интерфейс, который обозначает, что владелец данного интерфейса является контейнером для значений
    /// простых типов. Владелец данного интерфейса обычно <see cref="IAbstractDataform"/> или <see cref="IAbstractPublishingValueType"/>. 
    /// </summary>
    public interface IReadWriteValueContainer : IReadOnlyValueContainer, IValueContainer
    {
        /// <summary>
        /// Не типизированное значение, помещённое в контейнер.
        /// </summary>
        new Object? ObjectValue { get; set; }
    }

    /// <summary>
    /// Gives child serialization infos and the raw value to store.
    /// </summary>
    internal interface IInternalValueContainer
    {
        /// <summary>
        /// Yields serialization info for nested values.
        /// </summary>
        System.Collections.Generic.IEnumerable<ContentSerializationInfo> GetChildInfos(ContentSerializationContext context);
        Object? GetStoreValue();
    }
}

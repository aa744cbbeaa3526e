using System;
using System.Collections.Generic;

#nullable enable

namespace LorreNor.GenericPlatform.Entities
{
    /// <summary>
    /// Базовый класс опубликованных типов: простых значений и комплексного контента.
    /// </summary>
    [Serializable]
    public abstract class AbstractPublishingType
    {
        /// <summary>
        /// Признак простого (скалярного) типа; комплексный контент переопределяет его.
        /// </summary>
        internal virtual bool IsPrimitive
        {
            get { return true; }
        }

        /// <summary>
        /// Метаданные типа (из <see cref="PublishedTypeAttribute"/>).
        /// </summary>
        public TypeMetadata Metadata
        {
            get { return ValueTypes.GetTypeMetadata(GetType()); }
        }

        /// <summary>
        /// Представление значения.
        /// </summary>
        public string? DisplayName
        {
            get { return GetDisplayNameInternal(); }
        }

        /// <summary>
        /// Описание значения.
        /// </summary>
        public string? Description
        {
            get { return GetDescriptionInternal(); }
        }

        /// <summary>
        /// По умолчанию — представление опубликованного типа.
        /// </summary>
        protected virtual string? GetDisplayNameInternal()
        {
            return Metadata.DisplayName;
        }

        /// <summary>
        /// По умолчанию описания нет.
        /// </summary>
        protected virtual string? GetDescriptionInternal()
        {
            return null;
        }
    }

    /// <summary>
    /// Опубликованный тип, хранящий одно значение типа <typeparamref name="T"/>.
    /// </summary>
    [Serializable]
    public abstract class AbstractPublishingValueType<T> : AbstractPublishingType, IAbstractPublishingValueType
    {
        private T typedValue;

        protected AbstractPublishingValueType()
        {
            typedValue = default(T)!;
        }

        protected AbstractPublishingValueType(T value)
        {
            typedValue = value;
        }

        /// <summary>
        /// Хранимое значение.
        /// </summary>
        public T TypedValue
        {
            get { return typedValue; }
            set { typedValue = value; }
        }

        Type IAbstractPublishingValueType.ValueType
        {
            get { return typeof(T); }
        }

        object? IAbstractPublishingValueType.ObjectValue
        {
            get { return typedValue; }
        }

        TypeMetadata? IAbstractPublishingValueType.Metadata
        {
            get { return Metadata; }
        }

        string? IAbstractPublishingValueType.DisplayName
        {
            get { return DisplayName; }
        }

        string? IAbstractPublishingValueType.Description
        {
            get { return Description; }
        }

        public override bool Equals(object? obj)
        {
            if (ReferenceEquals(this, obj))
                return true;
            if (obj == null || obj.GetType() != GetType())
                return false;
            return EqualityComparer<T>.Default.Equals(typedValue, ((AbstractPublishingValueType<T>)obj).typedValue);
        }

        public override int GetHashCode()
        {
            return typedValue == null ? 0 : EqualityComparer<T>.Default.GetHashCode(typedValue);
        }

        public override string ToString()
        {
            return typedValue == null ? string.Empty : typedValue.ToString() ?? string.Empty;
        }
    }

    /// <summary>
    /// Опубликованный тип значения-структуры.
    /// </summary>
    [Serializable]
    public abstract class AbstractStructValueType<T> : AbstractPublishingValueType<T>
        where T : struct
    {
        protected AbstractStructValueType()
        {
        }

        protected AbstractStructValueType(T value)
            : base(value)
        {
        }
    }

    /// <summary>
    /// Опубликованный тип значения-объекта.
    /// </summary>
    [Serializable]
    public abstract class AbstractObjectValueType<T> : AbstractPublishingValueType<T>
        where T : class
    {
        protected AbstractObjectValueType()
        {
        }

        protected AbstractObjectValueType(T value)
            : base(value)
        {
        }
    }

    /// <summary>
    /// Публикует тип под именем и версией; по ним тип регистрируется в <see cref="ValueTypes"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class PublishedTypeAttribute : Attribute
    {
        private static readonly HashSet<Type> Examined = new HashSet<Type>();

        public PublishedTypeAttribute(string name, string version)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));
            Name = name;
            Version = new Version(version);
        }

        /// <summary>
        /// Опубликованное имя типа.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Версия типа.
        /// </summary>
        public Version Version { get; }

        /// <summary>
        /// Представление типа.
        /// </summary>
        public string? DisplayName { get; set; }

        /// <summary>
        /// Регистрирует метаданные типа, отмеченного атрибутом, при первом обращении к нему.
        /// Каталог — имя сборки, домен — пространство имен типа.
        /// </summary>
        internal static void EnsureRegistered(Type type)
        {
            if (type == null)
                return;
            lock (Examined)
            {
                if (!Examined.Add(type))
                    return;
                var attributes = type.GetCustomAttributes(typeof(PublishedTypeAttribute), false);
                if (attributes.Length == 0)
                    return;
                var attribute = (PublishedTypeAttribute)attributes[0];
                ValueTypes.RegisterMetadata(type, type.Assembly.GetName().Name, type.Namespace ?? string.Empty,
                    attribute.Name, attribute.Version, attribute.DisplayName ?? attribute.Name);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Определение свойства элемента DataContainer.
    /// Свойство состоит из:
    /// * Имя - должно быть уникальным для типа
    /// * Тип - должен быть одним из List['AvailableUserPropertyTypes']
    /// * Признак обязательности (1..1)
    /// * Признак множественности (0..* | 1..* | m..n -> ограничивается снаружи)
    /// 
    /// Значение свойства может быть:
    /// * Регламентирующим - в этом случае оно уже не изменяемо, по этому свойству доступ только на чтение
    /// * Переменной стадии - принимает значение во время исполнения стадии
    /// * Для формирования из него переменной стадии требуется указания бизнес-алгоритма
    /// 
    /// Порядок использования:
    /// 1. Создать определение типа
    /// 2. Добавить свойства в определение типа и установить им имя, тип, значение, текст подсказки
    /// </summary>
    [Serializable]
    public sealed class TypePropertyMetadata : ICloneable, IEquatable<TypePropertyMetadata>
    {
        /// <summary>
        /// The Name setter assigns this for null or an empty string, without passing it through
        /// ValidateName.
        /// </summary>
        private const string DefaultPropertyName = "myProperty";

        /// <summary>
        /// Регулярное выражение к имени свойства.
        /// </summary>
        static readonly Lazy<Regex> PropertyNameRegex = new Lazy<Regex>(PropertyNameRegexFactory);

        /// <summary>
        /// Признак доступа к метаданным свойства только на чтение
        /// </summary>
        bool isReadonly;

        /// <summary>
        /// Кэшированное значение имени
        /// </summary>
        string name;

        /// <summary>
        /// Кэщированное значение типа
        /// </summary>
        PropertyTypes type;

        /// <summary>
        /// Кэшированное значение описания свойства
        /// </summary>
        string description;

        /// <summary>
        /// Определение типа для свойства. Определяет валидность значений для свойства.
        /// </summary>        
        [NonSerialized]
        DataContainerDefinitions.ITypeDefinition typeDefinition;

        /// <summary>
        /// Создает новый экземпляр класса.
        /// </summary>
        public TypePropertyMetadata()
        {
            // The constructor leaves name null until Name is assigned. The type starts as String,
            // and UpdateTypeDefinition throws here if no converter is registered for it.
            type = PropertyTypes.String;
            description = "";
            UpdateTypeDefinition();
        }

        /// <summary>
        /// Имя свойства - уникально в рамках определения
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                ThrowIfReadonly();
                // Null or empty falls back to DefaultPropertyName. Whitespace-only or malformed
                // names reach ValidateName and throw, and the previous name is kept.
                name = string.IsNullOrEmpty(value) ? DefaultPropertyName : ValidateName(value);
            }
        }

        /// <summary>
        /// Тип свойства
        /// </summary>
        public PropertyTypes Type
        {
            get
            {
                return type;
            }

            set
            {
                ThrowIfReadonly();
                type = value;
                // The definition is refreshed on every change, so value checks and defaults follow
                // the new type. A type with no registered converter throws.
                UpdateTypeDefinition();
            }
        }

        /// <summary>
        /// Необязательное описание свойства
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        public string Description
        {
            get
            {
                return description;
            }

            set
            {
                ThrowIfReadonly();
                description = value;
            }
        }

        /// <summary>
        /// Определение типа
        /// </summary>
        DataContainerDefinitions.ITypeDefinition TypeDefinition
        {
            get
            {
                // typeDefinition is [NonSerialized], so after deserialization it is null and is
                // rebuilt here from the serialized type.
                if (typeDefinition == null)
                    UpdateTypeDefinition();

                return typeDefinition;
            }
        }

        /// <summary>
        /// Переводит метаданные свойства в режим только на чтение.
        /// </summary>
        internal void SetReadonly()
        {
            // This is one-way: nothing here clears the flag. Afterwards the Name, Type and
            // Description setters throw.
            isReadonly = true;
        }

        static Regex PropertyNameRegexFactory()
        {
            return new Regex(@"^[a-z,A-Z,_][a-z,A-Z,0-9,_]*$");
        }

        static string ValidateName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("Имя свойства регламента не быть пустым.");

            if (!PropertyNameRegex.Value.IsMatch(name))
                throw new ArgumentException(
                    "Имя свойства регламента должно состоять из латинских букв, цифр и символа подчеркивания и не должно начинаться с цифры.");

            return name.Trim();
        }

        static bool TryGetTypeDefinition(PropertyTypes type, out DataContainerDefinitions.ITypeDefinition definition)
        {
            string typeName = PropertyTypesHelper.ToTypeName(type);
            // Converters are matched by exact, case-sensitive type name.
            definition = DataContainerDefinitions.Converters.FirstOrDefault(conv =>
                string.Equals(conv.TypeName, typeName));

            return definition != null;
        }

        static bool TryGetTypeDefinition(Type type, out DataContainerDefinitions.ITypeDefinition definition)
        {
            // Only the exact Type matches. A subclass or interface implementation does not.
            definition = DataContainerDefinitions.Converters.FirstOrDefault(conv =>
                conv.Type == type);

            return definition != null;
        }

        void UpdateTypeDefinition()
        {
            if (!TryGetTypeDefinition(type, out typeDefinition))
                throw new InvalidOperationException("Неизвестное значение типа свойства регламента.");
        }

        void CheckPropertyValueAndThrow(string value)
        {
            if (!CheckPropertyValue(value))
                throw new InvalidOperationException(string.Format("Значение [{0}] недопустимо для типа [{1}]", value,
                    Type));
        }

        bool CheckPropertyValue(string value)
        {
            object deserializedValue;
            return TypeDefinition.TryDeserializeValue(value, out deserializedValue);
        }

        /// <summary>
        /// Возвращает строковое значение по умолчанию для свойства. По сути возвращает сериализованный базовый тип.
        /// Если тип свойства - массив - возвращает сериализованный тип элемента.
        /// </summary>
        /// <returns></returns>
        internal string GetDefaultTypeValue()
        {
            switch (Type)
            {
                case PropertyTypes.String:
                    return string.Empty;
                case PropertyTypes.Uri:
                    return "logicalcatalog://";
                default:
                    DataContainerDefinitions.ITypeDefinition currentDefinition = TypeDefinition;
                    Type valueType = currentDefinition.Type;

                    // For array property types, the definition's Type is taken to be generic with
                    // the element type as its first argument. The default is then that of a single
                    // element, serialized by the element's own converter, which must exist or this
                    // throws.
                    if (PropertyTypesHelper.IsArrayType(Type))
                    {
                        valueType = currentDefinition.Type.GetGenericArguments()[0];

                        if (!TryGetTypeDefinition(valueType, out currentDefinition))
                            throw new InvalidOperationException(
                                $"Тип [{valueType}] элемента массива свойства [{name}] не поддерживается.");
                    }

                    // CreateInstance needs a value type or a public parameterless constructor. For
                    // Int32 it yields 0, which the converter then serializes.
                    return currentDefinition.SerializeValue(Activator.CreateInstance(valueType));
            }
        }

        void ThrowIfReadonly()
        {
            if (isReadonly)
                throw new InvalidOperationException(
                    $"Метаданные свойства [{Name}] регламента доступны только на чтение и не могут быть изменены.");
        }

        /// <summary>
        /// Создает копию метаданных свойства TypePropertyMetadata
        /// </summary>
        /// <returns></returns>
        internal TypePropertyMetadata MakeClone()
        {
            // The fields are set directly rather than through the setters. This lets a read-only
            // source clone into a read-only copy without tripping ThrowIfReadonly.
            TypePropertyMetadata clone = new TypePropertyMetadata
            {
                name = name,
                type = type,
                description = description,
                isReadonly = isReadonly
            };

            // The constructor resolved the String definition. This call resolves it again for the
            // copied type.
            clone.UpdateTypeDefinition();
            return clone;
        }

        /// <summary>
        /// Создает копию метаданных свойства TypePropertyMetadata
        /// </summary>
        /// <returns></returns>
        object ICloneable.Clone()
        {
            return MakeClone();
        }

        bool IEquatable<TypePropertyMetadata>.Equals(TypePropertyMetadata other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // This is reachable only through IEquatable. The read-only flag counts, and names
            // compare case-sensitively here, although the duplicate check in TypeDefinition
            // ignores case.
            return isReadonly.Equals(other.isReadonly) && string.Equals(name, other.name) && type == other.type &&
                   string.Equals(description, other.description);
        }
    }
}

/*
 * Defines command parameters as named, typed keys that identify a value inside a command instance.
 * The base class builds a string key from the name and the runtime parameter type, caches its
 * hash, and accepts one Assign call that ties it to an owning command type with a name and an
 * index. The typed subclass creates values bound to itself and reads them back from an instance's
 * CommandValues, where the parameter itself is the lookup key, so its equality decides which
 * stored value is found.
 */
namespace LorreNor.GenericPlatform
{
    using System;

    /// <summary>Базовое описание параметра команды.</summary>
    public abstract class GenericCommandParameter : IEquatable<GenericCommandParameter>
    {
        #region Fields

        private readonly Int32 hashCode;

        #endregion

        #region .ctor

        internal GenericCommandParameter(String name, Type valueType)
        {
            // Null, empty and whitespace names are rejected here, before the key is built.
            if (String.IsNullOrWhiteSpace(name))
                throw new ArgumentException("Value cannot be null or whitespace.", "name");

            Name = name;
            ValueType = valueType ?? throw new ArgumentNullException("valueType");
            // GetType() is the runtime subclass, so a DescriptionParameter named "Description"
            // gets the key Description[LorreNor.GenericPlatform.DescriptionParameter];
            // EnsureParameter builds the same key from its type argument.
            ParameterKey = CreateKey(name, GetType());
            // Cached because Name and the runtime type never change after construction.
            this.hashCode = ParameterKey.GetHashCode();
            AdvancedName = String.Empty;
            // Unregistered marks a parameter that Assign has not yet claimed; Index stays 0 until
            // then.
            OwnerId = GenericCommandKey.Unregistered;
            Index = 0;
        }

        #endregion

        #region Operators

        public static Boolean operator ==(GenericCommandParameter left, GenericCommandParameter right)
        {
            return Equals(left, right);
        }

        public static Boolean operator !=(GenericCommandParameter left, GenericCommandParameter right)
        {
            return !Equals(left, right);
        }

        #endregion

        #region Properties

        public String Name { get; }

        public String ParameterKey { get; }

        public String AdvancedName { get; private set; }

        public Int32 Index { get; private set; }

        public Type ValueType { get; }

        public GenericCommandKey OwnerId { get; private set; }

        #endregion

        #region Methods

        internal static String CreateKey<TParameter>(String name)
            where TParameter : GenericCommandParameter
        {
            if (String.IsNullOrWhiteSpace(name))
                throw new ArgumentException("Value cannot be null or whitespace.", "name");

            return name + "[" + typeof(TParameter).FullName + "]";
        }

        internal static String CreateKey(String name, Type parameterType)
        {
            if (String.IsNullOrWhiteSpace(name))
                throw new ArgumentException("Value cannot be null or whitespace.", "name");
            if (!typeof(GenericCommandParameter).IsAssignableFrom(parameterType))
                throw new ArgumentException("parameterType");

            return name + "[" + parameterType.FullName + "]";
        }

        internal void Assign(GenericCommandKey newOwnerId, String name, Int32 index)
        {
            // Assign works once: a second call, even with the same owner, throws
            // InvalidOperationException.
            if (OwnerId != GenericCommandKey.Unregistered)
                throw new InvalidOperationException("параметр был ранее зарегистрирован");

            OwnerId = newOwnerId;
            AdvancedName = name;
            Index = index;
        }

        public override Boolean Equals(Object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            return Equals((GenericCommandParameter) obj);
        }

        public override Int32 GetHashCode()
        {
            return this.hashCode;
        }

        public Boolean Equals(GenericCommandParameter other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // OwnerId, Index and AdvancedName take no part, so same-named parameters of the same
            // type assigned to different commands compare equal.
            return GetType() == other.GetType()
                   && ValueType == other.ValueType
                   && String.Equals(Name, other.Name, StringComparison.Ordinal)
                   && String.Equals(ParameterKey, other.ParameterKey, StringComparison.Ordinal);
        }

        #endregion
    }

    /// <summary>Типизированный параметр команды.</summary>
    /// <typeparam name="TValueType">Тип значения параметра.</typeparam>
    public class GenericCommandParameter<TValueType> : GenericCommandParameter
    {
        #region .ctor

        internal GenericCommandParameter(String name)
            : base(name, typeof(TValueType))
        {
        }

        #endregion

        #region Methods

        public GenericCommandValue<TValueType> Create(TValueType value)
        {
            return new GenericCommandValue<TValueType>(this, value);
        }

        public Boolean TryGetValue(GenericCommandInstance commandInstance, out TValueType value)
        {
            if (commandInstance == null)
                throw new ArgumentNullException("commandInstance");

            GenericCommandValue storedValue;
            GenericCommandValue<TValueType> typedValue;
            // Returns false both when no value is stored for this parameter and when the stored
            // value has another value type; a stored null of a reference type still returns true.
            if (!commandInstance.CommandValues.TryGetValue(this, out storedValue)
                || (typedValue = storedValue as GenericCommandValue<TValueType>) == null)
            {
                value = default(TValueType);
                return false;
            }

            value = typedValue.StoredValue;
            return true;
        }

        public TValueType GetValue(GenericCommandInstance commandInstance)
        {
            if (commandInstance == null)
                throw new ArgumentNullException("commandInstance");

            GenericCommandValue storedValue;
            // Unlike TryGetValue, a missing value or one of the wrong typed kind throws
            // InvalidOperationException naming the parameter and the command.
            if (!commandInstance.CommandValues.TryGetValue(this, out storedValue))
                throw new InvalidOperationException(String.Format("Параметр с именем: [{0}] не найден в команде: [{1}]", Name, commandInstance.CommandInfo));

            GenericCommandValue<TValueType> typedValue = storedValue as GenericCommandValue<TValueType>;
            if (typedValue == null)
                throw new InvalidOperationException(String.Format("Параметр с именем: [{0}] ссылается на контейнер: [{1}]", Name, commandInstance.CommandInfo));

            return typedValue.StoredValue;
        }

        #endregion
    }
}

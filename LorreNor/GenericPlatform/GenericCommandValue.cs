/*
 * Carries one parameter value inside a command instance. The base class exposes the parameter and
 * the value as object through two abstract methods, and the typed subclass hides those properties
 * with typed ones of the same names and returns them from the overrides, so both views read the
 * same data. Typed values are equal when both their values and their parameters are equal.
 */
namespace LorreNor.GenericPlatform
{
    using System;
    using System.Collections.Generic;

    /// <summary>Базовое значение параметра команды.</summary>
    public abstract class GenericCommandValue
    {
        #region .ctor

        /// <summary>
        /// Internal constructor: only this assembly can derive value types.
        /// </summary>
        internal GenericCommandValue()
        {
        }

        #endregion

        #region Properties

        public GenericCommandParameter CommandParameter
        {
            get { return GetCommandParameterInternal(); }
        }

        public Object StoredValue
        {
            get { return GetValueInternal(); }
        }

        #endregion

        #region Methods

        protected abstract GenericCommandParameter GetCommandParameterInternal();

        protected abstract Object GetValueInternal();

        #endregion
    }

    /// <summary>Типизированное значение параметра команды.</summary>
    /// <typeparam name="TValue">Тип значения.</typeparam>
    public class GenericCommandValue<TValue> : GenericCommandValue, IEquatable<GenericCommandValue<TValue>>
    {
        #region .ctor

        internal GenericCommandValue(GenericCommandParameter<TValue> commandParameter, TValue value)
        {
            CommandParameter = commandParameter;
            StoredValue = value;
        }

        #endregion

        #region Operators

        public static Boolean operator ==(GenericCommandValue<TValue> left, GenericCommandValue<TValue> right)
        {
            return Equals(left, right);
        }

        public static Boolean operator !=(GenericCommandValue<TValue> left, GenericCommandValue<TValue> right)
        {
            return !Equals(left, right);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Hides the base StoredValue; through a base-typed reference the same value comes back
        /// boxed via GetValueInternal.
        /// </summary>
        public new TValue StoredValue { get; }

        public new GenericCommandParameter<TValue> CommandParameter { get; }

        #endregion

        #region Methods

        public override Boolean Equals(Object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The exact runtime type must match, so values with different TValue never compare
            // equal.
            if (obj.GetType() != GetType())
                return false;
            return Equals((GenericCommandValue<TValue>) obj);
        }

        public override Int32 GetHashCode()
        {
            unchecked
            {
                // EqualityComparer gives 0 for a null value, and unchecked lets the multiply wrap.
                // Example: value hash 1 and parameter hash 5 give 397 ^ 5 = 392.
                return (EqualityComparer<TValue>.Default.GetHashCode(StoredValue) * 397)
                       ^ (CommandParameter != null ? CommandParameter.GetHashCode() : 0);
            }
        }

        public Boolean Equals(GenericCommandValue<TValue> other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Parameter equality uses GenericCommandParameter.Equals, so the same stored value
            // under two equal parameter objects counts as equal.
            return EqualityComparer<TValue>.Default.Equals(StoredValue, other.StoredValue)
                   && Equals(CommandParameter, other.CommandParameter);
        }

        protected override GenericCommandParameter GetCommandParameterInternal()
        {
            return CommandParameter;
        }

        protected override Object GetValueInternal()
        {
            return StoredValue;
        }

        #endregion
    }
}

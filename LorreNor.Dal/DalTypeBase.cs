/*
 * Holds shared state for the typed parameter wrappers: name, maximum size, provider, one boxed
 * provider value and an initialized flag. Subclasses write rawValue in their Value setters and
 * supply a typed null through Null. IsDefault, BindValue and IsNull read and reset that pair, and
 * a new wrapper starts out default with a null rawValue.
 */
using System;
using System.Data.SqlTypes;

namespace LorreNor.Dal
{
    public abstract class DalTypeBase : IDalType
    {
        private long maxSize;
        private string name;
        private DalSupportedProvider provider;

        protected object rawValue;

        /// <summary>
        /// Fixes the provider to Sql, which the wrappers built only on SqlTypes rely on.
        /// </summary>
        protected DalTypeBase(long maxSize, string name)
            : this(maxSize, name, DalSupportedProvider.Sql)
        {
        }

        protected DalTypeBase(long maxSize, string name, DalSupportedProvider provider)
        {
            this.maxSize = maxSize;
            this.name = name;
            this.provider = provider;

            isInitialized = false;
            rawValue = null;
        }

        protected DalSupportedProvider Provider
        {
            get
            {
                return provider;
            }
        }

        public long MaxSize
        {
            get { return maxSize; }
        }

        public string Name
        {
            get { return name; }
        }

        protected abstract object Null { get; }

        protected bool isInitialized;

        public bool IsDefault
        {
            get
            {
                return !isInitialized;
            }
            set
            {
                // Every assignment stores the typed null. False then marks it as an explicit null,
                // and true returns the wrapper to default.
                rawValue = Null;
                isInitialized = !value;
            }
        }

        public object BindValue
        {
            get 
            {
                // A default wrapper yields null. An initialized one with no stored object yields
                // the typed null, and otherwise the stored object is returned.
                return IsDefault ? null : rawValue == null ? Null : rawValue;
            }
            set
            {
                // Assigning null only clears the flag and leaves the old rawValue in place, where
                // it stays hidden while the wrapper is default.
                isInitialized = value != null;
                if (isInitialized) rawValue = value;
            }
        }

        public T GetRawValue<T>()
        {
            return (T)rawValue;
        }

        public void SetRawValue<T>(T value)
        {
            rawValue = value;
            isInitialized = true;
        }

        public bool IsNull
        {
            get 
            {
                // A fresh wrapper reports null. Any stored object that implements neither
                // INullable form and is not DBNull makes this getter throw.
                if (rawValue == null)
                    return true;
                else if (rawValue is INullable)
                    return ((INullable)rawValue).IsNull;
                else if (rawValue is Oracle.DataAccess.Types.INullable)
                    return ((Oracle.DataAccess.Types.INullable)rawValue).IsNull;
                else if (DBNull.Value.Equals(rawValue))
                    return true;

                throw new InvalidOperationException(string.Format(
                    "Тип {0} не поддерживается классом {1}.",
                    rawValue.GetType().FullName,
                    GetType().FullName));
            }
            set
            {
                // The assigned value is ignored: any assignment stores the typed null and marks
                // the wrapper initialized.
                isInitialized = true;
                rawValue = Null;
            }
        }
    }
}

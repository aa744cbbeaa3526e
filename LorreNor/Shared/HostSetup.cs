/*
 * Abstract base for host settings whose HostName can be changed until SetReadOnly is called; after
 * that the setter throws InvalidOperationException.
 */
using System;
using System.Diagnostics;

namespace LorreNor.Shared
{
    [Serializable]
    [DebuggerDisplay("{this.hostName}")]
    public abstract class HostSetup
    {
        private string hostName;

        /// <summary>
        /// Protected, so subclasses can read it to guard their own setters the same way HostName
        /// does.
        /// </summary>
        protected bool IsReadOnly;

        public string HostName
        {
            get { return this.hostName; }
            set
            {
                if (this.IsReadOnly) throw new InvalidOperationException("Настройки хоста доступны только в режиме чтения.");
                // Null or empty names are rejected here, so Validate can only fail when HostName
                // was never set.
                if (String.IsNullOrEmpty(value)) throw new ArgumentNullException("value");
                this.hostName = value;
            }
        }

        public virtual void Validate()
        {
            if (String.IsNullOrEmpty(HostName))
            {
                throw new InvalidOperationException(@"Значение поля ""HostName"" не установлено.");
            }
        }

        public virtual void SetReadOnly()
        {
            this.IsReadOnly = true;
        }
    }
}

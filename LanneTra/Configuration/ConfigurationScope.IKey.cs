using System;

namespace LanneTra.Configuration
{
    public abstract partial class ConfigurationScope
    {
        /// <summary>
        /// Ключ регистрации области в ConfigurationContext: равенство и хэш по виду области и её строкам.
        /// </summary>
        internal interface IKey : IEquatable<IKey>
        {
        }
    }
}

using System;

namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Представляет пару имя/значение.
    /// </summary>
    [Serializable]
    public sealed class Property
    {
        /// <summary>
        /// Имя свойства.
        /// </summary>
        public string Name { get; internal set; }
        
        /// <summary>
        /// Значение свойства.
        /// </summary>
        public object Value { get; internal set; }
    }
}

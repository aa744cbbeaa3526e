namespace LorreNor.GenericPlatform
{
    using System;
    using System.Runtime.Serialization;
 
    /// <summary>
    /// Представляет исключительную ситуацию, при которой невозможно получить ресурс по причине занятости.
    /// </summary>
    [Serializable]
    public sealed class ResourceBusyException : Exception
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="ResourceBusyException"/>.
        /// </summary>
        /// <param name="resourceName">
        /// Имя ресурса, к которому была предпринята попытка получения доступа.
        /// </param>
        public ResourceBusyException(string resourceName)
            : base($"Ресурс с именем {resourceName} недоступен.")
        {
        }
    
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="ResourceBusyException"/>.
        /// </summary>
        /// <param name="info">
        /// Хранит сериализованные данные объекта.
        /// </param>
        /// <param name="context">
        /// Содержит контекст, источник и цель потока.
        /// </param>
        private ResourceBusyException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

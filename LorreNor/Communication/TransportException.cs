using System;
using System.Runtime.Serialization;

namespace LorreNor.Communication
{
    /// <summary>
    /// Описывает базовые ошибки сетевого взаимодействия.
    /// </summary>
    [Serializable]
    public class TransportException : CommunicationException
    {
        /// <summary>
        /// Инициализация нового экземпляра класса <see cref="TransportException"/>.
        /// </summary>
        public TransportException()
        {}

        /// <summary>
        /// Инициализация нового экземпляра класса <see cref="TransportException"/> 
        /// с заданием краткого описания исключительной ситуации.
        /// </summary>
        /// <param name="message">Краткое описание исключительной ситуации.</param>
        public TransportException(string message): base(message)
        {}

        /// <summary>
        /// Инициализация нового экземпляра класса <see cref="TransportException"/> 
        /// с заданием краткого описания исключительной ситуации и причины исключения. 
        /// </summary>
        /// <param name="message">Краткое описание исключительной ситуации.</param>
        /// <param name="innerException">Причина исключения.</param>
        public TransportException(string message, Exception innerException): base(message, innerException)
        {}

        /// <summary>
        /// Инициализация нового экземпляра класса <see cref="TransportException"/> из данных, предоставляемых условиями сериализации.
        /// </summary>
        /// <param name="info">Информация о сериализации.</param>
        /// <param name="context">Контекст сериализации.</param>
        protected TransportException(SerializationInfo info, StreamingContext context): base(info, context)
        {}
    }
}

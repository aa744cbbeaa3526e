using System;
using System.Runtime.Serialization;

namespace LorreNor.EventPubSub
{
    /// <summary>
    /// Общее исключение сервиса публикации-подписки сообщений о событии.
    /// </summary>
    [Serializable]    
    public sealed class EventPubSubException : Exception
    {
        /// <summary>
        /// Создание пустого экземпляра класса <see cref="EventPubSubException"/>. 
        /// </summary>
        public EventPubSubException()
        {
        }

        /// <summary>
        /// Создание экземпляра класса <see cref="EventPubSubException" /> с указанием текста сообщения об ошибке.
        /// </summary>
        /// <param name="message">Сообщения об ошибке.</param>
        public EventPubSubException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Создание экземпляра класса <see cref="EventPubSubException" /> с указанием текста сообщения об ошибке и обнаруженной ошибке, приведшей к возникновению исключения.
        /// </summary>
        /// <param name="message">Сообщения об ошибке.</param>
        /// <param name="inner">Обнаруженная ошибка, приведшая к возникновению исключения.</param>
        public EventPubSubException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Создание экземпляра класса <see cref="EventPubSubException" /> с сериализованными данными.
        /// </summary>
        /// <param name="info">Объект <see cref="SerializationInfo" />, который содержит сериализованные данные об исключении, создаваемом.</param>
        /// <param name="context">Объект <see cref="StreamingContext" />, который содержит контекстные сведения об источнике или целевом объекте.</param>
        public EventPubSubException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

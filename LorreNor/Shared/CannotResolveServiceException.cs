namespace LorreNor.Shared
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Исключение, которое генерируется, если не удалось разрешить сервис.
    /// </summary>
    [Serializable]
    public class CannotResolveServiceException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CannotResolveServiceException"/> class.
        /// </summary>
        public CannotResolveServiceException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CannotResolveServiceException"/> class.
        /// </summary>
        /// <param name="message">Сообщение об ошибке.</param>
        public CannotResolveServiceException(string message) : 
            base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CannotResolveServiceException"/> class with serialized data.
        /// </summary>
        /// <param name="info">Данные для сериализации или десериализации.</param>
        /// <param name="context"> Источник и получатель сериализованного потока.</param>
        protected CannotResolveServiceException(SerializationInfo info, StreamingContext context) : 
            base(info, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CannotResolveServiceException"/> class.
        /// </summary>
        /// <param name="message">Сообщение об ошибке.</param>
        /// <param name="innerException">Исключение, сгенерированное во внутреннем блоке.</param>
        public CannotResolveServiceException(string message, Exception innerException) : 
            base(message, innerException)
        {
        }
    }
}

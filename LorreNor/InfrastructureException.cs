using System;
using System.Runtime.Serialization;

namespace LorreNor
{
    /// <summary>
    /// Базовый класс для исключений - связанных с ошибкой инфроструктуры.
    /// </summary>
    [Serializable]
    public class InfrastructureException : InvalidOperationException
    {
        #region constructors

        /// <summary>
        /// Конструктор без параметров - полезен для внутренней отладки.c
        /// </summary>
        public InfrastructureException() : 
            base("Исключение связанное с ошибкой инфраструктуры")
        { 
        }

        /// <summary>
        /// Конструктор с сообщением об ошибке.
        /// </summary>
        /// <param name="message">Сообщение об ошибке.</param>
        public InfrastructureException(string message) : 
            base(message)
        { 
        }

        /// <summary>
        /// Конструктор с сообщением об ошибке и исключением вызвавшим данную ошибку.
        /// </summary>
        /// <param name="message">Сообщение об ошибке.</param>
        /// <param name="innerException">Исключение вызвавшее данную ошибку.</param>
        public InfrastructureException(string message, Exception innerException) : 
            base(message, innerException)
        { 
        }

        #region serialization

        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        /// <param name="info">Данные, хранимые в потоке.</param>
        /// <param name="context">Контекст сериализации.</param>
        protected InfrastructureException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { 
        }

        #endregion //serialization

        #endregion //constructors
    }
}

namespace LorreNor.Shared
{
    #region using directives

    using System;
    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// Ошибка времени выполнения, генерируемая если обращение к необходимому сервису закончилось неудачей.<br/>
    /// Как правило, означает что сервис есть, но по тем или иным причинам не доступен.
    /// </summary>
    /// <remarks>
    /// Данное сообщение об ошибке является крайне маловероятным и свидетельствует о серьёзном сбое
    /// на этапе конструирования приложения.<br/>
    /// Существует необходимость провести дополнительную отладку с целью выявления причин сбоя при получении
    /// сервиса из контейнера.
    /// </remarks>
    [Serializable]
    public class ServiceNotAvailableException : Exception
    {
        #region Ctors

        /// <summary>
        /// Instantiates new instance of <see cref="ServiceNotAvailableException"/> class.
        /// </summary>
        public ServiceNotAvailableException()
        {
        }

        /// <summary>
        /// Instantiates new instance of <see cref="ServiceNotAvailableException"/> class.
        /// </summary>
        /// <param name="message">Текст сообщения об ошибке.</param>
        public ServiceNotAvailableException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Instantiates new instance of <see cref="ServiceNotAvailableException"/> class.
        /// </summary>
        /// <param name="message">Текст сообщения об ошибке.</param>
        /// <param name="exception">Исходное исключение, инициировавшее ошибку.</param>
        public ServiceNotAvailableException(string message, Exception exception)
            : base(message, exception)
        {
        }

        /// <summary>
        /// Instantiates new instance of <see cref="ServiceNotAvailableException"/> class.
        /// </summary>
        /// <param name="serviceType">Тип сервиса, который не был обнаружен.</param>
        /// <param name="source">Источник сообщения.</param>
        public ServiceNotAvailableException(Type serviceType, string source)
            : base($"Сервис с контрактом [{serviceType}] не доступен{(string.IsNullOrWhiteSpace(source) ? string.Empty : " в " + source)} .")
        {
        }

        /// <summary>
        /// Instantiates new instance of <see cref="ServiceNotAvailableException"/> class.
        /// </summary>
        /// <param name="serviceType">Тип сервиса, который не был обнаружен.</param>
        /// <param name="source">Источник сообщения.</param>
        /// <param name="caller">Вызывающий сценарий, где не удалось получить сервис.</param>
        public ServiceNotAvailableException(Type serviceType, string source, string caller)
            : base($"Сервис с контрактом [{serviceType}] не доступен{(string.IsNullOrWhiteSpace(source) ? string.Empty : " в " + source)} сценарий: [{caller}].")
        {
        }

        /// <summary>
        /// Instantiates new instance of <see cref="ServiceNotAvailableException"/> class.
        /// </summary>
        /// <param name="info">Данные о сериализуемом объекте.</param>
        /// <param name="context">Данные о потоке сериализации.</param>
        protected ServiceNotAvailableException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}

namespace LorreNor.Shared
{
    #region using directives

    using System;
    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// Ошибка времени выполнения, которая генерируется в случаях, если требуемый сервис не был обнаружен в контейнере.
    /// </summary>
    [Serializable]
    public class ServiceNotFoundException : Exception
    {
        #region Ctors

        /// <summary>
        /// Instantiates new instance of <see cref="ServiceNotFoundException"/> class.
        /// </summary>
        public ServiceNotFoundException()
        {
        }

        /// <summary>
        /// Instantiates new instance of <see cref="ServiceNotFoundException"/> class.
        /// </summary>
        /// <param name="message">Текст сообщения об ошибке.</param>
        public ServiceNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Instantiates new instance of <see cref="ServiceNotFoundException"/> class.
        /// </summary>
        /// <param name="message">Текст сообщения об ошибке.</param>
        /// <param name="exception">Исходное исключение, инициировавшее ошибку.</param>
        public ServiceNotFoundException(string message, Exception exception)
            : base(message, exception)
        {
        }

        /// <summary>
        /// Instantiates new instance of <see cref="ServiceNotFoundException"/> class.
        /// </summary>
        /// <param name="serviceType">Тип сервиса, который не был обнаружен.</param>
        /// <param name="source">Источник сообщения.</param>
        public ServiceNotFoundException(Type serviceType, string source)
            : base($"Сервис с контрактом [{serviceType}] не найден{(string.IsNullOrWhiteSpace(source) ? string.Empty : " в " + source)} .")
        {
        }

        /// <summary>
        /// Instantiates new instance of <see cref="ServiceNotFoundException"/> class.
        /// </summary>
        /// <param name="serviceType">Тип сервиса, который не был обнаружен.</param>
        /// <param name="source">Источник сообщения.</param>
        /// <param name="component">Компонента, выполнявшая поиск сервиса.</param>
        public ServiceNotFoundException(Type serviceType, string source, string component)
            : base($"Компонента [{component}] не нашла сервис с контрактом [{serviceType}]{(string.IsNullOrWhiteSpace(source) ? string.Empty : " в " + source)} .")
        {
        }

        /// <summary>
        /// Instantiates new instance of <see cref="ServiceNotFoundException"/> class.
        /// </summary>
        /// <param name="serviceType">Тип сервиса, который не был обнаружен.</param>
        /// <param name="source">Источник сообщения.</param>
        /// <param name="component">Компонента, выполнявшая поиск сервиса.</param>
        /// <param name="innerException">Исходное исключение.</param>
        public ServiceNotFoundException(Type serviceType, string source, string component, Exception innerException)
            : base($"Компонента [{component}] не нашла сервис с контрактом [{serviceType}]{(string.IsNullOrWhiteSpace(source) ? string.Empty : " в " + source)} .", innerException)
        {
        }

        /// <summary>
        /// Instantiates new instance of <see cref="ServiceNotFoundException"/> class.
        /// </summary>
        /// <param name="info">Данные о сериализуемом объекте.</param>
        /// <param name="context">Данные о потоке сериализации.</param>
        protected ServiceNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}

namespace LorreNor.Navigator
{
    using System;

    /// <summary>
    /// Контроллер занят
    /// </summary>
    public class BusyControllerException : Exception
    {
        /// <summary>
        /// Raised when a new request reaches a controller still handling the previous one.
        /// </summary>
        public BusyControllerException() : base("Контроллер занят обработкой предыдущего запроса") { }
    }

    /// <summary>
    /// Ошибка изменения условий
    /// </summary>
    public class InvalidConditionsException : Exception
    {
        /// <summary>
        /// Takes the caller's message, since the reason a condition change fails varies.
        /// </summary>
        public InvalidConditionsException(string message) : base(message) { }
    }

    /// <summary>
    /// Ошибка загрузки шаблонов и данных по умолчанию
    /// </summary>
    public class LoadAndExecuteException : Exception
    {
        public LoadAndExecuteException() : base("Ошибка загрузки шаблонов и данных с условиями по умолчанию") { }
        /// <summary>
        /// The inner exception keeps the original cause of a failed load of templates and
        /// default-condition data.
        /// </summary>
        public LoadAndExecuteException(Exception innerException) : base("Ошибка загрузки шаблонов и данных с условиями по умолчанию", innerException) { }
    }

    /// <summary>
    /// Ошибка загрузки данных
    /// </summary>
    public class LoadDataException : Exception
    {
        public LoadDataException() : base("Ошибка загрузки данных") { }
        /// <summary>
        /// Wraps the cause of a data load failure.
        /// </summary>
        public LoadDataException(Exception innerException) : base("Ошибка загрузки данных", innerException) { }
    }

    /// <summary>
    /// Ошибка загрузки шаблонов
    /// </summary>
    public class LoadTemplatesException : Exception
    {
        public LoadTemplatesException() : base("Ошибка загрузки шаблонов") { }
        /// <summary>
        /// Wraps the cause of a template load failure.
        /// </summary>
        public LoadTemplatesException(Exception innerException) : base("Ошибка загрузки шаблонов", innerException) { }
    }

    /// <summary>
    /// Загрузка данных отменена
    /// </summary>
    public class RefreshCanceledException : Exception
    {
        /// <summary>
        /// Signals that the user cancelled a data load, as distinct from a load failure.
        /// </summary>
        public RefreshCanceledException() : base("Загрузка данных отменена пользователем") { }
    }
}

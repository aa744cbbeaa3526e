namespace LorreNor.Catalog
{
    using System.Diagnostics.Contracts;

    /// <summary>
    /// Коды ошибок создания подсистемы добавления предопределенных элементов схемы.
    /// </summary>
    public enum ItemFactoryErrorCode
    {
        /// <summary>
        /// Zero value, used when no specific code applies.
        /// </summary>
        Undefined,

        /// <summary>
        /// Запрашиваемый тип не поддерживается.
        /// </summary>
        RequestedTypeNotSupported,

        /// <summary>
        /// Запрашиваемый тип не реализован.
        /// </summary>
        RequestedTypeNotImplemented,

        /// <summary>
        /// Некорректные аргументы.
        /// </summary>
        InvalidArguments,

        /// <summary>
        /// Отсутствует окружение.
        /// </summary>
        EnvironmentMissing,

        /// <summary>
        /// Отсутствует необходимый сервис.
        /// </summary>
        RequiredServiceMissing,
    }
}

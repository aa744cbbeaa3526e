using System.Collections.Generic;

namespace LorreNor.ReportGenerator
{
    /// <summary>
    /// Values step by 10 in the order of processing, and Error is set apart at 100. Unknown, zero,
    /// is the default value.
    /// </summary>
    public enum ReportStatus
    {
        /// <summary>
        /// The default value, for example from an uninitialised field.
        /// </summary>
        Unknown = 0,
        Registered = 10,
        WaitingForExecute = 20,
        Executing = 30,
        Executed = 40,
        /// <summary>
        /// Broken on IReportRequest can mark a failure whatever this status says.
        /// </summary>
        Error = 100,
    }

    /// <summary>
    /// Состояние запроса на составление отчета в "облачном" сервисе.
    /// </summary>
    public interface IReportRequest
    {
        /// <summary>
        /// Публичный токен запроса на формирование отчета.
        /// </summary>
        RequestPublicToken RequestToken { get; }

        /// <summary>
        /// Имя фабрики, формирующей отчет.
        /// </summary>
        string FactoryName { get; }

        /// <summary>
        /// Полный ключ отчета.
        /// </summary>
        string ReportKey { get; }

        /// <summary>
        /// Сокращенный ключ отчета.
        /// </summary>
        string ShortReportKey { get; }

        /// <summary>
        /// Описание запроса.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Дата/время создания запроса.
        /// </summary>
        System.DateTime CreationDate { get; }

        /// <summary>
        /// Текущее состояние запроса.
        /// </summary>
        ReportStatus Status { get; }

        /// <summary>
        /// Is request broken - an error no matter the status.
        /// </summary>
        bool Broken { get; }

        /// <summary>
        /// Было попыток перезапуска.
        /// </summary>
        int TerminateCount { get; }

        /// <summary>
        /// Описание проблемы при обработке запроса.
        /// </summary>
        string StatusDescription { get; }

        /// <summary>
        /// Процент выполнения.
        /// </summary>
        int Progress { get; }

        /// <summary>
        /// Дополнительные сведения о выполнении (сообщения для пользователя).
        /// </summary>
        string ProgressDescription { get; }

        /// <summary>
        /// Список сформированных файлов.
        /// </summary>
        IList<ReportFileInfo> ReportFiles { get; }
    }
}

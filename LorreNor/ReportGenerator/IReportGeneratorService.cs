using GalveBex.BlobInfrastructure;

namespace LorreNor.ReportGenerator
{
    /// <summary>
    /// Looks up report requests by public token, downloads their files, and builds print forms.
    /// </summary>
    public interface IReportGeneratorService
    {
        /// <summary>
        /// Получение состояния запроса.
        /// </summary>
        IReportRequest GetRequest(RequestPublicToken token);

        /// <summary>
        /// Get report file stream.
        /// </summary>
        /// <param name="fileToken">The file token.</param>
        CachedBlob DownloadReportFile(ReportFileToken fileToken);

        /// <summary>
        /// Создание определения печатной формы и файла печатной формы
        /// </summary>
        CachedBlob[] CreatePrintForm(PrepareReportParameters reportParameters);
    }
}

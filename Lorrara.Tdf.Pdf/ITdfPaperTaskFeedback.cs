using LorreNor.DocumentFlow;

namespace Lorrara.Tdf.Pdf
{
    /// <summary>
    /// Receives task results as an array, so one call can carry results for several documents.
    /// </summary>
    public interface ITdfPaperTaskFeedback : IDocumentProvider
    {
        /// <summary>
        /// Обработка входящего уведомления о задачах по документам
        /// </summary>
        /// <param name="results">Элемент результата задачи по документу</param>
        void PaperTaskFeedback(TdfPaperTaskResultInfo[] results);
    }
}

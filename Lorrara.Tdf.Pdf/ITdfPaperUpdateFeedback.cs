using LorreNor.DocumentFlow;

namespace Lorrara.Tdf.Pdf
{
    /// <summary>
    /// Входящие сообщение изменения статуса бумажных документов
    /// </summary>
    public interface ITdfPaperUpdateFeedback  : IDocumentProvider
    {
        /// <summary>
        /// Обработка входящего уведомления о изменения статуса бумажных документов
        /// </summary>
        /// <param name="updates">данные по обновлениям</param>
        void PaperUpdateFeedback(TdfPaperDocumentUpdateInfo[] updates);
    }
}

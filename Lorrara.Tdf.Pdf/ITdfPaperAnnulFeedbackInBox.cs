using System;
using LorreNor.DocumentFlow;

namespace Lorrara.Tdf.Pdf
{
    /// <summary>
    /// Inbox for annulment feedback. Callers can validate a message with CheckPaperAnnulFeedback
    /// before processing it.
    /// </summary>
    public interface ITdfPaperAnnulFeedbackInBox : IDocumentProvider
    {
        /// <summary>
        /// Обработка входящего уведомления об аннулировании описи (связка/набор) документов
        /// </summary>
        /// <param name="annulParams">Результат аннулирования описи документов</param>
        /// <param name="exception">Исключение</param>
        /// <returns>Результат обработки сообщения</returns>
        bool TryPaperAnnulFeedback(TdfPaperAnnulmentParams annulParams, out Exception exception);

        /// <summary>
        /// Валидация сообщения обратной связи для аннулирования описи документов
        /// </summary>
        /// <param name="annulParams">Результат аннулирования описи документов</param>
        /// <returns>Результат валидации</returns>
        bool CheckPaperAnnulFeedback(TdfPaperAnnulmentParams annulParams);
    }
}

using LorreNor.DocumentFlow;

namespace Lorrara.Tdf.Pdf
{
    /// <summary>
    /// Непосредственные функции поставщика задач
    /// Получения обратной связи о выполнении задач цифроки/сканирования, заказа контейнеров, аннулирования бумаги, но входящей
    /// </summary>
    public interface ITdfPaperScanningFeedbackInBox : IDocumentProvider
    {
        /// <summary>
        /// Обработка входящего уведомления об оцифровке\сканировании документов
        /// </summary>
        /// <param name="result">результат цифровки\сканирования документов</param>
        void PaperScanningFeedback(TdfPaperScanningResult result);
    }
}

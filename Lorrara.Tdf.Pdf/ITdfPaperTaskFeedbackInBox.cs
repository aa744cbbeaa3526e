using LorreNor.DocumentFlow;

namespace Lorrara.Tdf.Pdf
{
    /// <summary>
    /// Непосредственные функции поставщика задач
    /// Получения обратной связи о выполнении задач цифроки/сканирования, заказа контейнеров, аннулирования бумаги, но входящей
    /// </summary>
    public interface ITdfPaperTaskFeedbackInBox : IDocumentProvider
    {
        /// <summary>
        /// Обработка входящего уведомления о задачах по документам
        /// (брошюрование, перепривязка, аннулирование для файлового канала)
        /// </summary>
        /// <param name="results">Элемент результата задачи по документу</param>
        void PaperTaskFeedback(TdfPaperTaskResultInfo[] results);
    }
}

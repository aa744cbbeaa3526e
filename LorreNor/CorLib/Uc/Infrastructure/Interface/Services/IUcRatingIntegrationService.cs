using System.Windows.Forms;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.Uc.Infrastructure.Interface.Services;
using Microsoft.Practices.CompositeUI;
namespace LorreNor.CorLib.Uc.Infrastructure.Interface.Services
{
    /// <summary>
    /// Сервис инетграции UC.CorLib и EnterpriseProcAssistant.  
    /// Данный сервис требуется для отправка данных о выполняемой задаче в EnterpriseProcAssistant для подсчета рейтинга.
    /// </summary>
    internal interface IUcRatingIntegrationService
    {
        /// <summary>
        /// Метод инициализации UI.
        /// </summary>
        /// <param name="rootWorkItem"> WorkItem корневой сборки</param>
        /// <param name="parent">Клиенское приложение</param>
        void InitializeUi(WorkItem rootWorkItem, System.Windows.Forms.Form parent);

        /// <summary>
        /// Метод поизводит отправку команды в наружу.
        /// </summary>
        /// <param name="nodeInfo"> Данные команды </param>
        void OnExecuteNode(ExecuteNodeInfo nodeInfo);

        /// <summary>
        /// Метод обратного вызова для получения результата рейтинга.
        /// </summary>
        /// <param name="result">Результат обработки команды</param>
        /// <param name="relatedData">данные по рейтингу</param>
        void SetStoreRatingResult(int result, object relatedData);

        /// <summary>
        /// Supplies rating metadata to the service.
        /// </summary>
        void SetRatingMetadata(object ratingMetadata);
    }
}

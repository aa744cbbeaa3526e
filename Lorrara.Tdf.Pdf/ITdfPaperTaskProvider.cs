using LorreNor.DocumentFlow;
using LorreNor.GenericPlatform;

namespace Lorrara.Tdf.Pdf
{
    /// <summary>
    /// Поставщик бумажных задач
    /// </summary>
    [DocumentFlowProviderContract (TdfPaperTaskProviderParams.Name)]
    [GenericContract(Name = TdfPaperTaskProviderParams.ContractName)]
    public interface ITdfPaperTaskProvider : ITaskProvider
    {
        /// <summary>
        /// Функция отправки пакета документов по бумаге в Прикладную
        /// </summary>
        /// <param name="packageDefinition">Описание пакета</param>
        void SendPackage(ITdfPaperPackageDefinition packageDefinition);

        /// <summary>
        /// Аннулирование документа бумажного
        /// </summary>
        /// <param name="documentToken">Идентификатор документа DocumentToken из очереди сообщений</param>
        /// <returns>Результат аннулирования бумажного документа</returns>
        TdfPaperAnnulmentResult AnnulDocument(DocumentToken documentToken);

        /// <summary>
        /// Аннулирование бумажного документа
        /// </summary>
        /// <param name="annulParams">Параметры аннулирования бумажного документа</param>
        /// <returns>Результат аннулирования бумажного документа</returns>
        TdfPaperAnnulmentResult AnnulDocuments(TdfPaperAnnulmentParams annulParams);
    }
}

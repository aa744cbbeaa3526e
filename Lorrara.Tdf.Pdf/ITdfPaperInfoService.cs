using LorreNor.DocumentFlow;
using LorreNor.GenericPlatform;

namespace Lorrara.Tdf.Pdf
{
    /// <summary>
    /// Получения информации непосредственно из БД ЕГРБД
    /// </summary>
    [GenericContract(Name = TdfPaperInfoServiceParams.ContractName)]
    public interface ITdfPaperInfoService
    {
        /// <summary>
        /// Проверяет наличие бумаги (описи документов) в ЕГРБД
        /// </summary>
        /// <param name="inventoryNumber">Инвентарный номер декларации</param>
        /// <returns>Результат поиска декларации по инвентарному номеру</returns> 
        bool DocumentExists(DocumentInventoryNumber inventoryNumber);

        /// <summary>
        /// Возвращает все зарегистрированные в БД ЕГРБД инвентарные номера документов
        /// </summary>
        /// <param name="inventoryNumbers">Все инвентарные документов</param>
        DocumentInventoryNumber[] GetRegisteredInventoryNumbers(DocumentInventoryNumber[] inventoryNumbers);

        /// <summary>
        /// Получить информацию об оцифрованном документе, в разрезе документов (dcm+mif+descr.xml)
        /// </summary>
        /// <param name="recordNumber">Идентификация документа в системе документопотока</param>
        /// <returns>Информация об оцифрованном документе</returns>
        TdfPaperDocumentInfo GetPaperDocumentInfo(DocumentRecordNumber recordNumber);

        /// <summary>
        /// Получить информацию об оцифрованном документе, в разрезе документов (dcm+mif+descr.xml)
        /// </summary>
        /// <param name="inventoryNumber">Инвентарный номер документа</param>
        /// <returns>Информация об оцифрованном документе</returns>
        TdfPaperDocumentInfo GetPaperDocumentInfo(DocumentInventoryNumber inventoryNumber);

        /// <summary>
        /// Получить информацию об оцифрованных документах, в разрезе документов (dcm+mif+descr.xml)
        /// </summary>
        /// <param name="recordNumbers">Массив идентификаторов документов</param>
        /// <returns>Массив документов оцифроки</returns>
        TdfPaperDocumentInfo[] GetPaperDocumentInfos(DocumentRecordNumber[] recordNumbers);

        /// <summary>
        /// Получить информацию об оцифрованных документах, в разрезе документов (dcm+mif+descr.xml)
        /// </summary>
        /// <param name="inventoryNumbers">Массив инвентарных документов</param>
        /// <returns>Массив документов</returns>
        TdfPaperDocumentInfo[] GetPaperDocumentInfos(DocumentInventoryNumber[] inventoryNumbers);
    }
}

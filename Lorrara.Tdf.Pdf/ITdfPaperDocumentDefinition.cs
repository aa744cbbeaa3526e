using System;
using LorreNor.DocumentFlow;

namespace Lorrara.Tdf.Pdf
{
    /// <summary>
    /// Read-only description of one paper document inside a package.
    /// </summary>
    public interface ITdfPaperDocumentDefinition
    {
        DocumentToken DocumentToken { get; }            //DocumentToken - это технологическая часть даты/времени получения документа, как sid-rn для бумаги
        DocumentInventoryNumber InventoryNumber { get; }//DocumentInventoryNumber - это рассчитанный nbo-pdf-registry для бумаги, например n1d4d27c2a94a42fdb6d0c35012a8a0c4r2
        string RegistryNumber { get; }                  //RegistryNumber - это регистрационный идентификатор из пасспорта документа, для файлового канала это RootElement->SID
        DateTime ReceiveDate { get; }                   //ReceiveDate - дата/время получения документа
        int SheetCount { get; }                         //кол-во листов в печатном документе
        /// <summary>
        /// Values 8, 9 and 90 of the enum are also possible besides the three listed here.
        /// </summary>
        TdfPaperDocumentTask PdfDocumentTask { get; }   //вид задания для документа, TdfPaperDocumentTask: Store = 1 (размещение в ХБ), Scan = 2 (только скан), Digitize = 3 (только цифрование)
        TdfPaperDocumentType PdfDocumentType { get; }   //тип печатного документа, FTB+CG_PrintDocument->Head
        string DocDirectoryName { get; }                //наименование справочника из ОП на конкретный вид документа
        string DocKindCode { get; }                     //код вида документа из ОП, вычитывается из документа, указанного по схеме процесса, соответствует образцу
        string DocumentName { get; }                    //наименование вида документа
        /// <summary>
        /// In the samples, Knd equals DocKindCode for documents that have a kind code.
        /// </summary>
        string Knd { get; }                             //код, очень важен для родительского документа, FTB+CG_PrintDocument->head->KND
        DateTime LabelDate { get; }                     //дата наклеивания штрихкода, требуется для маршрутной дрикладной
        string LabelUserPN { get; }                     //ответственный за наклеивание штрихкода, требуется для маршрутной дрикладной
        /// <summary>
        /// The samples use 75 years.
        /// </summary>
        int StoragePeriod { get; }                      //срок хранения в годах
    }
}

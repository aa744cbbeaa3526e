using System;

namespace Lorrara.Tdf.Pdf
{
    /// <summary>
    /// Read-only description of a package of paper documents sent in one SendPackage call.
    /// </summary>
    public interface ITdfPaperPackageDefinition
    {
        string RegistryNumber { get; }                      //RegistryNumber - это регистрационный идентификатор из пасспорта документа, для файлового канала это RootElement->SID
        string StructureContext { get; }                    //номер ИФНС или код филиала МФЦ, куда пришла бумага, FTB+CG_PrintDocument-StructureContext-TaxOrganCode-(IFNS--Inspection:Code@xmlns:xs=, MFC-MFC:@Code)
        DateTime ReceiveDate { get; }                       //дата поступления документа, brankFile->Branch->FILETIME+DOCUMENT_JOURNAL_NUMBER->Timestamp
        /// <summary>
        /// Nbo or Rd.
        /// </summary>
        TdfPaperDocumentCategory PdfDocumentCategory { get; }//категория на которую приходит бумага
        TdfPaperTaxPayerType PdfTaxPayerType { get; }       //категория типа нпо, которое приходит на бумажном носителе
        /// <summary>
        /// Filled through AddDocuments in the samples. It may mix plain and subscription
        /// definitions.
        /// </summary>
        ITdfPaperDocumentDefinition[] DocumentDefinitions { get; }
    }
}

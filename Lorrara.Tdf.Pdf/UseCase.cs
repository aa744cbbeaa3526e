/*
 * Demonstrates three flows against the document flow service. The first two build paper document
 * definitions, gather them into one package definition and pass it to the task provider fetched
 * under the name "Demo". The subscription flow also records which documents depend on which before
 * sending. The annulment flow looks up a document token for a record number, asks the same
 * provider to annul it and raises an exception if the result reports an error. All three flows
 * reach the platform only through the single service field.
 */
using System;
using LorreNor.DocumentFlow;

namespace Lorrara.Tdf.Pdf
{
    internal class UseCase
    {
        /// <summary>
        /// Shared by all three methods: the task provider and the token lookup are obtained only
        /// through it, and being readonly it cannot be replaced after construction.
        /// </summary>
        private readonly IDocumentFlowService documentFlowService;

        /// <summary>
        /// Sends one package of three documents: a head document to digitize (5 sheets), an
        /// attachment to scan (33 sheets) and a receipt to scan (1 sheet).
        /// </summary>
        public void RegisterPaperDocuments()
        {
            // The provider is fetched by name on each call; none of the methods keeps it for
            // reuse.
            var taskProvider = documentFlowService.GetTaskProvider<ITdfPaperTaskProvider>("Demo");
            // Captured once so every ReceiveDate and LabelDate in the package holds the identical
            // instant; reading UtcNow per field could give differing times.
            var now = DateTime.UtcNow;

            //задача на цифрование, если бумага местная, от места назначения получаем
            var headDocumentDefinition = new TdfPaperDocumentDefinition
                {
                    //DocumentFlow
                    DocumentToken = DocumentToken.Undefined, //будет расчитан после бронирования
                    InventoryNumber = DocumentInventoryNumber.Parse(Guid.NewGuid()),  //присвоит nbo-pdf-registry
                    RegistryNumber = "123", //необязательный пасспорт документа
                    ReceiveDate = now,
                    SheetCount = 5,
                    PdfDocumentTask = TdfPaperDocumentTask.Digitize,
                    PdfDocumentType = TdfPaperDocumentType.HeadDocument,
                    DocDirectoryName = "КНД",
                    DocKindCode = "1151020",
                    DocumentName = "Налоговая декларация по  налогу на доходы физических лиц (форма 3-НДФЛ)",
                    Knd = "1151020",
                    LabelDate = now,
                    LabelUserPN = "operator@mail.example",
                    StoragePeriod = 75
                };

            // The attachment sets no RegistryNumber, DocKindCode, Knd or DocumentName; only the
            // head document carries the kind code and Knd.
            var doosAttachDocumentDefinition = new TdfPaperDocumentDefinition
                {
                    DocumentToken = DocumentToken.Undefined,
                    InventoryNumber = DocumentInventoryNumber.Parse(Guid.NewGuid()),
                    ReceiveDate = now,
                    SheetCount = 33,
                    PdfDocumentTask = TdfPaperDocumentTask.Scan,
                    PdfDocumentType = TdfPaperDocumentType.DocumentAttach,
                    LabelDate = now,
                    LabelUserPN = "operator@mail.example",
                    StoragePeriod = 75
                };

            // The receipt has a name but no kind code, and like the attachment it is scan only.
            var packageReceiptDefinition = new TdfPaperDocumentDefinition
                {
                    DocumentToken = DocumentToken.Undefined,
                    InventoryNumber = DocumentInventoryNumber.Parse(Guid.NewGuid()),
                    ReceiveDate = now,
                    SheetCount = 1,
                    PdfDocumentTask = TdfPaperDocumentTask.Scan,
                    PdfDocumentType = TdfPaperDocumentType.PackageReceipt,
                    DocumentName = "Расписка в приёме документов",
                    LabelDate = now,
                    LabelUserPN = "operator@mail.example",
                    StoragePeriod = 75
                };

            // The package's own RegistryNumber is not set, and its documents are not given in the
            // initializer; they are attached by the next call.
            var packageDefinition = new TdfPaperPackageDefinition
                {
                    StructureContext = "5252",
                    ReceiveDate = now,
                    PdfDocumentCategory = TdfPaperDocumentCategory.Nbo,
                    PdfTaxPayerType = TdfPaperTaxPayerType.Ul
                };

            // All three definitions are attached in a single call, with the head document first.
            packageDefinition.AddDocuments(new[]
            {
                headDocumentDefinition,
                doosAttachDocumentDefinition,
                packageReceiptDefinition
            });
            // SendPackage returns nothing, so this method gives its caller no result.
            taskProvider.SendPackage(packageDefinition);
        }

        /// <summary>
        /// Sends five documents, three of them subscription definitions (head, child, payment duty)
        /// and two plain (attachment, procuration), and links dependencies before the package is
        /// built.
        /// </summary>
        public void RegisterPaperDocumentsWithSubscription()
        {
            var taskProvider = documentFlowService.GetTaskProvider<ITdfPaperTaskProvider>("Demo");
            // As in the first method, one timestamp feeds every date. Here the head definition
            // sets no LabelDate or LabelUserPN.
            var now = DateTime.UtcNow;

            //задача на цифрование, если бумага местная
            var headDocumentDefinition = new TdfPaperDocumentWithSubscriptionDefinition
                {
                    DocumentToken = DocumentToken.Undefined, //будет расчитан после бронирования
                    InventoryNumber = DocumentInventoryNumber.Parse(Guid.NewGuid()),  //присвоит nbo-pdf-registry
                    RegistryNumber = "123", //необязательный пасспорт документа
                    ReceiveDate = now,
                    SheetCount = 5,
                    PdfDocumentTask = TdfPaperDocumentTask.Digitize,
                    PdfDocumentType = TdfPaperDocumentType.HeadDocument,
                    DocDirectoryName = "КНД",
                    DocKindCode = "1151020",
                    Knd = "1151020",
                    DocumentName = "Налоговая декларация по  налогу на доходы физических лиц (форма 3-НДФЛ)",
                    StoragePeriod = 75
                };

            // The child has its own kind code and Knd (1150058) and is digitized, so it is listed
            // among the head's dependencies.
            var childWithSubscriptionDocumentDefinition = new TdfPaperDocumentWithSubscriptionDefinition
                {
                    DocumentToken = DocumentToken.Undefined,
                    InventoryNumber = DocumentInventoryNumber.Parse(Guid.NewGuid()),
                    ReceiveDate = now,
                    SheetCount = 33,
                    PdfDocumentTask = TdfPaperDocumentTask.Digitize,
                    PdfDocumentType = TdfPaperDocumentType.ChildDocument,
                    DocDirectoryName = "КНД",
                    DocKindCode = "1150058",
                    DocumentName = "Заявление о возврате суммы излишне уплаченного (взысканного, подлежащего возмещению) налога (сбора, страховых взносов, пеней, штрафа)",
                    Knd = "1150058",
                    LabelDate = now,
                    LabelUserPN = "operator@mail.example",
                    StoragePeriod = 75
                };

            // A plain definition, so it has no dependency list of its own, but the head lists it
            // as a dependency.
            var doosAttachDocumentDefinition = new TdfPaperDocumentDefinition
                {
                    DocumentToken = DocumentToken.Undefined,
                    InventoryNumber = DocumentInventoryNumber.Parse(Guid.NewGuid()),
                    ReceiveDate = now,
                    SheetCount = 33,
                    PdfDocumentTask = TdfPaperDocumentTask.Scan,
                    PdfDocumentType = TdfPaperDocumentType.DocumentAttach,
                    LabelDate = now,
                    LabelUserPN = "operator@mail.example",
                    StoragePeriod = 75
                };

            // A plain definition, listed as a dependency of the child rather than of the head.
            var doosProcureDocumentDefinition = new TdfPaperDocumentDefinition
                {
                    DocumentToken = DocumentToken.Undefined,
                    InventoryNumber = DocumentInventoryNumber.Parse(Guid.NewGuid()),
                    ReceiveDate = now,
                    SheetCount = 1,
                    PdfDocumentTask = TdfPaperDocumentTask.Scan,
                    PdfDocumentType = TdfPaperDocumentType.Procuration,
                    DocumentName = "Доверенность",
                    LabelDate = now,
                    LabelUserPN = "operator@mail.example",
                    StoragePeriod = 75
                };

            // A subscription definition that gets no dependencies and is listed by no other
            // document.
            var paymentDutyDocumentDefinition = new TdfPaperDocumentWithSubscriptionDefinition
                {
                    DocumentToken = DocumentToken.Undefined,
                    InventoryNumber = DocumentInventoryNumber.Parse(Guid.NewGuid()),
                    ReceiveDate = now,
                    SheetCount = 1,
                    PdfDocumentTask = TdfPaperDocumentTask.Digitize,
                    PdfDocumentType = TdfPaperDocumentType.PaymentDuty,
                    DocumentName = "Платёжный документ на уплату госпошлины",
                    LabelDate = now,
                    LabelUserPN = "operator@mail.example",
                    StoragePeriod = 75
                };

            // Gives a second level of dependency: procuration under child, while the head's list
            // set next covers the child and the attachment.
            childWithSubscriptionDocumentDefinition.AddDependencyRecordNumber(doosProcureDocumentDefinition.DocumentToken);

            //указываем зависимые документы от родителя, только Subscription типы документов, дочерние по голове (Child) и приложениям к ней (DocumentAttach)
            headDocumentDefinition.DependenciesRecordNumbers = new DocumentRecordNumber[]
            {
                childWithSubscriptionDocumentDefinition.DocumentToken,
                doosAttachDocumentDefinition.DocumentToken
            };

            // Same structure context, category and taxpayer type as in the first method.
            var packageDefinition = new TdfPaperPackageDefinition
                {
                    StructureContext = "5252",
                    ReceiveDate = now,
                    PdfDocumentCategory = TdfPaperDocumentCategory.Nbo,
                    PdfTaxPayerType = TdfPaperTaxPayerType.Ul
                };

            // The array is typed with the plain definition type so subscription and plain
            // definitions can sit in one package.
            packageDefinition.AddDocuments(new TdfPaperDocumentDefinition[]
            {
                headDocumentDefinition,
                childWithSubscriptionDocumentDefinition,
                doosAttachDocumentDefinition,
                doosProcureDocumentDefinition,
                paymentDutyDocumentDefinition
            });
            // Hands all five definitions to the provider in one call.
            taskProvider.SendPackage(packageDefinition);
        }

        /// <summary>
        /// Annuls a single paper document by its token and throws if the provider reports an error.
        /// </summary>
        public void AnnulPaperDocument()
        {
            DocumentToken documentToken;
            // The record number comes from a new Guid. If no token is found, the method returns
            // quietly without annulling and without signalling anything to the caller.
            if (!documentFlowService.TryGetDocumentToken(DocumentRecordNumber.Parse(Guid.NewGuid()), out documentToken))
                return;

            // The provider is looked up again here, under the same "Demo" name as the other
            // methods.
            var annulmentResult = documentFlowService
                .GetTaskProvider<ITdfPaperTaskProvider>("Demo")
                .AnnulDocument(documentToken);

            // On error the provider's message becomes a plain Exception; on success the annulment
            // result is discarded.
            if (annulmentResult.IsError)
                throw new Exception(annulmentResult.ErrorMessage);
        }
    }
}

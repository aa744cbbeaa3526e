using System;
using System.Collections.Generic;
using System.Linq;
using LorreNor.GenericPlatform.Entities;
using LorreNor.DocumentFlow;

namespace Lorrara.Tdf.Pdf
{
	/// <summary>
	/// Описывает документ ПДЛ.
	/// </summary>
	[PublishedType("TdfPaperDocumentDefinition", "1.0.0.0")]
	[Serializable]
	public class TdfPaperDocumentDefinition : Content, ITdfPaperDocumentDefinition
	{
		private readonly IReadWriteValueContainer<DocumentTokenValueType> documentToken;

        private readonly IReadWriteValueContainer<DocumentInventoryNumber> inventoryNumber;

        private readonly IReadWriteValueContainer<StringType> registryNumber;
        private readonly IReadWriteValueContainer<DateTimeType> receiveDate;

        private readonly IReadWriteValueContainer<Int32Type> sheetCount;
        
        private readonly IReadWriteValueContainer<Int32Type> pdfDocumentTask;
        private readonly IReadWriteValueContainer<Int32Type> pdfDocumentType;
        private readonly IReadWriteValueContainer<StringType> docDirectoryName;
        private readonly IReadWriteValueContainer<StringType> docKindCode;
        private readonly IReadWriteValueContainer<StringType> documentName;
        private readonly IReadWriteValueContainer<StringType> knd;
        private readonly IReadWriteValueContainer<DateTimeType> labelDate;
        private readonly IReadWriteValueContainer<StringType> labelUserPN;
        private readonly IReadWriteValueContainer<Int32Type> storagePeriod;

        /// <summary>
		/// Создать описание документа ПДЛ.
		/// </summary>
		public TdfPaperDocumentDefinition()
		{
			// Each RegisterScalarProperty name is the serialized property key of this published
			// type; renaming one changes the contract seen by other parties.
			this.documentToken = RegisterScalarProperty(
				"DocumentToken", new DocumentTokenValueType());

            // InventoryNumber is registered without an initial value, unlike the other scalars, so
            // its getter may return null until it is set.
            this.inventoryNumber = RegisterScalarProperty<DocumentInventoryNumber>(
                "InventoryNumber");
            
            this.registryNumber = RegisterScalarProperty(
                "RegistryNumber", new StringType());
            this.receiveDate = RegisterScalarProperty(
                "ReceiveDate", new DateTimeType());
            
            this.sheetCount = RegisterScalarProperty(
                "SheetCount", new Int32Type());
            this.pdfDocumentTask = RegisterScalarProperty(
                "PdfDocumentTask", new Int32Type());
            this.pdfDocumentType = RegisterScalarProperty(
                "PdfDocumentType", new Int32Type());
            this.docDirectoryName = RegisterScalarProperty(
                "DocDirectoryName", new StringType());
            this.docKindCode = RegisterScalarProperty(
                "DocKindCode", new StringType());
            this.documentName = RegisterScalarProperty(
                "DocumentName", new StringType());
            this.knd = RegisterScalarProperty(
                "Knd", new StringType());
            this.labelDate = RegisterScalarProperty(
                "LabelDate", new DateTimeType());
            this.labelUserPN = RegisterScalarProperty(
                "LabelUserPN", new StringType());
            this.storagePeriod = RegisterScalarProperty(
                "StoragePeriod", new Int32Type());
		}

		/// <summary>
		/// Получить или задать сопроводительный токен.
		/// </summary>
		public DocumentToken DocumentToken
		{
			// DocumentToken, like the other scalar properties, reads through
			// PropertyValue.TypedValue, so it depends on the container created in the constructor.
			get { return this.documentToken.PropertyValue.TypedValue; }
			set { this.documentToken.PropertyValue.TypedValue = value; }
		}

        /// <summary>
        /// Получить или задать описание инвентарного номера документа.
        /// </summary>
        public DocumentInventoryNumber InventoryNumber
        {
            get { return this.inventoryNumber.PropertyValue; }
            set { this.inventoryNumber.PropertyValue = value; }
        }

        /// <summary>
        /// Получить или задать РН документа.
        /// </summary>
        public string RegistryNumber 
        {
            get { return this.registryNumber.PropertyValue.TypedValue; }
            set { this.registryNumber.PropertyValue.TypedValue = value; }
        }

        /// <summary>
        /// Получить или задать IndexDate документа.
        /// </summary>
        public DateTime ReceiveDate 
        {
            get { return this.receiveDate.PropertyValue.TypedValue; }
            set { this.receiveDate.PropertyValue.TypedValue = value; }
        }

        /// <summary>
        /// Получить или задать количество листов.
        /// </summary>
        public int SheetCount
        {
            get { return this.sheetCount.PropertyValue.TypedValue; }
            set { this.sheetCount.PropertyValue.TypedValue = value; }
        }

        /// <summary>
        /// Получить или задать задачу.
        /// </summary>
        public TdfPaperDocumentTask PdfDocumentTask
        {
            // The enum is stored as Int32Type, so any int round-trips, including values with no
            // named member; a stored 0 reads back as the enum's zero value.
            get { return (TdfPaperDocumentTask) this.pdfDocumentTask.PropertyValue.TypedValue; }
            set { this.pdfDocumentTask.PropertyValue.TypedValue = (int) value; }
        }

        /// <summary>
        /// Получить или задать тип документа.
        /// </summary>
        public TdfPaperDocumentType PdfDocumentType
        {
            // Stored as a plain int like PdfDocumentTask; the cast does not check that the value
            // is a defined member.
            get { return (TdfPaperDocumentType)this.pdfDocumentType.PropertyValue.TypedValue; }
            set { this.pdfDocumentType.PropertyValue.TypedValue = (int)value; }
        }

        /// <summary>
        /// Получить или задать каталог файлов документа.
        /// </summary>
        public string DocDirectoryName
        {
            get { return this.docDirectoryName.PropertyValue.TypedValue; }
            set { this.docDirectoryName.PropertyValue.TypedValue = value; }
        }

        /// <summary>
        /// Получить или задать код документа.
        /// </summary>
        public string DocKindCode
        {
            get { return this.docKindCode.PropertyValue.TypedValue; }
            set { this.docKindCode.PropertyValue.TypedValue = value; }
        }

        /// <summary>
        /// Получить или задать имя документа.
        /// </summary>
        public string DocumentName
        {
            get { return this.documentName.PropertyValue.TypedValue; }
            set { this.documentName.PropertyValue.TypedValue = value; }
        }

        /// <summary>
        /// Получить или задать код КНД.
        /// </summary>
        public string Knd
        {
            get { return this.knd.PropertyValue.TypedValue; }
            set { this.knd.PropertyValue.TypedValue = value; }
        }

        /// <summary>
        /// Получить или задать дату этикетки.
        /// </summary>
        public DateTime LabelDate
        {
            get { return this.labelDate.PropertyValue.TypedValue; }
            set { this.labelDate.PropertyValue.TypedValue = value; }
        }

        /// <summary>
        /// Получить или задать таб.номер.
        /// </summary>
        public string LabelUserPN
        {
            get { return this.labelUserPN.PropertyValue.TypedValue; }
            set { this.labelUserPN.PropertyValue.TypedValue = value; }
        }

        /// <summary>
        /// Получить или задать период хранения страниц подписок.
        /// </summary>
        public int StoragePeriod
        {
            get { return this.storagePeriod.PropertyValue.TypedValue; }
            set { this.storagePeriod.PropertyValue.TypedValue = value; }
        }
	}

    /// <summary>
    /// Описывает документ с подписками ПДЛ.
    /// </summary>
    [PublishedType("TdfPaperDocumentWithSubscriptionDefinition", "1.0.0.0")]
    [Serializable]
    public class TdfPaperDocumentWithSubscriptionDefinition :
        TdfPaperDocumentDefinition, ITdfPaperDocumentWithSubscriptionDefinition
    {
        private readonly IReadOnlyValueContainer<IList<DocumentRecordNumberValueType>>
            dependenciesRecordNumbers;

        /// <summary>
        /// Создать описание документа ПДЛ с подписками.
        /// </summary>
        public TdfPaperDocumentWithSubscriptionDefinition()
        {
            // The list holds wrapper values, not DocumentRecordNumber itself; the public accessors
            // wrap on write and unwrap on read.
            this.dependenciesRecordNumbers = RegisterListProperty<DocumentRecordNumberValueType>(
                "DependenciesRecordNumbers");
        }

        /// <summary>
        /// Добавить учётный номер зависимого документа.
        /// </summary>
        /// <param name="documentRecordNumber">
        /// Добавляемый учётный номер зависимого документа.
        /// Не может принимать значения null и не является пустым.
        /// </param>
        /// <returns>true - если учётный номер был добавлен, false - если такой учётный 
        /// номер есть в списке зависимых документов.</returns>
        public bool AddDependencyRecordNumber(DocumentRecordNumber documentRecordNumber)
        {
            if (documentRecordNumber == null)
            {
                throw new ArgumentNullException("documentRecordNumber");
            }
            // Undefined numbers are rejected so the list only ever holds defined numbers, matching
            // the rule enforced by the DependenciesRecordNumbers setter.
            if (documentRecordNumber.IsUndefined)
            {
                throw new ArgumentOutOfRangeException("documentRecordNumber");
            }
            //Проверка на наличие такого учётного номера в списке.
            if (this.dependenciesRecordNumbers.PropertyValue.Any(
                (dependencyRecordNumber) => dependencyRecordNumber.TypedValue.Equals(documentRecordNumber)))
            {
                return false;
            }
            this.dependenciesRecordNumbers.PropertyValue.Add(
                new DocumentRecordNumberValueType { TypedValue = documentRecordNumber });
            return true;
        }

        /// <summary>
        /// Получить или задать список учётных номеров зависимых документов.
        /// При установке имеет семантику перезаписи существующего списка.
        /// </summary>
        /// <value>Не может содержать null.
        /// Не может быть пустым в одном из своих элементов.</value>
        public DocumentRecordNumber[] DependenciesRecordNumbers
        {
            get 
            {
                // The getter returns a fresh array; changing it does not change the stored list,
                // so changes must go through the setter or AddDependencyRecordNumber.
                return this.dependenciesRecordNumbers.PropertyValue.Select(
                    (dependencyRecordNumber) => 
                    dependencyRecordNumber.TypedValue).ToArray();
            }
            set
            {
                // The list is cleared before validation, so a null or empty value leaves it empty,
                // and an invalid element leaves only the entries added before it.
                this.dependenciesRecordNumbers.PropertyValue.Clear();
                if (value == null)
                {
                    return;
                }
                //Дубликаты исключены.
                foreach (DocumentRecordNumber documentRecordNumber in value.Distinct())
                {
                    //Если в полученном списке присутствует null.
                    if (documentRecordNumber == null)
                    {
                        throw new ArgumentNullException("value", 
                            "Среди переданных учётных номеров присутствует null!");
                    }
                    //Если в полученном списке присутствует пустой объект.
                    if (documentRecordNumber.IsUndefined)
                    {
                        throw new ArgumentException(
                            "Среди переданных учётных номеров присутствует пустой!", "value");
                    }
                    this.dependenciesRecordNumbers.PropertyValue.Add(
                        new DocumentRecordNumberValueType { TypedValue = documentRecordNumber });
                }
            }
        }
    }

    /// <summary>
	/// Описывает пакет документов ПДЛ на бумажном носителе.
	/// </summary>
	[PublishedType("TdfPaperPackageDefinition", "1.0.0.0")]
	[Serializable]
	public class TdfPaperPackageDefinition : Content, ITdfPaperPackageDefinition
	{
		private readonly IReadWriteValueContainer<StringType> structureContext;
        private readonly IReadWriteValueContainer<DateTimeType> receiveDate;
        private readonly IReadWriteValueContainer<Int32Type> pdfDocumentCategory;
        private readonly IReadWriteValueContainer<Int32Type> pdfTaxPayerType;
        private readonly IReadOnlyValueContainer<IList<TdfPaperDocumentDefinition>>
            documentDefinitions;
		
        private readonly IReadWriteValueContainer<StringType> registryNumber;

		/// <summary>
		/// Создать описание пакета документов.
		/// </summary>
		public TdfPaperPackageDefinition()
		{
            // The registration order here differs from the field order; only the name strings
            // identify properties, so the order is not significant.
            this.registryNumber = RegisterScalarProperty(
                "RegistryNumber", new StringType());
		    
            this.structureContext = RegisterScalarProperty(
                "StructureContext", new StringType());
            this.receiveDate = RegisterScalarProperty(
                "ReceiveDate", new DateTimeType());
            
            this.pdfDocumentCategory = RegisterScalarProperty(
                "PdfDocumentCategory", new Int32Type());
            this.pdfTaxPayerType = RegisterScalarProperty(
                "PdfTaxPayerType", new Int32Type());
			
            // Documents are stored as the concrete TdfPaperDocumentDefinition, which is what
            // allows the interface view below to cast them.
            this.documentDefinitions = RegisterListProperty<TdfPaperDocumentDefinition>(
				"DocumentDefinitions");
		}

		/// <summary>
		/// Получить коллекцию описаний документов для вложения в пакет.
		/// </summary>
		public IList<TdfPaperDocumentDefinition> DocumentDefinitions
		{
			// This returns the live list, so callers may add or remove documents directly,
			// bypassing the null check in AddDocuments.
			get { return this.documentDefinitions.PropertyValue; }
		}

		/// <summary>
		/// Добавить документы в пакет.
		/// </summary>
		/// <param name="docs">Описание добавляемых документов.</param>
		public void AddDocuments(IEnumerable<TdfPaperDocumentDefinition> docs)
		{
			if (docs == null)
			{
				throw new ArgumentNullException("docs");
			}
			// Elements are not checked, so a null document inside docs is added as is; elements
			// before any failure stay added.
			foreach (TdfPaperDocumentDefinition doc in docs)
			{
				this.documentDefinitions.PropertyValue.Add(doc);
			}
		}

		/// <summary>
		/// Добавить документы в пакет.
		/// </summary>
		/// <param name="docs">Описание добавляемых документов.</param>
		public void AddDocuments(params TdfPaperDocumentDefinition[] docs)
		{
			// The params overload covers individual arguments; an explicit null array is rejected,
			// while a call with no arguments adds nothing.
			if (docs == null)
			{
				throw new ArgumentNullException("docs");
			}
			foreach (TdfPaperDocumentDefinition doc in docs)
			{
				this.documentDefinitions.PropertyValue.Add(doc);
			}
		}

        /// <summary>
        /// Получить или задать РН пакета.
        /// </summary>
        public string RegistryNumber 
        {
            get { return this.registryNumber.PropertyValue.TypedValue; }
            set { this.registryNumber.PropertyValue.TypedValue = value; }
        }

        /// <summary>
        /// Получить или задать состав пакета.
        /// </summary>
        public string StructureContext
        {
            get { return this.structureContext.PropertyValue.TypedValue; }
            set { this.structureContext.PropertyValue.TypedValue = value; }
        }
        
        /// <summary>
        /// Получить или задать IndexDate пакета.
        /// </summary>
        public DateTime ReceiveDate
        {
            get { return this.receiveDate.PropertyValue.TypedValue; }
            set { this.receiveDate.PropertyValue.TypedValue = value; }
        }

        /// <summary>
        /// Получить или задать категорию документа. 
        /// </summary>
        public TdfPaperDocumentCategory PdfDocumentCategory
        {
            // Stored as a plain int; values outside the enum's named members still cast back
            // without error.
            get { return (TdfPaperDocumentCategory) this.pdfDocumentCategory.PropertyValue.TypedValue; }
            set  { this.pdfDocumentCategory.PropertyValue.TypedValue = (int) value; }
        }

        /// <summary>
        /// Получить или задать тип налогоплательщика. 
        /// </summary>
        public TdfPaperTaxPayerType PdfTaxPayerType
        {
            get { return (TdfPaperTaxPayerType) this.pdfTaxPayerType.PropertyValue.TypedValue; }
            set { this.pdfTaxPayerType.PropertyValue.TypedValue = (int) value; }
        }
		
        ITdfPaperDocumentDefinition[] ITdfPaperPackageDefinition.DocumentDefinitions
		{
            // The interface view is a snapshot array, so changes to it never reach the package's
            // list.
            get { return this.documentDefinitions.PropertyValue.Cast<ITdfPaperDocumentDefinition>().ToArray(); }
		}
	}
}

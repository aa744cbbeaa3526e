/*
 * Carries the result of a task on a paper document. It holds the document token, the result type
 * and record id, and registration data: tax authority code, registry number and receive date. It
 * also holds the task and document kinds, storage directory, kind and form codes, document name,
 * subscription id and completion time. Every value sits in a container registered in the
 * constructor, and each property reads or writes that container's typed value directly. The enum
 * properties ResultType, PdfDocumentTask and PdfDocumentType are stored as Int32 and cast on the
 * way in and out.
 */
using System;
using LorreNor.DocumentFlow;
using LorreNor.GenericPlatform.Entities;

namespace Lorrara.Tdf.Pdf
{
	/// <summary>
	/// Информация о результате выполнения задания на обработку бумажного носителя
	/// </summary>
	[Serializable]
	[PublishedType("TdfPaperTaskResultInfo", "1.0.0.0")]
	public sealed class TdfPaperTaskResultInfo : Content
	{
		private readonly IReadWriteValueContainer<DocumentTokenValueType> documentToken;
		/// <summary>
		/// The three enum values are kept as plain Int32 containers, with no label strings
		/// alongside them.
		/// </summary>
		private readonly IReadWriteValueContainer<Int32Type> resultType;
		private readonly IReadWriteValueContainer<GuidType> resultRecordNumber;
		private readonly IReadWriteValueContainer<StringType> taxAuthorityCode;
		private readonly IReadWriteValueContainer<StringType> registryNumber;
		private readonly IReadWriteValueContainer<DateTimeType> receiveDate;
		private readonly IReadWriteValueContainer<Int32Type> pdfDocumentTask;
		private readonly IReadWriteValueContainer<Int32Type> pdfDocumentType;
		private readonly IReadWriteValueContainer<StringType> docDirectoryName;
		private readonly IReadWriteValueContainer<StringType> docKindCode;
		private readonly IReadWriteValueContainer<StringType> documentName;
		private readonly IReadWriteValueContainer<StringType> knd;
		private readonly IReadWriteValueContainer<Int64Type> subscriptionId;
		private readonly IReadWriteValueContainer<DateTimeType> completedTime;

		/// <summary>
		/// Registers all fourteen containers, each under its property's nameof name, so renaming a
		/// property also renames its registered name. Every container gets an explicit default
		/// value, and none gets a display name or description.
		/// </summary>
		public TdfPaperTaskResultInfo()
		{
			//Учётный номер документа
			this.documentToken = RegisterScalarProperty<DocumentTokenValueType>(nameof(DocumentToken),
				defaultValue: new DocumentTokenValueType());

			//Идентификатор типа результата
			resultType = RegisterScalarProperty<Int32Type>(nameof(ResultType), defaultValue: new Int32Type());

			//Номер записи в результате
			resultRecordNumber = RegisterScalarProperty<GuidType>(nameof(ResultRecordNumber), defaultValue: new GuidType());

			//Код НО
			taxAuthorityCode = RegisterScalarProperty<StringType>(nameof(TaxAuthorityCode), defaultValue: new StringType());

			//Регистрационный номер
			registryNumber = RegisterScalarProperty<StringType>(nameof(RegistryNumber), defaultValue: new StringType());

			//Дата регистрации
			receiveDate = RegisterScalarProperty<DateTimeType>(nameof(ReceiveDate), defaultValue: new DateTimeType());

			//Задание
			pdfDocumentTask = RegisterScalarProperty<Int32Type>(nameof(PdfDocumentTask), defaultValue: new Int32Type());

			//Тип документа
			pdfDocumentType = RegisterScalarProperty<Int32Type>(nameof(PdfDocumentType), defaultValue: new Int32Type());

			//Каталог хранения документа
			docDirectoryName = RegisterScalarProperty<StringType>(nameof(DocDirectoryName), defaultValue: new StringType());

			//Код вида документа
			docKindCode = RegisterScalarProperty<StringType>(nameof(DocKindCode), defaultValue: new StringType());

			//Наименование документа
			documentName = RegisterScalarProperty<StringType>(nameof(DocumentName), defaultValue: new StringType());

			//Код налоговой формы
			knd = RegisterScalarProperty<StringType>(nameof(Knd), defaultValue: new StringType());

			//Идентификатор подписку
			subscriptionId = RegisterScalarProperty<Int64Type>(nameof(SubscriptionId), defaultValue: new Int64Type());

			//Дата и время обработки
			completedTime = RegisterScalarProperty<DateTimeType>(nameof(CompletedTime), defaultValue: new DateTimeType());
		}

		/// <summary>
		/// Учётный номер документа
		/// </summary>
		public DocumentToken DocumentToken
		{
			// The token passes straight through to the DocumentTokenValueType container.
			get { return documentToken.PropertyValue.TypedValue; }
			set { documentToken.PropertyValue.TypedValue = value; }
		}

		/// <summary>
		/// Идентификатор типа результата
		/// </summary>
		public TdfPaperTaskResultType ResultType
		{
			// The stored integer is cast without a range check, so an undefined number comes back
			// as an undefined enum value.
			get { return (TdfPaperTaskResultType)resultType.PropertyValue.TypedValue; }
			// Any enum value is accepted, including undefined ones, and its integer form is
			// stored.
			set { resultType.PropertyValue.TypedValue = ((Int32)value); }
		}

		/// <summary>
		/// Номер записи в результате
		/// </summary>
		public Guid ResultRecordNumber
		{
			// Until it is assigned, this reads whatever default the new GuidType() holds.
			get { return resultRecordNumber.PropertyValue.TypedValue; }
			set { resultRecordNumber.PropertyValue.TypedValue = value; }
		}

		/// <summary>
		/// Код НО
		/// </summary>
		public String TaxAuthorityCode
		{
			get { return taxAuthorityCode.PropertyValue.TypedValue; }
			set { taxAuthorityCode.PropertyValue.TypedValue = value; }
		}

		/// <summary>
		/// Регистрационный номер
		/// </summary>
		public String RegistryNumber
		{
			get { return registryNumber.PropertyValue.TypedValue; }
			set { registryNumber.PropertyValue.TypedValue = value; }
		}

		/// <summary>
		/// Дата регистрации
		/// </summary>
		public DateTime ReceiveDate
		{
			// Registration date of the document. It is kept apart from CompletedTime, which
			// records when processing finished.
			get { return receiveDate.PropertyValue.TypedValue; }
			set { receiveDate.PropertyValue.TypedValue = value; }
		}

		/// <summary>
		/// Задание
		/// </summary>
		public TdfPaperDocumentTask PdfDocumentTask
		{
			// The same unchecked Int32 round trip as ResultType; the setter does no validation.
			get { return (TdfPaperDocumentTask)pdfDocumentTask.PropertyValue.TypedValue; }
			set { pdfDocumentTask.PropertyValue.TypedValue = ((Int32)value); }
		}

		/// <summary>
		/// Тип документа
		/// </summary>
		public TdfPaperDocumentType PdfDocumentType
		{
			// Also an unchecked Int32 round trip in both directions.
			get { return (TdfPaperDocumentType)pdfDocumentType.PropertyValue.TypedValue; }
			set { pdfDocumentType.PropertyValue.TypedValue = ((Int32)value); }
		}

		/// <summary>
		/// Каталог хранения документа
		/// </summary>
		public String DocDirectoryName
		{
			get { return docDirectoryName.PropertyValue.TypedValue; }
			// Stored exactly as given. No path check or normalisation happens here.
			set { docDirectoryName.PropertyValue.TypedValue = value; }
		}

		/// <summary>
		/// Код вида документа
		/// </summary>
		public String DocKindCode
		{
			get { return docKindCode.PropertyValue.TypedValue; }
			set { docKindCode.PropertyValue.TypedValue = value; }
		}

		/// <summary>
		/// Наименование документа
		/// </summary>
		public String DocumentName
		{
			get { return documentName.PropertyValue.TypedValue; }
			set { documentName.PropertyValue.TypedValue = value; }
		}

		/// <summary>
		/// Код налоговой формы
		/// </summary>
		public String Knd
		{
			get { return knd.PropertyValue.TypedValue; }
			set { knd.PropertyValue.TypedValue = value; }
		}

		/// <summary>
		/// Номер подписки
		/// </summary>
		public Int64 SubscriptionId
		{
			// Held in an Int64 container, so values outside the Int32 range round-trip unchanged.
			get { return subscriptionId.PropertyValue.TypedValue; }
			set { subscriptionId.PropertyValue.TypedValue = value; }
		}

		/// <summary>
		/// Дата и время обработки
		/// </summary>
		public DateTime CompletedTime
		{
			get { return completedTime.PropertyValue.TypedValue; }
			set { completedTime.PropertyValue.TypedValue = value; }
		}
	}
}

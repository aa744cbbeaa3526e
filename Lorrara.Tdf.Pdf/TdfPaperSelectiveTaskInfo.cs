/*
 * Holds a task for selective processing of a paper document: task date, inventory number, sheet
 * count, task kind, and who asked for it and why. Two properties have read-only string twins,
 * InventoryNumberString and PdfSelectiveTaskString. Only the setters of InventoryNumber and
 * PdfSelectiveTask write those twins, so those setters are the one place each pair is kept in
 * step. The display name and the description are both built from the inventory number.
 */
using System;
using LorreNor.GenericPlatform.Entities;
using LorreNor.DocumentFlow;

namespace Lorrara.Tdf.Pdf
{
	/// <summary>
	/// Задание на выборочную обработку документа на бумажном носителе
	/// </summary>
	[Serializable]
	[PublishedType("TdfPaperSelectiveTaskInfo", "1.0.0.0", DisplayName = "Задание на выборочную обработку документа на бумажном носителе")]
	public sealed class TdfPaperSelectiveTaskInfo : Content
	{
		private readonly IReadWriteValueContainer<DateTimeType> recordDate;
		/// <summary>
		/// Stores the inventory number object itself. Its display text is kept separately in
		/// inventoryNumberString.
		/// </summary>
		private readonly IReadWriteValueContainer<DocumentInventoryNumber> inventoryNumber;
		private readonly IReadWriteValueContainer<StringType> inventoryNumberString;
		private readonly IReadWriteValueContainer<Int32Type> sheetCount;
		/// <summary>
		/// The task kind is stored as its Int32 value, and PdfSelectiveTask casts it back to the
		/// enum.
		/// </summary>
		private readonly IReadWriteValueContainer<Int32Type> pdfSelectiveTask;
		private readonly IReadWriteValueContainer<StringType> pdfSelectiveTaskString;
		private readonly IReadWriteValueContainer<StringType> taxAuthorityCode;
		private readonly IReadWriteValueContainer<DateTimeType> taxAuthorityDate;
		private readonly IReadWriteValueContainer<StringType> initiatorPN;
		private readonly IReadWriteValueContainer<StringType> initiatorName;
		private readonly IReadWriteValueContainer<StringType> reason;
		private readonly IReadWriteValueContainer<StringType> comments;

		/// <summary>
		/// Registers each container once, under a name. Names given with nameof follow a rename of
		/// the property, but string literals such as "RecordDate" do not.
		/// </summary>
		public TdfPaperSelectiveTaskInfo()
		{
			//Дата задания
			recordDate = RegisterScalarProperty<DateTimeType>("RecordDate",
				defaultValue: new DateTimeType(),
				displayName: "Дата задания",
				description: "Дата регистрации задания");

			//Инвентарный номер бумажного носителя
			inventoryNumber = RegisterScalarProperty<DocumentInventoryNumber>(nameof(InventoryNumber));
			inventoryNumberString = RegisterScalarProperty<StringType>("InventoryNumberString",
				defaultValue: new StringType(),
				displayName: "Инвентарный номер",
				description: "Инвентарный номер документа");

			//Кол-во листов
			sheetCount = RegisterScalarProperty<Int32Type>("SheetCount",
				defaultValue: new Int32Type(),
				displayName: "Кол-во листов",
				description: "Количество листов");

			//Тип задания на выборочную обработку документа на бумажном носителе
			pdfSelectiveTask = RegisterScalarProperty<Int32Type>(nameof(PdfSelectiveTask), defaultValue: new Int32Type());
			pdfSelectiveTaskString = RegisterScalarProperty<StringType>(nameof(PdfSelectiveTaskString),
				defaultValue: new StringType(),
				displayName: "Задание на выборочную обработку",
				description: "Задание на выборочную обработку документа на бумажном носителе");

			//Код НО
			taxAuthorityCode = RegisterScalarProperty<StringType>("TaxAuthorityCode",
				defaultValue: new StringType(),
				displayName: "Код НО",
				description: "Код налогового органа инициатора запроса");

			//УЗ инициатора запроса
			initiatorPN = RegisterScalarProperty<StringType>("InitiatorPN",
				defaultValue: new StringType(),
				displayName: "УЗ инициатора запроса",
				description: "Учётная запись инициатора запроса");

			//Инициатор запроса
			initiatorName = RegisterScalarProperty<StringType>("InitiatorName",
				defaultValue: new StringType(),
				displayName: "Инициатор запроса",
				description: "Инициатор запроса");

			//Причина запроса
			reason = RegisterScalarProperty<StringType>(nameof(Reason),
				defaultValue: new StringType(),
				displayName: "Причина запроса",
				description: "Причина запроса");

			//Комментарий к запросу по документу
			comments = RegisterScalarProperty<StringType>("Comments",
				defaultValue: new StringType(),
				displayName: "Комментарий к запросу по документу",
				description: "Комментарий к запросу по документу");
		}

		/// <summary>
		/// Дата задания
		/// </summary>
		public DateTime RecordDate
		{
			get { return recordDate.PropertyValue.TypedValue; }
			set { recordDate.PropertyValue.TypedValue = value; }
		}

		/// <summary>
		/// Инвентарный номер бумажного носителя
		/// </summary>
		public DocumentInventoryNumber InventoryNumber
		{
			get { return inventoryNumber.PropertyValue; }
			set
			{
				inventoryNumber.PropertyValue = value;
				// The cast types the null literal, so the comparison is resolved against
				// DocumentInventoryNumber. A null number sets the text to an empty string; any
				// other value sets it from ToDisplayString. Each assignment therefore updates both
				// containers.
				inventoryNumberString.PropertyValue.TypedValue = value == (DocumentInventoryNumber)null ? String.Empty : value.ToDisplayString();
			}
		}

		/// <summary>
		/// Инвентарный номер бумажного носителя
		/// </summary>
		public String InventoryNumberString
		{
			// There is no setter. Assign InventoryNumber to change this text.
			get { return inventoryNumberString.PropertyValue.TypedValue; }
		}

		/// <summary>
		/// Кол-во листов
		/// </summary>
		public Int32 SheetCount
		{
			get { return sheetCount.PropertyValue.TypedValue; }
			set { sheetCount.PropertyValue.TypedValue = value; }
		}

		/// <summary>
		/// Задание на выборочную обработку документа на бумажном носителе
		/// </summary>
		public TdfPaperDocumentSelectiveTask PdfSelectiveTask
		{
			// Any stored integer is cast to the enum without a range check.
			get { return (TdfPaperDocumentSelectiveTask)pdfSelectiveTask.PropertyValue.TypedValue; }
			set
			{
				// Only Issue and SelectiveScan are accepted, and each is mapped to its fixed
				// label.
				switch (value)
				{
					case TdfPaperDocumentSelectiveTask.Issue:
						pdfSelectiveTaskString.PropertyValue.TypedValue = "Выдача";
						break;
					case TdfPaperDocumentSelectiveTask.SelectiveScan:
						pdfSelectiveTaskString.PropertyValue.TypedValue = "Выборочное сканирование";
						break;
					default:
						// Any other value throws before either container is written, so the
						// previous task and label stay in place.
						throw new ArgumentOutOfRangeException(nameof(value), value, null);
				}
				// The integer is written after the label, so the two change together only once the
				// switch has accepted the value.
				pdfSelectiveTask.PropertyValue.TypedValue = ((Int32)value);
			}
		}

		/// <summary>
		/// Задание на выборочную обработку документа на бумажном носителе
		/// </summary>
		public String PdfSelectiveTaskString
		{
			// There is no setter. This text follows PdfSelectiveTask.
			get { return pdfSelectiveTaskString.PropertyValue.TypedValue; }
		}

		/// <summary>
		/// Код налогового органа инициатора запроса
		/// </summary>
		public String TaxAuthorityCode
		{
			get { return taxAuthorityCode.PropertyValue.TypedValue; }
			set { taxAuthorityCode.PropertyValue.TypedValue = value; }
		}

		/// <summary>
		/// Учётная запись инициатора запроса
		/// </summary>
		public String InitiatorPN
		{
			get { return initiatorPN.PropertyValue.TypedValue; }
			set { initiatorPN.PropertyValue.TypedValue = value; }
		}

		/// <summary>
		/// Инициатор запроса
		/// </summary>
		public String InitiatorName
		{
			get { return initiatorName.PropertyValue.TypedValue; }
			set { initiatorName.PropertyValue.TypedValue = value; }
		}

		/// <summary>
		/// Причина запроса
		/// </summary>
		public String Reason
		{
			get { return reason.PropertyValue.TypedValue; }
			set { reason.PropertyValue.TypedValue = value; }
		}

		/// <summary>
		/// Комментарий к запросу по документу
		/// </summary>
		public String Comments
		{
			get { return comments.PropertyValue.TypedValue; }
			set { comments.PropertyValue.TypedValue = value; }
		}

		/// <inheritdoc />
		protected override String GetDisplayNameInternal()
		{
			// Built from the display text of InventoryNumber.
			return $"Задание на выборочную обработку документа {InventoryNumber.ToDisplayString()}";
		}

		/// <inheritdoc />
		protected override String GetDescriptionInternal()
		{
			// Returns the same text as the display name.
			return $"Задание на выборочную обработку документа {InventoryNumber.ToDisplayString()}";
		}
	}
}

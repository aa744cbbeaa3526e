/*
 * Published platform content for one physical carrier of a paper document: inventory number, sheet
 * count, processing task, lifecycle state with its date, tax authority and service department
 * codes with their dates, and labeling details. Values live in containers registered in the
 * constructor. Three values have a companion text container that only their setters write: the
 * inventory number gets its display string, and the task and state enums each get a fixed Russian
 * description before the integer code is stored. Those text properties are read-only, so they stay
 * in step only while changes go through the typed setters.
 */
using System;
using LorreNor.GenericPlatform.Entities;
using LorreNor.DocumentFlow;

namespace Lorrara.Tdf.Pdf;

[Serializable]
[PublishedType("TdfPaperInfo", "1.0.0.0", DisplayName = "Бумажный носитель")]
public sealed class TdfPaperInfo : Content
{
	/// <summary>
	/// Enum values are persisted as Int32 codes in pdfTask and pdfState; the matching String
	/// containers hold the text written alongside those codes.
	/// </summary>
	private readonly IReadWriteValueContainer<DocumentInventoryNumber> inventoryNumber;
	private readonly IReadWriteValueContainer<StringType> inventoryNumberString;
	private readonly IReadWriteValueContainer<Int32Type> sheetCount;
	private readonly IReadWriteValueContainer<Int32Type> pdfTask;
	private readonly IReadWriteValueContainer<StringType> pdfTaskString;
	private readonly IReadWriteValueContainer<Int32Type> pdfState;
	private readonly IReadWriteValueContainer<StringType> pdfStateString;
	private readonly IReadWriteValueContainer<DateTimeType> pdfStateDate;
	private readonly IReadWriteValueContainer<StringType> taxAuthorityCode;
	private readonly IReadWriteValueContainer<DateTimeType> taxAuthorityDate;
	private readonly IReadWriteValueContainer<StringType> serviceDepartmentCode;
	private readonly IReadWriteValueContainer<DateTimeType> serviceDepartmentDate;
	private readonly IReadWriteValueContainer<DateTimeType> labelDate;
	private readonly IReadWriteValueContainer<StringType> labelUserPN;

	public TdfPaperInfo()
	{
		// InventoryNumber, PdfTask and PdfState are registered with only a key or a key and an
		// initial value, whereas their text companions also receive two texts.
		inventoryNumber = RegisterScalarProperty<DocumentInventoryNumber>("InventoryNumber");
		inventoryNumberString = RegisterScalarProperty<StringType>("InventoryNumberString", new StringType(), "Инвентарный номер", "Инвентарный номер документа");
		sheetCount = RegisterScalarProperty<Int32Type>("SheetCount", new Int32Type(), "Кол-во листов", "Количество листов");
		pdfTask = RegisterScalarProperty<Int32Type>("PdfTask", new Int32Type());
		pdfTaskString = RegisterScalarProperty<StringType>("PdfTaskString", new StringType(), "Задание на обработку", "Задание на обработку бумажного носителя документа, установленное при его регистрации");
		pdfState = RegisterScalarProperty<Int32Type>("PdfState", new Int32Type());
		pdfStateString = RegisterScalarProperty<StringType>("PdfStateString", new StringType(), "Состояние", "Состояние бумажного носителя документа");
		pdfStateDate = RegisterScalarProperty<DateTimeType>("PdfStateDate", new DateTimeType(), "Дата перехода в состояние", "Дата перехода в состояние");
		taxAuthorityCode = RegisterScalarProperty<StringType>("TaxAuthorityCode", new StringType(), "Код НО", "Код налогового органа");
		taxAuthorityDate = RegisterScalarProperty<DateTimeType>("TaxAuthorityDate", new DateTimeType(), "Дата поступления в НО", "Дата поступления в налоговый орган");
		serviceDepartmentCode = RegisterScalarProperty<StringType>("ServiceDepartmentCode", new StringType(), "Код ФКУ", "Код подразделения ФКУ");
		serviceDepartmentDate = RegisterScalarProperty<DateTimeType>("ServiceDepartmentDate", new DateTimeType(), "Дата ФКУ", "Дата передачи или выдачи ФКУ");
		labelDate = RegisterScalarProperty<DateTimeType>("LabelDate", new DateTimeType(), "Дата маркировки", "Дата маркировки");
		labelUserPN = RegisterScalarProperty<StringType>("LabelUserPN", new StringType(), "Пользователь, выполнивший маркировку", "Учётная запись пользователя, от имени которого произошла маркировка документа");
	}

	/// <summary>
	/// Инвентарный номер доукмента
	/// </summary>
	public DocumentInventoryNumber InventoryNumber
	{
		get => inventoryNumber.PropertyValue;
		set
		{
			// Writing the number also rewrites its display string. Null stores null here and an
			// empty string in the text, so no stale text from an earlier number remains.
			inventoryNumber.PropertyValue = value;
			inventoryNumberString.PropertyValue.TypedValue = (value == null) ? string.Empty : value.ToDisplayString();
		}
	}

	/// <summary>
	/// Строковое представление инвентарного номера доукмента
	/// </summary>
	public string InventoryNumberString => inventoryNumberString.PropertyValue.TypedValue;

	public int SheetCount
	{
		get => sheetCount.PropertyValue.TypedValue;
		set => sheetCount.PropertyValue.TypedValue = value;
	}

	public TdfPaperDocumentTask PdfTask
	{
		// Casts the stored code back without checking that it is a defined task; a fresh instance
		// holds code 0 until the setter runs.
		get => (TdfPaperDocumentTask) pdfTask.PropertyValue.TypedValue;
		set
		{
			// The text is chosen before the code is stored. An undefined value such as
			// (TdfPaperDocumentTask)999 therefore throws ArgumentOutOfRangeException and leaves
			// both code and text as they were. For example, Scan writes "Сканирование" and then
			// stores (int)Scan.
			switch (value)
			{
				case TdfPaperDocumentTask.Store:
					pdfTaskString.PropertyValue.TypedValue = "Хранение";
					break;
				case TdfPaperDocumentTask.Scan:
					pdfTaskString.PropertyValue.TypedValue = "Сканирование";
					break;
				case TdfPaperDocumentTask.Digitize:
					pdfTaskString.PropertyValue.TypedValue = "Ввод";
					break;
				case TdfPaperDocumentTask.RetroScan:
					pdfTaskString.PropertyValue.TypedValue = "Ретро-сканирование";
					break;
				case TdfPaperDocumentTask.RetroStorePaper:
					pdfTaskString.PropertyValue.TypedValue = "Хранение ретро-документов";
					break;
				case TdfPaperDocumentTask.LegacyImport:
					pdfTaskString.PropertyValue.TypedValue = "Сконвертированный документ";
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(value), value, null);
			}

			pdfTask.PropertyValue.TypedValue = (int) value;
		}
	}

	/// <summary>
	/// Only the PdfTask setter writes this text.
	/// </summary>
	public string PdfTaskString => pdfTaskString.PropertyValue.TypedValue;

	public TdfPaperState PdfState
	{
		// Like PdfTask, casts the stored code back without checking it, and reads code 0 before
		// any state is set.
		get => (TdfPaperState) pdfState.PropertyValue.TypedValue;
		set
		{
			// Each of the sixteen states maps to one fixed description, and an undefined value
			// throws before anything is stored. Setting a state does not touch PdfStateDate, so
			// callers that record when the state changed must set that date separately.
			switch (value)
			{
				case TdfPaperState.Registered:
					pdfStateString.PropertyValue.TypedValue = "Документ передаётся из НО в ФКУ";
					break;
				case TdfPaperState.Transfering:
					pdfStateString.PropertyValue.TypedValue = "Транспортируется из НО в ФКУ";
					break;
				case TdfPaperState.RejectedTare:
					pdfStateString.PropertyValue.TypedValue = "Тара с документом не принята в ФКУ";
					break;
				case TdfPaperState.AcceptedTare:
					pdfStateString.PropertyValue.TypedValue = "Акт приёма-передачи документа принят в ФКУ";
					break;
				case TdfPaperState.Missed:
					pdfStateString.PropertyValue.TypedValue = "Документ не найден в таре, в которой передавался в ФКУ";
					break;
				case TdfPaperState.OnStorage:
					pdfStateString.PropertyValue.TypedValue = "Принят на хранение в ФКУ";
					break;
				case TdfPaperState.Issued:
					pdfStateString.PropertyValue.TypedValue = "Документ выдан из ФКУ";
					break;
				case TdfPaperState.Extracted:
					pdfStateString.PropertyValue.TypedValue = "Документ безвозвратно изъят НО у ФКУ";
					break;
				case TdfPaperState.Lost:
					pdfStateString.PropertyValue.TypedValue = "Документ утрачен ФКУ";
					break;
				case TdfPaperState.ServiceFound:
					pdfStateString.PropertyValue.TypedValue = "Документ был найден в таре ФКУ";
					break;
				case TdfPaperState.ServiceWaiting:
					pdfStateString.PropertyValue.TypedValue = "Ожидается поступление документа в ФКУ из иных организаций";
					break;
				case TdfPaperState.Wanted:
					pdfStateString.PropertyValue.TypedValue = "Документ находится в розыске в ФКУ";
					break;
				case TdfPaperState.Annulled:
					pdfStateString.PropertyValue.TypedValue = "Документ аннулирован";
					break;
				case TdfPaperState.Damaged:
					pdfStateString.PropertyValue.TypedValue = "Документ неисправимо повреждён, невозможна работа с бумажным представлением";
					break;
				case TdfPaperState.Discrepancy:
					pdfStateString.PropertyValue.TypedValue = "Документ отсутствует на хранении в ФКУ, находится в розыске в НО";
					break;
				case TdfPaperState.Destroyed:
					pdfStateString.PropertyValue.TypedValue = "Документ уничтожен";
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(value), value, null);
			}

			pdfState.PropertyValue.TypedValue = (int) value;
		}
	}

	/// <summary>
	/// Only the PdfState setter writes this text.
	/// </summary>
	public string PdfStateString => pdfStateString.PropertyValue.TypedValue;

	public DateTime PdfStateDate
	{
		get => pdfStateDate.PropertyValue.TypedValue;
		set => pdfStateDate.PropertyValue.TypedValue = value;
	}

	public string TaxAuthorityCode
	{
		get => taxAuthorityCode.PropertyValue.TypedValue;
		set => taxAuthorityCode.PropertyValue.TypedValue = value;
	}

	public DateTime TaxAuthorityDate
	{
		get => taxAuthorityDate.PropertyValue.TypedValue;
		set => taxAuthorityDate.PropertyValue.TypedValue = value;
	}

	public string ServiceDepartmentCode
	{
		get => serviceDepartmentCode.PropertyValue.TypedValue;
		set => serviceDepartmentCode.PropertyValue.TypedValue = value;
	}

	public DateTime ServiceDepartmentDate
	{
		get => serviceDepartmentDate.PropertyValue.TypedValue;
		set => serviceDepartmentDate.PropertyValue.TypedValue = value;
	}

	public DateTime LabelDate
	{
		get => labelDate.PropertyValue.TypedValue;
		set => labelDate.PropertyValue.TypedValue = value;
	}

	public string LabelUserPN
	{
		get => labelUserPN.PropertyValue.TypedValue;
		set => labelUserPN.PropertyValue.TypedValue = value;
	}

	/// <summary>
	/// The display name and the description are identical: a prefix plus the inventory number's
	/// display text, built from InventoryNumber itself rather than from the stored string.
	/// </summary>
	protected override string GetDisplayNameInternal()
	{
		return "БН " + InventoryNumber.ToDisplayString();
	}

	protected override string GetDescriptionInternal()
	{
		return "БН " + InventoryNumber.ToDisplayString();
	}
}

/*
 * Published platform content describing one paper document: its record and receipt dates, tax
 * authority code, registration number, document kind codes, name, storage period and sheet count.
 * It also holds lists of paper carriers and selective processing tasks. Each value lives in a
 * container registered with the base class in the constructor, and every public property reads or
 * writes through that container rather than a field of its own. The list properties copy on read
 * and replace their whole content on write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorreNor.DocumentFlow;
using LorreNor.GenericPlatform.Entities;

namespace Lorrara.Tdf.Pdf;

[Serializable]
[PublishedType("TdfPaperDocumentInfo", "1.0.0.0", DisplayName = "Документ на бумажном носителе")]
public sealed class TdfPaperDocumentInfo : DocumentContent
{
	/// <summary>
	/// Scalar containers are read-write so the wrappers below can assign typed values in place; the
	/// two list containers are read-only references whose lists are changed in place.
	/// </summary>
	private readonly IReadWriteValueContainer<DateTimeType> recordDate;
	private readonly IReadWriteValueContainer<DateTimeType> receiveDate;
	private readonly IReadWriteValueContainer<StringType> structureContext;
	private readonly IReadWriteValueContainer<StringType> registryNumber;
	private readonly IReadWriteValueContainer<StringType> docDirectoryName;
	private readonly IReadWriteValueContainer<StringType> docKindCode;
	private readonly IReadWriteValueContainer<StringType> documentName;
	private readonly IReadWriteValueContainer<StringType> knd;
	private readonly IReadWriteValueContainer<Int32Type> storagePeriod;
	private readonly IReadWriteValueContainer<Int32Type> sheetCount;
	private readonly IReadOnlyValueContainer<IList<TdfPaperInfo>> papers;
	private readonly IReadOnlyValueContainer<IList<TdfPaperSelectiveTaskInfo>> selectiveTasks;

	/// <summary>
	/// The parameterless form builds the content with an undefined record number.
	/// </summary>
	public TdfPaperDocumentInfo()
		: this(DocumentRecordNumber.Undefined)
	{
	}

	public TdfPaperDocumentInfo(DocumentRecordNumber recordNumber)
		: base(recordNumber)
	{
		// Each scalar registration gives a key, an initial typed value and two texts. Every
		// accessor below dereferences these containers, so all of them must be registered here.
		recordDate = RegisterScalarProperty<DateTimeType>("RecordDate", new DateTimeType(), "Дата учёта", "Дата учёта");
		receiveDate = RegisterScalarProperty<DateTimeType>("ReceiveDate", new DateTimeType(), "Дата поступления", "Дата поступления");
		structureContext = RegisterScalarProperty<StringType>("StructureContext", new StringType(), "Код НО", "Код налогового органа");
		registryNumber = RegisterScalarProperty<StringType>("RegistryNumber", new StringType(), "Рег.номер", "Регистрационный номер");
		docDirectoryName = RegisterScalarProperty<StringType>("DocDirectoryName", new StringType(), "Справочник вида документа", "Справочник вида документа");
		docKindCode = RegisterScalarProperty<StringType>("DocKindCode", new StringType(), "Код вида документа", "Код вида документа по справочнику");
		documentName = RegisterScalarProperty<StringType>("DocumentName", new StringType(), "Наименование", "Наименование вида документа");
		knd = RegisterScalarProperty<StringType>("Knd", new StringType(), "КНД", "Код вида документа по КНД");
		storagePeriod = RegisterScalarProperty<Int32Type>("StoragePeriod", new Int32Type(), "Срок хранения", "Срок хранения (лет)");
		sheetCount = RegisterScalarProperty<Int32Type>("SheetCount", new Int32Type(), "Листов", "Количество листов");
		// List registrations take a key and two texts, with no initial value.
		papers = RegisterListProperty<TdfPaperInfo>("Papers", "Бумажные носители", "Бумажные носители документа");
		selectiveTasks = RegisterListProperty<TdfPaperSelectiveTaskInfo>("SelectiveTasks", "Задания на выборочную обработку", "Задания на выборочную обработку документа");
	}

	public DateTime RecordDate
	{
		get => recordDate.PropertyValue.TypedValue;
		set => recordDate.PropertyValue.TypedValue = value;
	}

	public DateTime ReceiveDate
	{
		get => receiveDate.PropertyValue.TypedValue;
		set => receiveDate.PropertyValue.TypedValue = value;
	}

	public string StructureContext
	{
		get => structureContext.PropertyValue.TypedValue;
		set => structureContext.PropertyValue.TypedValue = value;
	}

	public string RegistryNumber
	{
		get => registryNumber.PropertyValue.TypedValue;
		set => registryNumber.PropertyValue.TypedValue = value;
	}

	public string DocDirectoryName
	{
		get => docDirectoryName.PropertyValue.TypedValue;
		set => docDirectoryName.PropertyValue.TypedValue = value;
	}

	public string DocKindCode
	{
		get => docKindCode.PropertyValue.TypedValue;
		set => docKindCode.PropertyValue.TypedValue = value;
	}

	public string DocumentName
	{
		get => documentName.PropertyValue.TypedValue;
		set => documentName.PropertyValue.TypedValue = value;
	}

	public string Knd
	{
		get => knd.PropertyValue.TypedValue;
		set => knd.PropertyValue.TypedValue = value;
	}

	public int StoragePeriod
	{
		get => storagePeriod.PropertyValue.TypedValue;
		set => storagePeriod.PropertyValue.TypedValue = value;
	}

	public int SheetCount
	{
		get => sheetCount.PropertyValue.TypedValue;
		set => sheetCount.PropertyValue.TypedValue = value;
	}

	/// <summary>
	/// The getter returns a new array on every call, so resizing or reassigning it leaves the
	/// stored list untouched. The TdfPaperInfo objects inside it are still the same instances.
	/// </summary>
	public TdfPaperInfo[] Papers
	{
		get => papers.PropertyValue.ToArray();
		set
		{
			// Clearing first makes assignment a full replacement; null leaves the list empty
			// rather than unchanged.
			papers.PropertyValue.Clear();
			if (value == null)
			{
				return;
			}

			foreach (var item in value)
			{
				papers.PropertyValue.Add(item);
			}
		}
	}

	/// <summary>
	/// Follows the same copy-on-read and replace-on-write rules as Papers.
	/// </summary>
	public TdfPaperSelectiveTaskInfo[] SelectiveTasks
	{
		get => selectiveTasks.PropertyValue.ToArray();
		set
		{
			selectiveTasks.PropertyValue.Clear();
			if (value == null)
			{
				return;
			}

			foreach (var item in value)
			{
				selectiveTasks.PropertyValue.Add(item);
			}
		}
	}

	/// <summary>
	/// String concatenation turns a null DocumentName into nothing, giving empty quotes after the
	/// fixed prefix.
	/// </summary>
	protected override string GetDescriptionInternal()
	{
		return "Документ на бумажном носителе \"" + DocumentName + "\"";
	}
}

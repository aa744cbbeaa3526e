/*
 * One paper part of a document: its part number, inventory number and sheet count.
 * TdfPaperDocumentUpdateInfo uses PartNumber to choose the first part's inventory number and adds
 * up SheetCount over all parts.
 */
using System;
using LorreNor.GenericPlatform.Entities;
using LorreNor.DocumentFlow;

namespace Lorrara.Tdf.Pdf
{
	/// <summary>
	/// Бумажный носитель
	/// </summary>
	[Serializable]
	[PublishedType("TdfPaperUpdateInfo", "1.0.0.0")]
	public sealed class TdfPaperUpdateInfo : Content
	{
		private readonly IReadWriteValueContainer<Int32Type> partNumber;
		private readonly IReadWriteValueContainer<DocumentInventoryNumber> inventoryNumber;
		private readonly IReadWriteValueContainer<Int32Type> sheetCount;

		public TdfPaperUpdateInfo()
		{
			//Номер тома
			partNumber = RegisterScalarProperty<Int32Type>("PartNumber",
				defaultValue: new Int32Type(),
				displayName: "Номер тома",
				description: "Номер тома документа");

			//Инвентарный номер
			inventoryNumber = RegisterScalarProperty<DocumentInventoryNumber>("InventoryNumber",
				displayName: "Инвентарный номер",
				description: "Инвентарный номер бумажного носителя");

			//Кол-во листов
			sheetCount = RegisterScalarProperty<Int32Type>("SheetCount",
				defaultValue: new Int32Type(),
				displayName: "Кол-во листов",
				description: "Количество листов");
		}

		/// <summary>
		/// Номер части документа
		/// </summary>
		public Int32 PartNumber
		{
			// There is no range or uniqueness check. When the first part is chosen, parts with
			// duplicate numbers are ordered by their position in the list.
			get { return partNumber.PropertyValue.TypedValue; }
			set { partNumber.PropertyValue.TypedValue = value; }
		}

		/// <summary>
		/// Инвентарный номер бумажного носителя
		/// </summary>
		public DocumentInventoryNumber InventoryNumber
		{
			get { return inventoryNumber.PropertyValue; }
			set { inventoryNumber.PropertyValue = value; }
		}

		/// <summary>
		/// Кол-во листов
		/// </summary>
		public Int32 SheetCount
		{
			// Not validated, so a negative count lowers the document's summed total.
			get { return sheetCount.PropertyValue.TypedValue; }
			set { sheetCount.PropertyValue.TypedValue = value; }
		}
	}
}

/*
 * Describes an update to a document's paper media: a document token plus a list of paper parts.
 * The inventory number and total sheet count are not stored; they are computed from the parts each
 * time they are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorreNor.DocumentFlow;
using LorreNor.GenericPlatform.Entities;

namespace Lorrara.Tdf.Pdf
{
	/// <summary>
	/// Задание на обновление информации о бумагном носителе
	/// </summary>
	[Serializable]
	[PublishedType("TdfPaperDocumentUpdateInfo", "1.0.0.0")]
	public sealed class TdfPaperDocumentUpdateInfo : Content
	{
		private readonly IReadWriteValueContainer<DocumentTokenValueType> documentToken;
		private readonly IReadOnlyValueContainer<IList<TdfPaperUpdateInfo>> papers;

		public TdfPaperDocumentUpdateInfo()
		{
			//Учётный номер документа
			documentToken = RegisterScalarProperty<DocumentTokenValueType>("DocumentToken",
				defaultValue: new DocumentTokenValueType(),
				displayName: "Учётный номер",
				description: "Учётный номер документа");

			//Бумажные носители
			this.papers = RegisterListProperty<TdfPaperUpdateInfo>(nameof(Papers),
				displayName: "Бумажные носители",
				description: "Список бумажных носителей документа");
		}

		/// <summary>
		/// Учётный номер документа
		/// </summary>
		public DocumentToken DocumentToken
		{
			get { return documentToken.PropertyValue.TypedValue; }
			set { documentToken.PropertyValue.TypedValue = value; }
		}

		/// <summary>
		/// Инвентарный номер документа
		/// </summary>
		public DocumentInventoryNumber InventoryNumber
		{
			// Parts are ordered by PartNumber and the first one's number is returned. The sort is
			// stable, so parts with equal numbers keep their list order. An empty list gives null.
			// For example, parts numbered 2 and 1 return part 1's number.
			get { return papers.PropertyValue.OrderBy(paper => paper.PartNumber).FirstOrDefault()?.InventoryNumber; }
		}

		/// <summary>
		/// Кол-во листов
		/// </summary>
		public Int32 SheetCount
		{
			// Adds up the sheets of all parts, and gives 0 for an empty list. For example, parts
			// with 10 and 5 sheets give 15. Enumerable.Sum on Int32 is checked, so a total past
			// Int32.MaxValue throws OverflowException.
			get { return this.papers.PropertyValue.Sum(paper => paper.SheetCount); }
		}

		/// <summary>
		/// Бумажные носители
		/// </summary>
		public TdfPaperUpdateInfo[] Papers
		{
			get { return papers.PropertyValue.ToArray(); }
			set
			{
				// Replaces the whole list. Assigning null leaves it empty. The getter builds a
				// fresh array on each call, so editing that array does not change the stored list.
				papers.PropertyValue.Clear();

				if (value == null)
					return;

				foreach (var paper in value)
					papers.PropertyValue.Add(paper);
			}
		}
	}
}

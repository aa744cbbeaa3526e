using System;
using LorreNor.GenericPlatform.Entities;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Содержимое документа, прочитанное провайдером документов; хранит учётный номер документа.
	/// </summary>
	[Serializable]
	public class DocumentContent : Content
	{
		private readonly IReadWriteValueContainer<DocumentRecordNumberValueType> recordNumber;

		public DocumentContent(DocumentRecordNumber recordNumber)
		{
			this.recordNumber = RegisterScalarProperty("RecordNumber", new DocumentRecordNumberValueType(recordNumber));
		}
	}
}

using System;
using System.Reflection;
using LorreNor.BlobStorage;
using LorreNor.BlobStorage.Contract;
using LorreNor.CorLib;
using LorreNor.Instrumentation;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Метаданные документа
	/// </summary>
	[Serializable]
	[RealtimeMonitoringSnapshot(FieldFlags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)]
	public class DocumentObjectMetadata : ObjectMetadata
	{
		/// <summary>
		/// Имя хранилища
		/// </summary>
		public string StorageName;

		/// <summary>
		/// Номер записи документа
		/// </summary>
		public DocumentRecordNumber DocumentRecordNumber;
	}
}

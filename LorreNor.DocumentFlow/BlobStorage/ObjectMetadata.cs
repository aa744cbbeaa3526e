using System;

namespace LorreNor.BlobStorage.Contract
{
	/// <summary>
	/// Метаданные объекта хранилища (база метаданных документа <see cref="LorreNor.DocumentFlow.DocumentObjectMetadata"/>).
	/// </summary>
	[Serializable]
	public class ObjectMetadata
	{
	}
}

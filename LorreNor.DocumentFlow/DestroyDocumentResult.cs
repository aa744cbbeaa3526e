using System;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Результат уничтожения документа.
	/// </summary>
	[Serializable]
	public sealed class DestroyDocumentResult
	{
	}
}

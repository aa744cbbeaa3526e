using System;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Содержимое точки связи документов.
	/// </summary>
	[Serializable]
	public sealed class PointContent
	{
	}
}

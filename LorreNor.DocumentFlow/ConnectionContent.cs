using System;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Содержимое связи между документами.
	/// </summary>
	[Serializable]
	public sealed class ConnectionContent
	{
	}
}

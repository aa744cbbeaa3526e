using System;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Условие статического фильтра документов.
	/// </summary>
	[Serializable]
	public sealed class StaticFilterClause
	{
	}
}
